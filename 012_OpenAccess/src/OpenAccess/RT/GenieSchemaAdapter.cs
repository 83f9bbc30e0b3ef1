/*
 * Runs schema tooling by configuring and executing three tool tasks: schema creation, schema
 * migration and database creation. Create and Update follow the same path. They resolve referenced
 * assemblies through an AssemblyProvider and build a ConfigManager. They merge the mapping
 * configuration of the input assembly, and of enhanced referenced assemblies, into the task. Then
 * they fetch connection properties, load the driver, copy option flags onto the task, execute it
 * and clear the task's collected configuration. CreateDatabase uses the same connection steps but
 * adds no mapping configuration, and it reports back through dbProps whether the database was
 * already there.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Windows.Forms;
using com.valvirel.core.jdo.tools.ant;
using com.valvirel.core.metadata.parser;
using OpenAccess.Config.References;
using OpenAccess.RT.Metadata;
using OpenAccess.SPI;


namespace OpenAccess.RT{
	public class GenieSchemaAdapter : OpenAccess.SPI.ISchemaAdapter
	{
        #region public methods

		

		/// <summary>
		/// Returns the output name the task reports after a successful run. When DropTables is
		/// requested without Direct, it throws ArgumentException before any configuration is
		/// loaded, so dropping tables only goes together with applying the schema directly.
		/// </summary>
		public string Create(Assembly inputAssembly, ArrayList referencedAssemblies, 
			SchemaProperties schemaProps, SchemaCreateProperties schemaCreateProps, IOutputAdapter log)
		{			
			CreateJdbcSchemaTask cjs = new CreateJdbcSchemaTask();
			// With a null log the task keeps its own output; otherwise its messages go to the
			// caller's adapter through MessageAdapter.
			if (log != null)
				cjs.replaceOutput(new MessageAdapter(log));
			if (schemaCreateProps.DropTables && !schemaProps.Direct) {
				throw new System.ArgumentException("Must specify -direct when using -dropTables");
			}
		
			AssemblyProvider asmLoader = new AssemblyProvider(referencedAssemblies);
			OpenAccess.Config.ConfigManager cm = new OpenAccess.Config.ConfigManager(schemaProps.Config, true,inputAssembly, asmLoader, schemaProps.ConnectionId);
			// The input assembly's merged configuration is added first; roots produced by
			// GetConfigProperties are added after it.
			JdoRoot config = GetConfigFromAssembly(cm, inputAssembly, asmLoader, schemaProps);
			cjs.addJdoRoot(config);//add config of input assembly
			
			System.Collections.ArrayList additionalConfigFiles = new System.Collections.ArrayList();
			// additionalConfigFiles starts empty, and any JdoRoot entries the call places in it
			// are added to the task by the loop below.
			java.util.Properties confProps = DatabaseAdapter.GetConfigProperties(cm, schemaProps.Url, null, null, schemaProps.ConnectionId, additionalConfigFiles);
			foreach (com.valvirel.core.metadata.parser.JdoRoot jdoRoot in additionalConfigFiles) {
				cjs.addJdoRoot(jdoRoot);//add referenced assemblies that are OA enhanced						
			}
			additionalConfigFiles = null;
			// Both properties are set to 1800 on the returned set, replacing any configured value,
			// before the driver is loaded and the set is handed to the task.
			confProps.setProperty("valvirel.testInterval", "1800");
			confProps.setProperty("valvirel.conTimeout", "1800");
			
			// The driver is loaded from the final property set, so it sees the two overrides
			// above.
			DatabaseAdapter.LoadDriver(confProps);//prepare for creation of the schema			
			cjs.setConfigProperties(confProps);
            	
			if (schemaProps.Out != null)
				cjs.setOut(schemaProps.Out);
			if (schemaProps.OutputDir != null)
				cjs.setOutputdir(schemaProps.OutputDir);
			// This task's setters take the strings "true" or "false", unlike the boolean setters
			// of the migration and creation tasks below.
			cjs.setDirect(schemaProps.Direct ? "true" : "false");
			cjs.setDroptables(schemaCreateProps.DropTables ? "true" : "false");
			cjs.setValidate(schemaCreateProps.Validate ? "true" : "false");
			cjs.setLogEvents(schemaCreateProps.LogEvents);
			cjs.setComments(schemaCreateProps.Comments);
		
			// The finally block clears the roots whether or not execute throws; the output name is
			// read only when execution succeeded.
			try {
				cjs.execute();
			} finally {
				cjs.clearJdoRoot();//clear config if the task is needed more than once - service
			}
			
			return cjs.getOutputName();
		}

		/// <summary>
		/// Same configuration merge and connection setup as Create, but with a SchemaMigrationTask.
		/// It then copies the comparison options: constraints, extra columns, indexes, lengths,
		/// nulls, primary keys, scale and types. There is no DropTables check here, and Direct is
		/// passed as a bool.
		/// </summary>
		public string Update(Assembly inputAssembly, ArrayList referencedAssemblies, 
			SchemaProperties schemaProps, SchemaUpdateProperties schemaUpdateProps, IOutputAdapter log)
		{
			SchemaMigrationTask smt = new SchemaMigrationTask();
			if (log != null)
				smt.replaceOutput(new MessageAdapter(log));

			AssemblyProvider asmLoader = new AssemblyProvider(referencedAssemblies);
			OpenAccess.Config.ConfigManager cm = new OpenAccess.Config.ConfigManager(schemaProps.Config, true,inputAssembly, asmLoader,	schemaProps.ConnectionId);
			JdoRoot config = GetConfigFromAssembly(cm, inputAssembly, asmLoader, schemaProps);
			smt.addJdoRoot(config);

			System.Collections.ArrayList additionalConfigFiles = new System.Collections.ArrayList();
			java.util.Properties confProps = DatabaseAdapter.GetConfigProperties(cm, schemaProps.Url, null, null, schemaProps.ConnectionId, additionalConfigFiles);
			foreach (com.valvirel.core.metadata.parser.JdoRoot jdoRoot in additionalConfigFiles) {
				smt.addJdoRoot(jdoRoot);//add referenced assemblies that are OA enhanced						
			}
			additionalConfigFiles = null;			
			confProps.setProperty("valvirel.testInterval", "1800");
			confProps.setProperty("valvirel.conTimeout", "1800");
			
			DatabaseAdapter.LoadDriver(confProps);//prepare for creation of the schema			
			smt.setConfigProperties(confProps);

			if (schemaProps.Out != null)
				smt.setOut(schemaProps.Out);
			if (schemaProps.OutputDir != null)
				smt.setOutputdir(schemaProps.OutputDir);
			smt.setDirect(schemaProps.Direct);
			// Datastore is only set when given, so otherwise the task keeps its own value.
			if (schemaUpdateProps.Datastore != null)
				smt.setDatastore(schemaUpdateProps.Datastore);
			smt.setCheckConstraint(schemaUpdateProps.CheckConstraint);
			smt.setCheckExtraColumns(schemaUpdateProps.CheckExtraColumns);
			smt.setCheckIndex(schemaUpdateProps.CheckIndex);
			smt.setCheckLength(schemaUpdateProps.CheckLength);
			smt.setCheckNulls(schemaUpdateProps.CheckNulls);
			smt.setCheckPK(schemaUpdateProps.CheckPK);
			smt.setCheckScale(schemaUpdateProps.CheckScale);
            smt.setCheckType(schemaUpdateProps.CheckType);
			
			try {
				smt.execute();
			} finally {
				smt.clearJdoRoot();//clear config if the task is needed more than once - service
			}

			return smt.getOutputName();
		}

		/// <summary>
		/// Only connection properties and the database options reach the DatabaseCreationTask; no
		/// JdoRoot is added. After execution, dbProps.DatabaseExisted records whether the database
		/// was already present. Example: CheckOnly true and an existing database set
		/// DatabaseExisted to true and then raise ApplicationException("DatabaseExisted").
		/// </summary>
		public void CreateDatabase(Assembly inputAssembly, ArrayList referencedAssemblies, SchemaProperties schemaProps, 
			DatabaseCreationProperties dbProps, IOutputAdapter log)
		{
			
			DatabaseCreationTask dc = new DatabaseCreationTask();
			if (log != null)
				dc.replaceOutput(new MessageAdapter(log));

			AssemblyProvider asmLoader = new AssemblyProvider(referencedAssemblies);
			OpenAccess.Config.ConfigManager cm = new OpenAccess.Config.ConfigManager(schemaProps.Config, true, inputAssembly, asmLoader, schemaProps.ConnectionId);
			
			System.Collections.ArrayList additionalConfigFiles = new System.Collections.ArrayList();
			java.util.Properties confProps = DatabaseAdapter.GetConfigProperties(cm, schemaProps.Url, null, null, schemaProps.ConnectionId, additionalConfigFiles);
			confProps.setProperty("valvirel.testInterval", "1800");
			confProps.setProperty("valvirel.conTimeout", "1800");
			
			DatabaseAdapter.LoadDriver(confProps);//prepare for creation of the database
			dc.setConfigProperties(confProps);

			if (schemaProps.Out != null)
				dc.setOut(schemaProps.Out);
			if (schemaProps.OutputDir != null)
				dc.setOutputdir(schemaProps.OutputDir);
			dc.setDirect(schemaProps.Direct);			
			dc.setDatabaseName(dbProps.DatabaseName);			
			dc.setCheckOnly(dbProps.CheckOnly);
			dc.setUser(dbProps.User );
			dc.setPassword(dbProps.Pass );
			dc.setServername(dbProps.Server);			
			dc.setParameters(dbProps.Params);
			dc.setIntegratedSecurity(dbProps.IntegratedSecurity);

			dc.execute();			
			dc.clearJdoRoot();//clear config if the task is needed more than once - service
			
			dbProps.DatabaseExisted = dc.alreadyExisted();
			if (dbProps.DatabaseExisted && dbProps.CheckOnly)
				throw new System.ApplicationException("DatabaseExisted");
		}

		/// <summary>
		/// Return the config from the assembly and all references
		/// </summary>
		JdoRoot GetConfigFromAssembly(OpenAccess.Config.ConfigManager configManager, Assembly inputAssembly, 
			AssemblyProvider asmLoader, SchemaProperties schemaProps)
		{			
			// One ConfigBuilder collects the input assembly first. It then collects each
			// ConfigManager reference whose assembly is enhanced and is not the input assembly,
			// which keeps the input assembly from being collected twice.
			ConfigBuilder cb = new ConfigBuilder();			
			// The resolve handler is active only while collecting, and the finally block stops it
			// even when collection throws.
			asmLoader.StartResolveHandler();
			try {
				ConfigCollector cc = new ConfigCollector(inputAssembly, inputAssembly);
				cc.Collect(cb, asmLoader, false);

				foreach (ReferenceData refAssemly in configManager.GetReferences()) {
					Assembly assembly = refAssemly.Assembly;
					if (ConfigCollector.IsEnhanced(assembly, true) && !assembly.Equals(inputAssembly)) {
						cc = new ConfigCollector(assembly, assembly);
						cc.Collect(cb, asmLoader, false);
					}
				}
				ConfigCollector.IsEnhanced(inputAssembly, true);
			}
			finally {
				asmLoader.StopResolveHandler();
			}			
			// cb.Root holds the configuration merged from every collected assembly.
			return cb.Root;
		}

        #endregion		
	}
}
