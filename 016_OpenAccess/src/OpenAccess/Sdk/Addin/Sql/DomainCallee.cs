/*
 * Runs schema creation, schema update or database creation for a compiled project assembly, and is
 * built to be invoked inside another AppDomain. A caller constructs it with the assembly path,
 * schema settings and referenced assemblies. It then calls one of the Get...Delegate methods,
 * which stores the operation-specific properties on the instance and returns a
 * CrossAppDomainDelegate bound to the matching task. That delegate is run with
 * AppDomain.DoCallBack. Each task loads the assembly from disk, asks the Genie backend's schema
 * adapter to do the work, and turns failures into SQLUserException.
 */
using System;
using System.Collections;

using OpenAccess.SPI;
using ZenreTra.Sdk.Addin.Sql;

namespace OpenAccess.Sdk.Addin.Sql
{
	/// <summary>
	/// DomainCallee.
	/// </summary>
    [Serializable]
    internal class DomainCallee
    {
        /// <summary>
        /// Set by the constructor and read by every task; the class is marked Serializable so
        /// DoCallBack can carry the delegate's target into the other domain.
        /// </summary>
        private String assemblyFileName;
        private SchemaProperties schemaProperties;
        /// <summary>
        /// These start null and are filled only by the matching Get...Delegate call, so each task
        /// must be reached through its own delegate method.
        /// </summary>
        private SchemaUpdateProperties schemaUpdateProperties = null;
        private SchemaCreateProperties schemaCreateProperties = null;
        private DatabaseCreationProperties databaseCreationProperties = null;
        private ArrayList referencedAssemblies = null;

		/// <summary>
		/// The create and update properties are left null here; each task that needs them depends
		/// on its Get...Delegate method having run first.
		/// </summary>
		public DomainCallee(System.String _assemblyFileName, SchemaProperties _schemaProperties, ArrayList _referencedAssemblies) 
        {
            this.assemblyFileName = _assemblyFileName;
            this.schemaProperties = _schemaProperties;
            this.referencedAssemblies = _referencedAssemblies;
            this.schemaUpdateProperties = null;
            this.schemaCreateProperties = null;
        }

		public void CreateJdbcSchemaTask()
		{
			try
			{
                // The assembly is loaded by file path in whichever domain executes the task; when
                // run through DoCallBack, that is the separate domain the caller creates.
                System.Reflection.Assembly a = System.Reflection.Assembly.LoadFrom(assemblyFileName);
                OpenAccess.SPI.ISchemaAdapter sca = Backends.GetGenieBackend().GetSchemaAdapter();
                sca.Create(a, referencedAssemblies, schemaProperties, schemaCreateProperties, null);
			}
			catch (System.Exception e)
			{
                // Any failure, including a missing file, becomes a SQLUserException whose text is
                // a fixed prefix plus the original message; unlike the update path, the inner
                // exception is not attached.
                throw new ZenreTra.Sdk.Addin.Sql.SQLUserException("OpenAccess: Creating SQL schema failed. " + e.Message);
			}
		}
		
		/// <summary>
		/// The properties are stored on this instance before the delegate is created, because the
		/// delegate carries the instance and the task reads the field when it runs.
		/// </summary>
		public CrossAppDomainDelegate GetCreateJdbcSchemaDelegate(SchemaCreateProperties _schemaCreateProperties)
        {
            this.schemaCreateProperties = _schemaCreateProperties;
			return new CrossAppDomainDelegate(this.CreateJdbcSchemaTask);
		}

		public void UpdateJdbcSchemaTask()
		{
			try
			{
				System.Reflection.Assembly a = System.Reflection.Assembly.LoadFrom(assemblyFileName);
                OpenAccess.SPI.ISchemaAdapter sca = Backends.GetGenieBackend().GetSchemaAdapter();
                // Update receives schemaUpdateProperties, which GetUpdateJdbcSchemaDelegate has
                // filled; the create path uses schemaCreateProperties instead.
                sca.Update(a, referencedAssemblies, schemaProperties, schemaUpdateProperties, null);
			}
			catch (System.Exception e)
			{
                // The original exception is kept as the inner exception, so callers can inspect
                // the backend failure behind the user-facing text.
                SQLUserException userEx = new ZenreTra.Sdk.Addin.Sql.SQLUserException(
                    "OpenAccess: Updating SQL schema failed. " + e.Message, e);
                throw userEx;
            }
        }

        public CrossAppDomainDelegate GetUpdateJdbcSchemaDelegate(SchemaUpdateProperties _schemaUpdateProperties)
        {
            this.schemaUpdateProperties = _schemaUpdateProperties;
            return new CrossAppDomainDelegate(this.UpdateJdbcSchemaTask);

        }

        /// <summary>
        /// There are three outcomes: success returns normally, the "DatabaseExisted" signal passes
        /// through unchanged, and other failures are wrapped or, in check-only mode, swallowed.
        /// </summary>
        public void CreateDatabaseTask()
        {
            try
            {
                ISchemaAdapter schemaAdapter = Backends.GetGenieBackend().GetSchemaAdapter();
                System.Reflection.Assembly assembly = System.Reflection.Assembly.LoadFrom(assemblyFileName);
                
                schemaAdapter.CreateDatabase(assembly, referencedAssemblies, schemaProperties, databaseCreationProperties, null);
			}
			catch (System.IO.FileNotFoundException e)
			{
                // A missing assembly file, for example a project that has not been built, means
                // existence could not be checked, so the flag is cleared before reporting.
                databaseCreationProperties.DatabaseExisted = false;

                String msg = "Creating database failed. Please compile the assembly first. ";
                SQLUserException userEx = null;
                // The wording depends on the mode: a check-only run reports a failed existence
                // check, while a real run tells the user to compile first.
                if (databaseCreationProperties.CheckOnly)
                {
                    userEx = new ZenreTra.Sdk.Addin.Sql.SQLUserException("OpenAccess: Checking existence of database failed. " + e.Message, e);
                }
                else
                {
                    userEx = new ZenreTra.Sdk.Addin.Sql.SQLUserException("OpenAccess: " + msg + " " + e.Message, e);
                }
                throw userEx;
			}
            catch (System.ApplicationException e)
            {
                // An ApplicationException whose message is exactly "DatabaseExisted" is rethrown
                // as-is, so createDatabaseWithDomain can recognise it and record that the database
                // was already there.
                if ("DatabaseExisted".Equals(e.Message)) 
                {
                    throw;
                }
                else 
                {
                    throw new ZenreTra.Sdk.Addin.Sql.SQLUserException("OpenAccess: Creating database failed. " + e.Message, e);
                }
            }
			catch (System.Exception e)
			{
                // For any other failure the database is marked as not existing; in check-only mode
                // the exception is then dropped and the task returns normally.
                databaseCreationProperties.DatabaseExisted = false;
                if (!databaseCreationProperties.CheckOnly)
                {
                    throw new ZenreTra.Sdk.Addin.Sql.SQLUserException("OpenAccess: Creating database failed. " + e.Message, e);
                }
			}
        }
        public CrossAppDomainDelegate GetCreateDatabaseDelegate(DatabaseCreationProperties _properties)
        {
            this.databaseCreationProperties = _properties;
            return new CrossAppDomainDelegate(this.CreateDatabaseTask);
        }
	}
}
