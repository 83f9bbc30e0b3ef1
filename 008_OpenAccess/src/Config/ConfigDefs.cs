namespace OpenAccess.Config
{
	/// <summary>
	/// Names used in the openaccess XML configuration; the backend and driver values must stay
	/// lower case where they are compared against element content.
	/// </summary>
	public class ConfigDefs
	{
		#region Backend AND Driver types -- Must be lower case and match XML element content often
		/// <summary>Use this xml element to get the t7 backend type registered.</summary>
		public const string backend_t7     = "t7";
		/// <summary>Use this xml element to get the mssql backend type registered.</summary>
		public const string backend_mssql  = "mssql";
		/// <summary>Use this xml element to get the oracle backend type registered.</summary>
		public const string backend_oracle = "oracle";
		/// <summary>Use this xml element to get the mysql backend type registered.</summary>
		public const string backend_mysql  = "mysql"; 

		/// <summary>Use this xml element to get the ntds driver type registered.</summary>
		public const string driver_ntds = "ntds";
		/// <summary>Use this xml element to get the odp driver type registered.</summary>
		public const string driver_odp = "odp";
		/// <summary>Use this xml element to get the genericADO driver type registered.</summary>
		public const string driver_genericADO2 = "genericADO2";

		/// <summary>
		/// Numeric values are explicit; keep them stable if persisted or compared as integers.
		/// </summary>
		public enum BackendType
		{
			t7=0,	// OpenAccess v7
			voa=1	// Virtual OpenAccess
		};
		#endregion

		#region XML openaccess configuration file section names and related definitions
		/// <summary>This section holds all the other section definitions.</summary>
		public const string raldeVexSection = "openaccess";
		/// <summary>Namespace of the this assembly's schema.</summary>
		public const string openAccessNamespace = "http://www.renvizo.com/OpenAccess";
		/// <summary>
		/// Namespace of the help collection.
		/// </summary>
		public const string HelpNamespace = "ms-help://OpenAccess";

		/// <summary>This section holds one-to-many connection elements.</summary>
		public const string connectionsSection = "connections";
		/// <summary>This section provides properties for connecting to a given database with an OpenAccess supported backend.</summary>
		public const string connectionSection = "connection";
		/// <summary>This element specifies the database name to connect to.</summary>
		public const string databaseNameElement = "databasename";
		/// <summary>This element specifies the server name to connect to.</summary>
		public const string serverNameElement = "servername";
		/// <summary>This element optionally provides the port (numeric or named) to connect to.</summary>
		public const string portElement = "port";
		/// <summary>This option specifies the user name.  It requires the password element.</summary>
		public const string userElement = "user";
		/// <summary>The optional password element to maintain persistence of the supplied cleartext password.</summary>
		public const string passwordElement = "password";
		/// <summary>If this element is present with a true or false value, connections to RDBMS/DBMS will either use or not use Integrated Security.</summary>
		public const string integratedSecurityElement = "integratedSecurity";
		/// <summary>This element optionally provides additional parameters for the connection to the database.</summary>
		public const string connectionParamsElement = "connectionParams";
		/// <summary>This element gives a reference back to a specific backend configuration using a unique ID.</summary>
		public const string backendConfigurationNameElement = "backendconfigurationname";
		/// <summary>This element is kept for backward compatibility.</summary>
		public const string configFileElement = "configfile";

		/// <summary>This section holds one-to-many back end configuration elements.</summary>
		public const string backendConfigurationsSection = "backendconfigurations";
		/// <summary>This section allows a mixed deployment model where multiple back ends can be assigned to a given .NET assembly type name namespace.</summary>
		public const string backendConfigurationSection = "backendconfiguration";
		/// <summary>This atribute specifies the backend type.</summary>
		public const string backendAttr = "backend";
		/// <summary>This atribute specifies the driver type for the backend.</summary>
		public const string driverAttr = "driver";
			
		/// <summary>This section holds one or many mapping elements.</summary>
		public const string mappingsSection = "mappings";
		/// <summary>This attribute specifies the current mapping to be used.</summary>
		public const string currentAttr = "current";
		/// <summary>This section stores one-to-many specific interoperability settings.</summary>
		public const string mappingElement = "mapping";
		/// <summary>This section allows the specification of one mapping shared between multiple backends.</summary>
		public const string mappingnameElement = "mappingname";
		/// <summary>The XDocument format for specifying the database schema as a separate resource for mapping3 configurations.</summary>
		public const string schemaOfDatabaseAttr = "schema";

		/// <summary>This is the id property belonging to a section.</summary>
		public const string sectionIdentifier = "id";
			
		/// <summary>This section handles assembly loading for type discovery via assembly scanning.</summary>
		public const string referencesSection = "references";
		/// <summary>This section handles one-to-many references for assembly loading and type discovery via assembly scanning.</summary>
		public const string referenceElement = "reference";
		/// <summary>This section holds simple (non-URL qualified) assembly names as opposed to explicit URL paths per reference.</summary>
		public const string assemblyNameAttr = "assemblyname";
		/// <summary>This attribute specifies that configuration is required for the assembly.</summary>
		public const string configRequiredAttr = "configrequired";

		/// <summary>This section holds the typeMapping definitions for OpenAccess non-core types.</summary>
		public const string typeMappingElement = "typeMapping";
		/// <summary>This element in a typeMapping defines the .NET Common Language Runtime (CLR) type.</summary>
		public const string CLRTypeElement = "CLRType";
		/// <summary>This element in a typeMapping defines the OpenAccess database type.</summary>
		public const string ADOTypeElement = "ADOType";
		/// <summary>This element in a typeMapping defines the SQL DML type.</summary>
		public const string SQLTypeElement = "SQLType";
		/// <summary>This element in a typeMapping defines length and length type.</summary>
		public const string LengthElement = "Length";
		/// <summary>This element in a typeMapping defines the default scale of floating point types.</summary>
		public const string ScaleElement = "Scale";
		/// <summary>This element in a typeMapping defines the default Nulls=true or Nulls=false semantic.</summary>
		public const string NullsElement = "Nulls";
		/// <summary>This element in a typeMapping defines the switch operator between Case and Binary.</summary>
		public const string EqualityElement = "Equality";
		/// <summary>This element in a typeMapping defines the Factory used to create the query Converter. It is account for subtle differences in SQL and DBMS implementations for non-core types.</summary>
		public const string ConverterFactoryElement = "ConverterFactory";
		/// <summary>This XML attribute specifies whether an element is enabled.</summary>
		public const string enabledAttr = "enabled";
		#endregion
	}
}
