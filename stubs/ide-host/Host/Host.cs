// Stands in for the IDE that hosts the add-in: its state (menus, commands, windows, solution,
// events) and the calls it makes on an add-in (IDTExtensibility2, IDTCommandTarget), see HostProxy.cs.
using System;
using System.Collections;
using System.IO;
using EnvDTE;
using Extensibility;

namespace IdeHost
{
	public class Host
	{
		public CommandsStandIn Commands;
		public CommandBarsStandIn CommandBars = new CommandBarsStandIn();
		public WindowsStandIn Windows;
		public WindowStandIn MainWindow;
		public StatusBarStandIn StatusBar;
		public EventsStandIn Events = new EventsStandIn();
		public SolutionStandIn Solution = new SolutionStandIn();
		public ArrayList ActiveProjects = new ArrayList();
		public ObjectExtendersStandIn ObjectExtenders;
		public DteStandIn Dte;
		public ToolBoxStandIn ToolBox = new ToolBoxStandIn();
		public OutputWindowStandIn OutputWindow;
		public UIHierarchyStandIn SolutionExplorer = new UIHierarchyStandIn();
		public WindowStandIn ClassView;
		/// <summary>Where the host's messages go; null keeps the host quiet.</summary>
		public TextWriter LogWriter = Console.Out;

		/// <summary>The context menus the host offers, by the names the add-in looks them up by.</summary>
		public static readonly string[] ContextMenus = new string[] {
			"Project", "Web Project Folder", "Class View Item", "Class View Member" };

		public Host()
		{
			Commands = new CommandsStandIn(this);
			Windows = new WindowsStandIn(this);
			StatusBar = new StatusBarStandIn(this);
			ObjectExtenders = new ObjectExtendersStandIn(this);
			OutputWindow = new OutputWindowStandIn(this);
			Dte = new DteStandIn(this);
			MainWindow = new WindowStandIn("main", "IDE host stand-in", null);

			CommandBarStandIn menuBar = new CommandBarStandIn(this, "MenuBar");
			foreach (string caption in new string[] { "&File", "&Edit", "&View", "&Project", "&Build", "&Debug", "&Tools", "&Window", "&Help" })
				menuBar.ControlsStandIn.Insert(new CommandBarControlStandIn(caption), -1);
			CommandBars.List.Add(menuBar);
			foreach (string name in ContextMenus)
				CommandBars.List.Add(new CommandBarStandIn(this, name));

			Windows.List.Add(new WindowStandIn(EnvDTE.Constants.vsWindowKindToolbox, "Toolbox", ToolBox));
			Windows.List.Add(new WindowStandIn(EnvDTE.Constants.vsWindowKindOutput, "Output", OutputWindow));
			Windows.List.Add(new WindowStandIn(EnvDTE.Constants.vsext_wk_SProjectWindow, "Solution Explorer", SolutionExplorer));
			ClassView = new WindowStandIn("{C9C0AE26-AA77-11D2-B3F0-0000F87570EE}", "Class View", null);
			Windows.List.Add(ClassView);
		}

		public void Log(string text)
		{
			if (LogWriter != null)
				LogWriter.WriteLine("  [host] " + text);
		}

		/// <summary>The bar of that name, or null.</summary>
		public CommandBarStandIn FindBar(string name)
		{
			foreach (CommandBarStandIn bar in CommandBars.List)
			{
				if (bar.Name == name)
					return bar;
			}
			return null;
		}

		/// <summary>Removes a menu and its entry in the bar it was added to.</summary>
		internal void RemoveCommandBar(CommandBarStandIn bar)
		{
			CommandBars.List.Remove(bar);
			if (bar.Popup != null && bar.Popup.Parent != null)
				bar.Popup.Parent.Remove(bar.Popup);
		}

		/// <summary>A deleted command's entries go from every menu.</summary>
		internal void RemoveControlsOf(CommandStandIn command)
		{
			foreach (CommandBarStandIn bar in CommandBars.List)
			{
				foreach (CommandBarControlStandIn control in new ArrayList(bar.ControlsStandIn.List))
				{
					if (control.Command == command)
						bar.ControlsStandIn.Remove(control);
				}
			}
		}

		/// <summary>Opens a solution of the given projects, the first one selected.</summary>
		public void OpenSolution(string solutionFile, ProjectStandIn[] projects)
		{
			Solution.FullNameValue = solutionFile;
			Solution.ProjectList.List.Clear();
			Solution.ProjectList.List.AddRange(projects);
			ActiveProjects.Clear();
			SolutionExplorer.Selected.Clear();
			if (projects.Length > 0)
			{
				ActiveProjects.Add(projects[0]);
				SolutionExplorer.Selected.Add(new UIHierarchyItemStandIn(projects[0]));
			}
			Events.Solution.RaiseOpened();
			foreach (ProjectStandIn project in projects)
				Events.Solution.RaiseProjectAdded(project);
		}

		public void CloseSolution()
		{
			Events.Solution.RaiseBeforeClosing();
			Solution.FullNameValue = "";
			Solution.ProjectList.List.Clear();
			ActiveProjects.Clear();
			SolutionExplorer.Selected.Clear();
			Events.Solution.RaiseAfterClosing();
		}

		/// <summary>Loads the add-in as the host does after its start (OnConnection).</summary>
		public void Connect(IDTExtensibility2 addin, AddInStandIn addInObject)
		{
			Array custom = new object[0];
			addin.OnConnection(Dte.Proxy, ext_ConnectMode.ext_cm_AfterStartup, addInObject.Proxy, ref custom);
		}

		/// <summary>Unloads the add-in as when the user closes it (OnDisconnection).</summary>
		public void Disconnect(IDTExtensibility2 addin)
		{
			Array custom = new object[0];
			addin.OnDisconnection(ext_DisconnectMode.ext_dm_UserClosed, ref custom);
		}

		/// <summary>What the add-in reports for the command, as the host asks before showing it.</summary>
		public vsCommandStatus QueryStatus(IDTCommandTarget target, string commandName)
		{
			vsCommandStatus status = vsCommandStatus.vsCommandStatusUnsupported;
			object text = null;
			target.QueryStatus(commandName, vsCommandStatusTextWanted.vsCommandStatusTextWantedNone, ref status, ref text);
			return status;
		}

		/// <summary>Runs the command as when the user picks it; returns whether the add-in handled it.</summary>
		public bool Exec(IDTCommandTarget target, string commandName)
		{
			object varIn = null;
			object varOut = null;
			bool handled = false;
			target.Exec(commandName, vsCommandExecOption.vsCommandExecOptionDoDefault, ref varIn, ref varOut, ref handled);
			return handled;
		}

		/// <summary>The menus of the host: for each bar, its entries, with the commands behind them.</summary>
		public string DescribeMenus()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach (CommandBarStandIn bar in CommandBars.List)
			{
				ArrayList entries = new ArrayList();
				foreach (CommandBarControlStandIn control in bar.ControlsStandIn.List)
				{
					if (control.Command != null)
						entries.Add(control.Caption + " -> " + control.Command.Name);
					else if (control is CommandBarPopupStandIn)
						entries.Add(control.Caption + " (menu " + ((CommandBarPopupStandIn)control).Bar.Name + ")");
				}
				if (entries.Count == 0)
					continue;
				sb.Append("  ").Append(bar.Name).Append(":").Append(Environment.NewLine);
				foreach (string entry in entries)
					sb.Append("    ").Append(entry).Append(Environment.NewLine);
			}
			return sb.ToString();
		}
	}
}
