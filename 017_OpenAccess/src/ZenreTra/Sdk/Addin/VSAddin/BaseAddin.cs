/*
 * Base class for a Visual Studio add-in that registers named IDE commands, places them in menus of
 * the IDE's command bars and in a toolbox tab, and routes the IDE's QueryStatus/Exec callbacks to
 * per-command handlers. Inheritors fill menuDescs with descriptors carrying a short name, a
 * menu-id bitmask and query/exec delegates, and they supply localized menu names, captions and the
 * installation directory through the abstract members. The constructor stores the instance in a
 * static field, so static accessors such as TheAddin, GetDTE and Output reach it from anywhere.
 * ApplicationObject must be assigned before AddMenus, AddToolboxComponents, RemoveMenus or CleanUp
 * run, since all of them go through it. Teardown happens in Disengage, which detaches build events
 * and releases output, and in RemoveMenus, which deletes commands and command bars and then sweeps
 * by name.
 */
using System;
using System.IO;
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;

using Microsoft.Win32;
using Extensibility;
using EnvDTE;
using Microsoft.Office.Core;

using ZenreTra.Sdk.Addin.Model;
using ZenreTra.Sdk.Addin.UserOutput;
using ZenreTra.Sdk.Addin.Core;

namespace ZenreTra.Sdk.Addin.VSAddin
{	
    /// <summary>
    ///   The object for implementing an Add-in.
    /// </summary>
    /// <seealso class='IDTExtensibility2' />
    [GuidAttribute("0A79B1B6-B0C7-4736-AB5E-256F1B9C3ECF")]
    public abstract class BaseAddin : IDTExtensibility2, IDTCommandTarget
    {
		// layout IDs

		protected const int mainMenuId	    = 0x01;
		/// <summary>
		/// Menu ids are single bits, so one descriptor can target several menus by ORing them; for
		/// example a menuid of 0x03 places the entry both in the main menu and in the Solution
		/// Explorer project menu.
		/// </summary>
		protected const int solnExplMenuId	= 0x02;
		// Toplevel class-view menu
		protected const int classViewMenuId	= 0x04;
		// Toplevel class-view member menu
		protected const int classViewMemberMenuId= 0x08;
		// WEB project component within solution expore
		protected const int solnExplWebMenuId = 0x10;
		// Class designer context menu
		protected const int classDesignerMenuId = 0x1000;
		// Toolbox
		protected const int toolboxId = 0x8000000;

		private BuildOutput		        buildOutput;
		/// <summary>
		/// Shared across all instances through Output; Disengage clears it only when it is the same
		/// object as this instance's buildOutput.
		/// </summary>
		private static BuildOutput		staticBuildOutput = null;
		private EnvDTE.BuildEvents		buildEvents=null;
		private BuildEventHandler		buildEventHandler=null;
		private _dispBuildEvents_OnBuildBeginEventHandler			buildBeginHandler=null;
		private _dispBuildEvents_OnBuildDoneEventHandler			buildDoneHandler=null;
		private _dispBuildEvents_OnBuildProjConfigBeginEventHandler	buildProjConfigBeginEventHandler=null;
		private _dispBuildEvents_OnBuildProjConfigDoneEventHandler	buildProjConfigDoneEventHandler=null;
	    private VASolution              theSolution=null;

		/// <summary>
		/// Set by every constructor call, so the most recently constructed add-in is the one static
		/// callers see.
		/// </summary>
		private static BaseAddin			theAddin=null;

		protected _DTE					applicationObject;
		/// <summary>
		/// Captured the first time ApplicationObject is assigned and not replaced afterwards, so
		/// later assignments do not change what GetDTE returns.
		/// </summary>
		private static _DTE				theDTE=null;
		private AddIn					addInInstance;

		/// <summary>
		/// Static guard that keeps AddToolboxComponents from filling the toolbox again;
		/// RemoveToolboxComponents resets it.
		/// </summary>
		private static bool				itemsAdded=false;

	    /// <summary>
	    /// Prefix that turns a descriptor's short name into the full IDE command name and is
	    /// stripped again when the IDE calls back.
	    /// </summary>
	    private string					longcommandPrefix="";

		// Inheritor-provided through list of menu descriptors
		internal MenuDesc[] menuDescs = new MenuDesc[] {};

		public abstract void OnConnection(object application, ext_ConnectMode connectMode, object addInInst, ref System.Array custom);
		public abstract void OnDisconnection(ext_DisconnectMode disconnectMode, ref System.Array custom);
		public abstract void OnStartupComplete(ref System.Array custom);

