using System;
using System.IO;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using OpenAccess.Sdk.Addin.Core;
using System.Xml;
using ZenreTra.Sdk.Addin.Model;

using com.valvirel.core.util;
using EnvDTE;
using com.valvirel.core.metadata;
using com.valvirel.core.util.classhelper;
using ZenreTra.Sdk.Addin.UserOutput;

using com.valvirel.core.jdo.tools.workbench.classgeneration.tree;
using com.valvirel.core.jdo.tools.workbench.classgeneration.codegen;
using OpenAccess.Sdk.Template;
using OpenAccess.Sdk.IDEMetaData;
using OpenAccess.Config;
using org.jdom;
using ZenreTra.Sdk.Addin.Config;
using ZenreTra.Sdk.Addin.Core;

using System.Runtime.InteropServices;
using OpenAccess.Sdk.Addin.Utils;
using ZenreTra.Sdk.Addin.Exceptions;
using System.Data.Common;

namespace OpenAccess.Sdk.Addin.UserControls.Voa.Reverse
{
    /// <summary>
    /// One instance per project. It fills a ReverseProperties from the project settings, runs the
    /// dialogs and copies the generated files into the project.
    /// </summary>
    [Guid("0A809857-EE01-470f-876E-27E305C414A6")]
    public class ReverseEngineering
    {
        public const string REVERSE_ENGINEERING_PROPERTIES = "reversemapping.config";

        // COM object is created for each project
        //-----------------------------------------
        private VAProject project;
        private ReverseProperties properties;
        private String fileSuffix;

        internal ReverseEngineering(VAProject project)
        {
            this.project = project;
            this.properties = new ReverseProperties();
        }

        /// <summary>
        /// Returns false after telling the user what went wrong, and the caller then stops without
        /// changing the project.
        /// </summary>
        private bool FillProperties()
        {            
            this.properties.Debug = false;
            this.properties.Gui = true;
            this.properties.Help = false;

			// read the existing reverse mapping settings file into the reverse engineering engine
			ProjectItem projectItem = project.GetProjectItemByName(null, REVERSE_ENGINEERING_PROPERTIES);
			// In is set only when the settings file is a project item and also exists on disk.
			// Left null, MakeTreeModel reads the database schema instead.
			if ((projectItem != null) && File.Exists(projectItem.FileNames[0]))
			{
				this.properties.In = projectItem.FileNames[0];
			}

            try
            {
                this.properties.Server = ConfigHelper.GetServerName(project);
                this.properties.Base = ConfigHelper.GetDatabaseName(project);
                this.properties.User = ConfigHelper.GetUser(project);
                this.properties.Password = ConfigHelper.GetPassword(project);
                this.properties.Backend = ConfigHelper.GetBackend(project);
                this.properties.IntegratedSecurity = ConfigHelper.GetIntegratedSecurity(project);
                this.properties.Driver = ConfigHelper.GetDriver(project);
                this.properties.ConnectionParams = ConfigHelper.GetConnectionParams(project);
            }
            catch (AddinException myex)
            {
                MyMessageBox.UserError(myex.Message + myex.SuggestedFix);
                return false;
            }
            catch (System.Exception ex)
            {
                String msg = "ConnectionId, Server, Database, User or Password not set.\n" +
                     "Please run the OpenAccess 'Enable Project' wizard on the project - " + this.project.Name +
                     ".";

                // An ArgumentException is reported as a connection error. Any other failure gets
                // the hint to enable the project.
                if (ex is System.ArgumentException)
                    msg = "error connecting to database: " + ex.Message;

                MyMessageBox.UserError(msg);
                return false;
            }

            this.properties.Namespace = project.GetDefaultNamespace();

            string projectLanguage = project.GetLanguageOfProject();
            // For any other project language, Lang stays unset and fileSuffix stays empty.
            this.fileSuffix = "";
            switch (projectLanguage)
            {
                case ProjectType.CSHARP_PROJECT:
                case ProjectType.PROJECT_CSHARP:
                case ProjectType.WEBSITE_PROJECT:
                    this.properties.Lang = "cs";
                    this.fileSuffix = ".cs";
                    break;
                case ProjectType.VBASIC_PROJECT:
                case ProjectType.PROJECT_VBASIC:
                    this.properties.Lang = "vb";
                    this.fileSuffix = ".vb";
                    break;
            }
            this.properties.Mapping =
                this.project.GetFullyQualifiedConfigFileName();
            // Out is a fresh temp file that receives the saved mapping settings, and it is deleted
            // at the end of ExecuteReverseEngineering. SourceDir is the temp folder where
            // generated sources wait before being copied into the project.
            this.properties.Out = System.IO.Path.GetTempFileName();
            this.properties.SourceDir = System.IO.Path.GetTempPath();
            // root directory of templates
            this.properties.TemplateDir = ProjectEnabler.GetTemplatesDir() + 
                @"\PCClassGeneration";

            return true;
        }


