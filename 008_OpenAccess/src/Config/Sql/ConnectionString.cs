/*
 * Parses a semicolon-separated key=value string into typed connection settings, fills in defaults,
 * and can write them back out with ToString. The constructor hands the string to Init, which
 * assigns recognised keys to fields and appends unrecognised ones to connectionParams. It then
 * splits any instance or port out of the server via SetServer, validates server and database, and
 * derives the driver, port and integrated-security defaults in that order, since later defaults
 * depend on earlier ones. After construction only User and Password can change; every other
 * property reads what Init left.
 */
namespace OpenAccess.Config.Sql
{
	using System;
	using System.Diagnostics;

	public class ConnectionString
	{
		public ConnectionString(string value)
		{
			// Only null is rejected here; an empty string yields no pairs and then fails the
			// server check in Init.
			if (value == null)
				throw new ArgumentException("value");
			Init(value);
		}
		private void Init(string value)
		{
			// Empty segments, such as the one after a trailing ';', are skipped, and only the
			// first '=' splits, so a value may itself contain '='.
			foreach(string keyvalue in value.Split(';'))
			{
				if (keyvalue.Length>=1)
				{
					int index=keyvalue.IndexOf("=");
					if (index==-1)
						throw new Exception("Parse error, no '=' found in '" + keyvalue + "'");
					string key=keyvalue.Substring(0,index).Trim();
					string val=keyvalue.Substring(index+1).Trim();
					// A bad driver name is rethrown as a ConfigurationException; any other
					// failure, such as a bad bool or enum value or a key that is not permitted,
					// is rethrown as it is.
					try
					{
						// Keys match case-insensitively, but keys that fall through to
						// connectionParams keep the case they were given.
						switch(key.ToLower(System.Globalization.CultureInfo.InvariantCulture))
						{
							case "server":
								server=val;
								break;
							case "database":
								database=val;
								break;
							case "instance":
								instance=val;
								break;
							case "port":
								port=val;
								break;
							case "user":
								user=val;
								break;
							case "password":
								password=val;
								break;
							case "driver":
								if (val.Length>0)
								{
									// Enum.Parse ignores case, and an unknown name lands in the
									// catch below; when the shared useODP switch is off, an odp
									// request is rerouted to genericADO2 and the given name is
									// kept as the factory.
									driver=(DriverEnumeration)Enum.Parse(typeof(DriverEnumeration),val,true);
									if((driver==DriverEnumeration.odp) && (useODP.Enabled==false))
									{
										driver=DriverEnumeration.genericADO2;
										factory = val;
									}
								}
								break;
							case "backend":
								backend=(BackendEnumeration)Enum.Parse(typeof(BackendEnumeration),val,true);
								break;
							case "integrated security":
								integratedSecurity=bool.Parse(val);
								integratedSecuritySet=true;
								break;
							case "connectonly":
								connectOnly=bool.Parse(val);
								break;
							case "dbrequired":
								dbrequired=bool.Parse(val);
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
								// Factory is read as it stands at this point, so 'Factory=ole;User
								// Id=x' passes while 'User Id=x;Factory=ole' throws.
								if (factory == null || false == factory.Equals("ole"))
									throw new ArgumentException("Specifying the '" + key + "' key is not permitted.");
								connectionParams = connectionParams + key + "=" + val + ";";
								break;
							default:
								connectionParams = connectionParams + key + "=" + val + ";";
								break;
						}
					}
					catch (Exception)
					{
						if (key.ToLower(System.Globalization.CultureInfo.InvariantCulture) == "driver")
						{
							throw new OpenAccess.Exceptions.ConfigurationException("Specified Driver - '" + val + "' is not supported", OpenAccess.Exceptions.ConfigurationException.ConfigErrorType.IncorrectDriverSpecified);
						}
						throw;
					}				
				}
			}
			// Runs after the loop, so a port or instance embedded in Server overrides any Port or
			// Instance key: 'db01\SQLEXPRESS' gives instance 'SQLEXPRESS', and 'db01,1500' gives
			// port '1500'.
			SetServer(server);

			// Database may be absent only when DbRequired=false was given.
			if (server==null || (database==null && dbrequired))
				throw new Exception("Backend, Server and Database are required settings!");
			// An empty or absent Driver key leaves the driver unknown, so it is derived from the
			// backend here.
			if (driver==DriverEnumeration.unknown)
			{
				if (backend==BackendEnumeration.oracle)
					driver=DriverEnumeration.odp;
				else if (backend==BackendEnumeration.mysql)
					driver=DriverEnumeration.genericADO2;
				else
					driver=DriverEnumeration.ntds;
			}
			// A named instance needs no port, so defaults apply only when neither was given; a
			// backend with no case here throws, and without a Backend key the field keeps the
			// enum's zero value.
			if(port==null && instance==null)
			{
				switch(backend)
				{
					case BackendEnumeration.mssql:
						port="1433";
						break;
					case BackendEnumeration.oracle:
						port="1521";
						break;
					case BackendEnumeration.mysql:
						port="3306";
						break;
					default:
						throw new Exception("unknown backend");
				}
			}
			// Without an explicit Integrated Security key it is on only for mssql over
			// genericADO2, using the driver already resolved above.
			if (integratedSecuritySet == false)
			{
				if (backend == BackendEnumeration.mssql && driver == DriverEnumeration.genericADO2)
					integratedSecurity = true;
				else
					integratedSecurity=false;
			}
		}
	