		public abstract string GetResourceMenuName(int id);
		public abstract string GetResourceCaption(int id);

		public abstract string GetInstallationDir();
		internal abstract void CreateOrUpdateSchema(AppDomain domain, VAProject project);
		internal abstract BuildEventHandler CreateBuildEventHandler(_DTE applicationObject, BuildOutput _buildOutput);
		internal abstract string GetCompanyName();
		internal abstract string GetProductName();
		internal abstract string GetProductNamespace();

		public BaseAddin(string _prefix) : base()
		{
			theAddin=this;
		    longcommandPrefix=_prefix;
		}
		public void OnAddInsUpdate(ref System.Array custom)
		{
		}

		public void OnBeginShutdown(ref System.Array custom)
		{
		}

		// Helpers : Abstract interface towards owner
		public void QueryStatus(string longcommandName, vsCommandStatusTextWanted neededText, ref vsCommandStatus status, ref object commandText)
		{
			// Only the plain status query is answered; when the IDE asks for name or status text,
			// status is left as it came in.
			if(neededText == vsCommandStatusTextWanted.vsCommandStatusTextWantedNone)
			{
				string shortcommandName=GetShortCommand(longcommandName);

				foreach(MenuDesc md in menuDescs)
				{
					if (md.name==shortcommandName)
					{
					    // The first descriptor with a matching name decides the status; later
					    // duplicates are ignored, and with no match the incoming status is kept.
					    status=md.queryHandler(this, md);
						break;
					}
				}
			}
		}

		public void Exec(string longcommandName, vsCommandExecOption executeOption, ref object varIn, ref object varOut, ref bool handled)
		{
			// Starts as not handled so the IDE falls back to its own handling when no descriptor
			// matches or the option is not DoDefault.
			handled = false;
			if(executeOption == vsCommandExecOption.vsCommandExecOptionDoDefault)
			{
				string shortcommandName=GetShortCommand(longcommandName);

				foreach(MenuDesc md in menuDescs)
				{
                    if (md.name == shortcommandName)
					{
					    handled=md.execHandler(this, md, ref varIn, ref varOut);
						break;
					}
				}
			}
		}		

		public void Opened()
		{
			AddToolboxComponents();
		}

		public void ProjectAdded(Project project)
		{
		}		

		private void UnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs args)
		{
			Exception e = (Exception) args.ExceptionObject;
			BuildOutput.WriteOutputWindow("Unhandled Exception caught: " + e.Message);
		}

		/// <summary>
		/// Unsubscribes each stored build handler that is set, then drops all references, so
		/// calling it twice is harmless.
		/// </summary>
		internal void Disengage()
		{
			if(buildEvents!=null)
			{
				if(buildBeginHandler!=null)
					buildEvents.OnBuildBegin -= buildBeginHandler;
				if(buildDoneHandler!=null)
					buildEvents.OnBuildDone -= buildDoneHandler;
				if(buildProjConfigBeginEventHandler!=null)
					buildEvents.OnBuildProjConfigBegin -= buildProjConfigBeginEventHandler;
				if(buildProjConfigDoneEventHandler!=null)
					buildEvents.OnBuildProjConfigDone -= buildProjConfigDoneEventHandler;
				buildBeginHandler=null;
				buildDoneHandler=null;
				buildProjConfigBeginEventHandler=null;
				buildProjConfigDoneEventHandler=null;
				buildEventHandler=null;
				buildEvents=null;
			}
			if(buildOutput!=null) 
			{
				// Clears the shared output only if it belongs to this instance, so another
				// instance's output stays reachable through Output.
				if(object.ReferenceEquals(staticBuildOutput, buildOutput))
					staticBuildOutput = null;

				buildOutput.Deinit();
				buildOutput=null;
			}
		}

		/// <summary>
		/// Only the main, Solution Explorer and Class View menus are built here; the other layout
		/// ids are not passed to AddMenu by this method.
		/// </summary>
		protected void AddMenus()
		{
	        AddMenu(mainMenuId);
	        AddMenu(solnExplMenuId);
	        AddMenu(classViewMenuId);
		}


