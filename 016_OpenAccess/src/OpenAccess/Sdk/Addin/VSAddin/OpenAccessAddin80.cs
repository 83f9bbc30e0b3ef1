/*
 * Connects an add-in to the host IDE through the DTE automation model. OnConnection stores the
 * host and add-in objects and hands them to shared static helpers. On startup it also adds menus,
 * toolbox components and property extenders, and OnDisconnection removes the same three groups and
 * tears down the tool windows. The add-in class answers the questions its base class asks: menu
 * names, captions, install folder, and the build and schema hooks. It also builds a table of
 * MenuDesc entries that ties each menu id and command name to a query handler and an execute
 * handler. The static handlers in VSHandler act on the current project, and on their normal path
 * each finishes by calling AddToolboxComponents.
 */
using System;
using EnvDTE;
using System.Diagnostics;
using System.Resources;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using Extensibility;

using OpenAccess.Sdk.Addin.Extender;

using ZenreTra.Sdk.Addin.VSAddin;
using OpenAccess.Sdk.Addin.ToolWindow;
using ZenreTra.Sdk.Addin.UserOutput;
using ZenreTra.Sdk.Addin.Exceptions;
using ZenreTra.Sdk.Addin.Core;
using ZenreTra.Sdk.Addin.Model;

using EnvDTE80;


namespace OpenAccess.Sdk.Addin.VSAddin
{
    /// <summary>
    /// These attributes give the COM identity under which the host finds and creates this class, so
    /// changing either value breaks any registration that already points at the old one.
    /// </summary>
    [System.Runtime.InteropServices.ProgId("OpenAccessAddin80")]
    [System.Runtime.InteropServices.Guid("0A8083C0-70CB-44e3-AF55-04CFCA5341B5")] 
    public class OpenAccessAddin80 : BaseAddin{		

        #region Variables

        /// <summary>
        /// One provider instance is shared by all five registrations made in AddExtender.
        /// RemoveExtender sets it back to null.
        /// </summary>
        private ValvirelExtenderProvider extender;
        /// <summary>
        /// Holds one handle per RegisterExtenderProvider call, in call order, so the length of 5
        /// must match the five registrations. A value of zero marks a slot with no live
        /// registration, and RemoveExtender relies on that.
        /// </summary>
        private int[] providerHandle = new int[5];

        #endregion

        #region Constructor

        /// <summary>
        /// The base gets this class's full name followed by a dot. The menu descriptor table is
        /// built once here, before the host makes any callback.
        /// </summary>
        public OpenAccessAddin80() : base("OpenAccess.Sdk.Addin.VSAddin.OpenAccessAddin80.")
        {
            this.menuDescs = GetMenuDescs();
        }

        #endregion

        #region IDTExtensibility2

        /// <summary>
        /// Left empty because all setup happens in OnConnection.
        /// </summary>
        public override void OnStartupComplete(ref System.Array custom)
        {
        }
		 
        #endregion

        
        /// <summary>Called when the user connects to the host.</summary>
        /// <param term='application'>Reference to the host application instance.</summary>
        /// <param term='connectMode'>Indicates how the user connected.</summary>
        /// <param term='addInInst'>Reference to this add-in instance object.</summary>
        /// <param term='custom'>Reserved for future use.</summary>
        public override void  OnConnection(Object application, ext_ConnectMode connectMode, Object addInInst, ref System.Array custom) 
        {
            // Init is skipped only for the UI-setup connect mode. The flag is worked out before
            // any setup step can fail.
            bool doInit = connectMode != Extensibility.ext_ConnectMode.ext_cm_UISetup;

            // Both casts throw InvalidCastException if the host passes other types, and then none
            // of the setup below runs.
            this.ApplicationObject = (DTE2)application;
            this.AddInInstance = (AddIn)addInInst;

            // The static helpers get the host object ahead of the switch, so it is set in every
            // connect mode, including UI setup and command-line loads.
            ClassViewAddin.SetApplicationObject(ApplicationObject);
            MyMessageBox.SetApplicationObject(ApplicationObject);

            ToolWindowManager.Init(ApplicationObject, AddInInstance);
            
            // This name is the same string AddExtender passes to every RegisterExtenderProvider
            // call, so change both together.
            ValvirelExtenderProvider.SetSupportedExtenderForAddin("OpenAccessExtender80");

            // Menus, toolbox items and extenders are added only when the add-in loads at host
            // startup or after startup. All other modes leave them out.
            switch (connectMode)
            {
                case ext_ConnectMode.ext_cm_AfterStartup:
                case ext_ConnectMode.ext_cm_Startup:
                    // If one of the three steps throws, the steps after it are skipped but the
                    // failure is only traced. For example, if AddToolboxComponents throws,
                    // AddExtender never runs, providerHandle stays all zeros, and Init below still
                    // runs.
                    try
                    {
                        AddMenus();
                        AddToolboxComponents();
                        AddExtender();
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine(">Renvizo OnConnection throws:" + e.ToString());
                    }
                    break;
            }

            if (doInit)
            {
                // Init runs after the menus and extenders are in place for the startup modes, and
                // on its own for command-line loads.
                this.Init();                
            }
        }

