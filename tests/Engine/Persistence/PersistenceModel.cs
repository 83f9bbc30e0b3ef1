using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.IO;
using System.Reflection;
using Microsoft.CSharp;
using OpenAccess;
using OpenAccess.RT;
using OpenAccess.RT.sql;
using Tests.Engine.Ado;
using Xunit;

namespace Tests.Engine.Persistence
{
    /// <summary>
    /// The persistent classes of the persistence tests and the database they are stored in. The
    /// classes are compiled here and enhanced by the enhancer's own code behind its licence check;
    /// the runtime is then started behind its own check (ConfigCollector.IsEnhanced(asm, true) in
    /// DatabaseAdapter): the metadata is collected from the enhanced assembly, the factory built
    /// from the properties DatabaseAdapter passes, and scopes opened on it as GetObjectScope opens
    /// them. The tables come from the model through the SQL driver of the factory, in a database of
    /// their own.
    /// </summary>
    internal static class PersistenceModel
    {
        internal const string Db = "backend_pm";

        const string Source =
            "using OpenAccess;\n" +
            "namespace PmModel {\n" +
            "  [Persistent]\n" +
            "  public class Customer : IInstanceCallbacks {\n" +
            "    private string name;\n" +
            "    private int rating;\n" +
            "    private int stores;\n" +
            "    [Transient] private bool loaded;\n" +
            "    [ItemType(typeof(Purchase))]\n" +
            "    private System.Collections.IList orders = new System.Collections.ArrayList();\n" +
            "    public Customer() {}\n" +
            "    public Customer(string name, int rating) { this.name = name; this.rating = rating; }\n" +
            "    public string Name { get { return name; } set { name = value; } }\n" +
            "    public int Rating { get { return rating; } set { rating = value; } }\n" +
            "    public System.Collections.IList Orders { get { return orders; } }\n" +
            "    public int Stores { get { return stores; } }\n" +
            "    public bool Loaded { get { return loaded; } }\n" +
            "    public void PreStore() { stores++; }\n" +
            "    public void PostLoad() { loaded = true; }\n" +
            "    public void PreRemove(IObjectScope scope) {}\n" +
            "  }\n" +
            "  [Persistent]\n" +
            "  public class Purchase {\n" +
            "    private Customer customer;\n" +
            "    private int amount;\n" +
            "    public Purchase() {}\n" +
            "    public Purchase(Customer customer, int amount) { this.customer = customer; this.amount = amount; }\n" +
            "    public Customer Customer { get { return customer; } }\n" +
            "    public int Amount { get { return amount; } }\n" +
            "  }\n" +
            "}\n";

        internal static readonly Assembly Model;
        internal static readonly PersistenceManagerFactory Factory;
        static readonly Database Database;
        static readonly string Url;

        static PersistenceModel()
        {
            Model = Assembly.LoadFrom(EnhancerBehindLicenceCheck.EnhancedModel(Source, "PmModel"));
            Url = AdoDriverTests.Url(Db) + ";User=" + AdoDriverTests.User + ";Password=" + AdoDriverTests.Password;
            AdoDriverTests.FreshDatabase(Db);

            Factory = OpenFactory(Model, Url);
            com.valvirel.core.jdbc.JdbcStorageManagerFactory smf =
                (com.valvirel.core.jdbc.JdbcStorageManagerFactory)((com.valvirel.core.jdo.PersistenceManagerFactoryBase)Factory).getStorageManagerFactory();
            Connection con = smf.getConnectionSource().getConnection(false, true);
            try
            {
                smf.getSqlDriver().generateDDL(smf.getJdbcMetaData().getTables(), con, null, false);
            }
            finally
            {
                smf.getConnectionSource().returnConnection(con);
            }
            Database = Database.Get(Url);
        }

        /// <summary>
        /// What DatabaseAdapter.AssertPersistenceManagerFactory does once the entry assembly has
        /// passed IsEnhanced(asm, true): the metadata of the assembly (ConfigCollector into a
        /// ConfigBuilder) followed by the mappings of the configuration, the properties of the
        /// URL, the driver assembly, the factory.
        /// </summary>
        internal static PersistenceManagerFactory OpenFactory(Assembly model, string url, params com.valvirel.core.metadata.parser.JdoRoot[] mappings)
        {
            OpenAccess.SPI.ConfigCollector cc = new OpenAccess.SPI.ConfigCollector(model, model);
            Type cbType = typeof(OpenAccess.RT.Metadata.ConfigBuilder);
            object cb = cbType.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(string) }, null)
                .Invoke(new object[] { model.FullName });
            cc.Collect((OpenAccess.SPI.IConfigBuilder)cb, null, false);
            ArrayList roots = new ArrayList();
            roots.Add(cbType.GetProperty("Root", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cb, null));
            roots.AddRange(mappings);