		/// <summary>
		/// Finds the built-in command bar for menuid, finds or creates a popup named by the
		/// localized menu name under it, then adds every descriptor whose menuid bit matches. Any
		/// failure is traced and swallowed, leaving the menus partly built.
		/// </summary>
		private void AddMenu(int menuid)
		{
			object [] contextGUIDS = new object[] { };			
			Commands	commands = ApplicationObject.Commands;
			try
			{			
				string menuLocalized=GetResourceMenuName(menuid);
	
				string menuResName=null;
				// Maps the id to the IDE's built-in command bar name; an id outside the cases
				// leaves menuResName null, no bar matches, and reading parentCmdBar.Controls
				// throws into the outer catch.
				switch(menuid)
				{
					case mainMenuId:
						menuResName="MenuBar";
						break;
					case solnExplMenuId:
						menuResName="Project";
						break;
					case solnExplWebMenuId:
						menuResName="Web Project Folder";
						break;
					case classViewMenuId:
						menuResName="Class View Item";
						break;
					case classViewMemberMenuId:
						menuResName="Class View Member";
						break;
					default:
						break;
				}


				// A null localized name means the entries go directly onto the built-in bar
				// instead of into a submenu.
				string parentName=menuLocalized;
				
				CommandBar parentCmdBar = null;

				foreach(object rootCandidate in (CommandBars)ApplicationObject.CommandBars)
				{
					CommandBar rootCandidateBar = (CommandBar) rootCandidate;
					if (rootCandidateBar.Name==menuResName)
					{
						parentCmdBar=rootCandidateBar;
						break;
					}
				}

				CommandBarControls parentControls = parentCmdBar.Controls;

				CommandBar menuRoot=null;
				System.Int32 posInRoot=0;
				CommandBarPopup menuInRoot=null;
				bool startNewGroup=false;

				if (null == parentName)
				{
					// No need for a speciic menu-sub-tree: User's within menu tree
					// will be added DIRECTLY at level of the command bar
					menuRoot=parentCmdBar;
					// Entries are placed after the existing controls; menupos is pre-incremented,
					// so with 5 controls the first entry lands at position 6.
					posInRoot=menuRoot.Controls.Count;
					// Will cause addition of one tab-devider in front of first entry
					startNewGroup=true;
				}
				else
				{
					CommandBarControl menuline = null;
					try
					{
						// First access existing?
						menuline = parentControls[parentName];
						menuInRoot = (CommandBarPopup) menuline;
					}
					catch(Exception)
					{
					}

					if (menuInRoot == null)
					{
						// does not exist: Then yet will add new plus sub-tree to his root
		                // Before addig, we need to ge the position within the menu under the parent
						int pos=parentControls.Count+1;
						if (menuid == mainMenuId)
						{
							pos=0;
							// Counts controls up to and including the Window menu, matched by its
							// English or German caption; with Window as the 7th control pos
							// becomes 7, so the new menu is inserted at Window's position. Without
							// a match pos ends as the control count.
							foreach(object  ctl in parentControls)
							{
								pos++;
								CommandBarControl thisCtl = (CommandBarControl) ctl;

								if (thisCtl.Caption=="&Window" || thisCtl.Caption=="&Fenster") 								
								{
									break;
								}
							}
						}

						try
						{
							// A failed AddCommandBar is retried once with the same arguments
							// before giving up to the fallback below.
							try 
							{	
								commands.AddCommandBar(parentName , vsCommandBarType.vsCommandBarTypeMenu, parentCmdBar, pos);
							}
							catch (Exception)
							{
								commands.AddCommandBar(parentName , vsCommandBarType.vsCommandBarTypeMenu, parentCmdBar, pos);
							}

							menuline = parentControls[parentName];
							menuInRoot = (CommandBarPopup) menuline;
				
							if (menuid != mainMenuId)
							{				
							   menuInRoot.BeginGroup=true;
							}
							// The popup caption always comes from the main menu caption, whichever
							// menu is being built.
							menuInRoot.Caption=GetResourceCaption(mainMenuId);
						}
						catch(Exception e1)
						{
	                        System.Diagnostics.Trace.WriteLine(">AddMenu throws:"+e1.ToString());

							// Fallback when the command bar cannot be created through Commands: a
							// popup control is added directly to the parent controls at the same
							// position and named so later lookups by parentName find it.
							MsoControlType menuType=MsoControlType.msoControlPopup;

							object o1=menuType;
							object o2=1;
							object before=pos;
							object noneUsed=null;
							Object boolUnused=false;

							menuline=parentControls.Add(o1, o2, noneUsed, before, boolUnused);
				
							menuInRoot=(CommandBarPopup)menuline;
							menuInRoot.Caption=GetResourceCaption(mainMenuId); ;
							menuInRoot.Visible=true;
							menuInRoot.CommandBar.Name= parentName;
						}
					}
				}

				if (menuInRoot!=null)
				{
					menuRoot=menuInRoot.CommandBar;
				}

				// Now, finally, can add leaf commands
				if (null != menuRoot)
				{
					int menupos=posInRoot;

					foreach(MenuDesc md in menuDescs)
					{	
						// Bitmask test: a descriptor appears in every menu whose bit it carries.
						if((md.menuid & menuid)!=0)
						{
							AddMenuEntry(md, ++menupos , ref contextGUIDS , commands, menuRoot, startNewGroup);
							// Only the first entry added in this call gets the group separator.
							startNewGroup=false;
						}
					}
				}
			}
			catch(Exception e)
			{
				Trace.WriteLine(">AddMenu throws:"+e.ToString());
			}
		}


