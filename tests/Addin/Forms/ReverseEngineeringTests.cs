using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using IdeHost;
using OpenAccess.Sdk.Addin.VSAddin;
using Tests.Engine.Ado;
using Xunit;
using static Tests.Addin.Forms.FormsHost;

namespace Tests.Addin.Forms
{
    /// <summary>
    /// Reverse engineering of a MariaDB schema, in the IDE (ReverseEngineering.
    /// ExecuteReverseEngineering -> MainForm with its class and tree views, SelectClassCtrl ->
    /// the generated classes added to the project, their mapping into its config) and from the
    /// command line (VReverse -> ReverseEngineering.Run).
    /// </summary>
    [Collection("Addin host")]
    public class ReverseEngineeringTests
    {
        const string Db = "forms_reverse";

        /// <summary>
        /// A static constructor runs once, before the first test of the class. The database is
        /// dropped and made again, so every run reverse engineers exactly these two tables.
        /// customer must exist before orders can reference it.
        /// </summary>
        static ReverseEngineeringTests()
        {
            AdoDriverTests.FreshDatabase(Db);
            AdoDriverTests.Sql(Db, "CREATE TABLE customer (id INT NOT NULL AUTO_INCREMENT PRIMARY KEY, name VARCHAR(80) NOT NULL, rating INT) ENGINE=InnoDB");
            // This foreign key is what gives Orders a Customer reference (checked below) rather
            // than a plain customer_id field.
            AdoDriverTests.Sql(Db, "CREATE TABLE orders (order_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY, amount DECIMAL(10,2), customer_id INT, "
                + "CONSTRAINT fk_orders_customer FOREIGN KEY (customer_id) REFERENCES customer(id)) ENGINE=InnoDB");
        }

        /// <summary>OK in both dialogs adds a class file for each table and maps them in the config file.</summary>
        [Fact]
        public void Ok_AddsTheGeneratedClassesAndTheirMapping()
        {
            using (FormDriver driver = new FormDriver())
            {
                OpenAccessAddin80 addin = Connect();
                try
                {
                    SampleProject sample = OpenSample(Db);
                    string column = null;
                    // Handlers are registered by form name before Exec, so they are in place when
                    // the forms open.
                    driver.On("MainForm", form =>
                    {
                        // the tree view shows a column's field when it is selected
                        FormDriver.Find<TabControl>(form, "tabContro1").SelectedIndex = 1;
                        TreeView tree = FormDriver.Find<TreeView>(form, "tableTreeView");
                        // This is the first column of the first table node. The expected "id"
                        // relies on customer being listed before orders, whose first column is
                        // order_id.
                        tree.SelectedNode = tree.Nodes[0].Nodes[0];
                        column = FormDriver.Find<Label>(form, "labelColumnName").Text;
                        FormDriver.ButtonText(form, "OK").PerformClick();
                    });
                    driver.On("SelectClassCtrl", form => FormDriver.ButtonText(form, "OK").PerformClick());
                    // ClosedText is the failure message, so a failed run shows what the dialogs
                    // showed.
                    Assert.True(Exec(addin, "ReverseEngineering"), driver.ClosedText);
                    Assert.True(driver.Done && driver.Failure == null, driver.ClosedText + driver.Failure);
                    Assert.Equal("id", column);

                    // ItemNames gives an ArrayList; it is turned into an array so Assert.Contains
                    // can search it.
                    string[] items = (string[])ItemNames(sample).ToArray(typeof(string));
                    Assert.Contains("Customer.cs", items);
                    Assert.Contains("Orders.cs", items);
                    Assert.Contains("reversemapping.config", items);
                    string customer = File.ReadAllText(Path.Combine(sample.Dir, "Customer.cs"));
                    Assert.Contains("namespace Sample", customer);
                    Assert.Contains("[OpenAccess.Persistent", customer);
                    // The reference field is named after the table the foreign key points to.
                    Assert.Contains("private Customer customer;", File.ReadAllText(Path.Combine(sample.Dir, "Orders.cs")));

                    XmlDocument config = Config(sample);
                    // The class is mapped to its table by the db-table-name extension, whose value
                    // is the table's name as in the schema.
                    Assert.Equal("customer", Find(config, "mappings/mapping/namespace/class[@name='Customer']/extension[@key='db-table-name']").GetAttribute("value"));
                    // the schema's AUTO_INCREMENT keys are the classes' key generator
                    Assert.Equal("AUTOINC", Find(config, "mappings/mapping/namespace/class[@name='Orders']/extension[@key='db-key-generator']").GetAttribute("value"));
                }
                finally
                {
                    Disconnect(addin);
                }
            }
        }

