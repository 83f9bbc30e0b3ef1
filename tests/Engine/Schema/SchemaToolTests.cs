using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Xml;
using com.valvirel.core.metadata.parser;
using Microsoft.CSharp;
using OpenAccess;
using OpenAccess.RT;
using OpenAccess.RT.sql;
using OpenAccess.SPI;
using Tests.Engine.Ado;
using Tests.Engine.Persistence;
using Xunit;

namespace Tests.Engine.Schema
{
    /// <summary>
    /// A persistent class of the test assembly, for the schema tool.
    /// </summary>
    [Persistent]
    public class SchemaShopItem
    {
        /// <summary>
        /// The tests expect this class to become table schema_shop_item with columns name and
        /// quantity.
        /// </summary>
        private string name;
        private int quantity;

        public SchemaShopItem(string name, int quantity)
        {
            this.name = name;
            this.quantity = quantity;
        }
    }

    /// <summary>
    /// The schema tool against the MariaDB of BACKEND_MYSQL. Create schema writes
    /// the script and runs it with -direct, migrate adds the column of a field the table lacks,
    /// create database makes a new database. The schema adapter is reached as the IDE and the
    /// command line reach it, through the genie backend.
    /// </summary>
    public class SchemaToolTests
    {
        /// <summary>
        /// Every test on this database starts with FreshDatabase, so none depends on what another
        /// left behind.
        /// </summary>
        const string Db = "backend_schema";
        const string Table = "schema_shop_item";