        public void ExecuteReverseEngineering()
        {
            // A project that is not enabled is an error. A failure in FillProperties only returns,
            // since the user has already been told.
            if (!this.project.IsEnabled())
            {
                AddinException myex = new AddinException(project);
                myex.Add( AddinException.ErrorCode.ErrorProjectNotEnabled, "");
                throw myex;
            }

            if (!FillProperties())
                return;


            ArrayList actions = Run(this.project, this.properties);

            // Run returns null on cancel or error, so the project changes only when at least one
            // action came back.
            if ((actions != null) && (actions.Count > 0))
            {
				/** Delete the old reverse engineering properties and add the new onces.
				 * this addes support for the tree view. */
				Delete(REVERSE_ENGINEERING_PROPERTIES, true);
				// Out is copied into the project here, before the File.Delete on it further down.
				Insert(this.properties.Out, REVERSE_ENGINEERING_PROPERTIES);

                foreach (ReverseAction act in actions)
                {
                    // set new/old file names if a previously existed
                    String oldFile = class2file(act.OldClassName, this.fileSuffix);
                    // class2file drops the namespace: "Shop.Orders.Invoice" with ".cs" gives
                    // "Invoice.cs". A null class name gives null.
                    String newFile = class2file(act.ClassName, this.fileSuffix);

                    /** Replace the file in the project by the generated one. */
                    if (act.Action == ReverseAction.CREATE)
                    {
                        // Removing the item first lets the generated file replace one of the same
                        // name.
                        Delete(newFile, true);
						Insert(this.properties.SourceDir + newFile, newFile);
                    }

                    if (act.Action == ReverseAction.REMOVE)
                    {
                        Delete(oldFile, true);
                    }

                    if (act.Action == ReverseAction.RENAME)
                    {
                        Delete(oldFile, true);
						Insert(this.properties.SourceDir + newFile, newFile);
                    }


                    /** Recreate but overwrite the file.
                     * this can happen when the file name did not change. */
                    if (act.Action == ReverseAction.UPDATE)
                    {
                        Delete(newFile, true);
                        Insert(this.properties.SourceDir + newFile, newFile);
                    }

                    if (newFile != null)
                    {
                        // The temp copy is no longer needed once it has been added to the project.
                        File.Delete(this.properties.SourceDir + newFile);
                    }
                }
            }

            File.Delete(this.properties.Out);

            // These settings are written even when Run returned no actions, for example after
            // Cancel.
            if (project.GetProjectExtenderProperty("Enhancing") != "true")
            {
                project.SetProjectExtenderProperty("Enhancing", "true");
            }
            if (project.GetProjectExtenderProperty("UpdateDatabase") != "false")
            {
                project.SetProjectExtenderProperty("UpdateDatabase", "false");
            }
        }

		/// <summary>
		/// Adds source to the project as dest. A file at the target path that the project does not
		/// list is deleted first, so the added item is the copied source.
		/// </summary>
		private void Insert(string source, string dest)
		{
			ProjectItem pi =
                project.GetProjectItemByName(null, dest);
			String path = project.GetFullPath(null) + "\\" + dest;
			if (pi == null && File.Exists(path))
			{
				File.Delete(path);
			}
			project.AddProjectItemFromTemplate(null, source, dest);
		}

        private static String class2file(String className, String suffix)
        {
            if (className == null)
                return null;

            // With no dot, LastIndexOf gives -1 and the whole name is kept.
            int sep = className.LastIndexOf(".");
            return className.Substring(sep + 1) + suffix;
        }