		/// <summary>
		/// Reuses the command registered under the long name, or creates it when lookup throws,
		/// then places a control for it at the given position on the bar and sets its caption from
		/// the descriptor.
		/// </summary>
		private CommandBarControl AddMenuEntry(MenuDesc  md , int menupos ,ref object[] contextGUIDS,  Commands commands , CommandBar commandBar, bool startNewGroup)
		{
			int pos=menupos;

			CommandBarControl newControl;
			Command command = null;
			try
			{
				command = commands.Item(this.GetLongCommand(md.name), -1);
			}
			catch(Exception)
			{
				// silent catch: Cannot access item: It does not yet exist:
				// Add it then
				int bitmapNumber=104;

				// New commands use bitmap 104 and are registered as supported and enabled.
				command = commands.AddNamedCommand(this.AddInInstance , md.name , md.buttonText , md.tooltip , false , bitmapNumber , ref contextGUIDS , (int)vsCommandStatus.vsCommandStatusSupported|(int)vsCommandStatus.vsCommandStatusEnabled);
			}
			newControl=command.AddControl(commandBar, pos);

			if (null!=newControl)
				newControl.Caption=md.buttonText;

			if (startNewGroup)
			{
				newControl.BeginGroup=true;
			}

			return newControl;
		}
		
		/// <summary>
		/// Deletes each descriptor's command, then the three command bars by their localized names,
		/// each in its own try so one failure does not stop the others, and finally runs CleanUp as
		/// a name-based sweep.
		/// </summary>
		protected void RemoveMenus()
		{
			Commands c= ApplicationObject.Commands;

			foreach(MenuDesc md in menuDescs)
			{	
				try
				{
					Command command_ = c.Item(GetLongCommand(md.name), -1);
					if (command_ != null)
						command_.Delete();
				}
				catch(Exception)
				{
				}
			}					

			{
				CommandBar menuBar = null;
				string menuName = null;
				try
				{
					menuName = GetResourceMenuName(mainMenuId);
					// The main menu name is not checked for null; a failed lookup simply lands in
					// the empty catch.
					menuBar = ((CommandBars)ApplicationObject.CommandBars)[menuName];
					c.RemoveCommandBar(menuBar);
				}
				catch(Exception)
				{
				}
				try
				{
					if ((menuName = GetResourceMenuName(solnExplMenuId)) != null)
					{
						menuBar = ((CommandBars)ApplicationObject.CommandBars)[menuName];
						c.RemoveCommandBar(menuBar);
					}
				}
				catch(Exception)
				{
				}
				try
				{
					if ((menuName = GetResourceMenuName(classViewMenuId)) != null)
					{
						menuBar = ((CommandBars)ApplicationObject.CommandBars)[menuName];
						c.RemoveCommandBar(menuBar);
					}
				}
				catch(Exception)
				{
				}
				CleanUp();
			}
		}

