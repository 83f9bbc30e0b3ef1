using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using EnvDTE;
using EnvDTE80;
using Extensibility;
using Microsoft.VisualStudio.CommandBars;

using ZenreTra.Sdk.Addin.Core;
using ZenreTra.Sdk.Addin.UserOutput;
using ZenreTra.Sdk.Addin.Model;

namespace ZenreTra.Sdk.Addin.VSAddin
{
	/// <summary>
	/// Implements the IDTExtensibility2 interface which exposes events that are fired in response to changes in the development environment
	/// </summary>
	[Guid("0A89B1B6-B0C7-4736-AB5E-256F1B9C3ECF")]
	public abstract partial class BaseAddin : IDTExtensibility2, IDTCommandTarget
	{
		/// <summary>to be used as a const in menu processing</summary>
		protected const int mainMenuId = 1;
		/// <summary>to be used as a const in menu processing</summary>
		protected const int solnExplMenuId = 2;
		/// <summary>to be used as a const in menu processing</summary>
		protected const int classViewMenuId = 4;
		/// <summary>to be used as a const in menu processing</summary>
		protected const int classViewMemberMenuId = 8;
		/// <summary>to be used as a const in menu processing</summary>
		protected const int solnExplWebMenuId = 16;
		/// <summary>to be used as a const in menu processing</summary>
		protected const int classDesignerMenuId = 4096;
		/// <summary>to be used as a const in menu processing</summary>
		protected const int toolboxId = 0x8000000;

		private static bool		 itemsAdded = false;

		private BuildOutput					buildOutput;
		private static BuildOutput			staticBuildOutput;
		private EnvDTE.BuildEvents			buildEvents;
		private BuildEventHandler			buildEventHandler;
		private _dispBuildEvents_OnBuildBeginEventHandler	buildBeginHandler;
		private _dispBuildEvents_OnBuildDoneEventHandler	buildDoneHandler;
		private _dispBuildEvents_OnBuildProjConfigBeginEventHandler buildProjConfigBeginEventHandler;
		private _dispBuildEvents_OnBuildProjConfigDoneEventHandler	buildProjConfigDoneEventHandler;
		private VASolution	theSolution;

		private static BaseAddin theAddin;

		private string	longcommandPrefix = "";
		internal MenuDesc[] menuDescs = new MenuDesc[0];

		/// <summary>
		/// Constructor: you will want to subclass to add your own menus and event handling.
		/// </summary>
		public BaseAddin (string _prefix) : base()
		{
			// The static reference always points at the most recently constructed instance.
			theAddin = this;
			this.longcommandPrefix = _prefix;
		}

		#region IDTCommandTarget Members
		/// <summary>not used: obligatory interface implementation</summary>
		public void OnAddInsUpdate (ref Array custom) {}
		/// <summary>not used: obligatory interface implementation</summary>
		public void OnBeginShutdown (ref Array custom) {}

		/// <summary>
		/// automatically called as appropriate by the IDE using the fieldWanted device
		/// <para>
		/// currently supports only vsCommandInfoStatus, with status set as appropriate as defined in
		/// class-specific query handlers
		/// </para>
		/// </summary>
		public void QueryStatus (string longcommandName, vsCommandStatusTextWanted neededText, ref vsCommandStatus status, ref object commandText)
		{
			// Status is set only when no text is wanted. For any other text request, or for a name
			// that matches no descriptor, the status passed in is left unchanged.
			if (neededText == vsCommandStatusTextWanted.vsCommandStatusTextWantedNone)
			{
				string shortCommand = GetShortCommand(longcommandName);
				// look for match in menu descriptor array
				foreach (MenuDesc md in menuDescs)
				{
					// Only the first descriptor with a matching name is used; later duplicates are
					// never consulted.
					if (md.name == shortCommand)
					{
						// and call query handler defined in descriptor
						status = md.queryHandler(this, md);
						return;
					}
				}
			}
		}

		/// <summary>
		/// automatically called as appropriate by the IDE when any command is selected; usually from a menu entry
		/// </summary>
		public void Exec (string longcommandName, vsCommandExecOption executeOption, ref object varIn, ref object varOut, ref bool handled)
		{
			// The command stays unhandled unless the option is DoDefault and a descriptor matches.
			// Otherwise the IDE may route it elsewhere.
			handled = false;
			if (executeOption == vsCommandExecOption.vsCommandExecOptionDoDefault)
			{
				string shortCommand = GetShortCommand(longcommandName);
				// look for match in menu descriptor array
				foreach (MenuDesc md in menuDescs)
				{
					if (md.name == shortCommand)
					{
						// and call execute handler as defined in descriptor
						handled = md.execHandler(this, md, ref varIn, ref varOut);
						return;
					}
				}
			}
		}
		#endregion

