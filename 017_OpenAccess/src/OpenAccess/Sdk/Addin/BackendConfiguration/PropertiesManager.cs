/*
 * Builds the catalog of backend configuration settings for design-time property editing. A static
 * table maps each setting name to a PropertySpec holding its label, category, type name, default,
 * editor, converter and optional validator. Callers list the names through GetProperties and fetch
 * each spec with GetPropertySpec. The backend setting is the only spec with a validator, which
 * writes the matching driver into the edited table when given a backend value. The nested
 * converter supplies fixed drop-down choices per setting name and derives the driver choices from
 * the backend held in that same table, so the validator's switch and the converter's driver map
 * must name the same backends and drivers.
 */
namespace OpenAccess.Sdk.Addin.BackendConfiguration 
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Windows.Forms.Design;

	using OpenAccess.Sdk.Addin.BackendConfiguration.TypeMapping;

	using ZenreTra.Sdk.Addin.Core;

	/// <summary>
	/// Static catalog with no instance members; the static constructor fills the table before any
	/// static method runs. Property names are Hashtable string keys compared case-sensitively, so
	/// lookups must use the exact dotted name, such as ext.db-key-generator.grabSize.
	/// </summary>
	class PropertiesManager
	{
		//Backend
		public const string Backend = "Backend";

		// Log
		const string Logging = "Logging";

        // Transaction
        const string Transaction = "Transaction";
        // Caching
		const string Caching = "Caching";
		// Database
		const string Database = "Database";
		// HighLow Key Generator
		const string HIGHLOWKeyGenerator = "HighLow Key Generator";
		// Connection
		const string Connection = "Connection";
		// Class metadata
		const string Class_metadata = "Class metadata";
		// Name generation
		const string Name_generation = "Name generation";

		/// <summary>
		/// Plays several roles: key of the backend spec in backendProps, the name
		/// GetDefaultProperty returns, key of the backend choice list in the converter, and the key
		/// read from the edited PropertyTable when driver choices are built. Renaming it changes
		/// all of these at once.
		/// </summary>
		const string DEFAULT_PROPERTY = "backend";
		/// <summary>
		/// Maps each setting name to its PropertySpec; filled once by the static constructor and
		/// only read afterwards.
		/// </summary>
		static Hashtable backendProps;
		/// <summary>
		/// Each mapping name is used both as the Hashtable key and as the spec's Name, so the two
		/// stay equal.
		/// </summary>
		public static string CLRMappingProperty = "CLRMappings";
		public static string ADOMappingProperty = "ADOMappings";
		/// <summary>
		/// Driver name shared by ValidateBackend and the converter's backend-to-driver map, so the
		/// third backend gets the same driver whether written by the validator or offered in the
		/// drop-down.
		/// </summary>
		public static string genericADODriver = "genericADO";

		/// <summary>
		/// Runs once, before the first use of any static member. Hashtable.Add throws
		/// ArgumentException on a duplicate key, which here would fail the type initializer and
		/// leave the whole class unusable, so every new setting needs a name not already present.
		/// </summary>
		static PropertiesManager()
		{
			if(backendProps == null)
			{
				backendProps = new Hashtable();

				// Built with the Type-based overload taking a converter and a validator, so its
				// TypeName becomes the assembly-qualified name of string, whereas most other specs
				// pass short names such as System.Boolean.
				PropertySpec spec = new PropertySpec(
					DEFAULT_PROPERTY, 
					"Database backend", 
					typeof(string), 
					PropertiesManager.Backend, 					
					"Specifies the database backend.", 
					"Microsoft SQL Server", 
					typeof(PropertyTypeConverter), 
					new PropertySpec.ValidateProperty(ValidateBackend));

				// RefreshProperties.All makes the designer re-query every property after the
				// backend changes, so the driver value ValidateBackend has just written, and its
				// new choice list, appear at once.
				spec.Attributes = new System.Attribute[] 
					{ 
						new System.ComponentModel.RefreshPropertiesAttribute(System.ComponentModel.RefreshProperties.All)
					};

				backendProps.Add(DEFAULT_PROPERTY, spec);

				// Its default ntds is the driver ValidateBackend assigns to the default backend,
				// so a fresh configuration starts consistent; the converter derives this setting's
				// choices from the current backend rather than from a fixed list.
				backendProps.Add("driver", new PropertySpec(
					"driver", 
					"Database driver", 
					typeof(string), 
					PropertiesManager.Backend, 					
					"Specifies the low-level driver to be used for actual communication with the database system.", 
					"ntds", 
					typeof(PropertyTypeConverter)));

				// Log settings
				backendProps.Add("logging.logEvents", new PropertySpec(
					"logging.logEvents", 
					"Log level", 
					"System.String", 
					Logging, 					
					"Specifies the amount of logging information to be generated.", 
					"none", 
					(string)null, 
					typeof(PropertyTypeConverter)));

				// Boolean and Int32 settings use the six-argument constructor with no editor or
				// converter; each default is a boxed bool or int whose runtime type matches the
				// type name string, e.g. false for System.Boolean.
				backendProps.Add("logging.logEventsToSysOut", new PropertySpec(
					"logging.logEventsToSysOut", 
					"Write Log Output to Console", 
					"System.Boolean", 
					Logging,
					"Indicates whether Log output is to be written to the console.", 
					false));

				backendProps.Add("logDownloader.eventText", new PropertySpec(
					"logDownloader.eventText", 
					"Write events to text file", 
					"System.Boolean", 
					Logging, 					
					"Indicates whether events are written to a text file.", 
					false));

				// Because typeof(FileNameEditor) is a Type, this call binds to the overload taking
				// a Type editor and stores its assembly-qualified name; the trailing null leaves
				// the converter unset, so the value is free text with a file-picking editor.
				backendProps.Add("logDownloader.filename", new PropertySpec(
					"logDownloader.filename", 
					"Log file name", 
					"System.String", 
					Logging, 					
					"Specifies the file name for the log output.",
					"",
					typeof(FileNameEditor),
					null));

				backendProps.Add("logging.logEventsToTrace", new PropertySpec(
					"logging.logEventsToTrace", 
					"Event tracing", 
					"System.Boolean", 
					Logging, 
					"Indicates whether events are traced using .NET framework's Trace class.", 
					false));

				// Caching
				backendProps.Add("l2CacheEnabled", new PropertySpec(
					"l2CacheEnabled", 
					"2nd Level Cache", 
					"System.Boolean", 
					Caching, 
					"Indicates whether ObjectScopes of the same Database instance can share a cache.", 
					false));

				backendProps.Add("l2QueryCacheEnabled", new PropertySpec(
					"l2QueryCacheEnabled", 
					"Cache query results", 
					"System.Boolean", 
					Caching, 
					"Indicates whether query results are to be cached.The 2nd level cache needs to be enabled in order to cache the query results.", 
					false));

				// Int32 defaults are literal ints, 10000 here; no validator is attached, so the
				// catalog itself accepts any Int32.
				backendProps.Add("l2CacheMaxObjects", new PropertySpec(
					"l2CacheMaxObjects", 
					"Maximum Objects in Cache", 
					"System.Int32", 
					Caching, 
					"Specifies the maximum number of objects stored in the server wide cache. The least recently used objects are evicted when the cache is full.",
					10000));

				// Database
				backendProps.Add("checkModelConsistencyOnCommit", new PropertySpec(
					"checkModelConsistencyOnCommit", 
					"Check model consistency on commit(SLOW)", 
					"System.Boolean", 
					PropertiesManager.Database, 
					"Indicates whether consistency of one-to-many andmany-to-many relationships is checked when a transaction is commited.", 
					false));

				// HighLow KeyGenerator
				backendProps.Add("ext.db-key-generator.createTable", new PropertySpec(
					"ext.db-key-generator.createTable", 
					"Create table", 
					"System.Boolean", 
					HIGHLOWKeyGenerator, 
					"Indicates whether the table is created.",
					true));

				// String defaults such as voa_keygen are stored as given; the spec carries no
				// converter, so any text is accepted.
				backendProps.Add("ext.db-key-generator.tableName", new PropertySpec(
					"ext.db-key-generator.tableName", 
					"Table name", 
					"System.String", 
					HIGHLOWKeyGenerator, 
					"Specifies the name of the table.",
					"voa_keygen"));

				backendProps.Add("ext.db-key-generator.keyColumnName", new PropertySpec(
					"ext.db-key-generator.keyColumnName", 
					"Key column name", 
					"System.String", 
					HIGHLOWKeyGenerator, 
					"Specifies the name of the primary key column.", 
					"table_name"));

				backendProps.Add("ext.db-key-generator.keyColumnLength", new PropertySpec(
					"ext.db-key-generator.keyColumnLength", 
					"Key column length", 
					"System.Int32", 
					HIGHLOWKeyGenerator, 
					"Specifies the length of the primary key column.If your table names are not unique in the first 64 characters you should increase this value appropriately.", 
                    64));

				backendProps.Add("ext.db-key-generator.valueColumnName", new PropertySpec(
					"ext.db-key-generator.valueColumnName", 
					"Value column name", 
					"System.String", 
					HIGHLOWKeyGenerator, 
					"Specifies the name of the 'Last used number' column.", 
					"last_used_id"));

				backendProps.Add("ext.db-key-generator.pkConstraint", new PropertySpec(
					"ext.db-key-generator.pkConstraint", 
					"Primary-Key constraint name", 
					"System.String", 
					HIGHLOWKeyGenerator, 
					"Specifies the name of the primary-key constraint of the table.",
					""));

				backendProps.Add("ext.db-key-generator.grabSize", new PropertySpec(
					"ext.db-key-generator.grabSize", 
					"Grab size", 
					"System.Int32", 
					HIGHLOWKeyGenerator, 
					"Specifies the number of instances that can be created per update of the table. Values greater than 1 improve performance but might generate holes in the sequence.", 
					10));

				backendProps.Add("ext.db-key-generator.start", new PropertySpec(
					"ext.db-key-generator.start", 
					"Start", 
					"System.Int32", 
					HIGHLOWKeyGenerator, 
					"Specifies the value to be used as primary key when the table has no row. Otherwise, max(id) + 1 is used to generate the primary keyvalue.", 
					0));

				// The pool sizes (maxActive 10, maxIdle 10, minIdle 2, reserved 1) are independent
				// specs; no code here relates their values to one another.
				backendProps.Add("maxActive", new PropertySpec(
					"maxActive", 
					"Pool max active", 
					"System.Int32", 
					Connection, 
					"The maximum number of connections to create for the connection pool. If you set this to 10 then OpenAccess will not open more than 10 connections to the database.You need to use the event log to monitor your production system to decide how many connections you need.This depends on the transaction mode (optimistic or datastore),the length of your transactions and the number of users.", 
					10));

				backendProps.Add("blockWhenFull", new PropertySpec(
					"blockWhenFull", 
					"Block when full", 
					"System.Boolean", 
					Connection, 
					"Threads attempting to obtain a connection will wait until one is available, if the connection pool is full and this property is set to true. The  default value is true. A db.pool.full event is logged in either case. If it is set to false,an exception will be thrown.", 
					true));

				backendProps.Add("maxIdle", new PropertySpec(
					"maxIdle", 
					"Pool max idle", 
					"System.Int32", 
					Connection, 
					"The maximum number of idle connections to be kept in the pool. Setting this to a number lower than the number set in 'Pool max active' will cause the pool to shrink during idle periods.", 
					10));

				backendProps.Add("minIdle", new PropertySpec(
					"minIdle", 
					"Pool min idle", 
					"System.Int32", 
					Connection, 
					"The minimum number of idle connections to be kept in the pool. New connections are created by a background thread if the number of idle connections in the pool is less than this setting. This improves response time when the load on the server is increasing.", 
					2));

				backendProps.Add("reserved", new PropertySpec(
					"reserved", 
					"Pool reserved", 
					"System.Int32", 
					Connection, 
					"The number of connections to reserve for primary key generation. This prevents deadlocks on commit.", 
					1));

				backendProps.Add("psCacheMax", new PropertySpec(
					"psCacheMax", 
					"PreparedStatement cache size limit", 
					"System.Int32", 
					Connection, 
					"Set the maximum number of PreparedStatements to cache per connection. If left blank this defaults to a value reasonable for the database in use (currently only limited on Oracle to 30).Use 0 for unlimited PreparedStatements.", 
					0));

				backendProps.Add("testInterval", new PropertySpec(
					"testInterval", 
					"Pool test interval (secs)", 
					"System.Int32", 
					Connection, 
					"Sets the number of seconds between idle connection test runs and active connection timeout checks.", 
					120));

				backendProps.Add("conTimeout", new PropertySpec(
					"conTimeout", 
					"Active connection timeout (secs)", 
					"System.Int32", 
					Connection, 
					"Specifies the number of seconds after which active connections that have been inactive or busy, are closed. A db.pool.contimeout event is logged if this happens.", 
					120));

				backendProps.Add("maxConAge", new PropertySpec(
					"maxConAge", 
					"Max connection age (secs)", 
					"System.Int32", 
					Connection, 
					"Active connections that have been inactive or busy for the set number of seconds are closed. A db.pool.contimeout event is logged if this happens.", 
					1000));

				// The spec stores only the default 30; the meanings the description gives to 0 and
				// -1 are not interpreted anywhere in this class.
				backendProps.Add("retryCount", new PropertySpec(
					"retryCount", 
					"Connect retry count", 
					"System.Int32", 
					Connection, 
					"If OpenAccess throws an exception for a connect() call the operation will be retried for the set number of times (0 for infinite, -1 for no retries). When the retries are exhausted the exception will propagate to the application.", 
					30));

				backendProps.Add("retryIntervalMs", new PropertySpec(
					"retryIntervalMs", 
					"Connect retry interval (ms)", 
					"System.Int32", 
					Connection, 
					"The pool will sleep for the set number of milliseconds between retries for connect() exceptions.", 
					1000));

				backendProps.Add("testOnAlloc", new PropertySpec(
					"testOnAlloc", 
					"Test connection before use", 
					"System.Boolean", 
					Connection, 
					"If this property is set to true, then each connection is validated before leaving the pool. This may have a serious negative impact on performance, so this property is set to false by default.", 
					false));

				backendProps.Add("testOnException", new PropertySpec(
					"testOnException", 
					"Test connection on exception", 
					"System.Boolean", 
					Connection, 
					"If true then connections involved in an exception thrown by OpenAccess are validated before being returned to the pool.", 
					true));

				backendProps.Add("testOnRelease", new PropertySpec(
					"testOnRelease", 
					"Test connection on release", 
					"System.Boolean", 
					Connection, 
					"If true then each connection is validated before being returned to the pool. This may have a serious negative impact on performance, so this property is set to false by default.", 
					false));

				backendProps.Add("testWhenIdle", new PropertySpec(
					"testWhenIdle", 
					"Test connection when idle", 
					"System.Boolean", 
					Connection, 
					"If true then idle connections are tested periodically by a background thread. Connections that fail the validation process are discarded.", 
					true));

				backendProps.Add("waitForConOnStartup", new PropertySpec(
					"waitForConOnStartup", 
					"Wait for connection on startup", 
					"System.Boolean", 
					Connection, 
					"If this is true then the OpenAccess will wait until it can successfully connect to the database before starting. If false it will fail to start. This is useful in production to avoid timing issues with database startup and application deployment.", 
					false));

				backendProps.Add("initSql", new PropertySpec(
					"initSql", 
					"Connection init SQL", 
					"System.String", 
					Connection, 
					"Specifies an SQL statement to be executed on each newly created connection,directly after connecting. This can be used for application role restrictions.", 
					""));

				backendProps.Add("validateSql", new PropertySpec(
					"validateSql", 
					"Connection validation SQL", 
					"System.String", 
					Connection, 
					"Specifies an SQL statement to be executed when a connection is validated. This must return at least one row. If nothing is specified then OpenAccess will supply a suitable query.", 
					""));

                backendProps.Add("lockTimeout", new PropertySpec(
                    "lockTimeout",
                    "Lock timeout",
                    "System.Int32",
                    Connection,
                    "Specifies the time(in ms) after which lock request will timeout.",
                    100));

                // The explicit (string)null selects the overload with a string editor name, so no
                // editor is set while the converter is; the converter offers none, version,
                // timestamp and changed, which includes the default.
                backendProps.Add("ext.db-optimistic-locking", new PropertySpec(
					"ext.db-optimistic-locking", 
					"Optimistic locking mode", 
					"System.String", 
					Class_metadata, 
					"Specifies the default optimistic locking mode.", 
					"version", 
					(string)null, 
					typeof(PropertyTypeConverter)));

				backendProps.Add("ext.db-do-not-create", new PropertySpec(
					"ext.db-do-not-create", 
					"Do not create table", 
					"System.Boolean", 
					Class_metadata, 
					"Specifies the default 'do not create table' setting. Note that if you set this to true then OpenAccess will only create tables for classes that explicitly set it to false in the metadata. This is useful when working with legacy databases.", 
					false));

				backendProps.Add("ext.cache-strategy", new PropertySpec(
					"ext.cache-strategy", 
					"Cache strategy", 
					"System.String", 
					Class_metadata, 
					"Specifies the default cache strategy for persistence capable classes. This can be set to 'no' to not cache instances, 'yes' to cache instances and 'all' to cache all instances the first time an instance is loaded.", 
					"yes", 
					(string)null, 
					typeof(PropertyTypeConverter)));

				backendProps.Add("ext.oids-in-default-fetch-group", new PropertySpec(
					"ext.oids-in-default-fetch-group", 
					"OIDs in default fetch group", 
					"System.Boolean", 
					Class_metadata, 
					"Specifies the default 'OIDs in default fetch group' setting.", 
					true));

				backendProps.Add("ext.db-inheritance", new PropertySpec(
					"ext.db-inheritance", 
					"Inheritance strategy", 
					"System.String", 
					Class_metadata, 
					"Specifies the default inheritance strategy for persistence capable classes.", 
					"flat", 
					(string)null, 
					typeof(PropertyTypeConverter)));

				// The default {hash} is one of the four values the converter lists under this
				// name, so the closed drop-down can show it.
				backendProps.Add("ext.db-class-id", new PropertySpec(
					"ext.db-class-id", 
					"Discriminator column", 
					"System.String", 
					Class_metadata, 
					"Specifies the value to be used for the Discriminator column (voa_class) or {no} to not use a descriminator.",
					"{hash}",
					(string)null,
					typeof(PropertyTypeConverter)));

				backendProps.Add("managedOneToMany", new PropertySpec(
					"managedOneToMany", 
					"Managed one-to-many", 
					"System.Boolean", 
					Class_metadata, 
					"Manage one-to-many relationships for OpenAccess managed instances automatically.",
					false));

				backendProps.Add("managedManyToMany", new PropertySpec(
					"managedManyToMany", 
					"Managed many-to-many", 
					"System.Boolean", 
					Class_metadata, 
					"Manage many-to-many relationships for OpenAccess managed instances automatically.",
					false));

				// Type mapping properties
				backendProps.Add(CLRMappingProperty, new PropertySpec(
					CLRMappingProperty, 
					"CLR Type Mapping", 
					"System.Collections.ArrayList", 
					"Type Mapping", 
					"Specifies the mapping of a source code type to the underlying ADO.NET type.", 
					new ArrayList(),
					typeof(TypeMappingUIEditor), 
					null));
				// Both mapping specs default to their own new empty ArrayList and use
				// TypeMappingUIEditor with no converter; their category string is written inline
				// rather than as a constant.
				backendProps.Add(ADOMappingProperty, new PropertySpec(
					ADOMappingProperty,
					"ADO Type Mapping",
					"System.Collections.ArrayList",
					"Type Mapping", 
					"Specifies the mapping of a ADO.NET type to the corresponding SQL type.",
					new ArrayList(),
					typeof(TypeMappingUIEditor),
					null));
			}
		}

		/// <summary>
		/// Returns the Hashtable's key collection itself rather than a copy; Hashtable enumerates
		/// in no defined order, so the order of names is not stable across runs or edits.
		/// </summary>
		public static ICollection GetProperties()
		{
			return backendProps.Keys;
		}

		/// <summary>
		/// Unknown names, including names differing only in case, give null because the Hashtable
		/// indexer returns null for a missing key.
		/// </summary>
		public static PropertySpec GetPropertySpec(string propertyName)
		{
			return (PropertySpec)backendProps[propertyName];
		}

		/// <summary>
		/// Returns the key of the backend setting, the one spec carrying a validator.
		/// </summary>
		public static string GetDefaultProperty()
		{
			return DEFAULT_PROPERTY;
		}

		/// <summary>
		/// Validator attached to the backend spec and reached through PropertySpec.Validate. For a
		/// known backend it overwrites the driver entry of the same table, e.g. the second case
		/// sets driver to odp.
		/// </summary>
		public static void ValidateBackend(PropertyBag props, object value) 
		{
			// Only a PropertyTable can be written by name; for any other PropertyBag, or null, the
			// method returns without effect.
			PropertyTable table = props as PropertyTable;
			if(table == null)
			{
				return;
			}

			// A null string matches no case and ends in the default branch, while a non-string
			// value makes the cast throw InvalidCastException. The case labels must match the keys
			// of backendDriverMap so that the driver written here is the one offered there.
			switch((string)value)
			{
				case "Microsoft SQL Server":
					{
						table["driver"] = "ntds";
					}
					break;
				case "Oracle":
					{
						table["driver"] = "odp";
					}
					break;
				case "MySql":
					{
						table["driver"] = genericADODriver;
					}
					break;
				// Backends without a driver mapping keep whatever driver was set before.
				default:
					break;
			}

		}

		/// <summary>
		/// Supplies drop-down choices for each spec registered with it: fixed lists keyed by
		/// property name, except for driver, whose choices depend on the backend currently held by
		/// the edited object.
		/// </summary>
		internal class PropertyTypeConverter : System.ComponentModel.TypeConverter
		{
			/// <summary>
			/// Property name to the ArrayList of its allowed values.
			/// </summary>
			static Hashtable propertyValues;
			/// <summary>
			/// Backend name to an ArrayList of drivers; each list built here holds exactly one
			/// driver.
			/// </summary>
			static Hashtable backendDriverMap;

			/// <summary>
			/// Runs once on first use of the converter type and builds both tables; _values is
			/// reassigned to a fresh ArrayList for each list, so no two entries share a list.
			/// </summary>
			static PropertyTypeConverter()
			{
				if(propertyValues == null)
				{
					
					ArrayList _values = null;
					propertyValues = new Hashtable();
					backendDriverMap = new Hashtable();
					
					_values = new ArrayList();
					_values.Add("ntds");
					// Each key must equal a case label in ValidateBackend and a string in the
					// backend choice list, or the driver lookup finds no list for that backend.
					backendDriverMap.Add("Microsoft SQL Server", _values);

					_values = new ArrayList();
					_values.Add("odp");
					backendDriverMap.Add("Oracle", _values);

					_values = new ArrayList();
					_values.Add(genericADODriver);
					backendDriverMap.Add("MySql", _values);

                    _values = new ArrayList();
					// The backend choices come from AddinDefs.BackendStrings minus the two
					// RaldeVex entries, so those two never appear in the drop-down.
					foreach(string backend in AddinDefs.BackendStrings)
					{
						if (backend != "RaldeVex .NET Server" &&
							backend != "RaldeVex .NET LOCAL")
							_values.Add(backend);
					}
					// Stored under the backend key, so the backend drop-down offers exactly the
					// filtered strings.
					propertyValues.Add(DEFAULT_PROPERTY, _values);

					_values = new ArrayList();
					_values.Add("{fullname}");
					_values.Add("{hash}");
					_values.Add("{name}");
					_values.Add("{no}");			
					propertyValues.Add("ext.db-class-id", _values);

					_values = new ArrayList();
					_values.Add("all");
					_values.Add("none");
					_values.Add("errors");
					_values.Add("normal");
					_values.Add("verbose");
					propertyValues.Add("logging.logEvents", _values);

					_values = new ArrayList();
					_values.Add("none");
					_values.Add("version");
					_values.Add("timestamp");
					_values.Add("changed");
					propertyValues.Add("ext.db-optimistic-locking", _values);

					_values = new ArrayList();
					_values.Add("no");
					_values.Add("yes");
					_values.Add("all");
					propertyValues.Add("ext.cache-strategy", _values);

					_values = new ArrayList();
					_values.Add("flat");
					_values.Add("vertical");
					_values.Add("horizontal");
					propertyValues.Add("ext.db-inheritance", _values);
				}
			}

			/// <summary>
			/// Resolves the choice list from the property's name. For driver, the edited object is
			/// cast to PropertyTable and indexed with the backend key, and that value keys
			/// backendDriverMap; e.g. the default backend yields a list holding only ntds. A name
			/// or backend without an entry yields a null list.
			/// </summary>
			public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(
				System.ComponentModel.ITypeDescriptorContext context)
			{
				// Without a context, descriptor and instance there is no name or table to look up,
				// so the base behaviour applies.
				if(context != null && context.PropertyDescriptor != null && context.Instance != null)
				{
					ArrayList _values = null;

					if(context.PropertyDescriptor.Name == "driver")
					{						
						_values = (ArrayList)backendDriverMap[((PropertyTable)context.Instance)[PropertiesManager.DEFAULT_PROPERTY]];
					}
					else
					{
						_values = (ArrayList)propertyValues[context.PropertyDescriptor.Name];
					}
					return new StandardValuesCollection(_values);
				}
				// TypeConverter's base implementation returns null, meaning no standard values.
				return base.GetStandardValues (context);
			}

			/// <summary>
			/// Exclusive means only the listed values are allowed, so the value is picked from the
			/// drop-down rather than typed freely.
			/// </summary>
			public override bool GetStandardValuesExclusive(
				System.ComponentModel.ITypeDescriptorContext context)
			{
				return true;
			}

			/// <summary>
			/// Reports support for every context, including specs whose name has no list.
			/// </summary>
			public override bool GetStandardValuesSupported(
				System.ComponentModel.ITypeDescriptorContext context)
			{
				return true;
			}
		}
	}

	/// <summary>
	/// Describes one configurable setting. Every constructor chains down to the six-argument string
	/// constructor; overloads taking a System.Type for the type or editor store its
	/// assembly-qualified name, so a null Type there throws NullReferenceException, while string
	/// overloads keep the name as given.
	/// </summary>
	public  class PropertySpec
	{
		/// <summary>
		/// Signature of the callback Validate invokes with the bag being edited and the proposed
		/// value.
		/// </summary>
		public delegate void ValidateProperty(PropertyBag props, object value); 
		System.Attribute[] attributes;
		string category;
		object defaultValue;
		string description;
		/// <summary>
		/// Holds a type name string, whereas the converter is kept as a Type.
		/// </summary>
		string editor;
		string name;
		string displayName;
		string type; 
		System.Type typeConverter; 
		ValidateProperty validateProperty;

		public PropertySpec(string name, string displayName, string type) :
			this(name, displayName, type, null, null, null)
		{
		}

		public PropertySpec(string name, string displayName, System.Type type) :
			this(name, displayName, type.AssemblyQualifiedName, null, null, null)
		{
		}

		public PropertySpec(string name, string displayName, string type, string category) :
			this(name, displayName, type, category, null, null)
		{
		}

		public PropertySpec(string name, string displayName, System.Type type, string category) :
			this(name, displayName, type.AssemblyQualifiedName, category, null, null)
		{
		}

		public PropertySpec(string name, string displayName, string type, string category, string description) :
			this(name, displayName, type, category, description, null)
		{
		}

		public PropertySpec(string name, string displayName, System.Type type, string category, string description) :
			this(name, displayName, type.AssemblyQualifiedName, category, description, null)
		{
		}

		/// <summary>
		/// Editor, converter and validator stay null here unless a more specific overload sets them
		/// afterwards.
		/// </summary>
		public PropertySpec(string name, string displayName, string type, string category, string description, object defaultValue)
		{
			this.name = name;
			this.displayName = displayName;
			this.type = type;
			this.category = category;
			this.description = description;
			this.defaultValue = defaultValue;
			// Callers needing designer attributes assign them after construction, as the backend
			// spec does.
			this.attributes = null;
		}

		public PropertySpec(string name, string displayName, System.Type type, string category, string description, object defaultValue)
			: this(name, displayName, type.AssemblyQualifiedName, category, description, defaultValue)
		{
		}

		/// <summary>
		/// Adds the editor name and converter type on top of the six-argument form.
		/// </summary>
		public PropertySpec(string name, string displayName, string type, string category, string description, object defaultValue, string editor, System.Type typeConverter)
			: this(name, displayName, type, category, description, defaultValue)
		{
			this.editor = editor;
			this.typeConverter = typeConverter;
		}

		public PropertySpec(string name, string displayName, System.Type type, string category, string description, object defaultValue, string editor, System.Type typeConverter)
			: this(name, displayName, type.AssemblyQualifiedName, category, description, defaultValue, editor, typeConverter)
		{
		}

		/// <summary>
		/// Turns a Type editor into its assembly-qualified name and defers to the string-editor
		/// overload.
		/// </summary>
		public PropertySpec(string name, string displayName, string type, string category, string description, object defaultValue, System.Type editor, System.Type typeConverter)
			: this(name, displayName, type, category, description, defaultValue, editor.AssemblyQualifiedName, typeConverter)
		{
		}

		public PropertySpec(string name, string displayName, System.Type type, string category, string description, object defaultValue, System.Type editor, System.Type typeConverter)
			: this(name, displayName, type.AssemblyQualifiedName, category, description, defaultValue, editor.AssemblyQualifiedName, typeConverter)
		{
		}

		/// <summary>
		/// Sets a validator without a converter.
		/// </summary>
		public PropertySpec(string name, string displayName, System.Type type, string category, string description, object defaultValue, ValidateProperty validateProperty)
			: this(name, displayName, type.AssemblyQualifiedName, category, description, defaultValue)
		{			
			this.validateProperty = validateProperty;
			
		}
		/// <summary>
		/// The overload the backend spec uses: sets both converter and validator after the base
		/// fields.
		/// </summary>
		public PropertySpec(string name, string displayName, System.Type type, string category, string description, object defaultValue, System.Type typeConverter, ValidateProperty validateProperty)
			: this(name, displayName, type.AssemblyQualifiedName, category, description, defaultValue)
		{			
			this.typeConverter = typeConverter;
			this.validateProperty = validateProperty;
			
		}

		public PropertySpec(string name, string displayName, System.Type type, string category, string description, object defaultValue, System.Type typeConverter) :
			this(name, displayName, type.AssemblyQualifiedName, category, description, defaultValue)
		{
			this.typeConverter = typeConverter;
		}

		public System.Attribute[] Attributes
		{
			get
			{
				return this.attributes;
			}
			set
			{
				this.attributes = value;
			}
		}

		public string Category
		{
			get
			{
				return this.category;
			}
			set
			{
				this.category = value;
			}
		}

		/// <summary>
		/// Type of the TypeConverter to apply, e.g. PropertyTypeConverter for closed choice lists.
		/// </summary>
		public System.Type ConverterType
		{
			get
			{
				return this.typeConverter;
			}
			set
			{
				this.typeConverter = value;
			}
		}

		public string DisplayName
		{
			get
			{
				return this.displayName;
			}
			set
			{
				this.displayName = value;
			}
		}

		public object DefaultValue
		{
			get
			{
				return this.defaultValue;
			}
			set
			{
				this.defaultValue = value;
			}
		}

		public string Description
		{
			get
			{
				return this.description;
			}
			set
			{
				this.description = value;
			}
		}

		/// <summary>
		/// Always a name; the Type overloads have already converted editor types to
		/// assembly-qualified names.
		/// </summary>
		public string EditorTypeName
		{
			get
			{
				return this.editor;
			}
			set
			{
				this.editor = value;
			}
		} 

		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		} 

		/// <summary>
		/// Either a short name like System.Int32 or an assembly-qualified name, depending on the
		/// constructor used.
		/// </summary>
		public string TypeName
		{
			get
			{
				return this.type;
			}
			set
			{
				this.type = value;
			}
		} 

		/// <summary>
		/// Does nothing when no validator was given; otherwise passes the bag and value straight to
		/// it, so any exception it throws reaches the caller.
		/// </summary>
		public void Validate(PropertyBag props, object value)
		{
			if(this.validateProperty != null)
			{
				this.validateProperty(props, value);
			}
		} 	
	}
	/// <summary>
	/// Pairs a spec with a value; the spec is fixed at construction while the value can be
	/// replaced.
	/// </summary>
	public class PropertySpecEventArgs : System.EventArgs
	{		
		PropertySpec property;
		object val;

		public PropertySpecEventArgs(PropertySpec property, object val)
		{
			this.property = property;
			this.val = val;
		}

		public PropertySpec Property
		{
			get
			{
				return this.property;
			}
		}

		/// <summary>
		/// Settable, unlike Property, so a receiver can substitute the value carried with the
		/// event.
		/// </summary>
		public object Value
		{
			get
			{
				return this.val;
			}
			set
			{
				this.val = value;
			}
		}
	}
}