		public bool IntegratedSecurity
		{
			get
			{
				return integratedSecurity;
			}
		}
		public string User
		{
			get
			{
				return user;
			}
			set
			{
				user=value;
			}
		}
		public string Password
		{
			get
			{
				return password;
			}
			set
			{
				password=value;
			}
		}

		/// <summary>
		/// A backslash takes precedence over ':' or ',', so 'a\b:c' yields server 'a' and instance
		/// 'b:c'; a colon is looked for before a comma.
		/// </summary>
		private void SetServer(string value)
		{
			if (value != null)
			{
				int index = value.IndexOf('\\');
				if (index != -1)
				{
					instance = value.Substring(index + 1);
					value = value.Substring(0, index);
				}
				else
				{
					index = value.IndexOf(':');
					if (index == -1)
						index = value.IndexOf(',');
					if (index != -1)
					{
						port = value.Substring(index + 1);
						value = value.Substring(0, index);
					}
				}
			}
			server = value;
		}

		public string Server
		{
			get 
			{
				return server;
			}
		}
		public string Instance
		{
			get
			{
				return instance;
			}
	}
		public string Port
		{
			get 
			{
				return port;
			}
	}
		public BackendEnumeration Backend
		{
			get 
			{
				return backend;
			}
	}
		public DriverEnumeration Driver
		{
			get 
			{
				return driver;
			}
	}
		public string Database
		{
			get 
			{
				return database;
			}
	}
		public string Factory
		{
			get
			{
				return factory;
			}
		}
		public string ConnectionParams
		{
			get
			{
				return connectionParams;
			}
		}
		/// <summary>
		/// Password is written only when a user is set and integrated security is off;
		/// connectionParams already ends each pair with ';'.
		/// </summary>
		public override string ToString()
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			if(factory != null)
				builder.Append("Factory=").Append(factory).Append(";");
			builder.Append("Backend=").Append(backend).Append(";");
			builder.Append("Driver=").Append(driver).Append(";");
			builder.Append("Server=").Append(server).Append(";");
			if(instance!=null)
				builder.Append("Instance=").Append(instance).Append(";");
			if(port != null)
				builder.Append("Port=").Append(port).Append(";");
			builder.Append("Database=").Append(database).Append(";");
			if (integratedSecurity)
				builder.Append("Integrated Security=true;");
			else
			{
				builder.Append("Integrated Security=false;");
				if (user != null)
				{
					builder.Append("User=").Append(user).Append(";");
					builder.Append("Password=").Append(password).Append(";");
				}
			}
			if (connectionParams.Length != 0)
				builder.Append(connectionParams);
			if (connectOnly)
				builder.Append(";ConnectOnly=true;");
			return builder.ToString();
		}

		//private
		BackendEnumeration backend;
		bool integratedSecurity;
		/// <summary>
		/// Separates an explicit 'Integrated Security=false' from no key at all, which Init then
		/// defaults.
		/// </summary>
		bool integratedSecuritySet;
		string server;
		string instance;
		string port;
		DriverEnumeration driver=DriverEnumeration.unknown;
		string database;
		string user;
		string password;
		string factory;
		string connectionParams="";
		bool connectOnly=false;
		bool dbrequired=true;
		/// <summary>
		/// Shared by all instances; when disabled, a requested odp driver is rerouted in Init.
		/// </summary>
		static BooleanSwitch useODP = new BooleanSwitch("OpenAccess.useODP", "Control whether the original odp implementation is used or not.");
	}
	internal class NTDSDefs
	{
		internal const string mssql="sqlserver";
	}
	internal class GenieDefs
	{
	}
}
