/*
 * Holds the settings of one configured connection. ConnectionParser fills the fields read from the
 * connection section, and BackendConfigurationParser sets the backend and driver.
 * SqlConnectionParser writes the generated connection URL into the properties object. Only
 * SchemaName is derived; the other properties simply get and set their fields.
 */
using System;
using java.util;

using OpenAccess.Config.BackendConfiguration;
using OpenAccess.Config.Xml;
using OpenAccess.Config.Sql;
using OpenAccess.Config.Connection.Sql;

namespace OpenAccess.Config.Connection
{
	public class ConnectionData
	{
		private string connectionId;
		private string serverName;
		private string port;
		private string databaseName;
		private string user;
		private string backendConfigFile;
		private string password;
		private bool integratedSecurity;
		private string connectionParams;
		private string driver;

		private string backendConfigurationName;
		private string backend;
		/// <summary>
		/// ConnectionParser creates this as an empty Properties object before parsing; this
		/// constructor does not, so it is null on an object built elsewhere.
		/// </summary>
		private java.util.Properties connectionProperties;
		private ConfigDefs.BackendType backendType;

		/// <summary>
		/// backendConfigFile is set only here and has no setter, so BackendConfigFile always
		/// returns an empty string.
		/// </summary>
		public ConnectionData()
		{
			backendConfigFile = "";
		}
		
		public ConfigDefs.BackendType BackendType
		{
			get {return backendType;}
			set {backendType = value;}
		}

		public string BackendConfigurationName
		{
			get {return backendConfigurationName;}
			set {backendConfigurationName = value;}
		}

		public string ConnectionId
		{
			get {return connectionId;}
			set {connectionId = value;}
		}
		
		public string ServerName
		{
			get {return serverName;}
			set {serverName = value;}
		}
		
		public string Port
		{
			get {return port;}
			set {port = value;}
		}

		public string DatabaseName
		{
			get {return databaseName;}
			set {databaseName = value;}
		}

		public string User
		{
			get {return user;}
			set {user = value;}
		}
		
		public string Password
		{
			get {return password;}
			set {password = value;}
		}

		public bool IntegratedSecurity
		{
			get {return integratedSecurity;}
			set {integratedSecurity = value;}
		}

		public string ConnectionParams
		{
			get {return connectionParams;}
			set {connectionParams = value;}
		}

		[System.CLSCompliant(false)]
		public java.util.Properties ConnectionProperties
		{
			get {return connectionProperties;}
			set {connectionProperties = value;}
		}

		public string Backend
		{
			get {return backend;}
			set {backend = value;}
		}

		public string Driver
		{
			get {return driver;}
			set {driver = value;}
		}

		public string SchemaName
		{
			// Appends "Schema" to the database name, so "Sales" gives "SalesSchema". A null name
			// gives just "Schema", since string concatenation treats null as empty.
			get {return DatabaseName+"Schema";}
		}

		public string BackendConfigFile
		{
			get	{return backendConfigFile;}
		}
	}
}
