/*
 * Builds the connection URL for the voa backend and stores it in ConnectionProperties. It first
 * checks the required fields, then chooses the credentials and formats a semicolon-separated
 * key=value string. That string is parsed by ConnectionString, which adds defaults, and its
 * normalised ToString output is the value stored.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.Net.Sockets;

using OpenAccess.Config.Xml;
using OpenAccess.Config.Connection;
using OpenAccess.Config.Sql;
using OpenAccess.Config.References;

using OpenAccess.Exceptions;
using OpenAccess.SPI.Util;

namespace OpenAccess.Config.Connection.Sql
{
	internal class SqlConnectionParser : ConnectionParser
	{
		private SqlConnectionParser()
		{
		}


		internal static void GetConnectionData(ConnectionData connectionData, String apiUser, String apiPassword)
		{
			// ConnectionProperties must already exist; ConnectionParser creates it before calling
			// this.
			connectionData.ConnectionProperties.put("OpenAccess.RT.option.ConnectionURL", GenerateGenieConnectionString(connectionData, apiUser, apiPassword));
		}


		internal static String GenerateGenieConnectionString(ConnectionData connectionData, String apiUser, String apiPassword)
		{
			// Throws ConfigurationErrorsException naming the first missing item, checked in the
			// order backend, servername, databasename.
			CheckGenieConnectionStringElements(connectionData);
			String username = null;
			String userPwd = null;
			CheckGenieConnectionStringElements(connectionData);
			GetConnectionUserPassword(connectionData, apiUser, apiPassword, out username, out userPwd);
			String serverName = connectionData.ServerName;
			if (username == null) username = String.Empty;
			if (userPwd == null) userPwd = String.Empty;
			// An empty port gives an empty segment, which ConnectionString skips.
			String port = connectionData.Port != null && connectionData.Port.Length > 0 ? "Port=" + connectionData.Port : "";
			ConnectionString cs;
			if (connectionData.IntegratedSecurity)
			{
				// Driver must not be null here because its Length is read. Example: server db1,
				// database Sales, backend mssql, and no params, driver or port give
				// "Server=db1;Database=Sales;Backend=mssql;Integrated Security=true;;;;".
				// ConnectionString turns this into
				// "Backend=mssql;Driver=genericADO2;Server=db1;Port=1433;Database=Sales;Integrated
				// Security=true;".
				cs = new ConnectionString(String.Format(CultureInfo.InvariantCulture, "Server={0};Database={1};Backend={2};Integrated Security=true;{3};{4};{5};",
					serverName, connectionData.DatabaseName, connectionData.Backend, connectionData.ConnectionParams, connectionData.Driver.Length > 0 ? "Driver=" + connectionData.Driver : "", port));
			}
			else
			{
				cs = new ConnectionString(String.Format(CultureInfo.InvariantCulture, "Server={0};Database={1};User={2};Password={3};Backend={4};Integrated Security=false;{5};{6};{7};",
					serverName, connectionData.DatabaseName, username, userPwd, connectionData.Backend, connectionData.ConnectionParams, connectionData.Driver.Length > 0 ? "Driver=" + connectionData.Driver : "", port));
			}
			return cs.ToString();
		}


		private static void GetConnectionUserPassword(ConnectionData connectionData, String apiUser, String apiPassword, out String connectionUser, out String connectionPassword)
		{
			// A pair is used only when both of its parts are set. A config user without a password
			// falls through to null, which the caller turns into empty strings.
			if (apiUser != null && apiPassword != null)
			{
				connectionUser = apiUser;
				connectionPassword = apiPassword;
			}
			else if (connectionData.User != null && connectionData.Password != null)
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


		internal static void CheckGenieConnectionStringElements(ConnectionData connectionData)
		{
			String partName = null;
			if ((connectionData.Backend == null) || (connectionData.Backend.Length == 0))
				partName = "backend";
			else if ((connectionData.ServerName == null) || (connectionData.ServerName.Length == 0))
				partName = "servername";
			else if ((connectionData.DatabaseName == null) || (connectionData.DatabaseName.Length == 0))
				partName = "databasename";
			if (partName != null)
			{
				String str = "Element: " + partName + " is not set for connection: " + connectionData.ConnectionId + ".";
				throw Bail(str);
			}
		}


		/// <summary>
		/// Returns the exception instead of throwing it, so the caller writes "throw Bail(...)".
		/// </summary>
		private static Exception Bail(String msg)
		{
			return new ConfigurationErrorsException(msg);
		}
	}
}