        /// <summary>
        /// Reverses OnConnection. Nothing in this method lets an exception reach the host.
        /// </summary>
        public override void OnDisconnection(ext_DisconnectMode disconnectMode, ref System.Array custom)
        {
            try
            {
                // Deinit is skipped only when the disconnect mode is UI-setup-complete.
                bool doDeinit = disconnectMode != ext_DisconnectMode.ext_dm_UISetupComplete;

                // Menus, toolbox components and extenders are removed only on host shutdown or
                // when the user unloads the add-in. Other modes leave them registered.
                switch (disconnectMode)
                {
                    case ext_DisconnectMode.ext_dm_HostShutdown:
                    case ext_DisconnectMode.ext_dm_UserClosed:
                        {
                            // Unlike OnConnection, a failure here is traced and rethrown. The
                            // outer catch then shows it on the status bar, so Deinit and
                            // ToolWindowManager.Deinit do not run in that case.
                            try
                            {
                                RemoveMenus();
                                RemoveToolboxComponents();
                                RemoveExtender();
                            }
                            catch (Exception e)
                            {
                                Trace.WriteLine(">Renvizo OnDisconnection throws:" + e.ToString());
                                throw;
                            }
                            break;
                        }
                }

                if (doDeinit)
                {
                    this.Deinit();
                }

                // Tool windows are torn down in every disconnect mode, and always after Deinit
                // when Deinit runs.
                ToolWindowManager.Deinit();
            }
            catch (Exception e)
            {
                // The full exception text goes to the status bar instead of being thrown back to
                // the host.
                ApplicationObject.StatusBar.Text = e.ToString();
            }
        }
		#region overrides

        /// <summary>
        /// Gives the base class this add-in's own BuildEventHandler, built from the host object and
        /// the build output passed in.
        /// </summary>
        internal override BuildEventHandler CreateBuildEventHandler(_DTE applicationObject, ZenreTra.Sdk.Addin.UserOutput.BuildOutput _buildOutput)
        {
            return new OpenAccess.Sdk.Addin.Core.BuildEventHandler(applicationObject, _buildOutput);
        }

		/// <summary>Return name of menu caller</summary> 
		public override String GetResourceMenuName(int id)
		{			
			// Ids not listed keep this empty string, while ids 4 and 8 return null, so callers see
			// two different "no name" values. The ids are the same numbers used as the first
			// argument of the MenuDesc entries in GetMenuDescs: 1, 2, 4, 8 and 16.
			String sName = ""; //no default menu!

			switch(id)
			{
                case 1:
                    sName = "VOA8";
					break; 
                case 2:
                    sName = "VOA8_S";
					break;               
                case 4:
                    sName = null;	//"Property Window" menu
					break;               
                case 8:
                    sName = null;	//Multiselect Status bar menu
					break;
                case 16:
                    sName = "VOA8_SWeb";	//web Project
                    break;         
			}
            return sName;
		}

		/// <summary>Return Caption of menu item</summary> 
		public override String GetResourceCaption(int id)
		{			
			// Any id not listed gets an empty caption. The & in the id 1 caption marks the
			// keyboard mnemonic letter, and the other listed id gets the same text without it.
			String sCaption = "";
			
			switch(id)
			{
				case	1:		sCaption = "&OpenAccess";
					break; 
                case 134217728:
                    sCaption = "OpenAccess";
                    break; 
			}
            return sCaption;
		}

