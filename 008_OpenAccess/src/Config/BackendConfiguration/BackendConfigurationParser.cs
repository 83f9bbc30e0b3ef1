/*
 * Resolves the backend configuration named by a connection. It looks the section up in the main
 * configuration node, then in each reference's config root in order, and copies the backend and
 * driver attributes onto the ConnectionData. It then derives the BackendType. For voa it hands off
 * to SqlBackendConfigurationParser for the full SQL configuration unless only a partial parse is
 * asked for, and t7 needs nothing more. ConnectionParser.Translate calls it as soon as it reads a
 * backendconfigurationname element.
 */
using System.Collections;
using OpenAccess.Config.Xml;
using OpenAccess.Config.BackendConfiguration.Sql;
using OpenAccess.Config.Connection;
using OpenAccess.Config.References;

namespace OpenAccess.Config.BackendConfiguration
{
	internal class BackendConfigurationParser
	{
		private BackendConfigurationParser() {}

		public static void Parse(System.Xml.XmlNode valvirelNode, ConnectionData connectionData, ArrayList mappingXmlNodes, ArrayList mappingSources, ReferenceData[] refs, string configFileName, bool partial)

		{
			System.Xml.XmlNode backendConfigXmlNode = XPathQueries.GetBackendConfiguration(valvirelNode, connectionData.BackendConfigurationName);
			if (backendConfigXmlNode == null)
			{
				// The first reference whose config root holds the section wins, and later
				// references are not searched.
				for (int i=0; i < refs.Length; i++)
				{
					if (refs[i].ConfigRoot != null)
					{
						backendConfigXmlNode = XPathQueries.GetBackendConfiguration(refs[i].ConfigRoot, connectionData.BackendConfigurationName);
						if (backendConfigXmlNode != null)
							break;
					}
				}
			}
			if (backendConfigXmlNode != null)
			{
				// The backend attribute is read without a null check, so the section must carry
				// it.
				connectionData.Backend = backendConfigXmlNode.Attributes["backend"].Value;
				System.Xml.XmlAttribute driverAttr = backendConfigXmlNode.Attributes["driver"];
				if (driverAttr != null && driverAttr.Value != null && driverAttr.Value.Length > 0)
					connectionData.Driver = driverAttr.Value;
				else
					connectionData.Driver = "";
			}
			else
			{
				throw new Exceptions.ConfigurationException("Cannot find section\"backendconfiguration\" with id=" + connectionData.BackendConfigurationName);
			}

			// This is an exact, case-sensitive match: only "t7" selects t7, and every other value,
			// including an empty one, is treated as voa.
			if (connectionData.Backend == "t7")
				connectionData.BackendType = ConfigDefs.BackendType.t7;
			else
				connectionData.BackendType = ConfigDefs.BackendType.voa;

			switch(connectionData.BackendType)
			{
				case ConfigDefs.BackendType.voa:
				{
					if (partial)
						break;
					SqlBackendConfigurationParser.Parse (valvirelNode, backendConfigXmlNode, connectionData, mappingXmlNodes, mappingSources, refs, configFileName);
					break;
				}
				case ConfigDefs.BackendType.t7:
					break;
				default: 
					throw new Exceptions.ConfigurationException("Unsupported backend: " + connectionData.Backend + " encountered during backend configuration parsing.");
			}	
		}
	}
}
