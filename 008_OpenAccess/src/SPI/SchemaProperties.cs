/*
 * Defines four serializable option groups whose properties carry ArgumentAttribute, so
 * ArgumentParser can set them from command-line switches named after the properties and list them
 * in its usage text. Field initializers provide the defaults that apply when a switch is absent. A
 * true second attribute argument hides an option from the usage text, and a string argument
 * supplies the placeholder shown after the colon. EditorBrowsableState.Never keeps the classes out
 * of editor completion lists.
 */
using OpenAccess.SPI.Util;

namespace OpenAccess.SPI
{
	using System;
	using System.ComponentModel;

	#region SchemaProperties

	/// <summary>
	/// Options shared by the schema commands. Url and Out are hidden from usage because their
	/// attribute passes true.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Serializable]
	public class SchemaProperties
	{
		[Argument("The URL of the database", true)]
		public string Url
		{
			get { return dbURL; }
			set { dbURL = value; }
		}

		[Argument("The configuration file name", "filename")]
		public string Config
		{
			get { return configFilename; }
			set { configFilename = value; }
		}

		[Argument("The database connection name", "connectionId")]
		public string ConnectionId
		{
			get { return connectionId; }
			set { connectionId = value; }
		}

		[Argument("The file name of the SQL script (default: 'Schema_ACTION_DRIVER_DATETIME.sql')", true)]
		public string Out
		{
			get { return scriptOutputFilename; }
			set { scriptOutputFilename = value; }
		}

		[Argument("Output directory for .sql script (default: '.')", "directory_name")]
		public string OutputDir
		{
			get { return scriptOutputDir; }
			set { scriptOutputDir = value; }
		}

		/// <summary>
		/// Uses the one-argument attribute, so usage shows "-direct[+|-]". A bare "-direct" sets it
		/// to true.
		/// </summary>
		[Argument("Run directly against the database server (default: no)")]
		public bool Direct
		{
			get { return direct; }
			set { direct = value; }
		}

		/// <summary>
		/// Output directory defaults to the current directory. The other strings stay null until a
		/// switch sets them.
		/// </summary>
		private string scriptOutputDir = ".";
		private bool direct = false;
		private string dbURL;
		private string configFilename;
		private string connectionId;
		private string scriptOutputFilename;
	}
	#endregion