        /// <summary>
        /// The Installation dir is one level up where the dll is in the Visual Studio AddIn Directory.
        /// For more Details use Assembly.GetExecutingAssembly().Location
        /// </summary>
        public override string GetInstallationDir()
        {            
            // The folder names are matched in any case, and the path keeps its case (a file
            // system that tells cases apart needs it). For example, a dll in
            // "C:\X\Sdk\DotNet20\a.dll" gives "C:\X".
            string result = "";
            try
            {
                // Location is the full path of the loaded add-in dll, so the result depends on the
                // folder the host loaded it from.
                FileInfo info = new FileInfo(Assembly.GetExecutingAssembly().Location);
                result = System.Text.RegularExpressions.Regex.Replace(info.Directory.ToString(), @"\\sdk\\dotnet20", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                // When the "\sdk\dotnet20" replace changed nothing, "\bin" is removed instead. For
                // example, "C:\X\Enterprise\bin" gives "C:\X\Enterprise". Every occurrence is
                // removed, not just the last one.
                if (result == info.Directory.ToString()) 
                {
                    // => backup when the dll is not located in "\\Sdk\\DotNet20" but directly in the installation like "\\Enterprise" without the SDK
                    result = System.Text.RegularExpressions.Regex.Replace(info.Directory.ToString(), @"\\bin", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase);                   
                }
            }
            catch (System.Exception)
            {
                throw;
            }
            // If neither pattern occurs, the dll's own folder is returned unchanged. For example,
            // "C:\X\Tools" gives "C:\X\Tools".
            return result;
        }

        /// <summary>
        /// Forwards the AppDomain and project to the schema helper. It passes false and marks the
        /// caller as the post-build event.
        /// </summary>
        internal override void CreateOrUpdateSchema(AppDomain domain, VAProject project)
        {
            OpenAccess.Sdk.Addin.Sql.DomainCaller.createOrUpdateSchemaWithDomain(domain,false, project, OpenAccess.Sdk.Addin.Sql.DomainCaller.CreateOrUpdateCaller.PostBuildEvent);
        }

        /// <summary>
        /// Returns the name of the Company for this addin.
        /// Don't use special characters and spaces.
        /// </summary>
        internal override string  GetCompanyName()
        {            
            return "Renvizo";           
        }

        /// <summary>
        /// Returns the name of the Product for this addin.
        /// Don't use special characters and spaces.
        /// </summary>
        internal override string GetProductName()
        {           
            return "OpenAccess";
        }

        /// <summary>
        /// Returns the same string as GetProductName.
        /// </summary>
        internal override string GetProductNamespace()
        {
            return "OpenAccess";
        }
		#endregion		

        
        /// <summary>
        /// Create MenuDesc objects for each menu item required.
        /// </summary>
        MenuDesc[] GetMenuDescs()
        {
            // The first argument of each entry is a menu id: twelve entries use id 1, four each
            // use ids 2 and 16, and one each uses ids 4 and 8. One command name can appear under
            // several ids with the same execute handler but a different query handler. For
            // example, AddDataForm uses isSupportedProjectTypeCQH under id 1 but
            // isSolnExplCommandBarVisibleCQH under ids 2 and 16. LicenseInfo and VersionInfo use
            // defaultCQH instead of the project-type check.
            MenuDesc[] mds = { 
                  new MenuDesc(
                       1		// menu identifier
                       , "EnableProject"					// name, " " separated list of sub command names
                       , "&Enable Project"					// caption, " " separated list of sub commandcaptions
                       , "Enables a Project to use OpenAccess(TM)."	// description
                       , new CommandQueryHandler(VSHandler.enableprojectCQH)
                       , new CommandExecHandler(VSHandler.enableprojectCEH)
                    )
                    ,new MenuDesc(
                       1
                       , "DatabaseCreate"
                       , "&Create Database"
                       , "Create an Empty Database from a Schema."
                       , new CommandQueryHandler(ZenreTra.Sdk.Addin.VSAddin.VSHandler.isSupportedProjectTypeCQH)
                       , new CommandExecHandler(VSHandler.databaseCreateCEH)
                    )
                    ,new MenuDesc(
                       1
                       , "DatabaseUpdate"
                       , "&Update Database"
                       , "Update a Database After Schema has Changed."
                       , new CommandQueryHandler(ZenreTra.Sdk.Addin.VSAddin.VSHandler.isSupportedProjectTypeCQH)
                       , new CommandExecHandler(VSHandler.databaseUpdateCEH)
                    )
                    ,new MenuDesc(
                       1
                       , "OpenAccessMetaDataMainMenu"
                       , "Metadata &Properties"
                       , "Open the Class and Field mapping Dialog."
                       , new CommandQueryHandler(ZenreTra.Sdk.Addin.VSAddin.VSHandler.isSupportedProjectTypeCQH)
                       , new CommandExecHandler(VSHandler.metaDataMainMenuCEH)
                    )
                    ,new MenuDesc(
                       1
                       , "BackendConfiguration"
                       , "&Backend Configuration"
                       , "Edit backend configuration properties."
                       , new CommandQueryHandler(ZenreTra.Sdk.Addin.VSAddin.VSHandler.isSupportedProjectTypeCQH)
                       , new CommandExecHandler(VSHandler.backendConfigurationCEH)
                    )
                    ,new MenuDesc(
                       1
                       , "OQLQueryBrowser"
                       , "OQL &Query Browser"
                       , "Browse OQL Queries and see resulting SQL."
                       , new CommandQueryHandler(ZenreTra.Sdk.Addin.VSAddin.VSHandler.isSupportedProjectTypeCQH)
                       , new CommandExecHandler(VSHandler.queryTesterCEH)
                    )
                    ,new MenuDesc(
                       1
                       , "ReverseEngineering"
                       , "&Reverse Engineering"
                       , "Reverse Engineer the Database."
                       , new CommandQueryHandler(ZenreTra.Sdk.Addin.VSAddin.VSHandler.isSupportedProjectTypeCQH)
                       , new CommandExecHandler(VSHandler.reverseEngineeringCEH)
                    )
                    ,new MenuDesc(
                       1
                       , "AddDataForm"
                       , "Add &DataForm"
                       , "Add a new DataForm."
                       , new CommandQueryHandler(ZenreTra.Sdk.Addin.VSAddin.VSHandler.isSupportedProjectTypeCQH)
                       , new CommandExecHandler(VSHandler.addDataFormCEH)
                    )
                    ,new MenuDesc(
                       1
                       , "AddObjectContextProvider"
                       , "Add I&ObjectContext Provider"
                       , "Add an ObjectContextProvider."
                       , new CommandQueryHandler(ZenreTra.Sdk.Addin.VSAddin.VSHandler.isSupportedProjectTypeCQH)
                       , new CommandExecHandler(VSHandler.addObjectContextProviderCEH)
                    )
                    ,new MenuDesc(
                       1
                       , "UpdateConfigReferences"
                       , "&Update Config References"
                       , "Updates the References in app.config."
                       , new CommandQueryHandler(ZenreTra.Sdk.Addin.VSAddin.VSHandler.isSupportedProjectTypeCQH)
                       , new CommandExecHandler(VSHandler.updateConfigReferencesCEH)
                    )
                    ,new MenuDesc(
                       1
                       , "LicenseInfo"
                       , "&License Info"
                       , "License Information."
                       , new CommandQueryHandler(ZenreTra.Sdk.Addin.VSAddin.VSHandler.defaultCQH)
                       , new CommandExecHandler(VSHandler.licenseInfoCEH)
                    )
                    ,new MenuDesc(
                       1
                       , "VersionInfo"
                       , "&Version Info"
                       , "Assembly Version Information."
                       , new CommandQueryHandler(ZenreTra.Sdk.Addin.VSAddin.VSHandler.defaultCQH)
                       , new CommandExecHandler(ZenreTra.Sdk.Addin.VSAddin.VSHandler.versionInfoCEH)
                    )
                    ,new MenuDesc(
                       2
                       , "EnableProject"
                       , "&Enable Project"
                       , "Enables a Project to use OpenAccess(TM)."
                       , new CommandQueryHandler(VSHandler.enableprojectCQH)
                       , new CommandExecHandler(VSHandler.enableprojectCEH)
                    )
                    ,new MenuDesc(
                       2
                       , "AddDataForm"
                       , "Add &DataForm"
                       , "Add a new DataForm."
                       , new CommandQueryHandler(ZenreTra.Sdk.Addin.VSAddin.VSHandler.isSolnExplCommandBarVisibleCQH)
                       , new CommandExecHandler(VSHandler.addDataFormCEH)
                    )
                    ,new MenuDesc(
                       2
                       , "AddObjectContextProvider"
                       , "Add I&ObjectContext Provider"
                       , "Add an ObjectContextProvider."
                       , new CommandQueryHandler(ZenreTra.Sdk.Addin.VSAddin.VSHandler.isSolnExplCommandBarVisibleCQH)
                       , new CommandExecHandler(VSHandler.addObjectContextProviderCEH)
                    )
                    ,new MenuDesc(
                       2
                       , "UpdateConfigReferences"
                       , "&Update Config References"
                       , "Updates the References in app.config."
                       , new CommandQueryHandler(ZenreTra.Sdk.Addin.VSAddin.VSHandler.isSolnExplCommandBarVisibleCQH)
                       , new CommandExecHandler(VSHandler.updateConfigReferencesCEH)
                    ),
                    new MenuDesc(
                        16
                        , "EnableProject"
                        , "&Enable Project"
                        , "Enables a Project to use OpenAccess(TM)."
                        , new CommandQueryHandler(VSHandler.enableprojectCQH)
                        , new CommandExecHandler(VSHandler.enableprojectCEH)
                     )
                    ,new MenuDesc(
                       16
                       , "AddDataForm"
                       , "Add &DataForm"
                       , "Add a new DataForm."
                       , new CommandQueryHandler(ZenreTra.Sdk.Addin.VSAddin.VSHandler.isSolnExplCommandBarVisibleCQH)
                       , new CommandExecHandler(VSHandler.addDataFormCEH)
                    )
                    ,new MenuDesc(
                       16
                       , "AddObjectContextProvider"
                       , "Add I&ObjectContext Provider"
                       , "Add an ObjectContextProvider."
                       , new CommandQueryHandler(ZenreTra.Sdk.Addin.VSAddin.VSHandler.isSolnExplCommandBarVisibleCQH)
                       , new CommandExecHandler(VSHandler.addObjectContextProviderCEH)
                    )
                    ,new MenuDesc(
                       16
                       , "UpdateConfigReferences"
                       , "&Update Config References"
                       , "Updates the References in app.config."
                       , new CommandQueryHandler(ZenreTra.Sdk.Addin.VSAddin.VSHandler.isSolnExplCommandBarVisibleCQH)
                       , new CommandExecHandler(VSHandler.updateConfigReferencesCEH)
                    )
                    ,new MenuDesc(
                       4
                       , "OpenAccessMetaDataMainMenu"
                       , "&OpenAccess Properties"
                       , "Open the Class and Field mapping Dialog."
                       , new CommandQueryHandler(ZenreTra.Sdk.Addin.VSAddin.VSHandler.isSupportedProjectTypeCQH)
                       , new CommandExecHandler(VSHandler.metaDataMainMenuCEH)
                    )
                    ,new MenuDesc(
                       8
                       , "OpenAccessMetaDataMainMenu"
                       , "&OpenAccess Properties"
                       , "Open the Field mapping Dialog."
                       , new CommandQueryHandler(ZenreTra.Sdk.Addin.VSAddin.VSHandler.isSupportedProjectTypeCQH)
                       , new CommandExecHandler(VSHandler.metaDataMainMenuCEH)
                    )
                  }; 

            return mds;
        }

        #region Reverse Engineering
        /// <summary>
        /// This is internal so the reverse-engineering handler in VSHandler can call it after
        /// casting the add-in. A new ReverseEngineering object is made for the given project on
        /// each call.
        /// </summary>
        internal void StartReverseEngineering(VAProject project)
        {
            OpenAccess.Sdk.Addin.UserControls.Voa.Reverse.ReverseEngineering reverseEngineering = new OpenAccess.Sdk.Addin.UserControls.Voa.Reverse.ReverseEngineering(project);
            reverseEngineering.ExecuteReverseEngineering();
        }
        #endregion

        /// <summary>
        /// Puts a fixed prefix in front of the property name. For example, "ConfigFile" becomes
        /// that prefix followed by "ConfigFile".
        /// </summary>
        public override string GetProjectExtenderPropertyFullname(string propertyName)
        {
            return "OpenAccess_" + propertyName;
        }

        #region Category Extender

        /// <summary>
        /// Registers the one provider five times under the same extender name, once for each GUID
        /// string, and stores each returned handle in providerHandle at the matching index. A new
        /// provider replaces any earlier one, so calling this twice without RemoveExtender in
        /// between overwrites the first set of handles.
        /// </summary>
        private void AddExtender()
        {
            extender = new ValvirelExtenderProvider();
            // First argument is the Global Unique Identifier to extend for
            providerHandle[0] = applicationObject.ObjectExtenders.RegisterExtenderProvider("{4EF9F003-DE95-4d60-96B0-212979F2A857}", "OpenAccessExtender80", extender, null);
            providerHandle[1] = applicationObject.ObjectExtenders.RegisterExtenderProvider("{E0FDC879-C32A-4751-A3D3-0B3824BD575F}", "OpenAccessExtender80", extender, null);
            providerHandle[2] = applicationObject.ObjectExtenders.RegisterExtenderProvider("{E6FDF86C-F3D1-11D4-8576-0002A516ECE8}", "OpenAccessExtender80", extender, null);
            providerHandle[3] = applicationObject.ObjectExtenders.RegisterExtenderProvider("{EE8299CB-19B6-4f20-ABEA-E1FD9A33B683}", "OpenAccessExtender80", extender, null);
            providerHandle[4] = ApplicationObject.ObjectExtenders.RegisterExtenderProvider("{E24C65DC-7377-472B-9ABA-BC803B73C61A}", "OpenAccessExtender80", extender, null);
        }

        /// <summary>
        /// Unregisters each non-zero handle and zeroes every slot. A second call, or a call after
        /// AddExtender failed before registering, therefore unregisters nothing for those slots.
        /// </summary>
        private void RemoveExtender()
        {
            for (int i = 0; i < providerHandle.Length; i++)
            {
                if (providerHandle[i] != 0) { applicationObject.ObjectExtenders.UnregisterExtenderProvider(providerHandle[i]); }
                providerHandle[i] = 0;
            }
            // The provider reference is dropped only after every stored handle has been handled.
            extender = null;

        }
        #endregion
    }
    #region VSHandler
    /// <summary>
    /// Holds the static query and execute handlers that the MenuDesc table points to. Each handler
    /// gets the add-in and the MenuDesc whose command fired it.
    /// </summary>
    class VSHandler
    {
        #region "Menu handler"