		/// <summary>
		/// Runs once until itemsAdded is set: finds the toolbox tab with the localized caption,
		/// empties it or creates it, then adds the component DLL from the installation directory.
		/// The outcome is shown in the IDE status bar.
		/// </summary>
		public void AddToolboxComponents()
		{
			if (!itemsAdded)
			{
				Window w = ApplicationObject.Windows.Item(EnvDTE.Constants.vsWindowKindToolbox);
				Object o=w.Object;
				string message="";

				if (o != null)
				{
					// Required DLL (native code)
					const string requiredDll="OpenAccess.dll";

					try
					{
						ToolBox tb = (ToolBox)o;
						ToolBoxTabs tabs = tb.ToolBoxTabs;
						ToolBoxTab ourTab = null;
						string toolBoxTabName=this.GetResourceCaption((int)toolboxId);
				    
						// Don't try to access through item-access: it may throw
						// an exception.
						foreach(Object  itemObj in tabs) 
						{
							try
							{
								ToolBoxTab candidateTab = itemObj as ToolBoxTab;
								if (candidateTab!=null && (candidateTab.Name==toolBoxTabName))
								{
									ourTab=candidateTab;
									break;
								}
							}
							catch(Exception)
							{
							}
						}

						if (ourTab != null)
						{
							ourTab.Activate();
							// Delete ALL tools in his tooltab
							foreach(ToolBoxItem ti in ourTab.ToolBoxItems)
							{	
								try
								{
									string hardAccessName = ti.Name;
									ti.Delete();
								}
								catch (Exception)
								{
								}
							}
						}

						if (ourTab==null)
						{
							ourTab = tabs.Add(this.GetResourceCaption((int)toolboxId));
							ourTab.Activate();
						}

						string installationDirectory=this.GetInstallationDir();
						// The runtime\dotnet11 folder is tried first and bin second; checkLocated
						// keeps the first path, so the error message names only that one.
						string assypath = installationDirectory+"\\runtime\\dotnet11\\"+requiredDll;
						FileInfo fi=new FileInfo(assypath);
						string checkLocated=assypath;
						if (!fi.Exists)
						{
							assypath = installationDirectory+"\\bin\\"+requiredDll;
							fi=new FileInfo(assypath);
						}
						
						if (fi.Exists)
						{
							string toolboxItemName="OpenAccess-ObjectView";

							ourTab.ToolBoxItems.Add(toolboxItemName, assypath, EnvDTE.vsToolBoxItemFormat.vsToolBoxItemFormatDotNETComponent);

							// The flag is set only when the tab holds more than one item after the
							// add; otherwise the next call repeats the whole registration.
							if(ourTab.ToolBoxItems.Count>1)								
							{
								itemsAdded = true;
								message = "OpenAccess Controls registered from "+assypath;
							}
						}
						else
						{
							message=requiredDll+" not found; looked for at:\n"+checkLocated;
							MyMessageBox.UnexpectedError(message, null);
						}
					}
					catch (Exception)
					{
						message="OpenAccess Controls already registered";
					}
					ApplicationObject.StatusBar.Text=message;
				}
			}
		}

