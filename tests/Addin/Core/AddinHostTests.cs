using System;
using System.IO;
using System.Xml;
using EnvDTE;
using IdeHost;
using OpenAccess.Sdk.Addin.VSAddin;
using Xunit;
using static Tests.Addin.Forms.FormsHost;

namespace Tests.Addin.Core
{
    /// <summary>
    /// The IDE add-in loaded into the host stand-in
    /// (stubs/ide-host/Host) as the IDE loads it: OnConnection, the commands through
    /// QueryStatus/Exec, the host's build events, OnDisconnection. Its dialogs are read and
    /// closed by the host's DialogWatcher (needs an X display, as the Windows Forms tests do).
    /// The add-in keeps the first host it is given for the process, so all tests share one.
    /// </summary>
    [Collection("Addin host")]
    public class AddinHostTests
    {
        static readonly Host host = Tests.Addin.Forms.FormsHost.Host;

        static bool Enabled(OpenAccessAddin80 addin, string command)
        {
            return (host.QueryStatus(addin, Prefix + command) & vsCommandStatus.vsCommandStatusEnabled) != 0;
        }

        static string DialogsContaining(DialogWatcher watcher, string text)
        {
            foreach (string dialog in watcher.Dialogs)
            {
                if (dialog.IndexOf(text) >= 0)
                    return dialog;
            }
            return null;
        }

        /// <summary>Connecting adds the menus, commands, toolbox tab and extenders; disconnecting takes them away.</summary>
        [Fact]
        public void ConnectRegistersMenusToolboxAndExtenders_DisconnectRemovesThem()
        {
            using (DialogWatcher watcher = new DialogWatcher(host))
            {
                OpenAccessAddin80 addin = Connect();
                CommandBarStandIn menu = host.FindBar("VOA8");
                Assert.NotNull(menu);
                Assert.Equal(12, menu.ControlsStandIn.Count);
                Assert.NotNull(host.FindBar("VOA8_S"));
                Assert.Equal(12, host.Commands.Count);
                Assert.Equal("OpenAccess", ((ToolBoxTabStandIn)host.ToolBox.Tabs.List[0]).Name);
                Assert.Equal(5, host.ObjectExtenders.Providers.Count);
                Assert.True(host.Events.Build.HasListeners);
                Assert.True(host.Events.Solution.HasListeners);

                Disconnect(addin);
                Assert.Null(host.FindBar("VOA8"));
                Assert.Null(host.FindBar("VOA8_S"));
                Assert.Equal(0, host.Commands.Count);
                Assert.Equal(0, host.ToolBox.Tabs.Count);
                Assert.Equal(0, host.ObjectExtenders.Providers.Count);
                Assert.False(host.Events.Build.HasListeners);
                Assert.False(host.Events.Solution.HasListeners);
            }
        }

        /// <summary>Without a project the project commands are off, and Enable Project says why.</summary>
        [Fact]
        public void WithoutAProject_ProjectCommandsAreOff_EnableProjectSaysSo()
        {
            using (DialogWatcher watcher = new DialogWatcher(host))
            {
                OpenAccessAddin80 addin = Connect();
                try
                {
                    Assert.False(Enabled(addin, "UpdateConfigReferences"));
                    Assert.False(Enabled(addin, "DatabaseCreate"));
                    Assert.True(Enabled(addin, "LicenseInfo"));
                    Assert.False(host.Exec(addin, Prefix + "EnableProject"));
                    Assert.NotNull(DialogsContaining(watcher, "No current project"));
                }
                finally
                {
                    Disconnect(addin);
                }
            }
        }

        /// <summary>The persistent libraries the project references are written into its config file.</summary>
        [Fact]
        public void UpdateConfigReferences_WritesThePersistentLibraries()
        {
            using (DialogWatcher watcher = new DialogWatcher(host))
            {
                OpenAccessAddin80 addin = Connect();
                try
                {
                    SampleProject sample = OpenSample(null);
                    Assert.True(Enabled(addin, "UpdateConfigReferences"));
                    Assert.True(host.Exec(addin, Prefix + "UpdateConfigReferences"));

                    XmlDocument config = new XmlDocument();
                    config.Load(sample.ConfigFile);
                    XmlNodeList references = config.SelectNodes("//*[local-name()='references']/*[local-name()='reference']");
                    Assert.Equal(1, references.Count);
                    Assert.Equal("SampleModel", ((XmlElement)references[0]).GetAttribute("assemblyname"));
                    Assert.NotNull(DialogsContaining(watcher, "Config References Updated"));
                }
                finally
                {
                    Disconnect(addin);
                }
            }
        }