        /// <summary>
        /// When set to true, every execute handler writes the long command name plus " pressed" to
        /// the status bar before doing its work.
        /// </summary>
        static bool dodebug = false;

        /// <summary>
        /// The command is always reported as supported. The Enabled flag is OR-ed in only when a
        /// current project exists and has a supported type, so with no project, or an unsupported
        /// one, the command shows disabled.
        /// </summary>
        public static vsCommandStatus enableprojectCQH(BaseAddin addin, MenuDesc md)
        {
            vsCommandStatus status = vsCommandStatus.vsCommandStatusSupported;

            VAProject project = addin.getCurrentProject();
            if (project != null)
            {
                if (project.IsSupportedProjectType())
                {
                    status |= vsCommandStatus.vsCommandStatusEnabled;
                }
            }
            return status;
        }

        /// <summary>
        /// Returns true only when the enable-project wizard reports success. A cancelled or failed
        /// wizard returns false.
        /// </summary>
        public static bool enableprojectCEH(BaseAddin addin, MenuDesc md, ref object varIn, ref object varOut)
        {
           
            bool executed = false;

            if (dodebug)
            {
                addin.ApplicationObject.StatusBar.Text = addin.GetLongCommand(md.name) + " pressed";
            }
            
            // The main window handle is narrowed to int to fit the Execute signature of the
            // wizard.
            int windowHandle = addin.ApplicationObject.MainWindow.HWnd.ToInt32();
            object[] tmpArray0 = new Object[1];
            object[] tmpArray1 = new Object[1];
            // Starts as Cancel, so a wizard that never sets the result counts as not executed.
            wizardResult wizResult = wizardResult.wizardResultCancel;

            OpenAccess.Sdk.Addin.Wizards.EnableProject.Wizard wizard = new OpenAccess.Sdk.Addin.Wizards.EnableProject.Wizard();
            wizard.Execute(addin.ApplicationObject, windowHandle, ref tmpArray0, ref tmpArray1, ref wizResult);

            if (wizResult == wizardResult.wizardResultSuccess)
            {
                executed = true;
            }

            // The toolbox is refreshed whatever result the wizard gives.
            addin.AddToolboxComponents();

            return executed;
        }

