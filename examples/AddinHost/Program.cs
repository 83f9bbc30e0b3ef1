using System;
using System.Collections;
using System.IO;
using System.Xml;

using EnvDTE;
using Extensibility;
using IdeHost;
using OpenAccess.Sdk.Addin.VSAddin;

namespace AddinHost
{
	/// <summary>
	/// Plays the IDE for the OpenAccess add-in: loads OpenAccessAddin80 into the host stand-in,
	/// shows what it registered, runs its commands (first with no solution open, then on the
	/// sample project), builds the sample project and unloads the add-in again. The database of
	/// the sample's connection is the one BACKEND_MYSQL names (an ADO.NET connection string).
	/// Dialogs the add-in shows are read out and closed, as a user would. Needs an X display.
	/// </summary>
	public class Program
	{
		const string CommandPrefix = "OpenAccess.Sdk.Addin.VSAddin.OpenAccessAddin80.";

		static Host host;
		static OpenAccessAddin80 addin;

		public static int Main(string[] args)
		{
			host = new Host();
			using (DialogWatcher watcher = new DialogWatcher(host))
			{
				string work = Path.Combine(Path.GetTempPath(), "addinhost-" + Guid.NewGuid().ToString("N").Substring(0, 8));
				string connection = Environment.GetEnvironmentVariable("BACKEND_MYSQL");
				SampleProject sample = SampleProject.Create(work, connection != null ? connection : "Server=localhost;Database=addinsample;Uid=root");
				ProjectStandIn project = sample.Project;

				Section("OnConnection");
				addin = new OpenAccessAddin80();
				host.Connect(addin, new AddInStandIn(CommandPrefix.TrimEnd('.')));
				PrintRegistered();

				Section("Commands with no solution open");
				PrintStatus();
				Run("EnableProject");
				Run("LicenseInfo");
				Run("VersionInfo");

				Section("Sample solution " + work);
				host.OpenSolution(Path.Combine(work, "Sample.sln"), new ProjectStandIn[] { project });
				PrintExtender(project);
				PrintStatus();
				Run("UpdateConfigReferences");
				Console.WriteLine("App.config references now: " + ReadReferences(Path.Combine(work, "App.config")));
				Run("OpenAccessMetaDataMainMenu");
				Run("BackendConfiguration");
				Run("AddDataForm");

				Section("Build of the sample project");
				sample.Build();
				Console.WriteLine("built " + sample.OutputAssembly);
				host.Events.Build.RaiseProjectBuild(project.UniqueName, "Debug", "Any CPU", true);

				Section("Database");
				Run("DatabaseCreate");
				// a new field in Person, built again: Update Database adds its column
				string person = Path.Combine(work, "Person.cs");
				File.WriteAllText(person, File.ReadAllText(person).Replace("private int age;", "private int age;\n        private string email;"));
				sample.Build();
				Console.WriteLine("added the field email to Person and built " + sample.OutputAssembly);
				Run("DatabaseUpdate");

				Section("OnDisconnection");
				host.CloseSolution();
				host.Disconnect(addin);
				PrintRegistered();
				Console.WriteLine("build event listeners left: " + host.Events.Build.HasListeners);
				Console.WriteLine("solution event listeners left: " + host.Events.Solution.HasListeners);

				Section("IDE package");
				foreach (string line in PackageSite.DescribeInstalledProduct(new OpenAccess.SDK.Addin.VSPackage.VsPackage()))
					Console.WriteLine(line);
			}
			return 0;
		}

		static void Section(string title)
		{
			Console.WriteLine();
			Console.WriteLine("== " + title);
		}

		/// <summary>The menus with the add-in's commands, its toolbox tab and its extenders.</summary>
		static void PrintRegistered()
		{
			Console.WriteLine("menus:");
			Console.Write(host.DescribeMenus());
			ArrayList commands = new ArrayList();
			foreach (CommandStandIn command in host.Commands.List)
				commands.Add(command.Name.Replace(CommandPrefix, ""));
			Console.WriteLine("commands: " + String.Join(", ", (string[])commands.ToArray(typeof(string))));
			ArrayList tabs = new ArrayList();
			foreach (ToolBoxTabStandIn tab in host.ToolBox.Tabs.List)
				tabs.Add(tab.Name + " (" + tab.Items.Count + " items)");
			Console.WriteLine("toolbox tabs: " + String.Join(", ", (string[])tabs.ToArray(typeof(string))));
			ArrayList extenders = new ArrayList();
			foreach (object[] registration in host.ObjectExtenders.Providers.Values)
				extenders.Add(registration[1] + " " + registration[0]);
			extenders.Sort();
			Console.WriteLine("project extenders: " + String.Join(", ", (string[])extenders.ToArray(typeof(string))));
		}

		/// <summary>What the property browser shows of the project through the add-in's extender.</summary>
		static void PrintExtender(ProjectStandIn project)
		{
			foreach (object[] registration in host.ObjectExtenders.Providers.Values)
			{
				IExtenderProvider provider = (IExtenderProvider)registration[2];
				string catid = (string)registration[0];
				string name = (string)registration[1];
				if (!provider.CanExtend(catid, name, project.Proxy))
					continue;
				OpenAccess.Sdk.Addin.Extender.IValvirelProjectExtender extender = (OpenAccess.Sdk.Addin.Extender.IValvirelProjectExtender)
					provider.GetExtender(catid, name, project.Proxy, (IExtenderSite)new ExtenderSiteStandIn().Proxy, 1);
				Console.WriteLine("project properties of " + project.Name + ": Enhancing=" + extender.Enhancing + " ConfigFile=" + extender.ConfigFile
					+ " ConnectionId=" + extender.ConnectionId + " UpdateDatabase=" + extender.UpdateDatabase
					+ " EnhancementOutputLevel=" + extender.EnhancementOutputLevel);
				return;
			}
		}

		/// <summary>The state the add-in reports for each of its commands.</summary>
		static void PrintStatus()
		{
			ArrayList states = new ArrayList();
			foreach (CommandStandIn command in host.Commands.List)
			{
				vsCommandStatus status = host.QueryStatus(addin, command.Name);
				bool enabled = (status & vsCommandStatus.vsCommandStatusEnabled) != 0;
				states.Add(command.Name.Replace(CommandPrefix, "") + (enabled ? "" : " (disabled)"));
			}
			Console.WriteLine("command states: " + String.Join(", ", (string[])states.ToArray(typeof(string))));
		}

		/// <summary>Runs the command as when the user picks it from the menu.</summary>
		static void Run(string command)
		{
			Console.WriteLine("-- " + command);
			try
			{
				bool handled = host.Exec(addin, CommandPrefix + command);
				Console.WriteLine("   handled: " + handled);
			}
			catch (Exception e)
			{
				Console.WriteLine("   failed: " + e.GetType().Name + ": " + e.Message);
			}
		}

		static string ReadReferences(string configFile)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(configFile);
			XmlNodeList references = doc.SelectNodes("//*[local-name()='reference']");
			ArrayList names = new ArrayList();
			foreach (XmlElement reference in references)
				names.Add(reference.GetAttribute("assemblyname"));
			return names.Count == 0 ? "(none)" : String.Join(", ", (string[])names.ToArray(typeof(string)));
		}
	}
}