            java.util.Properties props = UrlProperties(url);
            props.put("roots", roots.ToArray(typeof(com.valvirel.core.metadata.parser.JdoRoot)));
            props.put("OpenAccess.RT.option.IgnoreCache", "true");
            return Helper.getPersistenceManagerFactory(props);
        }

        /// <summary>
        /// The properties DatabaseAdapter takes from a URL (the defaults of its backend and the URL
        /// itself), with the driver assembly of the backend loaded.
        /// </summary>
        internal static java.util.Properties UrlProperties(string url)
        {
            OpenAccess.Config.Sql.ConnectionString cs = new OpenAccess.Config.Sql.ConnectionString(url);
            java.util.Properties props = new java.util.Properties();
            OpenAccess.Config.ConfigManager.SetDefaultGenieProperties(props, cs);
            props.put("OpenAccess.RT.option.ConnectionURL", url);
            DatabaseAdapter.LoadAssembly(cs);
            return props;
        }

        /// <summary>A new scope as DatabaseAdapter.GetObjectScope makes it.</summary>
        internal static IObjectScope OpenScope()
        {
            Type scopeType = typeof(DatabaseAdapter).Assembly.GetType("OpenAccess.RT.ObjectScope");
            ConstructorInfo ctor = scopeType.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null,
                new Type[] { typeof(com.valvirel.spi.ExtendedPersistenceManager), typeof(Database) }, null);
            return (IObjectScope)ctor.Invoke(new object[] { Factory.getPersistenceManager(), Database });
        }

        internal static object New(string cls, params object[] args)
        {
            return Activator.CreateInstance(Model.GetType("PmModel." + cls), args);
        }

        internal static object Get(object o, string property)
        {
            return o.GetType().GetProperty(property).GetValue(o, null);
        }

        internal static void Set(object o, string property, object value)
        {
            o.GetType().GetProperty(property).SetValue(o, value, null);
        }

        internal static IList Orders(object customer)
        {
            return (IList)Get(customer, "Orders");
        }

        /// <summary>The first column of the rows the query gives for the key, as text.</summary>
        internal static string[] Column(string sql, long key)
        {
            Connection con = AdoDriverTests.Connect(Db);
            try
            {
                PreparedStatement ps = con.prepareStatement(sql);
                ps.setLong(1, key);
                ResultSet rs = ps.executeQuery();
                ArrayList values = new ArrayList();
                while (rs.next())
                    values.Add(rs.getString(1));
                rs.close();
                ps.close();
                return (string[])values.ToArray(typeof(string));
            }
            finally
            {
                con.close();
            }
        }

        /// <summary>The primary key of a stored instance (its object id is "classId-key").</summary>
        internal static long Key(object id)
        {
            string s = id.ToString();
            return long.Parse(s.Substring(s.LastIndexOf('-') + 1));
        }
    }

    /// <summary>
    /// The steps the enhancer's _CrossDomainRun takes once the licence is accepted, with a licence
    /// string that cannot verify (none can be made here).
    /// </summary>
    class EnhancerBehindLicenceCheck : ZenreTra.Sdk.Enhancer.Enhancer
    {
        internal EnhancerBehindLicenceCheck(string assembly)
        {
            InitParams(assembly, null, null, null, 1, false, true, false, new ArrayList());
        }

        protected override void _CrossDomainRun(ZenreTra.Sdk.Enhancer.AssemblyLoader assemblyLoader)
        {
            inAssemblyFileName = MakeTempFilename(outAssemblyFileName);
            pdbOutFileName = Path.ChangeExtension(outAssemblyFileName, "pdb");
            pdbFileName = MakeTempFilename(pdbOutFileName);
            CheckReferencedAssemblies();
            CopyFilesForEnhancment();
            Assembly inAssembly = Assembly.LoadFrom(inAssemblyFileName);
            CheckRaldeVexVersion(inAssembly);
            InputLoaded(inAssembly);
            instanceErrors.InputAssembly = inAssembly;
            assemblyLoader.StartResolveHandler();
            try
            {
                DeleteFile(outAssemblyFileName);
                DeleteFile(pdbOutFileName);
                EnhanceAssembly(inAssembly, outAssemblyFileName, assemblyLoader, verboseMode, "no-licence");
            }
            finally
            {
                assemblyLoader.StopResolveHandler();
            }
        }

        /// <summary>Called with the copy the enhancer reads, before it is enhanced.</summary>
        protected virtual void InputLoaded(Assembly inAssembly)
        {
        }

        internal int Errors
        {
            get { return enhancerResult; }
        }

        /// <summary>
        /// The assembly (name.dll) compiled from the source and rewritten by the enhancer in a domain
        /// of its own, so that the unenhanced classes are never loaded in this one.
        /// </summary>
        internal static string EnhancedModel(string source, string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "pm-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            CompilerParameters p = new CompilerParameters();
            p.OutputAssembly = Path.Combine(dir, name + ".dll");
            p.ReferencedAssemblies.Add("System.dll");
            p.ReferencedAssemblies.Add(typeof(PersistentAttribute).Assembly.Location);
            CompilerResults r = new CSharpCodeProvider().CompileAssemblyFromSource(p, source);
            Assert.False(r.Errors.HasErrors, r.Errors.Count > 0 ? r.Errors[0].ToString() : "");

            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = Path.GetDirectoryName(new Uri(typeof(EnhancerBehindLicenceCheck).Assembly.CodeBase).LocalPath);
            AppDomain domain = AppDomain.CreateDomain("enhance", null, setup);
            try
            {
                domain.SetData("file", p.OutputAssembly);
                domain.DoCallBack(new CrossAppDomainDelegate(Enhance));
                Assert.Equal(0, domain.GetData("errors"));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
            return p.OutputAssembly;
        }

        static void Enhance()
        {
            EnhancerBehindLicenceCheck enhancer = new EnhancerBehindLicenceCheck((string)AppDomain.CurrentDomain.GetData("file"));
            enhancer.CrossDomainRun();
            AppDomain.CurrentDomain.SetData("errors", enhancer.Errors);
        }
    }
}