        public static bool databaseCreateCEH(BaseAddin addin, MenuDesc md, ref object varIn, ref object varOut)
        {
            bool executed = false; 
            if (dodebug)
            {
                addin.ApplicationObject.StatusBar.Text = addin.GetLongCommand(md.name) + " pressed";
            }

            // All database checks and error messages are handled inside DatabaseCreate. The
            // toolbox is refreshed afterwards, whatever it returns.
            executed = DatabaseCreate(addin, ref varIn, ref varOut);

            addin.AddToolboxComponents();
            return executed;

        }

        public static bool databaseUpdateCEH(BaseAddin addin, MenuDesc md, ref object varIn, ref object varOut)
        {
            bool executed = false; 
            if (dodebug)
            {
                addin.ApplicationObject.StatusBar.Text = addin.GetLongCommand(md.name) + " pressed";
            }

            // This works the same way as databaseCreateCEH but goes through DatabaseUpdate.
            executed = DatabaseUpdate(addin, ref varIn, ref varOut);

            addin.AddToolboxComponents();
            return executed;
        }

        public static bool addDataFormCEH(BaseAddin addin, MenuDesc md, ref object varIn, ref object varOut)
        {
            bool executed = false;
            if (dodebug)
            {
                addin.ApplicationObject.StatusBar.Text = addin.GetLongCommand(md.name) + " pressed";
            }

            // Create a new DataForm Class and add it to the Project.
            VAProject currentProject = addin.getCurrentProject();
            // The extension comes from the project, so the candidate name follows it. For example,
            // if it returns ".cs", the first candidate is "DataForm1.cs".
            string itemExtension = currentProject.GetProjectItemExtension();

            string currentFolder = currentProject.GetFullPath(null);
            string itemName = "DataForm";
            int i = 1;

            // Looks for the first unused number. For example, if DataForm1 and DataForm2 files
            // exist in the folder, i ends at 3. The loop stops after at most 999 checks, and an
            // exception from the file check ends it with the current number.
            while (i < 1000)
            {
                try
                {
                    if (File.Exists(currentFolder + itemName + i + itemExtension))
                    {
                        i++;
                    }
                    else
                    {
                        break;
                    }
                }
                catch (Exception)
                {
                    break;
                }
            }

            // parameters for Wizard.
            object[] var0 = { 
                                // ItemGuid (Class)
                                "{0F90E1D1-4999-11D1-B6D1-00A0C90F2744}", 			
							    // Current Project
								currentProject.Name,			
                                // Project Items
							    currentProject.DteProject.ProjectItems,	
                                // ProjectFolder
							    currentFolder,							
                                // ItemName
							    itemName + i + itemExtension,		
                                // Result
							    null,									
                                // Add To Solution
							    false							        
                            };

            // Design-time mode is switched off while the wizard runs. The finally block restores
            // it, so it is back on even if the wizard throws.
            com.valvirel.core.util.classhelper.ClassHelper.setDesignTime(false);

            try
            {
                int windowHandle = addin.ApplicationObject.MainWindow.HWnd.ToInt32();
                object[] tmpArray1 = new Object[1];
                wizardResult wizResult = wizardResult.wizardResultCancel;

                OpenAccess.Sdk.Addin.Wizards.DataForm.Wizard wizard = new OpenAccess.Sdk.Addin.Wizards.DataForm.Wizard();
                wizard.Execute(addin.ApplicationObject, windowHandle, ref var0, ref tmpArray1, ref wizResult);

                // Only a success result counts as executed. The DataForm file itself is created by
                // the wizard from the var0 slots.
                if (wizResult == wizardResult.wizardResultSuccess)
                {
                    executed = true;
                }
            }
            finally
            {
                com.valvirel.core.util.classhelper.ClassHelper.setDesignTime(true);
            }

            addin.AddToolboxComponents();
            return executed;
        }