		/// <summary>
		/// Deletes every item of the localized tab and the tab itself, then resets itemsAdded so
		/// AddToolboxComponents can register again.
		/// </summary>
		protected void RemoveToolboxComponents()
		{
			Window w   = ApplicationObject.Windows.Item(EnvDTE.Constants.vsWindowKindToolbox);
			object o = w.Object;
			string message="";
			if(o != null)
			{
				try
				{
					ToolBox tb = (ToolBox)o;
					ToolBoxTabs tabs = tb.ToolBoxTabs;
					ToolBoxTab ourTab=null;
					try
					{
						// Item throws when the tab does not exist; the empty catch leaves ourTab
						// null and only the flag reset and message follow.
						ourTab=tabs.Item(this.GetResourceCaption((int)toolboxId));
					}			
					catch (Exception)
					{
					}

					if (ourTab!=null)
					{
						ourTab.Activate();
						foreach(EnvDTE.ToolBoxItem TI in ourTab.ToolBoxItems) 
						{
							try
							{
								string hardAccessName = TI.Name;
								TI.Delete();
							}
							catch (Exception)
							{		
							}
						}
					
						ourTab.Delete();
					}
					itemsAdded = false;

					message="OpenAccess Controls removed from Toolbox";
					ApplicationObject.StatusBar.Text=message;
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>Always called on selection change :(</summary>
        internal vsCommandStatus CheckSolnExplCommandBarVisible()
		{
			// Starts as 0x10, which in vsCommandStatus is the Invisible value; it becomes
			// supported and enabled only when exactly one selected Solution Explorer item has an
			// object behind it. Any exception keeps the invisible result.
			vsCommandStatus cmdStatus = (vsCommandStatus)solnExplWebMenuId; 
			vsCommandStatus cmdFinallyVisible = vsCommandStatus.vsCommandStatusSupported | vsCommandStatus.vsCommandStatusEnabled;

			try
			{
				UIHierarchy soln=(UIHierarchy)ApplicationObject.Windows.Item(Constants.vsext_wk_SProjectWindow).Object;

				// Solution-Explorer can allow a multiselect 
				if(soln.SelectedItems != null)
				{
					System.Collections.ICollection selProjects = (System.Collections.ICollection)soln.SelectedItems;
					
					if (selProjects.Count == 1)
					{
						foreach(Object itemAsAsk in selProjects)
						{
							UIHierarchyItem item = (UIHierarchyItem)itemAsAsk;
                            if (item.IsSelected && item.Object != null)
							{
								// QueryStatus() will be called whenever the
								// selection changes inside the solution-explorer-tree
								cmdStatus=cmdFinallyVisible; 

                                Object selProject = item.Object;
                                Window asWindow = selProject as Window;
                                CodeElement csharpType = selProject as CodeElement;
								if (asWindow!=null 
									||
									csharpType==null
									)
								{
									break;
								}
								break;
							}							
						}
					}
				}
			
			}
			catch(Exception)
			{
			}

			// If currently allowed by event-type ...
			return cmdStatus;
		}
		

		/// <summary>
		/// Returns null when no solution is attached.
		/// </summary>
		internal VAProject getCurrentProject()
		{
			return (theSolution==null?null: theSolution.GetActiveProject());
		}


		/// <summary>
		/// Hook for inheritors; the default returns the property name unchanged.
		/// </summary>
		public virtual string GetProjectExtenderPropertyFullname(string propertyName)
		{
		    return propertyName;
		}

	    public string GetShortCommand(string commandName)
        {
            // Removes every occurrence of the prefix, not only a leading one; with prefix
            // "Addin.Connect." the name "Addin.Connect.Map" becomes "Map". String.Replace throws
            // for an empty or null prefix, so the prefix must be non-empty.
            string shortName = commandName.Replace(this.longcommandPrefix, "");
            return shortName;
	    }

	    public string GetLongCommand(string commandName)
        {
            string longName = this.longcommandPrefix + commandName;
            return longName;
	    }


		/// <summary>
		/// Derives the install root from the executing assembly's folder: the path is lowercased
		/// and "\sdk\dotnet11" is removed, so "C:\Tools\OA\sdk\dotnet11" becomes "c:\tools\oa".
		/// Failures are rethrown to the caller.
		/// </summary>
		public static string GetInstallDir()
		{
			string installDir="";
			try
			{
				FileInfo pathta=new FileInfo(Assembly.GetExecutingAssembly().Location);
                installDir = pathta.Directory.ToString().ToLower().Replace(@"\sdk\dotnet11", "");
			}
			catch(Exception)
			{
				throw;
			}

			return installDir;
		}

		#region Accessors
		public static EnvDTE._DTE GetDTE()
		{
			return theDTE;
		}

		public _DTE ApplicationObject
		{	
			get{ return this.applicationObject;}
			// The DTE is stored per instance and, the first time only, also in the static field
			// behind GetDTE.
			set
            {
                applicationObject = value;
                if (theDTE == null)
                {
                    theDTE=applicationObject;
                }
            }
		}


		public AddIn AddInInstance
		{	get{ return this.addInInstance;}
			set{this.addInInstance=value;}
		}

		internal static BuildOutput Output
		{
			get
			{
				return staticBuildOutput;
			}
		}

		internal BuildOutput BuildOutput
		{	
			get{ return this.buildOutput;}
		}

		internal BuildEventHandler BuildEventHandler
		{
			get{ return this.buildEventHandler;}
		}

		public static BaseAddin TheAddin
		{
			get{ return theAddin;}
		}

	    internal VASolution Solution
        {
			get{ return theSolution;}
		}

		#endregion

		/// <summary>
		/// Deletes every IDE command whose name starts with "OpenAccess" and every command bar
		/// control whose caption contains it, on all bars. A single exception ends the whole sweep
		/// silently.
		/// </summary>
		public void CleanUp()
		{
			try
			{	
				foreach (EnvDTE.Command c in ApplicationObject.Commands)
				{
					// We don't want to  delete anything from the developers
					// environment. Hence we delete only our own stuff

					string cmdname = c.Name;
					if(cmdname != null && cmdname.StartsWith("OpenAccess"))
						c.Delete();
				}

				foreach(Microsoft.Office.Core.CommandBar cmdbar in (CommandBars)ApplicationObject.CommandBars)
				{
					foreach(Microsoft.Office.Core.CommandBarControl cmdbarctrl in cmdbar.Controls)
					{
						if(cmdbarctrl.Caption.IndexOf("OpenAccess") != -1)
						{
							cmdbarctrl.Delete(null);
						}
					}
				}
			}
			catch(Exception)
			{
			}
		}
	}
}
