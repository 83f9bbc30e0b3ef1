/*
 * Drives schema and database operations for a project from the add-in, running each operation in a
 * temporary AppDomain. The public entry points create a domain whose base directory is the add-in
 * path. They attach an assembly-resolve handler to the current domain and pass the domain to a
 * ...WithDomain method. That method builds a DomainCallee, gets its delegate and runs it with
 * DoCallBack; afterwards the handler is removed and the domain unloaded. Schema create/update
 * first decides whether the database must be created. For post-build calls, that decision also
 * chooses between create and update. Error handling and progress output differ between post-build
 * and menu callers.
 */
using System;
using System.Windows.Forms;
using System.Collections;

using EnvDTE;
using EnvDTE80;
using VSLangProj;
using OpenAccess.SPI;

using ZenreTra.Sdk.Addin.Model;
using ZenreTra.Sdk.Addin.Core;
using ZenreTra.Sdk.Addin.Config;
using ZenreTra.Sdk.Addin.Sql;
using ZenreTra.Sdk.Addin.UserOutput;
using ZenreTra.Sdk.Addin.VSAddin;

namespace OpenAccess.Sdk.Addin.Sql
{
	/// <summary>
	/// DomainCaller.
	/// </summary>
    internal class DomainCaller
    {
        /// <summary>
        /// One handler instance is made once in the static constructor, so the same delegate is
        /// added and later removed with -= on every call.
        /// </summary>
        static ResolveEventHandler resolveEventHandler;
        /// <summary>
        /// Shared static output level: setProjectVerbose writes it and the post-build progress
        /// message reads it; it starts at 1.
        /// </summary>
        public static int projectSpecificVerbose = 1;

        static DomainCaller()
        {
            ZenreTra.Sdk.Addin.Core.ResolveHelper resolveHelper = new ZenreTra.Sdk.Addin.Core.ResolveHelper();
            resolveEventHandler = new ResolveEventHandler(resolveHelper.GetAssembly);
        }

        /// <summary>
        /// The caller type changes behaviour: post-build calls print progress and force
        /// create-versus-update from whether a database was just made, and they write errors to
        /// output instead of throwing.
        /// </summary>
        internal enum CreateOrUpdateCaller : int
        {
            PostBuildEvent,
            MenuCommands
        };


        /// <summary>
        /// Always passes MenuCommands as the caller, so the create flag given here is used as-is.
        /// </summary>
        public static void createOrUpdateSchema(VAProject project, bool create)
        {
            AppDomain domain = null;
            try
            {
                AppDomainSetup setup = new AppDomainSetup();
                // SingleDomain tells the loader not to share loaded assemblies across domains.
                setup.LoaderOptimization = LoaderOptimization.SingleDomain;
                setup.ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
                // The new domain probes the add-in directory, which is where DoCallBack must find
                // the DomainCallee type.
                setup.ApplicationBase = ZenreTra.Sdk.Addin.VersionInfo.VersionInfoManager.GetAddinPath();
                System.Security.Policy.Evidence evidence = null;
                domain = AppDomain.CreateDomain("OpenAccess.Sdk.Addin.DomainCallee", evidence, setup);
                // The handler is attached only after CreateDomain succeeds, so the finally block's
                // null check pairs every += with a -=.
                AppDomain.CurrentDomain.AssemblyResolve += resolveEventHandler;
                createOrUpdateSchemaWithDomain(domain, create, project, CreateOrUpdateCaller.MenuCommands);
            }
            finally 
            {
                if (domain != null) 
                {
                    AppDomain.CurrentDomain.AssemblyResolve -= resolveEventHandler;
                    // Unloading the domain also releases the project assembly that the task loaded
                    // inside it.
                    AppDomain.Unload(domain);
                    domain = null;
                }
            }
        }