        /// <summary>
        /// Removes the named item. A missing item throws only when quiet is false, and every caller
        /// here passes true.
        /// </summary>
        private void Delete(String name, bool quiet)
        {
            ProjectItem pi = project.GetProjectItemByName(null, name);
            if (pi != null)
            {
                pi.Delete();
            }
            else
            {
                if (!quiet)
                {
                    throw new System.ArgumentException("File: " + name + " not found in Project: " +
                                                this.project.Name);
                }
            }
        }

        /// <summary>
        /// run Reverse engineering without project and save the result into a queue
        /// </summary>
        /// <param name="props"></param>
        /// <returns>ArrayList of ReverseAction's</returns>
        public static ArrayList Run(ReverseProperties props)
        {
            return Run(null, props);
        }

        /// <summary>
        /// make a TreeGenModel for reverse engineering.
        /// either start from DatabaseSchema using properties or read a JDBC-Mapping file
        /// </summary>
        /// <param name="props"></param>
        /// <returns></returns>
        public static TreeGenModel MakeTreeModel(ReverseProperties props)
        {
            // make sure this gets loaded, so that the code generation can find the package (the
            // ADO.NET drivers, which the runtime otherwise loads only by name)
            string suffix = typeof(ReverseEngineering).Assembly.FullName;
            // The full name reads "Name, Version=…, Culture=…, PublicKeyToken=…". The part from
            // the first comma is reused so the loaded assembly has the same version, culture and
            // key.
            int comma = suffix.IndexOf(',');
            if (comma == -1)
            {
                suffix = "";
            }
            else
            {
                suffix = suffix.Substring(comma);
            }
            Assembly.Load("OpenAccess.Adonet" + suffix);

            TreeGenModel model = new TreeGenModel();
            model.setLanguage(props.Lang);
            model.setTemplateRoot(props.TemplateDir);

            // Clears template state left by an earlier run before reading the extra mapping for
            // this template dir.
            TemplateUtils.Reset();
            TemplateUtils.getExtraMapping(model.getTemplateDir());

            // A settings file wins over the schema, and only that path fills InitialClasses. With
            // neither In nor Base set, the returned model is empty.
            if (props.In != null)
            {
                // we have a property file to load mapping information
                model.loadSettings(new java.io.File(props.In));
                // build initial queue to match existing classes as REMOVE to present classes
                props.InitialClasses = GetActions(model);
            }
            else if (props.Base != null)
            {
                // we have to read the database schema
                model = LoadDatabaseSchema(props);
            }

            return model;
        }


        /// <summary>
        /// generate the curren model class code as a string
        /// </summary>
        /// <returns>error string</returns>
        public static String GenerateCode(ReverseProperties props, TreeGenModel model)
        {
            // Failures are collected into the returned string, one per line, and the loops carry
            // on. An empty string means every file was handled.
            String errStr = "";

            // delete all old files that are selected for removal
            if (props.InitialClasses != null)
            {
                foreach (ReverseAction act in props.InitialClasses)
                {
                    String name = act.OldClassName;
                    // The extension is built from Lang, so "cs" gives ".cs".
                    String asFile = class2file(name, "." + props.Lang);
                    try
                    {
                        File.Delete(Path.Combine(props.SourceDir, asFile));
                    }
                    catch (System.Exception)
                    {
                        if (errStr != "")
                        {
                            errStr += "\r\n";
                        }
                        errStr += "Unable to delete File: " + Path.Combine(props.SourceDir, asFile);
                    }
                }
            }

            java.util.Iterator it = model.getTreeLevel1().getGenClasses().iterator();
            // generate class code
            while (it.hasNext())
            {
                GenClass clazz = (GenClass)it.next();
                String code = GenerateClassCode(clazz, props);

                // The checksum is set after the code has been generated from the current class
                // state.
                clazz.setCheckSum();

                // write file
                StreamWriter outputFile = null;
                try
                {
                    outputFile = new StreamWriter(Path.Combine(props.SourceDir, clazz.getName() + "." + props.Lang));
                    outputFile.Write(code);
                }
                catch (System.Exception)
                {
                    if (errStr != "")
                    {
                        errStr += "\r\n";
                    }
                    errStr += "Unable to create File: " + Path.Combine(props.SourceDir, clazz.getName() + "." + props.Lang);
                }
                finally
                {
                    if (outputFile != null)
                    {
                        outputFile.Close();
                    }
                }
            }
            return errStr;
        }

