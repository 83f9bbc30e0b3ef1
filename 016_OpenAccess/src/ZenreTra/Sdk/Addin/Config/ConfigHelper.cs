using System;
using System.Xml;

using OpenAccess.Config;
using OpenAccess.Config.Connection;

using ZenreTra.Sdk.Addin.Model;

namespace ZenreTra.Sdk.Addin.Config
{
	/// <summary>
	/// The settings of a project's connection, and the config file as an XML document.
	/// </summary>
	internal class ConfigHelper
	{
		public static string GetDatabaseName(VAProject project)
		{
			return ConnectionDataManager.GetConnectionData(project).DatabaseName;
		}

		/// <summary>The server, with ":port" when the connection names a port.</summary>
		public static string GetServerName(VAProject project)
		{
			ConnectionData cd = ConnectionDataManager.GetConnectionData(project);
			string server = cd.ServerName;
			if (server == null)
				server = "";
			if (cd.Port != null && cd.Port.Length > 0)
				server += ":" + cd.Port;
			return server;
		}

		public static string GetUser(VAProject project)
		{
			return ConnectionDataManager.GetConnectionData(project).User;
		}

		public static string GetPassword(VAProject project)
		{
			return ConnectionDataManager.GetConnectionData(project).Password;
		}

		public static bool GetIntegratedSecurity(VAProject project)
		{
			return ConnectionDataManager.GetConnectionData(project).IntegratedSecurity;
		}

		public static string GetBackend(VAProject project)
		{
			return ConnectionDataManager.GetConnectionData(project).Backend;
		}

		public static string GetDriver(VAProject project)
		{
			return ConnectionDataManager.GetConnectionData(project).Driver;
		}

		public static string GetConnectionParams(VAProject project)
		{
			return ConnectionDataManager.GetConnectionData(project).ConnectionParams;
		}

		/// <summary>True when the project's connection goes to a relational database.</summary>
		public static bool IsVOABackend(VAProject project)
		{
			return ConnectionDataManager.GetConnectionData(project).BackendType == ConfigDefs.BackendType.voa;
		}

		/// <summary>The config file as it is on disk; no external entity is read.</summary>
		public static XmlDocument LoadConfigFile(string configFileName)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(configFileName);
			return doc;
		}

		/// <summary>The openaccess element of the config document, or null.</summary>
		public static XmlNode GetRootNode(XmlDocument configXML)
		{
			XmlElement root = configXML.DocumentElement;
			if (root == null)
				return null;
			if (root.LocalName == ConfigDefs.raldeVexSection)
				return root;
			foreach (XmlNode node in root.ChildNodes)
			{
				if (node.NodeType == XmlNodeType.Element && node.LocalName == ConfigDefs.raldeVexSection)
					return node;
			}
			return null;
		}
	}
}