        /// <summary>
        /// Example for a post-build call when no database exists: updateDB is false,
        /// CreateDBIfNotExists returns true, createSchema is forced to true and the schema is
        /// created. When the database exists, updateDB is true, createSchema becomes false and an
        /// update runs. If neither holds, nothing happens.
        /// </summary>
        public static void createOrUpdateSchemaWithDomain(AppDomain domain, Boolean createSchema, VAProject project, CreateOrUpdateCaller createOrUpdateCaller)
		{
			bool dbCreated = false;
			// This check result is taken as meaning the database is present; it gates both
			// creation and the later schema work.
			bool updateDB = CreateDBCommands.CheckForCreateOrUpdateDB(project);
			if (updateDB == false)
			{
				dbCreated = CreateDBIfNotExists(project, createOrUpdateCaller);
			}
			if (updateDB || dbCreated)
			{
			    if (createOrUpdateCaller == CreateOrUpdateCaller.PostBuildEvent)
			    {
				    String msg = "OpenAccess: Updating SQL schema ...";
				    if (createSchema)
				    {
					    msg = "OpenAccess: Creating SQL schema ...";
				    }
                    setProjectVerbose(project);
                    BaseAddin.Output.WriteOutputWindow(msg, projectSpecificVerbose);
			    }

                // For post-build calls this overwrites the createSchema argument; menu calls keep
                // it.
                CheckCreateOrUpdate(ref createSchema, createOrUpdateCaller, dbCreated);

                SchemaProperties schemaProperties = SchemaPropertiesHelper.Get(project);
                schemaProperties.OutputDir = project.GetOutputDir();
                // Direct is set to true for every schema operation started here.
                schemaProperties.Direct = true;

                ArrayList referencedAssemblies = BuildEventHandler.GetReferencedAssemblies(project, true);
                DomainCallee domainCallee = new DomainCallee(project.GetFinalAssemblyName(), schemaProperties, referencedAssemblies);
				CrossAppDomainDelegate dd = null;
				if (createSchema) 
                {
                    OpenAccess.SPI.SchemaCreateProperties cp = new OpenAccess.SPI.SchemaCreateProperties();
                    dd = domainCallee.GetCreateJdbcSchemaDelegate( cp );
                }
				else 
                {
                    OpenAccess.SPI.SchemaUpdateProperties up = new OpenAccess.SPI.SchemaUpdateProperties();
                    dd = domainCallee.GetUpdateJdbcSchemaDelegate( up );
				}
				// The chosen task runs inside the given domain; a SQLUserException thrown there
				// propagates back to this caller.
				domain.DoCallBack(dd);
			}
		}

        /// <summary>
        /// Menu callers are left untouched; for post-build, createSchema simply mirrors dbCreated.
        /// </summary>
        private static void CheckCreateOrUpdate(ref bool createSchema, CreateOrUpdateCaller createOrUpdateCaller, bool dbCreated)
        {
            if (createOrUpdateCaller == CreateOrUpdateCaller.PostBuildEvent)
            {
            if (dbCreated)  // in this case we want to create not to update the schema
            {
				createSchema = true;
			}
			else
				createSchema = false;
            }
        }

        /// <summary>
        /// Returns true only when a database was actually created here; missing configuration, an
        /// existing database or a reported post-build error all return false.
        /// </summary>
        public static Boolean CreateDBIfNotExists(VAProject project, CreateOrUpdateCaller createOrUpdateCaller)
		{
            string dbName = null;
            dbName = ConfigHelper.GetDatabaseName(project);
            // Without a database name, an error box is shown and nothing else runs.
            if( dbName == "" || dbName == null )
            {
                MyMessageBox.UserError("Database name is not set in ConfigFile.");
                return false;
            }
			Boolean calledFromPostBuildEvent = (createOrUpdateCaller == CreateOrUpdateCaller.PostBuildEvent);
            if (calledFromPostBuildEvent)
                setProjectVerbose(project);
            try 
            {
                Boolean dbExists = CreateDBCommands.CheckForCreateOrUpdateDB(project);
                Boolean checkOnly = true;
                // This passes checkOnly as false, so this path always requests real creation
                // rather than an existence check.
                if (dbExists == false)
                    return CreateDatabase( project, ! checkOnly, dbName );
            }
            catch(SQLUserException e)
            {
                // Menu callers get the exception back, and MenuCommands shows it; post-build
                // callers get it in the output window and task list, and false is returned.
                if (!calledFromPostBuildEvent)
                    throw e;
                else
                    BaseAddin.Output.WriteOutputWindowAndTaskList(e.Message);
            }
            return false;
        }

        

