using System;
using System.Diagnostics;

using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.CommandBars;

using ZenreTra.Sdk.Addin.Core;
using ZenreTra.Sdk.Addin.UserOutput;
using ZenreTra.Sdk.Addin.Model;

namespace ZenreTra.Sdk.Addin.VSAddin
{
	/// <summary>
	/// The second half of BaseAddin: building and removing the menus (taken over from the DTE
	/// version of this class and moved to DTE2) and hooking the add-in to the host's solution and
	/// build events.
	/// </summary>
	public abstract partial class BaseAddin
	{
		private EnvDTE.SolutionEvents solutionEvents;

		/// <summary>
		/// Called by descendants from OnConnection once ApplicationObject and AddInInstance are set:
		/// takes the solution, opens the output pane and routes the host's build events to the
		/// BuildEventHandler the descendant creates.
		/// </summary>
		protected void Init()
		{
			this.theSolution = VASolution.GetSolution(this);

			this.buildOutput = new BuildOutput(this.ApplicationObject, GetProductName());
			BaseAddin.staticBuildOutput = this.buildOutput;
			AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(UnhandledExceptionHandler);

			this.buildEventHandler = CreateBuildEventHandler(this.ApplicationObject, this.buildOutput);
			this.buildEvents = this.ApplicationObject.Events.BuildEvents;
			this.buildBeginHandler = new _dispBuildEvents_OnBuildBeginEventHandler(this.buildEventHandler.OnBuildBegin);
			this.buildDoneHandler = new _dispBuildEvents_OnBuildDoneEventHandler(this.buildEventHandler.OnBuildDone);
			this.buildProjConfigBeginEventHandler = new _dispBuildEvents_OnBuildProjConfigBeginEventHandler(this.buildEventHandler.OnBuildProjConfigBegin);
			this.buildProjConfigDoneEventHandler = new _dispBuildEvents_OnBuildProjConfigDoneEventHandler(this.buildEventHandler.OnBuildProjConfigDone);
			this.buildEvents.OnBuildBegin += this.buildBeginHandler;
			this.buildEvents.OnBuildDone += this.buildDoneHandler;
			this.buildEvents.OnBuildProjConfigBegin += this.buildProjConfigBeginEventHandler;
			this.buildEvents.OnBuildProjConfigDone += this.buildProjConfigDoneEventHandler;

			this.solutionEvents = this.ApplicationObject.Events.SolutionEvents;
			this.solutionEvents.Opened += new _dispSolutionEvents_OpenedEventHandler(this.Opened);
			this.solutionEvents.ProjectAdded += new _dispSolutionEvents_ProjectAddedEventHandler(this.ProjectAdded);
		}

		/// <summary>Undoes Init; called by descendants from OnDisconnection.</summary>
		protected void Deinit()
		{
			if (this.solutionEvents != null)
			{
				this.solutionEvents.Opened -= new _dispSolutionEvents_OpenedEventHandler(this.Opened);
				this.solutionEvents.ProjectAdded -= new _dispSolutionEvents_ProjectAddedEventHandler(this.ProjectAdded);
				this.solutionEvents = null;
			}
			VASolution.Release();
			Disengage();
			AppDomain.CurrentDomain.UnhandledException -= new UnhandledExceptionEventHandler(UnhandledExceptionHandler);
		}

