namespace OpenAccess.Config.t7
{
	using System;
	using System.Xml;
	using System.ComponentModel;
	using System.IO;
	using OpenAccess.Config.Xml;
	using OpenAccess.Config.Connection;
	
	/// <summary>
	/// This class processes the top level raldevex configuration file (or app config file).
	/// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
	internal class ConfigurationSectionHandler 
	{
		/// <summary>
		/// This is the function that starts the process of reading the main raldevex configuration section.
		/// </summary>
		/// <param name="configBackendAdapter">IConfigBackendAdapter implementation</param>
		/// <param name="configFileName"> configuration file name</param>
		private static void SetConfigurationSectionToBackend(OpenAccess.SPI.IConfigBackendAdapter configBackendAdapter,
															 string configFileName,
															 bool   userAPICall)
		{
			// Initialize the XmlTextReader
			XmlTextReader xmlTextReader = null;

			// Gets the "openaccess" section and calls the backend adapter's SetConfigSection()
			XmlNode raldeVexNode = ConfigFileReader.GetRaldeVexNode(userAPICall, configFileName, ref xmlTextReader);
			// A plain relative path, so it matches only elements with no namespace directly under
			// the openaccess node.
			XmlNodeList backendConfigurationNodes = raldeVexNode.SelectNodes("backendconfigurations/backendconfiguration");
   	
			foreach(XmlNode backendConfigurationNode in backendConfigurationNodes)
			{
				ProcessConfigurationNode(configBackendAdapter, backendConfigurationNode);
            }
        
			// Close the XmlReader
			if (xmlTextReader != null)
				ConfigFileReader.CloseTextReader(xmlTextReader);
		}
		
		#region XML File Read Functions

		/// <summary>
		/// Simple key/value children of the configuration itself are skipped, and each other child
		/// starts with an empty section path, so paths never carry the backendconfiguration's own
		/// id. An element whose only child is empty, such as &lt;mappings&gt;&lt;mapping
		/// id="x"/&gt;&lt;/mappings&gt;, counts as key/value and is skipped too.
		/// </summary>
		internal static void ProcessConfigurationNode(OpenAccess.SPI.IConfigBackendAdapter configBackendAdapter, XmlNode configurationNode)
		{
			string[] sectionNames;
			foreach(XmlNode mainSectionNode in configurationNode.ChildNodes)
			{
				if(!XmlHelper.IsChildKeyValuePair(mainSectionNode))
				{
					sectionNames = new string[0];
					ProcessMainSection(configBackendAdapter, mainSectionNode, sectionNames);
				}
            }
		}

		private static void ProcessMainSection(OpenAccess.SPI.IConfigBackendAdapter configBackendAdapter, XmlNode mainSectionNode, string[] sectionNames)
		{
			foreach(XmlNode subSectionNode in mainSectionNode.ChildNodes)
			{
				// Empty subsections are ignored.
				if(subSectionNode.HasChildNodes)
				{
					ProcessSectionNode(configBackendAdapter, subSectionNode, sectionNames);
				}
			}
		}
		/// <summary>
		/// For &lt;mappings&gt;&lt;mapping
		/// id="m1"&gt;&lt;x&gt;1&lt;/x&gt;&lt;/mapping&gt;&lt;/mappings&gt; this is called on
		/// mapping with an empty path and sends keys [x], values [1] and path [mappings, m1].
		/// Nested sections reach the adapter before their parent, because the parent's call comes
		/// after the loop.
		/// </summary>
		private static void ProcessSectionNode(OpenAccess.SPI.IConfigBackendAdapter configBackendAdapter, XmlNode sectionNode, string[] sectionNames)
		{
			int childNodeCount = sectionNode.ChildNodes.Count;
			int realkeysValuesLen = 0;
			XmlNodeList childNodes = sectionNode.ChildNodes;
			XmlNode childNode = null;
			string[] keys = new string[childNodeCount];
			string[] values = new string[childNodeCount];
			
			// GetSectionNames swaps in a new array rather than editing the caller's, so sibling
			// sections never see each other's ids.
			GetSectionNames(sectionNode, ref sectionNames);

			for(int i=0; i<childNodeCount; i++)
			{
				childNode = childNodes.Item(i);

				if(XmlHelper.IsChildKeyValuePair(childNode))
				{
					// we've got a value
					keys[realkeysValuesLen] = childNode.LocalName;
					// InnerText yields the value with entity escapes resolved.
					values[realkeysValuesLen] = childNode.InnerText;
					realkeysValuesLen++;
				}
				else
				{
					// it's a key so treat it as such.
					ProcessMainSection(configBackendAdapter, childNode, sectionNames);
				}
            }
			// Nested children leave unused slots, and trimming makes the adapter see exactly the
			// collected pairs; a section with no pairs is still reported, with empty arrays.
			if(realkeysValuesLen<childNodeCount)
			{
				ResizeKeysValuesArrays(ref keys, ref values, realkeysValuesLen);
			}
			configBackendAdapter.SetConfigSection(keys, values, sectionNames);
		}
		private static void GetSectionNames(XmlNode sectionNode, ref string[] sectionNames)
		{
			if(sectionNode.Attributes["id"]==null)
			{
				return;
			}
			int len = sectionNames.Length;
			string[] newNames = new string[len+2];
			// Copy the existing strings
			Array.Copy(sectionNames, newNames, len);
			newNames[len]=sectionNode.ParentNode.LocalName;
			newNames[len+1]=sectionNode.Attributes["id"].InnerText;
			sectionNames=newNames;
		}
		private static void ResizeKeysValuesArrays(ref string[] keys, ref string[] values, int realkeysValuesLen)
		{
			string[] newValues = new string[realkeysValuesLen];
			string[] newKeys = new string[realkeysValuesLen];
			Array.Copy(keys, newKeys, realkeysValuesLen);
			Array.Copy(values, newValues, realkeysValuesLen);
			keys = newKeys;
			values = newValues;
			newKeys = null;
			newValues = null;
	}
		#endregion // End XML File Read Functions

	}

    [EditorBrowsable(EditorBrowsableState.Never)]
	internal class Helper
	{
		internal static string GenerateT7ConnectionString(ConnectionData connectionData, string user, string password)
		{
			if (user == null)
			{
				user = connectionData.User;
				password = connectionData.Password;
			}
			if (connectionData.ServerName == null || connectionData.ServerName.Length == 0)
				throw new OpenAccess.Exceptions.ConfigurationException("No server specified for connection \"" + connectionData.ConnectionId + "\".");
			if (connectionData.DatabaseName == null || connectionData.DatabaseName.Length == 0)
				throw new OpenAccess.Exceptions.ConfigurationException("No database name specified for connection \"" + connectionData.ConnectionId + "\".");

			string credentials = "";
			if (user != null && user.Length > 0)
			{
				credentials = user;
				if (password != null && password.Length > 0)
					credentials = credentials + ":" + password;
				credentials += "@";
			}
			string portPart = "";
			if (connectionData.Port != null && connectionData.Port.Length > 0)
			{
				// A server given as host:port is used as is, unless a port element is also set, in
				// which case it is rejected.
				if (connectionData.ServerName.IndexOf(":") >= 0)
					throw new OpenAccess.Exceptions.ConfigurationException("Port number specified in both servername and port element of connection \"" + connectionData.ConnectionId + "\".");
				portPart = ":" + connectionData.Port;
			}
			return "raldevex://" + credentials + connectionData.ServerName + portPart + "/" + connectionData.DatabaseName;
		}
	}
}