		#region IDTExtensibility2 Members
		public abstract void OnConnection ( object application, ext_ConnectMode connectMode, object addInInst, ref Array custom );
		public abstract void OnDisconnection ( Extensibility.ext_DisconnectMode disconnectMode, ref Array custom );
		#endregion

		#region IVSAddin Abstract Methods
		/// <summary>
		/// use base.OnStartupComplete(ref custom) to create menus etc
		/// </summary>
		public abstract void OnStartupComplete (ref Array custom);
		/// <summary>
		/// return the caption for a menu to be added to the caption table,
		/// </summary>
		public abstract string GetResourceMenuName(int id);
		/// <summary>
		/// return the caption for a button to be added to the caption table,
		/// </summary>
		public abstract string GetResourceCaption(int id);
		/// <summary>
		/// return the directory where your component is installed
		/// </summary>
		public abstract string GetInstallationDir ();

		#endregion

		#region project/class etc manipulation
		internal abstract void CreateOrUpdateSchema (AppDomain domain, VAProject project);

		/// <summary>
		/// Return a BuildEventHandler subclass instance
		/// </summary>
		internal abstract BuildEventHandler CreateBuildEventHandler (EnvDTE._DTE applicationObject, BuildOutput _buildOutput);
		#endregion VSAddin Abstract Methods

		#region IDTExtensibility2 event callbacks
		public void Opened ()
		{
			AddToolboxComponents();
		}

		public void ProjectAdded (EnvDTE.Project project)
		{
		}

		private void UnhandledExceptionHandler (object sender, UnhandledExceptionEventArgs args)
		{
			Exception ex = (Exception) args.ExceptionObject;
			// Only the exception's message is written to the output window; the stack trace is
			// not.
			this.buildOutput.WriteOutputWindow("Unhandled Exception caught: " + ex.Message);
		}
		#endregion IDTExtensibility2 event callbacks

		internal void Disengage ()
		{
			// Remove event handler.
			if (this.buildEvents != null)
			{
				// Each handler is checked on its own, so a partial hook-up can still be detached.
				if (this.buildBeginHandler != null)
					buildEvents.OnBuildBegin -= this.buildBeginHandler;

				if (this.buildDoneHandler != null)
					buildEvents.OnBuildDone -= this.buildDoneHandler;

				if (this.buildProjConfigBeginEventHandler != null)
					buildEvents.OnBuildProjConfigBegin -= this.buildProjConfigBeginEventHandler;

				if (this.buildProjConfigDoneEventHandler != null)
					buildEvents.OnBuildProjConfigDone -= this.buildProjConfigDoneEventHandler;

				// Remove reference to event handlers.
				this.buildBeginHandler = null;
				this.buildDoneHandler = null;
				this.buildProjConfigBeginEventHandler = null;
				this.buildProjConfigDoneEventHandler = null;
				this.buildEventHandler = null;
				// The events object is released only after every handler has been removed from it.
				this.buildEvents = null;
			}

			if (this.buildOutput != null)
			{
				// The static output is cleared only when it refers to this instance's output. An
				// output set by another instance stays reachable through Output.
				if (BaseAddin.staticBuildOutput == this.buildOutput)
					BaseAddin.staticBuildOutput  = null;

				// Deinit runs before the reference is dropped. After this, BuildOutput returns
				// null until it is assigned again.
				this.buildOutput.Deinit();
				this.buildOutput = null;
			}
		}

		/// <summary>Must be called as part of the OnStartupComplete call by descendants!!!</summary>
		protected void AddMenus ()
		{
			// Descendants must call this from OnStartupComplete. The ids are single-bit values,
			// and each is passed to AddMenu separately.
			AddMenu(mainMenuId);
			AddMenu(solnExplMenuId);
			AddMenu(solnExplWebMenuId);
			AddMenu(classViewMenuId);
			AddMenu(classViewMemberMenuId);
		}