		private void AddMenu(int menuid)
		{
			object [] contextGUIDS = new object[] { };			
			Commands2	commands = (Commands2)ApplicationObject.Commands;
			try
			{			
				string menuLocalized=GetResourceMenuName(menuid);
	
				string menuResName=null;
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

				// Throws if no command bar has the name from menuResName, for example for an id
				// the switch does not map; the outer catch then traces it and no entries are
				// added.
				CommandBarControls parentControls = parentCmdBar.Controls;

				CommandBar menuRoot=null;
				System.Int32 posInRoot=0;
				CommandBarPopup menuInRoot=null;
				bool startNewGroup=false;

				// A null localized menu name means the entries go straight onto the parent bar,
				// after its existing controls.
				if (null == parentName)
				{
					// No need for a speciic menu-sub-tree: User's within menu tree
					// will be added DIRECTLY at level of the command bar
					menuRoot=parentCmdBar;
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
						// In the main menu bar the new popup goes right after the Window entry,
						// checking both captions listed here. Example: if Window is the 5th
						// control, pos is 5. If neither caption is found, pos ends at the control
						// count.
						if (menuid == mainMenuId)
						{
							pos=0;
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
							// A failed AddCommandBar is retried once with the same arguments; if
							// the retry also throws, the controls Add path below is used instead.
							try 
							{	
								commands.AddCommandBar(parentName , vsCommandBarType.vsCommandBarTypeMenu, parentCmdBar, pos);
							}
							catch (Exception)
							{
								commands.AddCommandBar(parentName , vsCommandBarType.vsCommandBarTypeMenu, parentCmdBar, pos);
							}

							// The new bar is read back by name, so parentName must match the name
							// passed to AddCommandBar.
							menuline = parentControls[parentName];
							menuInRoot = (CommandBarPopup) menuline;
				
							if (menuid != mainMenuId)
							{				
							   menuInRoot.BeginGroup=true;
							}
							// Every sub-menu gets the main-menu caption, so the popup reads the
							// same in all places it is added.
							menuInRoot.Caption=GetResourceCaption(mainMenuId);
						}
						catch(Exception e1)
						{
	                        System.Diagnostics.Trace.WriteLine(">AddMenu throws:"+e1.ToString());

							MsoControlType menuType=MsoControlType.msoControlPopup;

							object o1=menuType;
							object o2=1;
							object before=pos;
							object noneUsed=null;
							Object boolUnused=false;

							// Adds a popup control directly at pos; its CommandBar name is then
							// set so later name lookups and RemoveMenus can find it.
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
						// menuid is a bit flag, so one descriptor can show up in several menus.
						// Example: menuid 0x03 places it in both the main menu and the Solution
						// Explorer menu.
						if((md.menuid & menuid)!=0)
						{
							// Positions are 1-based and count up from posInRoot; only the first
							// entry added gets a group divider.
							AddMenuEntry(md, ++menupos , ref contextGUIDS , commands, menuRoot, startNewGroup);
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

		protected void RemoveMenus()
		{
			Commands c= ApplicationObject.Commands;

			foreach(MenuDesc md in menuDescs)
			{	
				try
				{
					// Commands are looked up by their full prefixed name; a missing command throws
					// and is skipped.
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
					// The main menu bar is removed even when its localized name is null, in which
					// case the lookup fails and is ignored.
					menuName = GetResourceMenuName(mainMenuId);
					menuBar = ((CommandBars)ApplicationObject.CommandBars)[menuName];
					c.RemoveCommandBar(menuBar);
				}
				catch(Exception)
				{
				}
				try
				{
					// Context menus are removed only when they have a localized name, matching the
					// sub-menus AddMenu created.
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
					if ((menuName = GetResourceMenuName(solnExplWebMenuId)) != null)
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
				// Runs after the named removals to delete leftover commands and controls found by
				// name.
				CleanUp();
			}
		}

		public void CleanUp()
		{
			try
			{	
				foreach (EnvDTE.Command c in ApplicationObject.Commands)
				{
					// We don't want to  delete anything from the developers
					// environment. Hence we delete only our own stuff

					string cmdname = c.Name;
					// Only commands whose names start with the product prefix are deleted, so
					// commands from the environment and other add-ins stay.
					if(cmdname != null && cmdname.StartsWith("OpenAccess"))
						c.Delete();
				}

				foreach(CommandBar cmdbar in (CommandBars)ApplicationObject.CommandBars)
				{
					foreach(CommandBarControl cmdbarctrl in cmdbar.Controls)
					{
						// Any control whose caption contains the product name is deleted, in every
						// command bar.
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
