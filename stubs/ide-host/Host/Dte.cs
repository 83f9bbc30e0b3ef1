// Stands in for the IDE's root automation object (DTE2) and the objects it hands out directly
// (the add-in's AddIn object, object extenders, item operations), see HostProxy.cs.
using System;
using System.Collections;
using EnvDTE;
using EnvDTE80;

namespace IdeHost
{
	public class DteStandIn : StandIn
	{
		private Host host;

		public DteStandIn(Host _host)
		{
			host = _host;
		}

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(DTE2), typeof(_DTE), typeof(DTE) }; }
		}

		public string Name
		{
			get { return "IDE host stand-in"; }
		}

		public string Version
		{
			get { return "8.0"; }
		}

		public object DTE
		{
			get { return this; }
		}

		public object Commands
		{
			get { return host.Commands; }
		}

		public object CommandBars
		{
			get { return host.CommandBars; }
		}

		public object Windows
		{
			get { return host.Windows; }
		}

		public object MainWindow
		{
			get { return host.MainWindow; }
		}

		public object StatusBar
		{
			get { return host.StatusBar; }
		}

		public object Events
		{
			get { return host.Events; }
		}

		public object Solution
		{
			get { return host.Solution; }
		}

		/// <summary>The projects selected in the solution explorer.</summary>
		public object ActiveSolutionProjects
		{
			get { return host.ActiveProjects.ToArray(); }
		}

		public object ObjectExtenders
		{
			get { return host.ObjectExtenders; }
		}

		public object ItemOperations
		{
			get { return new ItemOperationsStandIn(); }
		}
	}

	/// <summary>The add-in as the host registered it.</summary>
	public class AddInStandIn : StandIn
	{
		private string progId;

		public AddInStandIn(string _progId)
		{
			progId = _progId;
		}

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(AddIn) }; }
		}

		public string ProgID
		{
			get { return progId; }
		}

		public string Name
		{
			get { return progId; }
		}
	}

	/// <summary>The providers that add properties to the objects the property browser shows.</summary>
	public class ObjectExtendersStandIn : StandIn
	{
		private Host host;
		private int nextCookie = 1;
		/// <summary>The registrations by cookie: CATID, extender name and provider.</summary>
		public Hashtable Providers = new Hashtable();

		public ObjectExtendersStandIn(Host _host)
		{
			host = _host;
		}

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(ObjectExtenders) }; }
		}

		public int RegisterExtenderProvider(string ExtenderCATID, string ExtenderName, object ExtenderCB, string LocalizedName)
		{
			int cookie = nextCookie++;
			Providers[cookie] = new object[] { ExtenderCATID, ExtenderName, ExtenderCB };
			return cookie;
		}

		public void UnregisterExtenderProvider(int Cookie)
		{
			Providers.Remove(Cookie);
		}
	}

	/// <summary>Asks the user to save changed documents; the host has none unsaved.</summary>
	public class ItemOperationsStandIn : StandIn
	{
		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(ItemOperations) }; }
		}

		public vsPromptResult PromptToSave
		{
			get { return vsPromptResult.vsPromptResultYes; }
		}
	}

	/// <summary>The site of an extender: told when the extender goes away.</summary>
	public class ExtenderSiteStandIn : StandIn
	{
		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(IExtenderSite) }; }
		}

		public void NotifyDelete(int Cookie)
		{
		}
	}
}
