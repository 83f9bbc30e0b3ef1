using System;

using OpenAccess.Config;
using OpenAccess.Config.Connection;

using ZenreTra.Sdk.Addin.Model;
using ZenreTra.Sdk.Addin.Exceptions;

namespace ZenreTra.Sdk.Addin.Config
{
	/// <summary>
	/// Reads the connection a project uses: the connection of its ConnectionId setting in the
	/// config file of its ConfigFile setting, as the runtime reads it.
	/// </summary>
	internal class ConnectionDataManager
	{
		/// <summary>
		/// Throws an AddinException when the project names no connection or its config file
		/// cannot be read.
		/// </summary>
		public static ConnectionData GetConnectionData(VAProject project)
		{
			string connectionId = project.GetProjectExtenderProperty("ConnectionId");
			if (connectionId == null || connectionId.Length == 0)
			{
				AddinException exc = new AddinException(project);
				exc.Add(AddinException.ErrorCode.ErrorConnectionIdPropertyNotSet, "");
				throw exc;
			}
			try
			{
				ConfigManager configManager = GetConfigManager(project);
				return configManager.GetConnectionData(null, null);
			}
			catch (AddinException)
			{
				throw;
			}
			catch (Exception e)
			{
				AddinException exc = new AddinException(project);
				exc.AddWithDesc(AddinException.ErrorCode.ErrorParsingConfigFile, e.Message);
				throw exc;
			}
		}

		/// <summary>The runtime's reader of the project's config file, for its connection.</summary>
		public static ConfigManager GetConfigManager(VAProject project)
		{
			return new ConfigManager(project.GetFullyQualifiedConfigFileName(), false, null, null,
				project.GetProjectExtenderProperty("ConnectionId"));
		}
	}
}
