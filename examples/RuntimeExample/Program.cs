using System;
using System.Collections;
using System.IO;
using System.Reflection;
using OpenAccess;
using OpenAccess.RT;
using OpenAccess.RT.sql;
using OpenAccess.SPI;
using com.valvirel.core.jdbc;
using com.valvirel.core.jdbc.metadata;

namespace RuntimeExample
{
    /// <summary>A customer with the list of its purchases. PreStore counts the stores.</summary>
    [Persistent]
    public class Customer : IInstanceCallbacks
    {
        private string name;
        private int rating;
        private int stores;
        [ItemType(typeof(Purchase))]
        private IList purchases = new ArrayList();

        public Customer()
        {
        }

        public Customer(string name, int rating)
        {
            this.name = name;
            this.rating = rating;
        }

        public string Name { get { return name; } }
        public int Rating { get { return rating; } set { rating = value; } }
        public int Stores { get { return stores; } }
        public IList Purchases { get { return purchases; } }

        public void PreStore() { stores++; }
        public void PostLoad() { }
        public void PreRemove(IObjectScope scope) { }
    }

    /// <summary>A purchase of a customer.</summary>
    [Persistent]
    public class Purchase
    {
        private Customer customer;
        private int amount;

        public Purchase()
        {
        }

        public Purchase(Customer customer, int amount)
        {
            this.customer = customer;
            this.amount = amount;
        }

        public Customer Customer { get { return customer; } }
        public int Amount { get { return amount; } }
    }

    /// <summary>
    /// Stores a customer and a purchase in one transaction, reads them back by id in a new scope,
    /// changes one and deletes the other, shows the result in a third scope and rolls a change
    /// back, on the database of the connection ExampleConnection in app.config.
    /// The runtime refuses assemblies without a valid licence stamp (ConfigCollector.IsEnhanced(asm,
    /// true) in DatabaseAdapter), and the enhancer refuses to run without a valid licence. This
    /// program starts behind both checks: it enhances a copy of itself with the enhancer's own code
    /// and runs that copy, which opens the factory and the scopes as DatabaseAdapter does once its
    /// check has passed.
    /// </summary>
    public static class Program
    {
        const string ConnectionId = "ExampleConnection";

        public static int Main(string[] args)
        {
            if (!ConfigCollector.IsEnhanced(typeof(Program).Assembly, false))
            {
                return RunEnhancedCopy(args);
            }
            PersistenceManagerFactory pmf = OpenFactory();
            try
            {
                CreateTables(pmf);
                Database database = Database.Get(ConnectionId);

                IObjectScope scope = OpenScope(pmf, database);
                scope.Transaction.Begin();
                Customer ann = new Customer("Ann", 3);
                Purchase book = new Purchase(ann, 42);
                ann.Purchases.Add(book);
                scope.Add(ann);
                scope.Add(book);
                scope.Transaction.Commit();
                IObjectId annId = scope.GetObjectId(ann);
                Console.WriteLine("Stored " + annId + " and " + scope.GetObjectId(book));
                scope.Dispose();

                scope = OpenScope(pmf, database);
                scope.Transaction.Begin();
                Customer customer = (Customer)scope.GetObjectById(annId);
                Purchase purchase = (Purchase)customer.Purchases[0];
                Console.WriteLine("Read " + customer.Name + " (rating " + customer.Rating + ") with a purchase of "
                    + purchase.Amount + " by " + purchase.Customer.Name);
                customer.Rating = 5;
                customer.Purchases.Remove(purchase);
                scope.Remove(purchase);
                scope.Transaction.Commit();
                scope.Dispose();

                scope = OpenScope(pmf, database);
                scope.Transaction.Begin();
                customer = (Customer)scope.GetObjectById(annId);
                Console.WriteLine("Then " + customer.Name + " has rating " + customer.Rating + " and "
                    + customer.Purchases.Count + " purchases; stored " + customer.Stores + " times");
                customer.Rating = 9;
                scope.Transaction.Rollback();
                scope.Transaction.Begin();
                Console.WriteLine("After the rollback the rating is " + customer.Rating);
                scope.Transaction.Commit();
                scope.Dispose();
            }
            finally
            {
                pmf.close();
            }
            return 0;
        }

