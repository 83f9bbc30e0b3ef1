using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using OpenAccess;
using OpenAccess.RT.sql;
using OpenAccess.SPI;
using Tests.Engine.Ado;
using Xunit;

namespace Tests.Engine.Schema
{
    /// <summary>
    /// A persistent class of the test assembly, for the schema tool.
    /// </summary>
    [Persistent]
    public class SchemaShopItem
    {
        private string name;
        private int quantity;

        public SchemaShopItem(string name, int quantity)
        {
            this.name = name;
            this.quantity = quantity;
        }
    }

    /// <summary>
    /// Issue 10 (J5): the schema tool against the MariaDB of BACKEND_MYSQL. Create schema writes
    /// the script and runs it with -direct, migrate adds the column of a field the table lacks,
    /// create database makes a new database. The schema adapter is reached as the IDE and the
    /// command line reach it, through the genie backend.
    /// </summary>
    public class SchemaToolTests
    {
        const string Db = "backend_schema";
        const string Table = "schema_shop_item";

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
            string dir = Path.Combine(Path.GetTempPath(), "backend-schema-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// The schema tool reads the connection from a configuration file, as the IDE passes the
        /// project's: connection SchemaConnection to database db.
        /// </summary>
        static SchemaProperties Props(string db, bool direct, string outDir)
        {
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
                "<backendconfigurations><backendconfiguration id='mysqlConfiguration' backend='mysql' />" +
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
            return Adapter().Create(typeof(SchemaToolTests).Assembly, new ArrayList(), Props(db, direct, outDir), new SchemaCreateProperties(), null);
        }

        [Fact]
        public void CreateSchemaWritesTheScriptAndRunsItWithDirect()
        {
            AdoDriverTests.FreshDatabase(Db);
            string script = Create(Db, false, OutDir());
            Assert.Contains("CREATE TABLE " + Table + " (", File.ReadAllText(script));
            Assert.False(Works(Db, "SELECT quantity FROM " + Table));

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

            string script = Adapter().Update(typeof(SchemaToolTests).Assembly, new ArrayList(), Props(Db, true, OutDir()), new SchemaUpdateProperties(), null);
            Assert.Contains("ADD COLUMN quantity", File.ReadAllText(script));
            Assert.True(Works(Db, "SELECT quantity FROM " + Table));
        }

        [Fact]
        public void CreateDatabaseMakesANewDatabase()
        {
            const string newDb = "backend_schema_new";
            AdoDriverTests.Sql(AdoDriverTests.Database, "DROP DATABASE IF EXISTS " + newDb);
            DatabaseCreationProperties props = new DatabaseCreationProperties();
            Adapter().CreateDatabase(typeof(SchemaToolTests).Assembly, new ArrayList(), Props(newDb, true, OutDir()), props, null);
            Assert.False(props.DatabaseExisted);
            Assert.True(Works(newDb, "SELECT 1"));

            DatabaseCreationProperties check = new DatabaseCreationProperties();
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
            string exe = Path.Combine(Path.Combine(Path.GetDirectoryName(testDir), "SchemaTool"), "VSchema.exe");
            SchemaProperties p = Props(Db, true, OutDir());
            Assert.Equal(0, Run(exe, "-assembly:" + typeof(SchemaToolTests).Assembly.Location + " -create -direct -outputDir:" + p.OutputDir +
                                     " -config:" + p.Config + " -connectionId:" + p.ConnectionId));
            Assert.True(Works(Db, "SELECT name, quantity FROM " + Table));
            // no assembly given
            Assert.Equal(1, Run(exe, "-create -config:" + p.Config + " -connectionId:" + p.ConnectionId));
        }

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