		/// <summary>
		/// When startNewGroup is true, the returned control begins a new group, shown with a
		/// separator above it.
		/// </summary>
		private CommandBarControl AddMenuEntry (MenuDesc md, int menupos, ref object[] contextGUIDS, Commands2 commands, CommandBar commandBar, bool startNewGroup)
		{
			CommandBarControl cbc;
			Command cmd = null;
			//
			try
			{
				// Item throws when no command of that full name is registered yet, so the catch
				// block registers it. A command left over from an earlier load is reused rather
				// than added twice.
				cmd = commands.Item(GetLongCommand(md.name), -1);  // see if we've already added this command
			}
			catch (Exception)
			{
				object emptyVariant = null;
				cmd = commands.AddNamedCommand2(this.AddInInstance, md.name, md.buttonText,
					md.tooltip, true, emptyVariant, ref contextGUIDS,
					(int)vsCommandStatus.vsCommandStatusSupported | (int)vsCommandStatus.vsCommandStatusEnabled,
					(int)vsCommandStyle.vsCommandStylePictAndText,
					vsCommandControlType.vsCommandControlTypeButton);
			}
			cbc = (CommandBarControl) cmd.AddControl(commandBar, menupos);
			if (cbc != null)
			{
				cbc.Caption = md.buttonText;
			}
			if (startNewGroup) cbc.BeginGroup = true;
			return cbc;
		}

		// add OpenAccess to the VS2005 toolbox
		public void AddToolboxComponents ()
		{
			// This flag is static, so it is shared by every instance in the process. It is set
			// only after a successful registration and cleared by RemoveToolboxComponents. A
			// failed attempt therefore leaves it false, and the next Opened call tries again.
			if (itemsAdded)
				return;

			// The window fetched under this id is treated as the toolbox. Its Object can be null,
			// and in that case nothing is added and the status bar is not changed.
			Window toolboxWindow = this.ApplicationObject.Windows.Item("{B1E99781-AB81-11D0-B683-00AA00A3EE26}");
			object oToolbox = toolboxWindow.Object;
			string res = "";
			//
			if (oToolbox != null)
			{
				string _ogdotnetDll = "OpenAccess.20.dll";
				try
				{
					// Cast the ToolBox Window Object to the correct type.
					ToolBox tb = (ToolBox) oToolbox;

					// Get the ToolBox Tabs, and the specific Tab to be used.
					ToolBoxTabs toolBoxTabs = tb.ToolBoxTabs;
					ToolBoxTab toolBoxTab = null;
					// see if we have one already
					string name = GetResourceCaption(toolboxId);
					// Tabs are compared by name one at a time. A tab whose access throws is
					// skipped rather than ending the search.
					System.Collections.IEnumerator en = toolBoxTabs.GetEnumerator();
					while (en.MoveNext())
					{
						try
						{
							ToolBoxTab _tbt = en.Current as ToolBoxTab;
							if (_tbt != null)
							{
								if (_tbt.Name == name)
								{	// found it
									toolBoxTab = _tbt;
									break;
								}
							}
						}
						catch (Exception) {}
					}

					// An existing tab is emptied and then refilled, so loading again does not
					// leave duplicate entries.
					if (toolBoxTab != null) // already have an OA tab
					{
						toolBoxTab.Activate();
						// remove old components
						foreach (ToolBoxItem toolBoxItem in toolBoxTab.ToolBoxItems)
						{
							try
							{
								// Reading Name throws for an item that can no longer be reached.
								// The catch skips that item and the loop goes on deleting the
								// rest.
								string x = toolBoxItem.Name;	// just assure it exists
								toolBoxItem.Delete();
							}
							catch (Exception) {}
						}
					}

					// create tab n' get it
					if (toolBoxTab == null)
					{
						// The new tab takes the same caption that the search compared against, so
						// the next search finds it.
						toolBoxTab = toolBoxTabs.Add(GetResourceCaption(toolboxId));
						toolBoxTab.Activate();
					}

					string dir = this.GetInstallationDir();
					string _dllPath = dir + "\\runtime\\dotnet20\\" + _ogdotnetDll;
					// Get the components from the dll. All .NET controls will be available to select
					FileInfo fi = new FileInfo(_dllPath);
					// This keeps only the first path tried, and it is what the not-found message
					// reports. The fallback path under bin is not named there.
					string lookedIn = _dllPath;
					if (!fi.Exists)
					{
						// The fallback is used only when the file is absent under
						// runtime\dotnet20.
						_dllPath = dir + "\\bin\\" + _ogdotnetDll;
						fi  = new FileInfo(_dllPath);
					}
					if (fi.Exists)
					{
						Guid guidService = new Guid("{00000000-0000-0000-C000-000000000046}");
						Guid guidToolboxService = typeof(System.Drawing.Design.IToolboxService).GUID;
						IntPtr pObject = IntPtr.Zero;
						int retVal = ((Microsoft.VisualStudio.OLE.Interop.IServiceProvider)theDTE).QueryService(ref guidToolboxService, ref guidService, out pObject);
						System.Drawing.Design.IToolboxService service =
							(System.Drawing.Design.IToolboxService) Marshal.GetObjectForIUnknown(pObject);
						foreach (System.Drawing.Design.ToolboxItem _toolBoxItem in System.Drawing.Design.ToolboxService.GetToolboxItems(AssemblyName.GetAssemblyName(_dllPath)))
							service.AddToolboxItem(_toolBoxItem, name);

						// This runs after every item has been handed to the toolbox service.
						System.Drawing.Design.ToolboxService.UnloadToolboxItems();
						// finished with toolbox service
						Marshal.Release(pObject);

						// A non-zero result leaves itemsAdded false, so a later call will try
						// again.
						if (retVal != 0)
						{
							MyMessageBox.UnexpectedError("Can not load ToolBox service", null);
							res = "Failed to add components of " + dir + "\\runtime\\dotnet20\\" + _ogdotnetDll + " to the Toolbox";
						}
						else
						{
							res = "OpenAccess Controls registered from " + _dllPath;
							itemsAdded = true; // ensure only once
						}
					}
					else
					{
						res = _ogdotnetDll + " not found; looked for at:\n" + lookedIn;
						MyMessageBox.UnexpectedError(res, null);
					}
				}
				catch (Exception) // already there
				{
					// Any exception inside the block ends up here and is reported with this text.
					// The itemsAdded flag is not set in this case.
					res = "OpenAccess Controls already registered";
				}

				this.ApplicationObject.StatusBar.Text = res;
			}
		}

