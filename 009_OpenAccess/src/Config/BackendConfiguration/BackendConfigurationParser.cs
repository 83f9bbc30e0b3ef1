/*
 * Resolves which backend configuration a connection uses and records its backend name, driver and
 * backend type on the ConnectionData. The named backend configuration element is looked up in the
 * main configuration root first and then in the references, and not finding it throws. For the voa
 * backend type, a non-partial parse then passes the same node and collections to the SQL backend
 * parser, which fills the connection properties and collects mapping nodes.
 */
using System.Xml;
using OpenAccess.Config.Connection;
using OpenAccess.Config.References;
using OpenAccess.Config.Sql;
using OpenAccess.Config.BackendConfiguration.Sql;
using OpenAccess.Config.Xml;
using OpenAccess.Exceptions;


namespace OpenAccess.Config.BackendConfiguration
{
	internal class BackendConfigurationParser
	{
        private BackendConfigurationParser()
		{           
		}


        public static void Parse(XmlNode valvirelNode, ConnectionData connectionData,
            System.Collections.ArrayList mappingXmlNodes, System.Collections.ArrayList mappingSources, ReferenceData[] refs, string configFileName, bool partial)
        {
            XmlNode backendConfigurationNode = XPathQueries.GetBackendConfiguration(valvirelNode, connectionData.BackendConfigurationName);

            if (backendConfigurationNode == null)
            {
                // References are searched in array order and the loop stops at the first one
                // holding a match, so the main root wins over any reference and earlier references
                // win over later ones.
                for (int i = 0; i < refs.Length; i++)
                {
                    if (refs[i].ConfigRoot != null)
                    {
                        backendConfigurationNode = XPathQueries.GetBackendConfiguration(refs[i].ConfigRoot,
                            connectionData.BackendConfigurationName);
                        if (backendConfigurationNode != null)
                        {
                            break;
                        }
                    }
                }
            }
            if (backendConfigurationNode != null)
            {
                connectionData.Backend = backendConfigurationNode.Attributes["backend"].Value;
                XmlAttribute hasDriver = backendConfigurationNode.Attributes["driver"];
                // A missing or empty driver attribute stores an empty string rather than null, so
                // the SQL parser can test Driver.Length to decide whether to add a driver part.
                if (hasDriver != null && hasDriver.Value != null && hasDriver.Value.Length > 0)
                    connectionData.Driver = hasDriver.Value;
                else
                {
                    connectionData.Driver = "";
                }
            }
            else
            {
                throw new ConfigurationException("Cannot find section\"backendconfiguration\" with id=" +
                                                     connectionData.BackendConfigurationName);
            }

            // Only the exact, case-sensitive value "t7" selects the t7 type; any other backend
            // name, including "T7", is treated as voa.
            if (connectionData.Backend == "t7")
                connectionData.BackendType = ConfigDefs.BackendType.t7;
            else
                connectionData.BackendType = ConfigDefs.BackendType.voa;          

            switch (connectionData.BackendType)
            {
                case ConfigDefs.BackendType.voa:
                    // With partial set, only Backend, Driver and BackendType are filled; no
                    // connection properties or mappings are read.
                    if (!partial)
                        SqlBackendConfigurationParser.Parse(valvirelNode, backendConfigurationNode, connectionData,
                                                            mappingXmlNodes, mappingSources, refs, configFileName);
                    break;
                case ConfigDefs.BackendType.t7:
                    break;
                default:
                    throw new ConfigurationException("Unsupported backend: " + connectionData.Backend + " encountered during backend configuration parsing.");                    
            }
        }
	}
}