        /// <summary>
        /// Uses the same temporary-domain lifetime as createOrUpdateSchema, but returns the
        /// creation result.
        /// </summary>
        private static Boolean CreateDatabase( VAProject project, Boolean checkOnly, String dbName )
        {
            AppDomain domain = null;
            try
            {
                AppDomainSetup setup = new AppDomainSetup();
                setup.LoaderOptimization = LoaderOptimization.SingleDomain;
                setup.ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
                setup.ApplicationBase = ZenreTra.Sdk.Addin.VersionInfo.VersionInfoManager.GetAddinPath();
                System.Security.Policy.Evidence evidence = null;
                domain = AppDomain.CreateDomain("OpenAccess.Sdk.Addin.DomainCallee", evidence, setup);
                AppDomain.CurrentDomain.AssemblyResolve += resolveEventHandler;
                return createDatabaseWithDomain(domain, project, checkOnly, dbName);
            }
            finally
            {
                if (domain != null)
                {
                    AppDomain.CurrentDomain.AssemblyResolve -= resolveEventHandler;
                    AppDomain.Unload(domain);
                    domain = null;
                }
            }

        }
        
        
        public static Boolean createDatabaseWithDomain(AppDomain domain, VAProject project, Boolean checkOnly, String dbName)
		{
            SchemaProperties schemaProperties = SchemaPropertiesHelper.Get(project);
            schemaProperties.OutputDir = project.GetOutputDir();
            schemaProperties.Direct = true;

            ArrayList referencedAssemblies = BuildEventHandler.GetReferencedAssemblies(project, true);
            DomainCallee domainCallee = new DomainCallee(project.GetFinalAssemblyName(), schemaProperties, referencedAssemblies);
			
            // The dbName argument is replaced with the name read from the project configuration,
            // so the value passed in is not used for creation.
            dbName = ConfigHelper.GetDatabaseName(project);
            DatabaseCreationProperties props = new DatabaseCreationProperties();
			props.CheckOnly = checkOnly;
			props.DatabaseName = dbName;
            props.Server = ConfigHelper.GetServerName(project);
            props.Backend = ConfigHelper.GetBackend(project);
            props.Driver = ConfigHelper.GetDriver(project);
            props.Params = ConfigHelper.GetConnectionParams(project);
            props.IntegratedSecurity = ConfigHelper.GetIntegratedSecurity(project);
            props.Pass = ConfigHelper.GetPassword(project);
            props.User = ConfigHelper.GetUser(project);
            CrossAppDomainDelegate dd = domainCallee.GetCreateDatabaseDelegate(props);
            try
            {
                domain.DoCallBack(dd);
            }
            catch (ApplicationException e)
            {
                if ("DatabaseExisted".Equals(e.Message))
                {
                    // The sentinel from the task means the database was already there; it is
                    // recorded on props instead of being treated as an error.
                    props.DatabaseExisted = true;
                }
                else
                {
                    throw;
                }
            }
            catch (SQLUserException e)
            {
                String explanation = null;
                
                // IndexOf > 0 needs the code somewhere after the first character: "Error #28000
                // ..." matches, but a message that starts with "#28000" would fall through to the
                // raw text.
                if ((e.Message.IndexOf("#28000") > 0) || (e.Message.IndexOf("#42000")>0)) {
					explanation = "Access denied to UserID '" + props.User + "' on the server '" + props.Server + "'. \nCheck for the user password / privileges.";
				}
				else if (e.Message.IndexOf("ORA-12514") > 0) {
					explanation =  "TNS:listener does not currently know of service requested in connect descriptor. \n";
					explanation += "To resolve, check if the instance with the name '" + props.DatabaseName + "' exists on server '" + props.Server + "'";
				} 
				else {
					explanation = e.Message;
				}

				// Every SQLUserException from creation is rethrown with the database, server and
				// user in the text; the original exception is not attached.
				throw new SQLUserException("Creating database '" + props.DatabaseName + "' on  server '" 
				    + props.Server +"' as user '" + props.User +"' failed. Error Message: " + explanation);
            }

            // True means created: this is false only when DatabaseExisted ended up set, for
            // example by the sentinel handled above.
            return !props.DatabaseExisted;
        }



        internal static void setProjectVerbose(VAProject project)
        {
            // update verbose from project preferences
            string projectVerbose = project.GetProjectExtenderProperty("EnhancementOutputLevel");
            if ((projectVerbose != null) && (projectVerbose != "")) 
                projectSpecificVerbose = int.Parse(projectVerbose);
            else 
                projectSpecificVerbose = 1;
        }
    }
}