        public static bool addObjectContextProviderCEH(BaseAddin addin, MenuDesc md, ref object varIn, ref object varOut)
        {
            bool executed = false;

            if (dodebug)
            {
                addin.ApplicationObject.StatusBar.Text = addin.GetLongCommand(md.name) + " pressed";
            }

            // Create a new ObjectContextProvider Class and add it to the Project.
            VAProject currentProject = addin.getCurrentProject();
            // Uses the same naming search as addDataFormCEH, with "ObjectContextProvider" as the
            // base name.
            string itemExtension = currentProject.GetProjectItemExtension();

            string projectFolder = currentProject.GetFullPath(null);
            string itemName = "ObjectContextProvider";
            int i = 1;

            while (i < 1000)
            {
                try
                {
                    if (File.Exists(projectFolder + itemName + i + itemExtension))
                    {
                        i++;
                    }
                    else
                    {
                        break;
                    }
                }
                catch (Exception)
                {
                    break;
                }
            }

            // parameters for Wizard.
            object[] var0 = { 
                                // ItemGuid (Class)
                                "{0F90E1D1-4999-11D1-B6D1-00A0C90F2744}", 			
							    // Current Project
								currentProject.Name,			
                                // Project Items
							    currentProject.DteProject.ProjectItems,	
                                // ProjectFolder
							    projectFolder,							
                                // ItemName
							    itemName + i + itemExtension,		
                                // Result
							    null,									
                                // Add To Solution
							    false							        
                            };

            // var0 carries the same slots in the same order as in addDataFormCEH, but here the
            // call is made without changing design-time mode.
            int windowHandle = addin.ApplicationObject.MainWindow.HWnd.ToInt32();
            object[] tmpArray1 = new Object[1];
            wizardResult wizResult = wizardResult.wizardResultCancel;

            OpenAccess.Sdk.Addin.Wizards.DataForm.ContextProviderWizard wizard = new OpenAccess.Sdk.Addin.Wizards.DataForm.ContextProviderWizard();
            wizard.Execute(addin.ApplicationObject, windowHandle, ref var0, ref tmpArray1, ref wizResult);

            if (wizResult == wizardResult.wizardResultSuccess)
            {
                executed = true;
            }

            addin.AddToolboxComponents();
            return executed;
        }

