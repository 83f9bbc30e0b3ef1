/*
 * Holds the settings of one named connection as plain mutable fields. ConnectionParser fills them
 * from the elements of a connection section, and SqlConnectionParser reads them to build a
 * connection string. None of the setters check their values. SchemaName is derived from
 * DatabaseName, and BackendConfigFile is read-only.
 */
using System;

namespace OpenAccess.Config.Connection
{
    public class ConnectionData
    {
        private String connectionId;
        private String serverName;
        private String port;
        private String databaseName;
        private String user;
        private String backendConfigFile = "";
        private String password;
        private Boolean integratedSecurity;
        private String connectionParams;
        private String driver;
        private String backendConfigurationName;
        private String backend;
        /// <summary>
        /// ConnectionParser creates a new empty bag for each lookup attempt. For the voa backend,
        /// SqlConnectionParser stores the generated connection URL in it.
        /// </summary>
        private java.util.Properties connectionProperties;
        /// <summary>
        /// ConnectionParser switches on this value once the section has been parsed: voa gets a
        /// generated URL, t7 is returned as parsed, and any other value throws.
        /// </summary>
        private ConfigDefs.BackendType backendType;

        public ConnectionData()
        {
        }

        public ConfigDefs.BackendType BackendType
        {
            get { return backendType; }
            set { backendType = value; }
        }

        public String BackendConfigurationName
        {
            get { return backendConfigurationName; }
            set { backendConfigurationName = value; }
        }

        public String ConnectionId
        {
            get { return connectionId; }
            set { connectionId = value; }
        }

        public String ServerName
        {
            get { return serverName; }
            set { serverName = value; }
        }

        public String Port
        {
            get { return port; }
            set { port = value; }
        }

        public String DatabaseName
        {
            get { return databaseName; }
            set { databaseName = value; }
        }

        public String User
        {
            get { return user; }
            set { user = value; }
        }

        public String Password
        {
            get { return password; }
            set { password = value; }
        }

        public Boolean IntegratedSecurity
        {
            get { return integratedSecurity; }
            set { integratedSecurity = value; }
        }

        public String ConnectionParams
        {
            get { return connectionParams; }
            set { connectionParams = value; }
        }

		[CLSCompliant(false)]
		public java.util.Properties ConnectionProperties
		{
			get {return connectionProperties; }
			set {connectionProperties = value; }
		}

        public String Backend
        {
            get { return backend; }
            set { backend = value; }
        }

        public String Driver
        {
            get { return driver; }
            set { driver = value; }
        }

        /// <summary>
        /// Appends a fixed suffix to the database name, so "Sales" becomes "SalesSchema". A null
        /// DatabaseName gives "Schema", because C# concatenation treats null as empty.
        /// </summary>
        public String SchemaName
        {
            get { return DatabaseName + "Schema"; }
        }

        /// <summary>
        /// No member of this class assigns the field, so this returns its empty-string default.
        /// </summary>
        public String BackendConfigFile
        {
            get { return backendConfigFile; }
        }
    } // End class
}