        /// <summary>A project that was never enabled is refused with the add-in's explanation.</summary>
        [Fact]
        public void UpdateConfigReferences_ProjectNotEnabledIsRefused()
        {
            using (DialogWatcher watcher = new DialogWatcher(host))
            {
                OpenAccessAddin80 addin = Connect();
                try
                {
                    SampleProject sample = OpenSample(null);
                    sample.Project.ProjectGlobals.Values.Remove("OpenAccess_Enhancing");
                    string before = File.ReadAllText(sample.ConfigFile);

                    Assert.False(host.Exec(addin, Prefix + "UpdateConfigReferences"));
                    Assert.NotNull(DialogsContaining(watcher, "not enabled"));
                    Assert.Equal(before, File.ReadAllText(sample.ConfigFile));
                }
                finally
                {
                    Disconnect(addin);
                }
            }
        }

        /// <summary>A finished build of an enhancing project reaches the enhancer, whose licence check refuses.</summary>
        [Fact]
        public void BuildEvent_ReachesTheEnhancer()
        {
            using (DialogWatcher watcher = new DialogWatcher(host))
            {
                OpenAccessAddin80 addin = Connect();
                try
                {
                    SampleProject sample = OpenSample(null);
                    sample.Build();
                    host.Events.Build.RaiseProjectBuild(sample.Project.UniqueName, "Debug", "Any CPU", true);

                    OutputWindowPaneStandIn pane = (OutputWindowPaneStandIn)host.OutputWindow.Panes.Item("OpenAccess");
                    string text = pane.Text.ToString();
                    Assert.True(text.Contains("OpenAccess: Enhancing " + sample.OutputAssembly + " - 1 error(s)"), text);
                    Assert.NotEmpty(pane.Tasks);
                }
                finally
                {
                    Disconnect(addin);
                }
            }
        }

        /// <summary>A failed build, and a project that does not enhance, are left alone.</summary>
        [Fact]
        public void BuildEvent_FailedBuildOrNotEnhancingIsLeftAlone()
        {
            using (DialogWatcher watcher = new DialogWatcher(host))
            {
                OpenAccessAddin80 addin = Connect();
                try
                {
                    SampleProject sample = OpenSample(null);
                    host.Events.Build.RaiseProjectBuild(sample.Project.UniqueName, "Debug", "Any CPU", false);
                    sample.SetSetting("Enhancing", "false");
                    host.Events.Build.RaiseProjectBuild(sample.Project.UniqueName, "Debug", "Any CPU", true);

                    foreach (OutputWindowPaneStandIn pane in host.OutputWindow.Panes.List)
                        Assert.DoesNotContain(sample.Dir, pane.Text.ToString());
                }
                finally
                {
                    Disconnect(addin);
                }
            }
        }

        /// <summary>Create Database is refused for a project whose UpdateDatabase setting is off.</summary>
        [Fact]
        public void CreateDatabase_UpdateDatabaseOffIsRefused()
        {
            using (DialogWatcher watcher = new DialogWatcher(host))
            {
                OpenAccessAddin80 addin = Connect();
                try
                {
                    SampleProject sample = OpenSample(null);
                    sample.SetSetting("UpdateDatabase", "false");
                    host.Exec(addin, Prefix + "DatabaseCreate");
                    Assert.NotNull(DialogsContaining(watcher, "'Update Database' property of \"Sample\" project set to False"));
                }
                finally
                {
                    Disconnect(addin);
                }
            }
        }