		/// <summary>
		/// remove all entries from the part of the Toolbox we report to from before we uninstall
		/// (not done automatically by the VS IDE)
		/// </summary>
		protected void RemoveToolboxComponents ()
		{
			Window toolboxWindow = this.ApplicationObject.Windows.Item("{B1E99781-AB81-11D0-B683-00AA00A3EE26}");
			object oToolbox = toolboxWindow.Object;
			string res = "";
			//
			if (oToolbox != null)
			{
				try
				{
					// Cast the ToolBox Window Object to the correct type.
					ToolBox tb = (ToolBox) oToolbox;

					// Get the ToolBox Tabs, and the specific Tab to be used.
					ToolBoxTabs toolBoxTabs = tb.ToolBoxTabs;
					ToolBoxTab toolBoxTab = null;
					try
					{
						// Item throws when no tab has that caption. The catch leaves toolBoxTab
						// null, so only the flag and the status bar text are updated.
						toolBoxTab = toolBoxTabs.Item(GetResourceCaption(toolboxId));
					}
					catch (Exception) {}
					if (toolBoxTab != null)
					{
						toolBoxTab.Activate();
						// remove them
						foreach (ToolBoxItem toolBoxItem in toolBoxTab.ToolBoxItems)
						{
							try
							{
								string x = toolBoxItem.Name;	// just assure it exists
								toolBoxItem.Delete();
							}
							catch (Exception) {}
						}
						// now delete the OpenAccess Component group/tab
						toolBoxTab.Delete();
					}
					// The flag is cleared even when no tab was found, so a later
					// AddToolboxComponents call registers the controls again.
					itemsAdded = false;
					res = "OpenAccess Controls removed from Toolbox";
					this.ApplicationObject.StatusBar.Text = res;
				}
				catch (Exception)
				{
				}
			}
		}

		internal EnvDTE.vsCommandStatus CheckSolnExplCommandBarVisible ()
		{
			// This starts as the numeric value of solnExplWebMenuId (16) cast to a status. That
			// value is returned unless exactly one selected item with a non-null object is found,
			// and it is also returned when the lookup throws.
			vsCommandStatus status = (vsCommandStatus) BaseAddin.solnExplWebMenuId;
			vsCommandStatus visibleOutcome = vsCommandStatus.vsCommandStatusSupported | vsCommandStatus.vsCommandStatusEnabled;
			try
			{
				Window solnExplWindow = this.ApplicationObject.Windows.Item("{3AE79031-E1BC-11D0-8F78-00A0C9110057}");
				EnvDTE.UIHierarchy hi = (EnvDTE.UIHierarchy) solnExplWindow.Object;
				if (hi.SelectedItems != null)
				{
					System.Collections.ICollection selitems = (System.Collections.ICollection) hi.SelectedItems;
					// Only a selection of exactly one item can make the command visible.
					if (selitems.Count == 1)
					{
						foreach (object oo in selitems)
						{
							UIHierarchyItem selitem = (UIHierarchyItem) oo;
							if (selitem.IsSelected)
							{
								if (selitem.Object != null)
								{
									status = visibleOutcome;
									object o = selitem.Object as System.Object;
									if (o != null)
									{
										Window window = o as Window;
										EnvDTE.CodeElement codeElement = o as CodeElement;
										// Both this break and the one below leave the loop with
										// visibleOutcome already set. So any selected item whose
										// object is non-null yields Supported|Enabled, whether it
										// is a window or a code element.
										if ((window == null) && (codeElement != null))
										{
											break;
										}
									}
									break;
								}
							}
						}
					}
				}
			}
			catch (Exception) {}
			return(status);
		}
		internal VAProject getCurrentProject ()
		{
			// Null is returned when no solution has been set for this add-in.
			if (theSolution != null)
			{
				return theSolution.GetActiveProject();
			}
			return null;
		}

