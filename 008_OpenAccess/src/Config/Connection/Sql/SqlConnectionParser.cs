/*
 * Turns a parsed ConnectionData into a connection string and stores it in the connection
 * properties under the OpenAccess.RT.option.ConnectionURL key. It first checks that backend,
 * server name and database name are set. It then picks credentials, preferring those passed
 * through the API over those in the configuration. Finally it formats either an
 * integrated-security string or a user/password string.
 */
using System;
using OpenAccess.Config.BackendConfiguration;
using OpenAccess.Config.Xml;
using OpenAccess.Config.Sql;
using OpenAccess.Config.Connection;

namespace OpenAccess.Config.Connection.Sql
{
	/// <summary>
	/// A connection parser for connections targeted at a 
	/// relational databases.
	/// </summary>
	internal class SqlConnectionParser : ConnectionParser
	{
		private SqlConnectionParser() {}

		internal static void GetConnectionData(ConnectionData connectionData, string apiUser, string apiPassword)
		{
			connectionData.ConnectionProperties.put("OpenAccess.RT.option.ConnectionURL", GenerateGenieConnectionString(connectionData, apiUser, apiPassword));
		}

		internal static string GenerateGenieConnectionString(ConnectionData connectionData, string apiUser, string apiPassword)
		{
			// Build a legal connection string from what we've got:
			CheckGenieConnectionStringElements(connectionData);

			string connectionUser=null;
			string connectionPassword=null;
			

			CheckGenieConnectionStringElements(connectionData);
			
			GetConnectionUserPassword (connectionData, apiUser, apiPassword, out connectionUser, out connectionPassword);
			string server = connectionData.ServerName;

			// When neither source supplies credentials, User and Password are written with empty
			// values.
			if (connectionUser == null)
				connectionUser="";
			if (connectionPassword == null)
				connectionPassword="";

			OpenAccess.Config.Sql.ConnectionString genieConStr;
			// With integrated security the user and password are left out altogether. For example,
			// with no extra params or driver the text passed to ConnectionString is
			// Server=s;Database=d;Backend=b;Integrated Security=true;;;
			if (connectionData.IntegratedSecurity)
				genieConStr = new ConnectionString(String.Format(System.Globalization.CultureInfo.InvariantCulture, "Server={0};Database={1};Backend={2};Integrated Security=true;{3};{4};", 
					server, 
					connectionData.DatabaseName, 
					connectionData.Backend,
					connectionData.ConnectionParams,
					connectionData.Driver.Length>0 ? ("Driver=" + connectionData.Driver) : ""
					));
			else
				genieConStr = new ConnectionString(String.Format(System.Globalization.CultureInfo.InvariantCulture, "Server={0};Database={1};User={2};Password={3};Backend={4};Integrated Security=false;{5};{6};", 
					server, 
					connectionData.DatabaseName, 
					connectionUser, 
					connectionPassword,
					connectionData.Backend,
					connectionData.ConnectionParams,
					connectionData.Driver.Length>0 ? ("Driver=" + connectionData.Driver) : ""
					));

			return genieConStr.ToString();
		}

		/// <summary>
		/// Each pair is taken only as a whole. An API user without an API password falls back to
		/// the configured pair, and a configured pair missing either half gives no credentials at
		/// all.
		/// </summary>
		private static void GetConnectionUserPassword (ConnectionData connectionData, string apiUser, string apiPassword, out string connectionUser, out string connectionPassword)
		{
			// Since API passed user/pwd takes precedence, they should be use in the meta data, in case they are different than
			// the configuration data
			if (apiUser != null && apiPassword != null)
			{
				connectionUser = apiUser;
				connectionPassword = apiPassword;
			}
			else
			{
				if (connectionData.User != null && connectionData.Password != null)
				{
					connectionUser = connectionData.User;
					connectionPassword = connectionData.Password;
				}
				else
				{
					connectionUser = null;
					connectionPassword = null;
				}
			}
		}

		internal static void CheckGenieConnectionStringElements(ConnectionData connectionData)
		{
			string offendingElement = null;
			// The checks run in this order and only the first missing element is reported. For
			// example, if both backend and server name are missing, only backend is named.
			if (connectionData.Backend == null || connectionData.Backend.Length == 0)
				offendingElement = "backend";
			else if (connectionData.ServerName == null || connectionData.ServerName.Length == 0)
				offendingElement = "servername";
			else if (connectionData.DatabaseName == null || connectionData.DatabaseName.Length == 0)
				offendingElement = "databasename";

			if (offendingElement != null)
			{
				string s;
				s = "Element: " + offendingElement + " is not set for connection: " + connectionData.ConnectionId + ".";
				throw Bail(s);
			}
		}

		/// <summary>
		/// Returns rather than throws, so callers write throw Bail(...). The exception is
		/// System.Configuration's ConfigurationException, not the OpenAccess one used elsewhere.
		/// </summary>
		private static Exception Bail(string msg)
		{
			return new System.Configuration.ConfigurationException(msg);
		}
	}
}