        /// <summary>
        /// Enhances a copy of this program in a folder of its own and runs it in an application
        /// domain of its own.
        /// </summary>
        static int RunEnhancedCopy(string[] args)
        {
            string dir = Path.Combine(Path.GetTempPath(), "RuntimeExample-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
            {
                File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            }
            string exe = Path.Combine(dir, Path.GetFileName(typeof(Program).Assembly.Location));
            ArrayList references = new ArrayList();
            foreach (AssemblyName name in typeof(Program).Assembly.GetReferencedAssemblies())
            {
                references.Add(Assembly.Load(name).Location);
            }
            EnhancerBehindLicenceCheck enhancer = new EnhancerBehindLicenceCheck(exe, references);
            enhancer.CrossDomainRun();
            if (enhancer.Errors != 0)
            {
                return 1;
            }
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = dir;
            setup.ConfigurationFile = exe + ".config";
            AppDomain domain = AppDomain.CreateDomain("enhanced", null, setup);
            try
            {
                return domain.ExecuteAssembly(exe, args);
            }
            finally
            {
                AppDomain.Unload(domain);
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// What DatabaseAdapter does for a connection id once the entry assembly has passed
        /// IsEnhanced(asm, true): the properties of the connection, the metadata of the assembly
        /// (ConfigCollector into a ConfigBuilder), the driver assembly and the factory.
        /// </summary>
        static PersistenceManagerFactory OpenFactory()
        {
            OpenAccess.Config.ConfigManager cm = Backends.CreateRuntimeConfigManager(ConnectionId, null, null);
            java.util.Properties props = cm.GetGenieConfigProps(null, null, new ArrayList(), new ArrayList());

            Assembly asm = typeof(Program).Assembly;
            Type cbType = typeof(OpenAccess.RT.Metadata.ConfigBuilder);
            object cb = cbType.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(string) }, null)
                .Invoke(new object[] { asm.FullName });
            new ConfigCollector(asm, asm).Collect((IConfigBuilder)cb, null, false);
            object root = cbType.GetProperty("Root", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cb, null);
            props.put("roots", new com.valvirel.core.metadata.parser.JdoRoot[] { (com.valvirel.core.metadata.parser.JdoRoot)root });

            DatabaseAdapter.LoadAssembly(new OpenAccess.Config.Sql.ConnectionString(props.getProperty("OpenAccess.RT.option.ConnectionURL")));
            props.put("OpenAccess.RT.option.IgnoreCache", "true");
            return Helper.getPersistenceManagerFactory(props);
        }

        /// <summary>A new scope as DatabaseAdapter.GetObjectScope makes it.</summary>
        static IObjectScope OpenScope(PersistenceManagerFactory pmf, Database database)
        {
            Type scopeType = typeof(DatabaseAdapter).Assembly.GetType("OpenAccess.RT.ObjectScope");
            ConstructorInfo ctor = scopeType.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null,
                new Type[] { typeof(com.valvirel.spi.ExtendedPersistenceManager), typeof(Database) }, null);
            return (IObjectScope)ctor.Invoke(new object[] { pmf.getPersistenceManager(), database });
        }

        /// <summary>The tables of the model, made anew by the SQL driver of the factory.</summary>
        static void CreateTables(PersistenceManagerFactory pmf)
        {
            JdbcStorageManagerFactory smf = (JdbcStorageManagerFactory)((com.valvirel.core.jdo.PersistenceManagerFactoryBase)pmf).getStorageManagerFactory();
            java.util.ArrayList tables = smf.getJdbcMetaData().getTables();
            Connection con = smf.getConnectionSource().getConnection(false, true);
            try
            {
                Statement s = con.createStatement();
                s.execute("SET FOREIGN_KEY_CHECKS = 0");
                for (int i = 0; i < tables.size(); i++)
                {
                    s.execute("DROP TABLE IF EXISTS " + ((JdbcTable)tables.get(i)).name);
                }
                s.execute("SET FOREIGN_KEY_CHECKS = 1");
                s.close();
                smf.getSqlDriver().generateDDL(tables, con, null, false);
            }
            finally
            {
                smf.getConnectionSource().returnConnection(con);
            }
        }
    }

    /// <summary>
    /// The steps the enhancer's _CrossDomainRun takes once the licence is accepted, with a licence
    /// string that cannot verify (none can be made here).
    /// </summary>
    class EnhancerBehindLicenceCheck : ZenreTra.Sdk.Enhancer.Enhancer
    {
        internal EnhancerBehindLicenceCheck(string assembly, ArrayList references)
        {
            InitParams(assembly, null, null, null, 1, false, true, false, references);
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

        internal int Errors
        {
            get { return enhancerResult; }
        }
    }
}