        /// <summary>
        /// Create Database makes the schema of the sample's persistent class in MariaDB
        /// (BACKEND_MYSQL, build/mariadb.sh); run again, it reports the table that exists (and the
        /// add-in unloads the schema task's domain); Update Database adds the column of a new field.
        /// </summary>
        [Fact]
        public void CreateDatabaseMakesTheSchema_UpdateDatabaseMigratesIt()
        {
            string env = Connection(null);
            string database = "addintest" + Guid.NewGuid().ToString("N").Substring(0, 8);

            using (DialogWatcher watcher = new DialogWatcher(host))
            {
                OpenAccessAddin80 addin = Connect();
                try
                {
                    SampleProject sample = OpenSample(database);
                    string dir = sample.Dir;
                    sample.Build();

                    host.Exec(addin, Prefix + "DatabaseCreate");
                    Assert.True(DialogsContaining(watcher, "Database " + database + " created successfully.") != null,
                        String.Join("\n", (string[])watcher.Dialogs.ToArray(typeof(string))));
                    Assert.True(Selects(env, database, "select name, age from person"));
                    Assert.False(Selects(env, database, "select email from person"));
                    host.Exec(addin, Prefix + "DatabaseCreate");
                    Assert.NotNull(DialogsContaining(watcher, "Table 'person' already exists"));

                    File.WriteAllText(Path.Combine(dir, "Person.cs"), File.ReadAllText(Path.Combine(dir, "Person.cs"))
                        .Replace("private int age;", "private int age;\n        private string email;"));
                    sample.Build();
                    host.Exec(addin, Prefix + "DatabaseUpdate");
                    Assert.NotNull(DialogsContaining(watcher, "Database " + database + " updated successfully."));
                    Assert.True(Selects(env, database, "select email from person"));
                }
                finally
                {
                    Disconnect(addin);
                }
            }
        }

        /// <summary>Whether the SQL runs in that database (through the runtime's SQL query).</summary>
        static bool Selects(string connection, string database, string sql)
        {
            System.Data.Common.DbConnectionStringBuilder cs = new System.Data.Common.DbConnectionStringBuilder();
            cs.ConnectionString = connection;
            string url = "Backend=mysql;Server=" + cs["Server"] + (cs.ContainsKey("Port") ? ":" + cs["Port"] : "")
                + ";Database=" + database + ";User=" + cs["Uid"] + ";Password=" + cs["Pwd"] + ";";
            OpenAccess.IObjectScope scope = OpenAccess.Database.Get(url).GetObjectScope();
            try
            {
                foreach (object row in scope.GetSqlQuery(sql, null, "").Execute())
                {
                }
                return true;
            }
            catch (OpenAccess.Exceptions.DataStoreException)
            {
                return false;
            }
            finally
            {
                scope.Dispose();
            }
        }

        /// <summary>
        /// License Info shows the registered licence (none here) in the licence dialog, and
        /// Version Info the add-in's assemblies with the product version.
        /// </summary>
        [Fact]
        public void LicenseInfoAndVersionInfo()
        {
            using (DialogWatcher watcher = new DialogWatcher(host))
            {
                OpenAccessAddin80 addin = Connect();
                try
                {
                    Assert.True(host.Exec(addin, Prefix + "LicenseInfo"));
                    Assert.True(host.Exec(addin, Prefix + "VersionInfo"));
                }
                finally
                {
                    Disconnect(addin);
                }
                Assert.NotNull(DialogsContaining(watcher, "\"OpenAccess License\": Registered license: | "));
                string versions = DialogsContaining(watcher, "OpenAccess Version Info");
                Assert.NotNull(versions);
                Assert.Contains("Addin 4.2.0.287 ", versions);
                Assert.Contains("OpenAccess.Runtime 4.2.0.287 ", versions);
            }
        }

        /// <summary>The package's About box texts, splash bitmap and icon are the entries 100-104, 300 and 400 of its VSPackage resources.</summary>
        [Fact]
        public void VsPackage_SplashAndAboutBoxFromItsResources()
        {
            string[] product = PackageSite.DescribeInstalledProduct(new OpenAccess.SDK.Addin.VSPackage.VsPackage());
            Assert.Equal("OfficialName: Renvizo OpenAccess", product[0]);
            Assert.Equal("ProductID: 4.0", product[2]);
            Assert.Equal("splash bitmap @300: 16x16", product[3]);
            Assert.Equal("About box icon @400: 16x16", product[4]);
        }
    }
}