        public static bool updateConfigReferencesCEH(BaseAddin addin, MenuDesc md, ref object varIn, ref object varOut)
        {
            bool executed = false;
            if (dodebug)
            {
                addin.ApplicationObject.StatusBar.Text = addin.GetLongCommand(md.name) + " pressed";
            }

            // The project is used without a null check, and its enabled state decides between an
            // error dialog and the update.
            VAProject project = addin.getCurrentProject();

            // A project that is not enabled gets an error dialog built from an AddinException with
            // the not-enabled error code and no update. executed stays false, but the toolbox is
            // still refreshed.
            if (!project.IsEnabled())
            {
                AddinException ex = new AddinException(project);
                ex.Add(AddinException.ErrorCode.ErrorProjectNotEnabled, "");
                MyMessageBox.UserError(ex.Message + ex.SuggestedFix);
            }
            else
            {
                // The config file name is read as a project extender property and is joined
                // directly to the project directory below.
                string configFile = project.GetProjectExtenderProperty("ConfigFile");

                // The status bar first shows only the title. msg then holds the failure text,
                // which the user sees when the property is empty. For example, an empty ConfigFile
                // shows "Update Config References Failed.".
                string msg = "Update Config References";
                addin.ApplicationObject.StatusBar.Text = msg;

                msg += " Failed.";
                executed = false;

                if (configFile.Length > 0)
                {
                    string file = null;
                    try
                    {
                        file = project.GetProjectDir() + configFile;

                        ProjectEnabler.UpdateConfigReferences(project, file);

                        msg = "Config References Updated";
                        executed = true;
                    }
                    catch (Exception ex)
                    {
                        // A failed update appends the exception message, giving "Update Config
                        // References Failed. Cause:" followed by that message.
                        msg = msg + " Cause:" + ex.Message;
                    }
                }

                addin.ApplicationObject.StatusBar.Text = msg;
                // Both the status bar and an information box get the final message, whether the
                // update succeeded or failed.
                MyMessageBox.Information(msg);
            }

            addin.AddToolboxComponents();
            return executed;
        }

        public static bool backendConfigurationCEH(BaseAddin addin, MenuDesc md, ref object varIn, ref object varOut)
        {
            bool executed = false;
            if (dodebug)
            {
                addin.ApplicationObject.StatusBar.Text = addin.GetLongCommand(md.name) + " pressed";
            }

            // Only AddinException becomes a user error dialog. Any other exception leaves this
            // handler.
            try
            {
                // When the Save Changes dialog box is cancelled then return and don't execute
                if (addin.ApplicationObject.ItemOperations.PromptToSave == vsPromptResult.vsPromptResultCancelled)
                {
                    // A cancelled save prompt ends the command and returns true, without opening
                    // the dialog or refreshing the toolbox.
                    return true;
                }

                OpenAccess.Sdk.Addin.BackendConfiguration.BackendProperties prop = new OpenAccess.Sdk.Addin.BackendConfiguration.BackendProperties(addin.getCurrentProject());
                prop.ShowBackendConfigProperties();
            }
            catch (AddinException ex)
            {
                MyMessageBox.UserError(ex.Message + ex.SuggestedFix);
                // On error, false is returned and the toolbox is not refreshed.
                return executed;
            }

            executed = true;
            addin.AddToolboxComponents();
            return executed;
        }

