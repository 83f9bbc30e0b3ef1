/*
 * Parses a semicolon-separated key=value connection string into fields, then fills defaults for
 * driver, port and integrated security. ToString writes a normalised string in a fixed key order.
 * Keys are matched case-insensitively. Keys with no case of their own are carried through in
 * connectionParams. A set of ADO-style keys is rejected unless an earlier factory key is "ole".
 * SqlConnectionParser sends its generated strings through this class.
 */
using System;
using System.Configuration;
using System.Text;
using System.Diagnostics;
using System.Globalization;


namespace OpenAccess.Config.Sql
{
	public class ConnectionString
	{
		private DriverEnumeration driver = DriverEnumeration.unknown;

		private BackendEnumeration backend;
		private bool integratedSecurity;
		private bool integratedSecuritySet;
		private string server;
		private string instance;
		private string port;
		private string database;
		private string user;
		private string password;
		private string connectionParams = "";

		private string factory;
		private bool connectOnly;
		private bool dbrequired = true;
		/// <summary>
		/// A BooleanSwitch that is not configured reports Enabled as false. In that case an odp
		/// driver is rewritten to genericADO2.
		/// </summary>
		private static BooleanSwitch useODP = new BooleanSwitch("OpenAccess.useODP", "Control whether the original odp implementation is used or not.");

		public ConnectionString(String value)
		{
			// Null throws an ArgumentException whose message is "value".
			if (null == value)
				throw new ArgumentException("value");
			Init(value);
		}


		private void Init(String value)
		{
			// Values cannot contain ';'. Empty parts from ";;" or a trailing ';' are skipped.
			String[] parts = value.Split(new Char[] { ';' });
			String key;
			String val;
			foreach (String part in parts) 
			{
				if (part.Length < 1)
					continue;

				// Splits at the first '=', so "Password=a=b" gives the value "a=b".
				int delim = part.IndexOf("=");
				if (delim == -1)
					throw new Exception("Parse error, no '=' found in '" + part + "'");

				key = part.Substring(0,delim).Trim();
				val = part.Substring(delim + 1).Trim();

				try
				{
					// A key that appears twice keeps its last value.
					switch(key.ToLower(CultureInfo.InvariantCulture)) 
					{
						case "server": 
							server = val; 
							break;

						case "database": 
							database = val; 
							break;

						case "instance": 
							instance = val; 
							break;

						case "port": 
							port = val; 
							break;

						case "user": 
							user = val; 
							break;

						case "password": 
							password = val; 
							break;

						case "driver": 
							if (val.Length > 0)
							{
								driver = (DriverEnumeration)Enum.Parse(typeof(DriverEnumeration), val, true);
								// Enum.Parse ignores case, but factory keeps the original text, so
								// "ODP" gives driver genericADO2 and factory "ODP".
								if ((driver == DriverEnumeration.odp) && !useODP.Enabled)
								{
									driver = DriverEnumeration.genericADO2;
									factory = val;
								}
							}
							break;

						case "backend": 
							// An unknown backend name makes Enum.Parse throw ArgumentException,
							// which is rethrown unchanged below.
							backend = (BackendEnumeration)Enum.Parse(typeof(BackendEnumeration), val, true);
							break;

						case "integrated security": 
							integratedSecurity = Boolean.Parse(val);
							integratedSecuritySet = true;
							break;

						case "connectonly": 
							connectOnly = Boolean.Parse(val); 
							break;

						case "dbrequired": 
							dbrequired = Boolean.Parse(val); 
							break;

						case "factory":
							factory = val;
							break;

						case "user id":
						case "trusted_connection":
						case "initial catalog":
						case "data source":
						case "address":
						case "addr":
						case "network address":
						case "pwd":
						case "connection lifetime":
						case "connection reset":
						case "enlist":
						case "max pool size":
						case "min pool size":
						case "pooling":
							// The factory is checked when the key is met, so Factory=ole must come
							// earlier in the string for these keys to pass.
							if (factory == null || !factory.Equals("ole"))
								throw new ArgumentException("Specifying the '" + key + "' key is not permitted.");
							else
								connectionParams += key + "=" + val + ";";
							break;

						default:
							// The key keeps its case but is trimmed, as is the value, so "Timeout
							// = 30" is added as "Timeout=30;".
							connectionParams += key + "=" + val + ";";
							break;
					}
				}
				catch (Exception)
				{
					// Only failures on the driver key are translated, into a
					// ConfigurationException of type IncorrectDriverSpecified. Every other error
					// is rethrown as it is.
					if (key.ToLower(CultureInfo.InvariantCulture) == "driver")
						throw new OpenAccess.Exceptions.ConfigurationException("Specified Driver - '" + val + "' is not supported", OpenAccess.Exceptions.ConfigurationException.ConfigErrorType.IncorrectDriverSpecified);
					throw;
				}
				
			} // end for

			// Runs after all keys are read, so a port or instance embedded in the server text
			// overrides an explicit Port or Instance key.
			SetServer(server);
			
			// Readjust somethings, to behave a little smarter.
			if ((server == null) || (database == null && dbrequired))
				throw new Exception("Backend, Server and Database are required settings!");

			if (driver == DriverEnumeration.unknown)
				driver = DriverEnumeration.genericADO2;

			// Default ports apply only when neither a port nor an instance is given, for example
			// mysql gets 3306. In that case any other backend throws, while an explicit port lets
			// any backend through.
			if ((port == null) && (instance == null))
			{
				switch (backend) 
				{
					case BackendEnumeration.mssql:
						port = "1433";
						break;

					case BackendEnumeration.oracle:
						port = "1521";
						break;

					case BackendEnumeration.mysql:
						port = "3306";
						break;

					default:
						throw new Exception("unknown backend");
				}
			}

			// With no explicit setting, integrated security is on only for mssql with the
			// genericADO2 driver.
			if (!integratedSecuritySet)
			{
				if ((backend == BackendEnumeration.mssql) && (driver == DriverEnumeration.genericADO2))
					integratedSecurity = true;
				else
					// Default to false
					integratedSecurity = false;
			}
		}