        /// <summary>Cancel in the mapping dialog leaves the project as it was.</summary>
        [Fact]
        public void Cancel_AddsNothing()
        {
            using (FormDriver driver = new FormDriver())
            {
                OpenAccessAddin80 addin = Connect();
                try
                {
                    SampleProject sample = OpenSample(Db);
                    // The config is read before the run, so an untouched project compares equal as
                    // text.
                    string before = File.ReadAllText(sample.ConfigFile);
                    driver.On("MainForm", form => FormDriver.ButtonText(form, "Cancel").PerformClick());
                    // The result is not checked here; only the project's state after Cancel
                    // matters.
                    Exec(addin, "ReverseEngineering");
                    Assert.True(driver.Done && driver.Failure == null, driver.ClosedText + driver.Failure);
                    // The sample project starts with two items. Any generated class or config file
                    // would raise the count.
                    Assert.Equal(2, ItemNames(sample).Count);
                    Assert.Equal(before, File.ReadAllText(sample.ConfigFile));
                }
                finally
                {
                    Disconnect(addin);
                }
            }
        }

        /// <summary>
        /// VReverse.exe sits in a VReverse folder beside the test assembly's folder, not inside it.
        /// </summary>
        static string VReverse()
        {
            string testDir = Path.GetDirectoryName(typeof(ReverseEngineeringTests).Assembly.Location);
            return Path.Combine(Path.Combine(Path.GetDirectoryName(testDir), "VReverse"), "VReverse.exe");
        }

        static int Run(string args, out string output)
        {
            // The tool runs under mono. Its path is quoted so a folder with spaces stays one
            // argument.
            ProcessStartInfo si = new ProcessStartInfo("mono", "\"" + VReverse() + "\" " + args);
            si.UseShellExecute = false;
            si.RedirectStandardOutput = true;
            si.RedirectStandardError = true;
            Process p = Process.Start(si);
            // stdout and stderr are joined so an assertion message shows everything the tool
            // printed.
            output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
            p.WaitForExit();
            return p.ExitCode;
        }

        /// <summary>
        /// -gui- turns off the dialogs, so a failure cannot leave the tool waiting. The templates
        /// come from PCClassGeneration next to the exe. The folder is passed without a trailing
        /// separator.
        /// </summary>
        static string Options(string db, string dir)
        {
            return "-backend:mysql -server:" + AdoDriverTests.Server + ":" + AdoDriverTests.Port + " -user:" + AdoDriverTests.User
                + " -password:" + AdoDriverTests.Password + " -base:" + db + " -gui- -namespace:Shop"
                + " -templateDir:" + Path.Combine(Path.GetDirectoryName(VReverse()), "PCClassGeneration")
                + " -sourceDir:" + dir + " -out:" + Path.Combine(dir, "settings.xml") + " -mapping:" + Path.Combine(dir, "mapping.config");
        }

        /// <summary>VReverse writes the classes, the mapping and the settings into the folder given (without a trailing separator).</summary>
        [Fact]
        public void CommandLine_WritesClassesMappingAndSettings()
        {
            // Each run gets its own folder from eight hex digits of a new Guid. The finally block
            // removes it with its contents.
            string dir = Path.Combine(Path.GetTempPath(), "vreverse-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(dir);
            try
            {
                string output;
                Assert.True(Run(Options(Db, dir), out output) == 0, output);
                Assert.Contains("namespace Shop", File.ReadAllText(Path.Combine(dir, "Customer.cs")));
                Assert.True(File.Exists(Path.Combine(dir, "Orders.cs")));
                XmlDocument mapping = new XmlDocument();
                mapping.Load(Path.Combine(dir, "mapping.config"));
                Assert.NotNull(mapping.SelectSingleNode("//namespace[@name='Shop']/class[@name='Orders']/field[@name='customer']"));
                XmlDocument settings = new XmlDocument();
                settings.Load(Path.Combine(dir, "settings.xml"));
                // isAutoInc follows AUTO_INCREMENT in the schema: customer.id has it, rating does
                // not.
                Assert.Equal("true", ((XmlElement)settings.SelectSingleNode("//table[@name='customer']/column[@name='id']")).GetAttribute("isAutoInc"));
                Assert.Equal("false", ((XmlElement)settings.SelectSingleNode("//table[@name='customer']/column[@name='rating']")).GetAttribute("isAutoInc"));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        /// <summary>Without the dialogs (-gui-) a failure is printed and ends the tool with 1 (no message box waits).</summary>
        [Fact]
        public void CommandLine_FailurePrintedExitCode1()
        {
            string dir = Path.Combine(Path.GetTempPath(), "vreverse-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(dir);
            try
            {
                string output;
                // A database that does not exist makes the tool fail before any class file is
                // written.
                Assert.Equal(1, Run(Options("forms_no_such_database", dir), out output));
                Assert.Contains("Error: ", output);
                Assert.Empty(Directory.GetFiles(dir, "*.cs"));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