        public static bool queryTesterCEH(BaseAddin addin, MenuDesc md, ref object varIn, ref object varOut)
        {
            bool executed = false;

            if (dodebug)
            {
                addin.ApplicationObject.StatusBar.Text = addin.GetLongCommand(md.name) + " pressed";
            }

            // The browser starts for the current project. An AddinException becomes an error
            // dialog, returns false and skips the toolbox refresh.
            try
            {
                OpenAccess.Sdk.Addin.Query.OQLQueryBrowser.StartQueryBrowser(addin.getCurrentProject());
            }
            catch (AddinException ex)
            {
                MyMessageBox.UserError(ex.Message + ex.SuggestedFix);
                return executed;
            }

            executed = true;
            addin.AddToolboxComponents();
            return executed;
        }

        public static bool reverseEngineeringCEH(BaseAddin addin, MenuDesc md, ref object varIn, ref object varOut)
        {
            bool executed = false;

            if (dodebug)
            {
                addin.ApplicationObject.StatusBar.Text = addin.GetLongCommand(md.name) + " pressed";
            }

            // The cast only works for the OpenAccessAddin80 class. Only AddinException is caught,
            // so an InvalidCastException or any other exception leaves the handler.
            try
            {
                ((OpenAccessAddin80)addin).StartReverseEngineering(addin.getCurrentProject());
            }
            catch (AddinException ex)
            {
                MyMessageBox.UserError(ex.Message + ex.SuggestedFix);
                return executed;
            }

            executed = true;
            addin.AddToolboxComponents();
            return executed;
        }


        public static bool metaDataMainMenuCEH(BaseAddin addin, MenuDesc md, ref object varIn, ref object varOut)
        {
            bool executed = false;

            if (dodebug)
            {
                addin.ApplicationObject.StatusBar.Text = addin.GetLongCommand(md.name) + " pressed";
            }

            // Shows the tool window set up by ToolWindowManager.Init in OnConnection. The menu
            // entries for ids 1, 4 and 8 all come here.
            ToolWindowManager.DisplayToolWindow();

            executed = true;
            addin.AddToolboxComponents();
            return executed;
        }


        public static bool licenseInfoCEH(BaseAddin addin, MenuDesc md, ref object varIn, ref object varOut)
        {
            bool executed = false;

            if (dodebug)
            {
                addin.ApplicationObject.StatusBar.Text = addin.GetLongCommand(md.name) + " pressed";
            }

            // Runs the license handler with a new LicenseProperties object on each call. The
            // command reports as executed whatever the handler does.
            OpenAccess.Sdk.Addin.UserControls.Voa.License.LicenseHandler.Run(new OpenAccess.Sdk.Addin.UserControls.Voa.License.LicenseProperties());

            executed = true;
            addin.AddToolboxComponents();
            return executed;
        }


        #endregion
        #region DataBaseSchema

        /// <summary>
        /// Both SchemaName and DatabaseName must be non-null, but empty strings still pass this
        /// check. If either is null, nothing is created and no message is shown.
        /// </summary>
        internal static bool DatabaseCreate(BaseAddin addin, ref object varIn, ref object varOut)
        {
            bool executed = false;
            try
            {
                // Connection data is looked up for the current project. An AddinException from
                // this lookup or from CreateDB is shown as a user error dialog.
                OpenAccess.Config.Connection.ConnectionData connectionData = ZenreTra.Sdk.Addin.Config.ConnectionDataManager.GetConnectionData(addin.getCurrentProject());

                if (connectionData.SchemaName != null && connectionData.DatabaseName != null)
                {
                    OpenAccess.Sdk.Addin.Sql.MenuCommands.CreateDB(addin.getCurrentProject());
                }
            }
            catch (AddinException ex)
            {
                MyMessageBox.UserError(ex.Message + ex.SuggestedFix);
                return executed;
            }
            return executed;
        }

        /// <summary>
        /// Unlike DatabaseCreate, only DatabaseName is checked, and it must be non-empty. For
        /// example, a value of "" skips the update without any message.
        /// </summary>
        internal static bool DatabaseUpdate(BaseAddin addin, ref object varIn, ref object varOut)
        {
            bool executed = false;
            try
            {
                // Any AddinException from the connection lookup or from UpdateDB is shown as a
                // user error dialog.
                OpenAccess.Config.Connection.ConnectionData connectionData = ZenreTra.Sdk.Addin.Config.ConnectionDataManager.GetConnectionData(addin.getCurrentProject());

                if (connectionData.DatabaseName != null && connectionData.DatabaseName.Length > 0)
                {
                    OpenAccess.Sdk.Addin.Sql.MenuCommands.UpdateDB(addin.getCurrentProject());
                }
            }
            catch (AddinException ex)
            {
                MyMessageBox.UserError(ex.Message + ex.SuggestedFix);
                return executed;
            }

            return executed;
        }

        #endregion
    }

    #endregion

}
