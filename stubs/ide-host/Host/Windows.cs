// Stands in for the IDE's windows: tool windows, the toolbox, the output window, the solution
// explorer, the class view and the status bar, see HostProxy.cs.
using System;
using System.Collections;
using EnvDTE;
using EnvDTE80;

namespace IdeHost
{
	public class WindowsStandIn : CollectionStandIn
	{
		private Host host;

		public WindowsStandIn(Host _host)
		{
			host = _host;
		}

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(EnvDTE.Windows), typeof(Windows2) }; }
		}

		protected override string NameOf(object item)
		{
			return ((WindowStandIn)item).Kind;
		}

		/// <summary>
		/// Creates a tool window whose content is the user control host; the host control is
		/// handed back through DocObj.
		/// </summary>
		public object CreateToolWindow(object AddInInst, string ProgID, string Caption, string GuidPosition, ref object DocObj)
		{
			UserControlHost content = new UserControlHost(host);
			WindowStandIn window = new WindowStandIn(GuidPosition, Caption, content);
			items.Add(window);
			DocObj = content;
			host.Log("tool window \"" + Caption + "\" created (" + ProgID + ")");
			return window;
		}
	}

	/// <summary>A window of the host; Object is what the window shows (toolbox, output window ...).</summary>
	public class WindowStandIn : StandIn
	{
		public string Kind;
		private string caption;
		private object content;
		private bool visible = true;
		/// <summary>What the class view reports as its selection (its "Keyword" context attribute).</summary>
		public string Keyword = "";

		public WindowStandIn(string kind, string _caption, object _content)
		{
			Kind = kind;
			caption = _caption;
			content = _content;
		}

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(Window), typeof(Window2) }; }
		}

		public object Object
		{
			get { return content; }
		}

		public string Caption
		{
			get { return caption; }
		}

		public bool Visible
		{
			get { return visible; }
			// Only the flag changes in this stub; in the IDE, setting Visible shows or hides the
			// window.
			set { visible = value; }
		}

		/// <summary>The host runs without a real main window.</summary>
		public IntPtr HWnd
		{
			get { return IntPtr.Zero; }
		}

		/// <summary>
		/// This stub does nothing here, unlike the IDE, where Activate brings the window to the
		/// front and gives it focus.
		/// </summary>
		public void Activate()
		{
		}

		public object ContextAttributes
		{
			get { return new ContextAttributesStandIn(Keyword); }
		}
	}

	public class ContextAttributesStandIn : CollectionStandIn
	{
		public ContextAttributesStandIn(string keyword)
		{
			items.Add(new ContextAttributeStandIn("Keyword", keyword));
		}

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(ContextAttributes) }; }
		}

		protected override string NameOf(object item)
		{
			return ((ContextAttributeStandIn)item).Name;
		}
	}

	public class ContextAttributeStandIn : StandIn
	{
		private string name;
		private string value;

		public ContextAttributeStandIn(string _name, string _value)
		{
			name = _name;
			value = _value;
		}

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(ContextAttribute) }; }
		}

		public string Name
		{
			get { return name; }
		}

		public object Values
		{
			get { return new object[] { value }; }
		}
	}

	public class StatusBarStandIn : StandIn
	{
		private Host host;
		private string text = "";

		public StatusBarStandIn(Host _host)
		{
			host = _host;
		}

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(StatusBar) }; }
		}

		public string Text
		{
			get { return text; }
			set
			{
				text = value;
				host.Log("status bar: " + value);
			}
		}
	}

	public class ToolBoxStandIn : StandIn
	{
		public ToolBoxTabsStandIn Tabs = new ToolBoxTabsStandIn();

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(ToolBox) }; }
		}

		public object ToolBoxTabs
		{
			get { return Tabs; }
		}
	}

	public class ToolBoxTabsStandIn : CollectionStandIn
	{
		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(ToolBoxTabs) }; }
		}

		protected override string NameOf(object item)
		{
			return ((ToolBoxTabStandIn)item).Name;
		}

		public object Add(string Name)
		{
			ToolBoxTabStandIn tab = new ToolBoxTabStandIn(this, Name);
			items.Add(tab);
			return tab;
		}

		internal void Remove(ToolBoxTabStandIn tab)
		{
			items.Remove(tab);
		}
	}

	public class ToolBoxTabStandIn : StandIn
	{
		private ToolBoxTabsStandIn tabs;
		private string name;
		public ToolBoxItemsStandIn Items = new ToolBoxItemsStandIn();

		public ToolBoxTabStandIn(ToolBoxTabsStandIn _tabs, string _name)
		{
			tabs = _tabs;
			name = _name;
		}

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(ToolBoxTab) }; }
		}

		public string Name
		{
			get { return name; }
		}

		public object ToolBoxItems
		{
			get { return Items; }
		}

		public void Activate()
		{
		}

		public void Delete()
		{
			tabs.Remove(this);
		}
	}

	public class ToolBoxItemsStandIn : CollectionStandIn
	{
		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(ToolBoxItems) }; }
		}

		protected override string NameOf(object item)
		{
			return ((ToolBoxItemStandIn)item).Name;
		}
	}

	public class ToolBoxItemStandIn : StandIn
	{
		private ToolBoxItemsStandIn owner;
		private string name;

		public ToolBoxItemStandIn(ToolBoxItemsStandIn _owner, string _name)
		{
			owner = _owner;
			name = _name;
		}

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(ToolBoxItem) }; }
		}

		public string Name
		{
			get { return name; }
		}

		public void Delete()
		{
			owner.List.Remove(this);
		}
	}

	public class OutputWindowStandIn : StandIn
	{
		public OutputWindowPanesStandIn Panes;

		public OutputWindowStandIn(Host host)
		{
			Panes = new OutputWindowPanesStandIn(host);
		}

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(OutputWindow) }; }
		}

		public object OutputWindowPanes
		{
			get { return Panes; }
		}
	}

	public class OutputWindowPanesStandIn : CollectionStandIn
	{
		private Host host;

		public OutputWindowPanesStandIn(Host _host)
		{
			host = _host;
		}

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(OutputWindowPanes) }; }
		}

		protected override string NameOf(object item)
		{
			return ((OutputWindowPaneStandIn)item).Name;
		}

		public object Add(string Name)
		{
			OutputWindowPaneStandIn pane = new OutputWindowPaneStandIn(host, Name);
			items.Add(pane);
			return pane;
		}
	}

	/// <summary>An output pane: its text, and the task list entries written through it.</summary>
	public class OutputWindowPaneStandIn : StandIn
	{
		private Host host;
		private string name;
		public System.Text.StringBuilder Text = new System.Text.StringBuilder();
		public ArrayList Tasks = new ArrayList();

		public OutputWindowPaneStandIn(Host _host, string _name)
		{
			host = _host;
			name = _name;
		}

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(OutputWindowPane) }; }
		}

		public string Name
		{
			get { return name; }
		}

		public void OutputString(string Text)
		{
			this.Text.Append(Text);
			host.Log("output [" + name + "]: " + Text.TrimEnd());
		}

		/// <summary>
		/// Priority, SubCategory, Icon, FileName, Line and Force are ignored in this stub; the IDE
		/// adds a task list item built from them.
		/// </summary>
		public void OutputTaskItemString(string Text, vsTaskPriority Priority, string SubCategory, vsTaskIcon Icon,
			string FileName, int Line, string Description, bool Force)
		{
			this.Text.Append(Text);
			Tasks.Add(Description);
			host.Log("task list [" + name + "]: " + Description);
		}
	}

	/// <summary>The solution explorer: what is selected in it.</summary>
	public class UIHierarchyStandIn : StandIn
	{
		public ArrayList Selected = new ArrayList();

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(UIHierarchy) }; }
		}

		public object SelectedItems
		{
			get { return Selected.ToArray(); }
		}
	}

	public class UIHierarchyItemStandIn : StandIn
	{
		private object obj;

		public UIHierarchyItemStandIn(object _obj)
		{
			obj = _obj;
		}

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(UIHierarchyItem) }; }
		}

		/// <summary>
		/// Always true in this stub, while the IDE reports whether the item is selected.
		/// </summary>
		public bool IsSelected
		{
			get { return true; }
		}

		public object Object
		{
			get { return obj; }
		}
	}

	/// <summary>
	/// The content of a tool window created by CreateToolWindow: it creates the named user
	/// control from the add-in's assembly and shows it.
	/// </summary>
	public class UserControlHost : VSUserControlHostLib.IVSUserControlHostCtl
	{
		private Host host;
		public System.Windows.Forms.Control HostedControl;

		public UserControlHost(Host _host)
		{
			host = _host;
		}

		public object HostUserControl(string assemblyPath, string className)
		{
			System.Reflection.Assembly assembly = System.Reflection.Assembly.LoadFrom(assemblyPath);
			HostedControl = (System.Windows.Forms.Control)assembly.CreateInstance(className);
			host.Log("tool window shows " + className);
			return HostedControl;
		}
	}
}