        /// <summary>
        /// Any exception counts as failure, so a missing table or column reads as false.
        /// </summary>
        static bool Works(string db, string sql)
        {
            try
            {
                AdoDriverTests.Sql(db, sql);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        static string OutDir()
        {
            // A new directory on each call, so a script or config from an earlier run is never
            // read; the test with VReverse takes the first .sql file found.
            string dir = Path.Combine(Path.GetTempPath(), "backend-schema-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// The schema tool reads the connection from a configuration file, as the IDE passes the
        /// project's: connection SchemaConnection to database db, its backend configuration
        /// holding the mapping given.
        /// </summary>
        static SchemaProperties Props(string db, bool direct, string outDir, string mapping = "")
        {
            // The values are put into the XML unescaped, so none may hold markup characters such
            // as < or &. An empty mapping leaves the backend configuration element empty.
            string config = Path.Combine(outDir, "App.config");
            File.WriteAllText(config,
                "<?xml version='1.0'?><configuration><openaccess>" +
                "<connections><connection id='SchemaConnection'>" +
                "<databasename>" + db + "</databasename><servername>" + AdoDriverTests.Server + "</servername>" +
                "<port>" + AdoDriverTests.Port + "</port>" +
                "<user>" + AdoDriverTests.User + "</user><password>" + AdoDriverTests.Password + "</password>" +
                "<connectionParams>SslMode=None</connectionParams>" +
                "<backendconfigurationname>mysqlConfiguration</backendconfigurationname>" +
                "</connection></connections>" +
                "<backendconfigurations><backendconfiguration id='mysqlConfiguration' backend='mysql'>" + mapping + "</backendconfiguration>" +
                "</backendconfigurations>" +
                "</openaccess></configuration>");
            SchemaProperties p = new SchemaProperties();
            p.Config = config;
            p.ConnectionId = "SchemaConnection";
            p.Direct = direct;
            p.OutputDir = outDir;
            return p;
        }

        static ISchemaAdapter Adapter()
        {
            return Backends.GetGenieBackend().GetSchemaAdapter();
        }

        static string Create(string db, bool direct, string outDir)
        {
            // The test assembly itself is the model, so SchemaShopItem is the class the tool maps.
            return Adapter().Create(typeof(SchemaToolTests).Assembly, new ArrayList(), Props(db, direct, outDir), new SchemaCreateProperties(), null);
        }

        [Fact]
        public void CreateSchemaWritesTheScriptAndRunsItWithDirect()
        {
            AdoDriverTests.FreshDatabase(Db);
            // Without direct only the script is written, and the returned path points to it. The
            // table must not exist afterwards.
            string script = Create(Db, false, OutDir());
            Assert.Contains("CREATE TABLE " + Table + " (", File.ReadAllText(script));
            Assert.False(Works(Db, "SELECT quantity FROM " + Table));

            // The same create with direct runs the script, after which both columns exist.
            Create(Db, true, OutDir());
            Assert.True(Works(Db, "SELECT name, quantity FROM " + Table));
        }

        [Fact]
        public void MigrateAddsTheColumnOfANewField()
        {
            AdoDriverTests.FreshDatabase(Db);
            Create(Db, true, OutDir());
            // the table as it was before the class gained the field quantity
            AdoDriverTests.Sql(Db, "ALTER TABLE " + Table + " DROP COLUMN quantity");

            // With direct the update both writes its script and runs it.
            string script = Adapter().Update(typeof(SchemaToolTests).Assembly, new ArrayList(), Props(Db, true, OutDir()), new SchemaUpdateProperties(), null);
            Assert.Contains("ADD COLUMN quantity", File.ReadAllText(script));
            Assert.True(Works(Db, "SELECT quantity FROM " + Table));
        }

        [Fact]
        public void CreateDatabaseMakesANewDatabase()
        {
            const string newDb = "backend_schema_new";
            // Dropped from the default database, since a connection to the database being dropped
            // cannot be the one used.
            AdoDriverTests.Sql(AdoDriverTests.Database, "DROP DATABASE IF EXISTS " + newDb);
            DatabaseCreationProperties props = new DatabaseCreationProperties();
            Adapter().CreateDatabase(typeof(SchemaToolTests).Assembly, new ArrayList(), Props(newDb, true, OutDir()), props, null);
            // The database was dropped just before, so it must be reported as new.
            Assert.False(props.DatabaseExisted);
            Assert.True(Works(newDb, "SELECT 1"));

            DatabaseCreationProperties check = new DatabaseCreationProperties();
            // CheckOnly on a database that now exists fails with the message DatabaseExisted
            // instead of reporting it.
            check.CheckOnly = true;
            ApplicationException e = Assert.Throws<ApplicationException>(() =>
                Adapter().CreateDatabase(typeof(SchemaToolTests).Assembly, new ArrayList(), Props(newDb, true, OutDir()), check, null));
            Assert.Equal("DatabaseExisted", e.Message);
        }

        /// <summary>
        /// The command line start: VSchema parses the options, runs the adapter, prints its
        /// messages and exits with 1 on an error.
        /// </summary>
        [Fact]
        public void CommandLineCreatesTheSchema()
        {
            AdoDriverTests.FreshDatabase(Db);
            string testDir = Path.GetDirectoryName(typeof(SchemaToolTests).Assembly.Location);
            // VSchema.exe sits in a SchemaTool directory beside the test directory.
            string exe = Path.Combine(Path.Combine(Path.GetDirectoryName(testDir), "SchemaTool"), "VSchema.exe");
            SchemaProperties p = Props(Db, true, OutDir());
            // Arguments are joined with spaces and not quoted, so none of these paths may contain
            // a space.
            Assert.Equal(0, Run(exe, "-assembly:" + typeof(SchemaToolTests).Assembly.Location + " -create -direct -outputDir:" + p.OutputDir +
                                     " -config:" + p.Config + " -connectionId:" + p.ConnectionId));
            Assert.True(Works(Db, "SELECT name, quantity FROM " + Table));
            // no assembly given
            Assert.Equal(1, Run(exe, "-create -config:" + p.Config + " -connectionId:" + p.ConnectionId));
        }

        /// <summary>
        /// On tables of one's own (an AUTO_INCREMENT key, a foreign key)
        /// the classes and the mapping VReverse writes map back onto them. With the mapping in
        /// the configuration the migration finds nothing to change, and an object stored through
        /// the classes (enhanced behind the licence check) lands in the tables' own columns, gets
        /// the key the database gave it and reads back.
        /// </summary>
        [Fact]
        public void ReverseEngineeredClassesMapBackOntoTheirTables()
        {
            const string db = "backend_schema_reverse";
            AdoDriverTests.FreshDatabase(db);
            // writer gets its key from AUTO_INCREMENT, while volume's key is set by hand (7
            // below).
            AdoDriverTests.Sql(db, "CREATE TABLE writer (writer_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY, pen_name VARCHAR(60) NOT NULL) ENGINE=InnoDB");
            AdoDriverTests.Sql(db, "CREATE TABLE volume (volume_id INT NOT NULL PRIMARY KEY, title VARCHAR(100), writer_id INT, "
                + "CONSTRAINT fk_volume_writer FOREIGN KEY (writer_id) REFERENCES writer(writer_id)) ENGINE=InnoDB");
            string dir = OutDir();
            string tools = Path.GetDirectoryName(Path.GetDirectoryName(typeof(SchemaToolTests).Assembly.Location));
            Assert.Equal(0, Run(Path.Combine(tools, "VReverse", "VReverse.exe"), "-backend:mysql -server:" + AdoDriverTests.Server + ":" + AdoDriverTests.Port
                + " -base:" + db + " -user:" + AdoDriverTests.User + " -password:" + AdoDriverTests.Password + " -gui- -namespace:Library"
                + " -templateDir:" + Path.Combine(tools, "VReverse", "PCClassGeneration") + " -sourceDir:" + dir
                + " -out:" + Path.Combine(dir, "settings.xml") + " -mapping:" + Path.Combine(dir, "mapping.config")));
            // Both files begin with using System. After concatenation the second copy would follow
            // a namespace declaration, which C# rejects, so every copy is removed and one is put
            // at the top.
            string source = "using System;\n" + (File.ReadAllText(Path.Combine(dir, "Writer.cs")) + File.ReadAllText(Path.Combine(dir, "Volume.cs"))).Replace("using System;", "");
            string mapping = File.ReadAllText(Path.Combine(dir, "mapping.config"));

            // the schema tool reads the plain classes: the enhanced ones would meet the licence check
            CompilerParameters cp = new CompilerParameters();
            // The assembly is written to disk because VSchema gets it by path.
            cp.OutputAssembly = Path.Combine(dir, "Library.dll");
            cp.ReferencedAssemblies.Add("System.dll");
            cp.ReferencedAssemblies.Add(typeof(PersistentAttribute).Assembly.Location);
            Assert.False(new CSharpCodeProvider().CompileAssemblyFromSource(cp, source).Errors.HasErrors);
            SchemaProperties p = Props(db, false, dir, mapping);
            Assert.Equal(0, Run(Path.Combine(tools, "SchemaTool", "VSchema.exe"), "-assembly:" + cp.OutputAssembly + " -update -outputDir:" + dir
                + " -config:" + p.Config + " -connectionId:" + p.ConnectionId));
            // An update whose script holds no CREATE, ALTER or DROP shows that the mapping matches
            // the tables as they stand.
            Assert.DoesNotMatch("CREATE|ALTER|DROP", File.ReadAllText(Directory.GetFiles(dir, "*.sql")[0]));

            Assembly model = Assembly.LoadFrom(EnhancerBehindLicenceCheck.EnhancedModel(source, "Library"));
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(mapping);
            PersistenceManagerFactory pmf = PersistenceModel.OpenFactory(model,
                AdoDriverTests.Url(db) + ";User=" + AdoDriverTests.User + ";Password=" + AdoDriverTests.Password, new MetaDataParser().parse(doc));
            PersistenceManager pm = pmf.getPersistenceManager();
            pm.currentTransaction().begin();
            // No key is set on the writer. The WriterId read below is the one AUTO_INCREMENT gave
            // it.
            object writer = Activator.CreateInstance(model.GetType("Library.Writer"));
            PersistenceModel.Set(writer, "PenName", "Ann");
            object volume = Activator.CreateInstance(model.GetType("Library.Volume"));
            PersistenceModel.Set(volume, "VolumeId", 7);
            PersistenceModel.Set(volume, "Title", "First");
            PersistenceModel.Set(volume, "Writer", writer);
            // Only the volume is made persistent; the join below expects the writer stored with
            // it.
            pm.makePersistent(volume);
            pm.currentTransaction().commit();
            // Taken before the persistence manager is closed, for the read-back through a new one.
            object id = Helper.getObjectId(volume);
            pm.close();

            Connection con = AdoDriverTests.Connect(db);
            PreparedStatement ps = con.prepareStatement("SELECT w.writer_id, w.pen_name FROM volume v JOIN writer w ON w.writer_id = v.writer_id WHERE v.volume_id = ?");
            ps.setInt(1, 7);
            ResultSet rs = ps.executeQuery();
            Assert.True(rs.next());
            // The key on the object must equal the one in the writer row the volume refers to.
            Assert.Equal((int)PersistenceModel.Get(writer, "WriterId"), rs.getInt(1));
            Assert.Equal("Ann", rs.getString(2));
            con.close();

            pm = pmf.getPersistenceManager();
            pm.currentTransaction().begin();
            object back = pm.getObjectById(id, true);
            Assert.Equal("First", PersistenceModel.Get(back, "Title"));
            Assert.Equal("Ann", PersistenceModel.Get(PersistenceModel.Get(back, "Writer"), "PenName"));
            pm.currentTransaction().commit();
            pm.close();
            pmf.close();
        }

        /// <summary>
        /// Runs the tool under mono. Output is read and discarded; only the exit code counts.
        /// </summary>
        static int Run(string exe, string args)
        {
            ProcessStartInfo si = new ProcessStartInfo("mono", "\"" + exe + "\" " + args);
            si.UseShellExecute = false;
            si.RedirectStandardOutput = true;
            si.RedirectStandardError = true;
            Process p = Process.Start(si);
            p.StandardOutput.ReadToEnd();
            p.StandardError.ReadToEnd();
            p.WaitForExit();
            return p.ExitCode;
        }
    }
}