        /// <summary>
        /// save the internal mapping data to the according file
        /// </summary>
        /// <param name="props"></param>
        /// <param name="model"></param>
        public static void SaveMappingSettings(ReverseProperties props, TreeGenModel model)
        {
            model.saveSettings(new java.io.File(props.Out));
        }

        /// <summary>
        /// run Reverse engineering for a project and save the result into the project
        /// </summary>
        /// <param name="project"></param>
        /// <param name="props"></param>
        /// <returns>ArrayList of ReverseAction's</returns>
        internal static ArrayList Run(VAProject project, ReverseProperties props)
        {
            // With Debug set, this stops in an attached debugger before anything is loaded.
            if (props.Debug)
            {
                System.Diagnostics.Debugger.Break();
            }

            Form waitForm = null;
            // The wait form is shown only with Gui. It stays up while the model is built and is
            // closed before each dialog.
            if (props.Gui)
            {
                waitForm = new WaitForm();
                waitForm.Show();
                waitForm.Refresh();
            }

            ArrayList actions = null;

            try
            {
                // Design time is switched off for the run. The finally block switches it back and
                // resets BeanUtils on every exit, including the Cancel returns.
                ClassHelper.setDesignTime(false);
                BeanUtils.reset();

                TreeGenModel model = MakeTreeModel(props);

                if (props.Gui)
                {
                    // get user approval of mapping
                    MainForm mainForm;
                    DialogResult dr;
                    // Each Retry reloads from the database, even when the first model came from
                    // the settings file, and opens a new form on the new model.
                    do
                    {
                        mainForm = new MainForm(props);
                        mainForm.Model = model;

                        waitForm.Close();

                        dr = mainForm.ShowDialog();
                        if (dr == DialogResult.Cancel)
                        {
                            return null;
                        }
                        if (dr == DialogResult.Retry)
                        {
                            // reload database schema
                            model = LoadDatabaseSchema(props);
                        }
                    } while (dr == DialogResult.Retry);

                }

                // MappedClasses is taken after the user's edits but before the selection, so it
                // holds every class. Unselected ones are marked cancelled below.
                props.MappedClasses = GetActions(model);

                java.util.Iterator it = model.getTreeLevel1().getGenClasses().iterator();

                ArrayList selection = new ArrayList();
                while (it.hasNext())
                {
                    selection.Add(new SelectionEntry(it.next()));
                }
                if (props.Gui)
                {
                    SelectClassCtrl selCtrl = new SelectClassCtrl();
                    selCtrl.CreateControls(selection);
                    DialogResult dr = selCtrl.ShowDialog();
                    if (dr == DialogResult.Cancel)
                        return null;
                }

                foreach (SelectionEntry entry in selection)
                {
                    GenClass clazz = (GenClass)entry.GetEntry();
                    if (!entry.Selection)
                    {
                        // Cancelled entries are found by table name.
                        ReverseAction.MarkCancelled(props.MappedClasses, clazz.getJdbcTable().name);
                        continue;
                    }

                    // generate class code
                    String code = GenerateClassCode(clazz, props);
                    clazz.setCheckSum();

                    // write file
                    StreamWriter outputFile = null;
                    try
                    {
                        // SourceDir may end with a separator (as the result of Path.GetTempPath
                        // does) or not (as given on the command line).
                        outputFile = new StreamWriter(Path.Combine(props.SourceDir, clazz.getName() + "." + props.Lang));
                        outputFile.Write(code);
                    }
                    catch (System.Exception exception)
                    {
						Console.WriteLine(exception);
                    }
                    finally
                    {
                        if (outputFile != null)
                        {
                            outputFile.Close();
                        }
                    }
                }

                // Actions come from comparing the classes in the settings file with the classes
                // mapped now.
                actions = ReverseAction.CalculateActions(
                    props.InitialClasses, props.MappedClasses);
                // The config is updated before the settings are saved to Out, which
                // ExecuteReverseEngineering then copies into the project.
                SaveMetaData(project, props, selection, actions);
                model.saveSettings(new java.io.File(props.Out));
            }
            catch (System.Exception ex)
            {
                // Without the dialogs (-gui-) the error goes to the caller, the command line.
                if (!props.Gui)
                {
                    throw;
                }
                actions = null;
                bool msgBoxOutput = true;
                String msg;
                Type exceptionType = ex.GetType();
                OpenAccess.RT.sql.SQLException sqlEx = ex as OpenAccess.RT.sql.SQLException;

				// cannot open server or login failed
				if ((sqlEx != null) && ((sqlEx.getErrorCode() == 4060) || (sqlEx.getErrorCode() == 18456)))
				{
					AddinException addinException = new AddinException();
					addinException.Add(AddinException.ErrorCode.ErrorLoginFailed, props.Base);
					msg = addinException.Message + addinException.SuggestedFix;
				}
                else
                {
                    msg = ex.Message;

                    // Null references and access violations go to the unexpected-error dialog,
                    // which replaces the plain message box.
                    if (ex is java.lang.NullPointerException || 
                        exceptionType.ToString().Equals("System.AccessViolationException") ||
                        ex is NullReferenceException)
                    {
                        MyMessageBox.UnexpectedError("Reverse Engineering", ex);
                        msgBoxOutput = false;
                    }
                }

                if (msgBoxOutput)
                {
                    MessageBox.Show(msg, "OpenAccess - Reverse Engineering", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            finally
            {
                // Runs on every exit, so the caches are cleared and the wait form is closed.
                ClassHelper.setDesignTime(true);
                BeanUtils.reset();
				OpenAccess.Sdk.CodeModelWrapper.Class.clearCache(null);

                if (project != null)
                {
                    project.ResetVSCodeElementCache();
                }

                if (waitForm != null)
                {
                    waitForm.Close();
                }
            }
            return actions;
        }

        /// <summary>
        /// generate the code for the clazz wia Code Model
        /// this method checks the language of the project
        /// if an visual basic project was only csharp was selected
        /// then the namespace to the packageName will be converted to 
        /// Imports packageName
        /// the definition of the class will be placed in the global namespace
        /// this class will not work with templates.
        /// </summary>
        internal static String GenerateClassCode(GenClass clazz, ReverseProperties props)
        {
            // For VB the class is generated outside the namespace. The default package is cleared,
            // and the class package loses the default package and the dot: default "Shop" with
            // "Shop.Orders" gives "Orders". Both values are put back after generation.
            String code;
            if (props.Lang != "vb")
            {
                code = clazz.getClassCode();
            }
            else
            {
                TreeLevel1 level1 = (TreeLevel1)clazz.getParent();
                string packageValue = level1.getDefaultPackageName();
                // this will create a class outside of the namespace.
                level1.setDefaultPackageName("");

                IMdValue mdPackageName = clazz._getPackageValue();

                // The text is cut after packageValue.Length + 1 characters without checking that
                // it starts with packageValue. A text no longer than packageValue gives an empty package.
                String tablePackageName = mdPackageName.getText();

                // if tablePackagename exists
                if (tablePackageName != null && tablePackageName != "")
                {
                    // remove defaultPackageName + '.' from packageName
                    String overridePackageName = tablePackageName.Length > packageValue.Length
                        ? tablePackageName.Substring(packageValue.Length + 1) : "";
                    mdPackageName.setText(overridePackageName);
                    clazz._setPackageValue(mdPackageName);
                }

                code = clazz.getClassCode();

                level1.setDefaultPackageName(packageValue);

                // restore the original package name
                if (tablePackageName != null && tablePackageName != "")
                {
                    mdPackageName.setText(tablePackageName);
                    clazz._setPackageValue(mdPackageName);
                }
            }
            return code;
        }

        /// <summary>
        /// perform the actual loading of the model
        /// this function will only create a JDO structure no generation of templates is performed.
        /// </summary>
        /// <param name="props">reverse engineering information</param>
        /// <returns>will create a tree based model of JDO structure</returns>
        internal static TreeGenModel LoadDatabaseSchema(ReverseProperties props)
        {

            // create/load model
            TreeGenModel model = new TreeGenModel();
            model.setLanguage(props.Lang);
            model.setTemplateRoot(props.TemplateDir);

            // The string reads "Backend=b;Server=s;Database=d;Integrated Security=…;p;Driver=x;".
            // With no driver it ends in ";;".
            model.buildClasses(
                String.Format(
                        "Backend={0};Server={1};Database={2};Integrated Security={3};{4};{5};",
                        props.Backend,
                        props.Server, props.Base,
                        props.IntegratedSecurity.ToString(),
                        props.ConnectionParams,
                        props.Driver != null && props.Driver.Length > 0 ? "Driver=" + props.Driver : ""),
                props.User, props.Password, props.Props
                );

            model.getTreeLevel1().setDefaultPackageName(props.Namespace);
            model.mapClasses();

            return model;
        }

        /// <summary>
        /// this function will insert the mappinginformation into the specified
        /// mappingfile, it will use the project if given to save it there.
        /// </summary>
        /// <param name="activeProject"></param>
        /// <param name="props"></param>
        /// <param name="selection"></param>
        /// <param name="actions"></param>
        private static void SaveMetaData(VAProject activeProject, ReverseProperties props, IList selection, IList actions)
        {
            // With a project, the mapping goes into the backend configuration node of the
            // project's config. Without one, props.Mapping is loaded if it exists, otherwise a new
            // document is started, and the result is saved back there.
            XmlDocument metaDoc = null;

            System.Xml.XmlNode root = null;

            /* used for backend configuration */
            ConfigManager mgr = null;

            if (activeProject != null)
            {
                mgr = MappingXmlHelper.GetConfigManager(activeProject);

                root = MappingXmlHelper.GetBackendConfigurationXmlNode(activeProject, mgr);

                metaDoc = root.OwnerDocument;
            }
            else
            {
                metaDoc = new XmlDocument();
                // With no resolver, loading does not fetch external DTDs or entities.
                metaDoc.XmlResolver = null;
                if (File.Exists(props.Mapping))
                {
                    metaDoc.Load(props.Mapping);
                }
                root = metaDoc;
            }

            if (root == null)
            {
                throw new Exception("no root node for mapping data found");
            }

            // mark classes as to remove form jdoconfig file.
            ArrayList list = new ArrayList();

            // Every name an action touches is removed first: new names for create, update and
            // rename, and old names for remove and rename. The merge below then writes these
            // classes fresh instead of merging into their old nodes.
            foreach (ReverseAction action in actions)
            {
                if (action.Action == ReverseAction.UPDATE ||
                    action.Action == ReverseAction.CREATE ||
                    action.Action == ReverseAction.RENAME)
                {
                    list.Add(action.ClassName);
                }
                if (action.Action == ReverseAction.REMOVE ||
                    action.Action == ReverseAction.RENAME)
                {
                    list.Add(action.OldClassName);
                }
            }
            MappingXmlHelper.RemoveClassNodesFromBackendConfiguration(root, list);

            java.util.ArrayList theList = new java.util.ArrayList();

            foreach (SelectionEntry entry in selection)
            {
                // Only the selected classes go into the new metadata.
                if (entry.Selection)
                {
                    theList.add(entry.GetEntry());
                }
            }

            org.jdom.output.DotNetDOMOutputter outputter =
                new org.jdom.output.DotNetDOMOutputter(root.NamespaceURI);

            org.jdom.Document jdoDoc = com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.JdoFileCreater.getMetaDataDocument(theList);
            XmlElement newNode = (outputter.output(jdoDoc, metaDoc));
            // With no node to merge, the method returns before saving, so the removals above are
            // not written.
            if (newNode == null)
            {
                return;
            }

            // find existing mapping node
            XmlNode mappingRoot = null;
            XmlElement compareNode = null;

            if (activeProject != null)
            {
                XmlElement[] nodes = MappingXmlHelper.GetMappingXmlElements(root, mgr);

                if (nodes != null && nodes.Length > 0)
                {
                    compareNode = nodes[0];
                }
            }
            else
            {
                // Without a project, the first child element named "mapping" is used.
                compareNode = root["mapping"];
            }


            if (compareNode == null)
            {
                if (activeProject == null)
                {
                    // file does not have any mappings yet, just add it
                    mappingRoot = root;
                    newNode.SetAttribute("id", "");
                }
                else
                {
                    // file does not have any mappings yet, just add it
                    string defaultMapping = MappingXmlHelper.DefaultMappingname((XmlElement)root);

                    // With a project and no mapping yet, a default mapping name is created and
                    // made current.
                    MappingXmlHelper.CreateMappingnameXmlElement(root, defaultMapping);

                    mappingRoot = MappingXmlHelper.GetMappingsXmlElement(root.ParentNode.ParentNode, true);

                    newNode.SetAttribute("id", defaultMapping);

                    ((XmlElement)mappingRoot).SetAttribute(
                        "current", defaultMapping);
                }
            }
            else
            {
                // The new node takes the id of the existing mapping. At the top level attr is
                // null, so the node merges into the first child of mappingRoot with the same local
                // name, and the id plays no part in that match.
                mappingRoot = compareNode.ParentNode;
                newNode.SetAttribute("id",
                    compareNode.GetAttribute("id"));
            }
            // merge new node intp mappings
            MergeMapping(mappingRoot, newNode, null);


            // save mapping file
            if (activeProject != null)
            {
                // Save current selected mapping file
                string jdoconfigFile = activeProject.GetFullyQualifiedConfigFileName();
                metaDoc.Save(jdoconfigFile);
            }
            else
                metaDoc.Save(props.Mapping);
        }

        /// <summary>
        /// inserts the newNode into root, if there is an element with the same local name and the attribute
        /// attr is equal it will merge them otherwise if they differ this function will stop merging the childnodes
        /// in the merging process the child nodes of newNode are merged recursively
        /// </summary>
        /// <param name="root">the root node to add the element to</param>
        /// <param name="newNode">the child node to add to</param>
        /// <param name="attr">attribute name for which should be identical in root and newNode,
        /// null if there is no such attribute for these elements</param>
        private static void MergeMapping(XmlNode root, XmlNode newNode, String attr)
        {
            // Children are matched by local name and the "name" attribute, and a missing attribute
            // matches a missing one. A matched element keeps its own attributes and only gains new
            // children: an existing class "A" with field x, merged with a new "A" holding x and y,
            // ends with x and y.
            XmlNode targetChild = null; // target child to add to
            String newAttr = null; // comparison attribute in newNode
            if (attr != null)
            {
                XmlAttribute tmp = (XmlAttribute)newNode.Attributes.GetNamedItem(attr);
                newAttr = (tmp == null) ? null : tmp.Value;
            }

            foreach (XmlNode child in root.ChildNodes)
            {
                String childAttr = null; // comparison attribute in child
                if (attr != null)
                {
                    XmlAttribute tmp = (XmlAttribute)child.Attributes.GetNamedItem(attr);
                    childAttr = (tmp == null) ? null : tmp.Value;
                }
                if (child.LocalName == newNode.LocalName && childAttr == newAttr)
                {
                    targetChild = child;
                    break;
                }
            }
            // An unmatched node is appended as a deep clone, children included.
            if (targetChild == null)
            {
                // no matching node found so add child directly
                root.AppendChild(newNode.CloneNode(true));
                return;
            }
            // scope to merge child nodes
            foreach (XmlNode newChild in newNode.ChildNodes)
            {
                MergeMapping(targetChild, newChild, "name");
            }
        }

		/// <summary>
		/// gets the actions to be taken for the current model
		/// </summary>
		/// <param name="model">model to query</param>
		/// <returns>list of actions</returns>
		private static ArrayList GetActions(TreeGenModel model)
		{
			// Every class becomes a create action keyed by table name. The class name is package,
			// ".", name, so an empty package gives a leading dot.
			java.util.Iterator itClass = model.getTreeLevel1().getGenClasses().iterator();
			ArrayList actions = new ArrayList();
			while (itClass.hasNext())
			{
				GenClass ce = (GenClass)itClass.next();
                actions.Add(ReverseAction.MakeCreateAction(
                        ce.getJdbcTable().name, ce.getPackageName() + "." + ce.getName()));
			}
			return actions;
		}
    }
}
