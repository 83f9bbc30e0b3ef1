using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Xml;
using IdeHost;
using OpenAccess.Sdk.Addin.VSAddin;
using Xunit;
using static Tests.Addin.Forms.FormsHost;

namespace Tests.Addin.Forms
{
    /// <summary>
    /// The Enable Project wizard (VSHandler.enableprojectCEH -> Wizard, Page1-Page4 ->
    /// ProjectEnabler) as a real window, worked as a user does; Page3's Test Connection button
    /// opens TestConnection against MariaDB.
    /// </summary>
    [Collection("Addin host")]
    public class EnableProjectWizardTests
    {
        static Button Button(Form form, string text)
        {
            return FormDriver.ButtonText(form, text);
        }

        /// <summary>Pages 2 and 3 filled for MySql on the server and port given.</summary>
        static void FillPages2And3(Form wizard, string connectionId, string server)
        {
            // From Page1 to Page2, where the backend and the connection id are chosen.
            Button(wizard, "Next >").PerformClick();
            FormDriver.Find<ComboBox>(wizard, "comboBoxDBBackend").SelectedItem = "MySql";
            FormDriver.Find<TextBox>(wizard, "textBoxConnectionId").Text = connectionId;
            Button(wizard, "Next >").PerformClick();
            // The server field takes host and port together, as in "host:3306".
            FormDriver.Find<TextBox>(wizard, "textBoxServerLogical").Text = server;
            FormDriver.Find<TextBox>(wizard, "textBoxDataBaseName").Text = Setting("Database");
            FormDriver.Find<TextBox>(wizard, "textBoxUser_mssql").Text = Setting("Uid");
            FormDriver.Find<TextBox>(wizard, "textBoxPassword_mssql").Text = Setting("Pwd");
        }

        /// <summary>Clicks Test Connection and returns what the test dialog reports once done.</summary>
        static string TestConnection(Form wizard)
        {
            Button(wizard, "Test Connection").PerformClick();
            Form dialog = null;
            // The test dialog is polled for by its name, not handled by driver.On.
            WaitFor(() => (dialog = OpenForm("TestConnection")) != null);
            TextBox state = FormDriver.Find<TextBox>(dialog, "textBoxState");
            // Waits for either outcome; a text with neither keeps WaitFor waiting until it gives
            // up.
            WaitFor(() => state.Text.Contains("SUCCESSFULLY") || state.Text.Contains("could not"));
            string text = state.Text;
            // Closed here so the next call finds a new dialog rather than this one.
            dialog.Close();
            return text;
        }

        static string ServerWithPort()
        {
            return Setting("Server") + ":" + Setting("Port");
        }

        /// <summary>A port of this machine no server listens on.</summary>
        static int FreePort()
        {
            // Port 0 lets the system pick a free port on the server's first address.
            TcpListener listener = new TcpListener(Dns.GetHostAddresses(Setting("Server"))[0], 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // Once stopped, nothing listens on the port, so a connection to it is refused.
            listener.Stop();
            return port;
        }

        /// <summary>Finish writes the connection and its backend configuration and adds the scope provider class.</summary>
        [Fact]
        public void Finish_WritesTheConnectionAndAddsTheScopeProvider()
        {
            using (FormDriver driver = new FormDriver())
            {
                OpenAccessAddin80 addin = Connect();
                try
                {
                    SampleProject sample = OpenSample(null);
                    driver.On("Wizard", wizard =>
                    {
                        FillPages2And3(wizard, "WizConnection", ServerWithPort());
                        // From Page3 to Page4 before Finish.
                        Button(wizard, "Next >").PerformClick();
                        Button(wizard, "Finish").PerformClick();
                    });
                    Assert.True(Exec(addin, "EnableProject"), driver.ClosedText);
                    Assert.Null(driver.Failure);

                    XmlDocument config = Config(sample);
                    XmlElement connection = Find(config, "connections/connection[@id='WizConnection']");
                    Assert.NotNull(connection);
                    Assert.Equal(ServerWithPort(), connection["servername"].InnerText);
                    Assert.Equal(Setting("Database"), connection["databasename"].InnerText);
                    // The backend configuration is named after the connection id with
                    // "Configuration" appended.
                    Assert.Equal("WizConnectionConfiguration", connection["backendconfigurationname"].InnerText);
                    Assert.Equal("mysql", Find(config, "backendconfigurations/backendconfiguration[@id='WizConnectionConfiguration']").GetAttribute("backend"));
                    // The project also records the connection id chosen.
                    Assert.Equal("WizConnection", sample.Project.ProjectGlobals.Values["OpenAccess_ConnectionId"]);

                    Assert.Contains("ObjectScopeProvider1.cs", (string[])ItemNames(sample).ToArray(typeof(string)));
                    string provider = File.ReadAllText(Path.Combine(sample.Dir, "ObjectScopeProvider1.cs"));
                    Assert.Contains("namespace Sample", provider);
                    Assert.Contains("OpenAccess.Database.Get(\"WizConnection\")", provider);
                }
                finally
                {
                    Disconnect(addin);
                }
            }
        }

        /// <summary>
        /// Test Connection reports a reachable MariaDB as connected and a server that does not
        /// answer as such (a connection failure is not taken for the probe table's absence).
        /// </summary>
        [Fact]
        public void TestConnection_ReportsReachableAndUnreachableServer()
        {
            using (FormDriver driver = new FormDriver())
            {
                OpenAccessAddin80 addin = Connect();
                try
                {
                    OpenSample(null);
                    string reachable = null;
                    string unreachable = null;
                    driver.On("Wizard", wizard =>
                    {
                        FillPages2And3(wizard, "TestedConnection", ServerWithPort());
                        reachable = TestConnection(wizard);
                        // Same wizard, only the port changed, so only the unreachable server can
                        // make the difference.
                        FormDriver.Find<TextBox>(wizard, "textBoxServerLogical").Text = Setting("Server") + ":" + FreePort();
                        unreachable = TestConnection(wizard);
                        Button(wizard, "Cancel").PerformClick();
                    });
                    // Exec returns false because the wizard was cancelled after the tests.
                    Assert.False(Exec(addin, "EnableProject"));
                    Assert.Null(driver.Failure);
                    Assert.Contains("TESTS COMPLETED SUCCESSFULLY!", reachable);
                    Assert.True(unreachable.Contains("No Server."), unreachable);
                    // A connection failure must not be reported as a success.
                    Assert.DoesNotContain("SUCCESSFULLY", unreachable);
                }
                finally
                {
                    Disconnect(addin);
                }
            }
        }
    }
}