	#region SchemaCreateProperties
	
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Serializable]
	public class SchemaCreateProperties 
	{
		/// <summary>
		/// The help text names -direct, but nothing in this class links DropTables to Direct.
		/// </summary>
		[Argument("Drop all tables before creation; requires -direct (default: no)")]
		public bool DropTables
		{
			get { return dropTables; }
			set { dropTables = value; }
		}

		[Argument("Create tables in database (default: no)", true)]
		public bool CreateTables
		{
			get { return createTables; }
			set { createTables = value; }
		}

		[Argument("Run checks on database tables (default: no)")]
		public bool Validate
		{
			get { return validate; }
			set { validate = value; }
		}

		/// <summary>
		/// A hidden string option that defaults to "errors" when the switch is absent.
		/// </summary>
		[Argument("Controls the amount of logging information", true)]
		public string LogEvents
		{
			get { return logEvents; } 
			set { logEvents = value; } 
		}

		/// <summary>
		/// Defaults to true, so only "-comments-" turns comments off.
		/// </summary>
		[Argument("Include comments in output (default: yes)", true)]
		public bool Comments
		{
			get { return comments; } 
			set { comments = value; } 
		}

		private bool dropTables = false;
		private bool createTables = false;
		private bool validate = false;
		private string logEvents = "errors";
		private bool comments = true;
	}
	#endregion

	#region SchemaUpdateProperties

	/// <summary>
	/// Every check defaults to true, so the switches matter only in their "-" form, for example
	/// "-checkPK-".
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Serializable]
	public class SchemaUpdateProperties 
	{
		/// <summary>
		/// Hidden string option with no default, so it stays null unless "-datastore:&lt;value&gt;"
		/// is given.
		/// </summary>
		[Argument("Name of the database to migrate", true)]
		public string Datastore
		{
			get { return datastore; }
			set { datastore = value; }
		}

		[Argument("Check constraints (default: yes)")]
		public bool CheckConstraint
		{
			get { return checkConstraint; }
			set { checkConstraint = value; }
		}

		[Argument("Check extra columns (default: yes)")]
		public bool CheckExtraColumns
		{
			get { return checkExtraColumns; } 
			set { checkExtraColumns = value; } 
		}

		[Argument("Check index definition (default: yes)")]
		public bool CheckIndex
		{
			get { return checkIndex; } 
			set { checkIndex = value; } 
		}

		[Argument("Check column length (default: yes)")]
		public bool CheckLength
		{
			get { return checkLength; } 
			set { checkLength = value; } 
		}

		[Argument("Check null value setting (default: yes)")]
		public bool CheckNulls
		{
			get { return checkNulls; } 
			set { checkNulls = value; } 
		}

		[Argument("Check primary key (default: yes)")]
		public bool CheckPK
		{
			get { return checkPK; } 
			set { checkPK = value; } 
		}

		[Argument("Check column scale (default: yes)")]
		public bool CheckScale
		{
			get { return checkScale; } 
			set { checkScale = value; } 
		}

		[Argument("Check column type (default: yes)")]
		public bool CheckType
		{
			get { return checkType; } 
			set { checkType = value; } 
		}

		private bool checkConstraint = true;
		private bool checkExtraColumns = true;
		private bool checkIndex = true;
		private bool checkLength = true;
		private bool checkNulls = true;
		private bool checkPK = true;
		private bool checkScale = true;
		private bool checkType = true;

		private string datastore;
	}
	#endregion

	#region DatabaseCreationProperties
	
	/// <summary>
	/// Each option except DatabaseExisted shows its placeholder in usage text, for example
	/// "-server:&lt;server&gt;". The switch name comes from the property, so the password switch is
	/// "-pass".
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Serializable]
	public class DatabaseCreationProperties 
	{
		[Argument("Indicates when no creation but a check is required", "checkOnly")]
		public bool CheckOnly
		{
			get { return checkOnly; } 
			set { checkOnly = value; } 
		}

		/// <summary>
		/// Uses the one-argument attribute, so usage shows "-databaseExisted[+|-]".
		/// </summary>
		[Argument("Indicates if database existed")]
		public bool DatabaseExisted
		{
			get { return exists; } 
			set { exists = value; } 
		}

		[Argument("Name of the database", "name")]
		public string DatabaseName
		{
			get { return databaseName; } 
			set { databaseName = value; } 
		}

		[Argument("Name of the database server", "server")]
		public string Server
		{
			get { return server; } 
			set { server = value; } 
		}

		[Argument("Name of the database backend", "backend")]
		public string Backend
		{
			get { return backend; } 
			set { backend = value; } 
		}

		[Argument("Name of the database driver", "driver")]
		public string Driver
		{
			get { return driver; } 
			set { driver = value; } 
		}

		[Argument("Parameters of the database server", "params")]
		public string Params
		{
			get { return param; } 
			set { param = value; } 
		}

		[Argument("Name of the database user", "user")]
		public string User
		{
			get { return username; } 
			set { username = value; } 
		}
		
		/// <summary>
		/// Stored as an ordinary string field and serialized with the rest of the object.
		/// </summary>
		[Argument("Database user's password", "password")]
		public string Pass
		{
			get { return password; } 
			set { password = value; } 
		}

		[Argument("Using integrated security?", "integratedSecurity")]
		public bool IntegratedSecurity
		{
			get { return integratedSecurity; } 
			set { integratedSecurity = value; } 
		}

		/// <summary>
		/// Unlike the other option classes, every field here has its language default: false for
		/// the flags and null for the strings.
		/// </summary>
		private bool checkOnly;
		private bool exists;			 //indicates whether DB existed or not
		private string databaseName;	 //saves database name
		private string server;			 //saves database server
		private string driver;			 //saves driver name
		private string param;			 //connection string parameters
		private string backend;			 //saves database engine
		private string username;		 //username for database connection
		private string password;		 //password for database connection
		private bool integratedSecurity; //indicates whether connection should use integrated security or not
	}
	#endregion
}