		#region MenuDesc support
		/// <summary>
		/// needs to be overridden and externally modified by subclasses to make use of proj extenders;
		/// should be of the form
		/// <code>
		/// string GetProjectExtenderPropertyFullname(string propertyName) {
		///    return Namespace.classname.strname + "." + _propertyName;
		/// }
		/// </code>
		/// </summary>
		/// <param name="propertyName">name without namespace etc</param>
		/// <returns>full qualified name as registered by extender registration</returns>
		public virtual string GetProjectExtenderPropertyFullname (string propertyName)
		{
			// By default the name is returned unchanged. Subclasses that register project
			// extenders override this to return the fully qualified name.
			return propertyName;
		}

		/// <summary>called internally to strip namespace prefix of the Addin from the command name</summary>
		public string GetShortCommand (string commandName)
		{
			// Replace strips every occurrence of the prefix, not just a leading one. With prefix
			// "Addin.Connect." the name "Addin.Connect.Run" becomes "Run". String.Replace throws
			// for an empty search value, so the prefix given to the constructor must not be empty.
			string justcommand = commandName.Replace (longcommandPrefix, "");
			return justcommand;
		}
		/// <summary>called internally to add namespace prefix of the Addin to the command name</summary>
		public string GetLongCommand (string commandName)
		{
			string longcommand = this.longcommandPrefix + commandName;
			return longcommand;
		}

		#endregion MenuDesc support

		/// <summary>Static because it's called when loaded from Setup Wizard</summary>
		public static String GetInstallDir ()
		{
			string installDir = "";
			try
			{
				FileInfo fi = new FileInfo (Assembly.GetExecutingAssembly().Location);
				// The whole path is lower-cased before "\sdk\dotnet20" is removed wherever it
				// occurs. For example, "C:\Prog\SDK\DotNet20" becomes "c:\prog", and callers get a
				// lower-case path back.
				installDir = fi.Directory.ToString().ToLower().Replace("\\sdk\\dotnet20","");
			}
			catch (Exception) {throw;}
			return installDir;
		}

		/// <summary>Static because it's called when loaded from Setup Wizard</summary>
		public static EnvDTE80.DTE2 GetDTE ()
		{
			return theDTE;
		}
		public EnvDTE80.DTE2 ApplicationObject
		{
			get { return this.applicationObject; }
			set 
			{
				this.applicationObject = value;
				// Only the first DTE assigned is kept in the static field used by GetDTE and by
				// the toolbox service lookup. Later assignments change only this instance's field.
				if (theDTE == null) theDTE = this.applicationObject;
			}
		}

		public EnvDTE.AddIn AddInInstance
		{
			get { return this.addInInstance; }
			set { this.addInInstance = value; }
		}

		internal static BuildOutput Output
		{
			get {return BaseAddin.staticBuildOutput;}
		}

		internal BuildOutput BuildOutput
		{
			get {return this.buildOutput;}
		}

		internal BuildEventHandler BuildEventHandler
		{
			get {return this.buildEventHandler;}
		}
		/// <summary>
		/// return the Addin instance in a static way to make available 
		/// to subclasses for any subclass-specific purposes
		/// </summary>
		public static BaseAddin TheAddin
		{
			get {return theAddin;}
		}
		internal VASolution		Solution { get { return(theSolution); }	}
		
		protected EnvDTE80.DTE2				 applicationObject;
		private static EnvDTE80.DTE2	 theDTE;
		private EnvDTE.AddIn				addInInstance;

		internal abstract string GetCompanyName ();
		internal abstract string GetProductName ();
		internal abstract string GetProductNamespace ();
	}
}