		/// <summary>
		/// Gets whether integrated security is used.
		/// </summary>
		public bool IntegratedSecurity
		{
			get { return integratedSecurity; }
		}


		/// <summary>
		/// The User setting.
		/// </summary>
		public string User
		{
			get { return user; }
			set
			{
				user = value;
			}
		}


		/// <summary>
		/// The Password setting.
		/// </summary>
		public string Password
		{
			get { return password; }
			set
			{
				password = value;
			}
		}


		/// <summary>
		/// A backslash takes priority: "host\inst" gives server "host" and instance "inst".
		/// Otherwise ':' is tried and then ',', so "host,1500" gives server "host" and port "1500".
		/// </summary>
		private void SetServer(string value)
		{
			if (value != null)
			{
				int instIndex = value.IndexOf('\\');
				if (instIndex != -1)
				{
					instance = value.Substring(instIndex + 1);
					value = value.Substring(0,instIndex);
				}
				else
				{
					int portIndex = value.IndexOf(':');
					if (portIndex == -1)
						portIndex = value.IndexOf(',');
					if (portIndex != -1)
					{
						port = value.Substring(portIndex + 1);
						value = value.Substring(0,portIndex);
					}
				}
			}
	
			server = value;
		}


		/// <summary>
		/// Gets the Server setting.
		/// </summary>
		public string Server
		{
			get { return server; }
		}


		/// <summary>
		/// Gets the Instance setting.
		/// </summary>
		public string Instance
		{
			get { return instance; }
		}


		/// <summary>
		/// Gets the Port setting.
		/// </summary>
		public string Port
		{
			get { return port; }
		}


		/// <summary>
		/// Gets the Backend setting.
		/// </summary>
		public BackendEnumeration Backend
		{
			get { return backend; }
		}


		/// <summary>
		/// Gets the Driver setting.
		/// </summary>
		public DriverEnumeration Driver
		{
			get { return driver; }
		}


		/// <summary>
		/// Gets the Database setting.
		/// </summary>
		public string Database
		{
			get { return database; }
		}

		/// <summary>
		/// Specifies the factory to be used by the OpenAccess.
		/// </summary>
		public string Factory
		{
			get { return factory; }
		}

		/// <summary>
		/// Gets the additional connection parameters.
		/// </summary>
		public string ConnectionParams
		{
			get { return connectionParams; }
		}


		/// <summary>
		/// Converts the ConnectionString to the actual connection string used
		/// by the driver.
		/// </summary>
		public override string ToString()
		{
			// Keys are written in a fixed order, and factory, instance and port are written only
			// when set.
			StringBuilder connectionstring = new StringBuilder();
			
			if (factory != null)
				connectionstring.Append("Factory=").Append(factory).Append(";");

			connectionstring.Append("Backend=").Append(backend).Append(";");
			connectionstring.Append("Driver=").Append(driver).Append(";");
			connectionstring.Append("Server=").Append(server).Append(";");

			if (instance != null)
				connectionstring.Append("Instance=").Append(instance).Append(";");
			
			if (port != null)
				connectionstring.Append("Port=").Append(port).Append(";");

			connectionstring.Append("Database=").Append(database).Append(";");

			if (integratedSecurity)
				connectionstring.Append("Integrated Security=true;");
			else
			{
				connectionstring.Append("Integrated Security=false;");
				// User and password are written only when integrated security is off and a user is
				// set.
				if (user != null)
				{
					connectionstring.Append("User=").Append(user).Append(";");
					connectionstring.Append("Password=").Append(password).Append(";");
				}
			}
			// connectionParams entries already end with ';', so they are appended as they are.
			if (connectionParams.Length != 0)
				connectionstring.Append(connectionParams);
			
			// The leading ';' leaves an empty segment, which Init skips if this string is parsed
			// again.
			if (connectOnly)
					connectionstring.Append(";ConnectOnly=true;");
			return connectionstring.ToString();
		}
	}


	internal class GenieDefs
	{
	}

	internal class NTDSDefs
	{
		internal const string mssql = "sqlserver";
	}
}
