/*
 * Keeps static state for one add-in tool window that hosts the metadata user control, plus a debug
 * output pane. Init must supply the DTE and add-in objects before the window or pane can be
 * created. The first DisplayToolWindow call creates the window and hosts the control. It also
 * installs class-view hooks whose refresh event reactivates the user control. Later calls only
 * re-show a hidden window. Deinit drops the window and uninstalls the hooks, so the next display
 * builds a new window.
 */
using System;
using ZenreTra.Sdk.Addin.AddinUserControls;
using ZenreTra.Sdk.Addin.Utility;
using EnvDTE;

namespace OpenAccess.Sdk.Addin.ToolWindow
{
	/// <summary>
	/// Summary description for ToolWindowManager.
	/// </summary>
	class ToolWindowManager
	{
        /// <summary>
        /// Installed when the window is first created and uninstalled by Deinit; its RefreshWindow
        /// event calls AddinUserControlManager.ActivateUserControl.
        /// </summary>
        private static ZenreTra.Sdk.Addin.Utility.ClassViewHooks classViewHook = null;

		private static EnvDTE._DTE applicationObject;
		private static EnvDTE.AddIn addInInstance;
		private static EnvDTE.Window windowToolWindow;
        private static VSUserControlHostLib.IVSUserControlHostCtl userControlHostCtl;
		
		private static OutputWindowPane outputWindowPane = null;
		/// <summary>
		/// Each debug line is prefixed with this counter and it is incremented afterwards, giving
		/// "1: ...", "2: ..." and so on across calls.
		/// </summary>
		private static int outputline = 1;

        /// <summary>
        /// Returns false only when a window exists and is hidden; a window not yet created counts
        /// as visible.
        /// </summary>
        public static bool IsVisible()
        {
            if( ( windowToolWindow != null ) 
                &&! windowToolWindow.Visible )
            {
                return false;
            }
            return true;
        }


		public static void WriteDebugOutput(string output) 
		{
			// Before Init has run, debug output is dropped silently.
			if (applicationObject == null) 
			{
				return;
			}
			
			// The pane is added to the Output window once and reused for every later line.
			if( outputWindowPane == null )
			{
				OutputWindow outputWindow = (OutputWindow) applicationObject.Windows.Item(EnvDTE.Constants.vsWindowKindOutput).Object;
				outputWindowPane = outputWindow.OutputWindowPanes.Add("OpenAccess Tool Window Debug");
			}
			
			outputWindowPane.OutputString(outputline++ + ": " + output);
		}

		public static void Init(EnvDTE._DTE _applicationObject, EnvDTE.AddIn _addInInstance) 
			{
				applicationObject = _applicationObject;
				addInInstance = _addInInstance;
			}

		public static void DisplayToolWindow() 
		{
		    CreateToolWindow();
            AddinUserControlManager.ActivateUserControl();
		}

		


        private static void CreateToolWindow() 
        {
            object o = null;

            // A null window means first use or a call after Deinit, so the window, hosted control
            // and hooks are all built here.
            if (windowToolWindow == null) 
            {
                // This string is passed to CreateToolWindow as the window's GUID; the created host
                // control comes back through the ref parameter.
                String uiTypestr = "{858C3FCD-8B39-4540-A592-F31C1520B174}";
                windowToolWindow = applicationObject.Windows.CreateToolWindow(
                    addInInstance,
                    "ValvirelUserControlHost.ValvirelUserControlHostCtl",
                    "OpenAccess Metadata Properties",
                    uiTypestr,
                    ref o);

                windowToolWindow.Visible = true;

                userControlHostCtl = (VSUserControlHostLib.IVSUserControlHostCtl)o;

                System.Reflection.Assembly a = System.Reflection.Assembly.GetExecutingAssembly();
                
                // The user control type is loaded from this add-in's own assembly file, located
                // through the executing assembly.
                userControlHostCtl.HostUserControl(a.Location, "OpenAccess.Sdk.Addin.UserControls.MainUserControl");
                
                classViewHook = new ClassViewHooks();
                classViewHook.Install();
                classViewHook.RefreshWindow += new ClassViewHooks.HookDelegate(AddinUserControlManager.ActivateUserControl);                
            }
            else 
            {
                // Showing a hidden window again also resets MdProjectHelper; an already visible
                // window is left untouched.
                if( ! windowToolWindow.Visible )
                {
                    windowToolWindow.Visible = true;

                    OpenAccess.Sdk.Addin.UserControls.Voa.MdProjectHelper.Reset();
                }
            }
        }

		/// <summary>
		/// Clears the window reference, so the next DisplayToolWindow creates a fresh window
		/// instead of reusing this one.
		/// </summary>
		public static void Deinit() 
			{
                windowToolWindow = null;
                if (classViewHook != null)
                {
                    classViewHook.Uninstall();
                    classViewHook = null;
                }
            }
        public static void VisibleFalse()
        {
            if (windowToolWindow != null)
            {
                windowToolWindow.Visible = false;
            }
        }
    }
}
