/*
 * Looks up a connection, mapping or backend configuration element by its id beneath the given
 * openaccess node. Each path is relative to that node and matches element names with local-name(),
 * so namespace prefixes do not matter; SelectSingleNode returns the first match or null.
 */
using System;
using System.Xml;

namespace OpenAccess.Config.Xml
{
    public class XPathQueries
    {
        public static XmlNode GetConnection(XmlNode node, string connectionId)
        {
            string xpath = "*[local-name()='" + ConfigDefs.connectionsSection + "']" +
                        "/*[local-name()='" + ConfigDefs.connectionSection + "']" +
                        "[@" + ConfigDefs.sectionIdentifier + "=" + ToXPathLiteral(connectionId) + "]";

            XmlNode conNode = node.SelectSingleNode(xpath);

            return conNode;
        }
        public static XmlNode GetMapping(XmlNode node, string mappingId)
        {
            string xpath = "*[local-name()='" + ConfigDefs.mappingsSection + "']" +
						"/*[local-name()='" + ConfigDefs.mappingElement + "']" +
						"[@" + ConfigDefs.sectionIdentifier + "=" + ToXPathLiteral(mappingId) + "]";

            XmlNode mapNode = node.SelectSingleNode(xpath);
            return mapNode;
        }
        public static XmlNode GetBackendConfiguration(XmlNode node, string backendConfigurationId)
        {
            string xpath = "*[local-name()='" + ConfigDefs.backendConfigurationsSection + "']" +
						"/*[local-name()='" + ConfigDefs.backendConfigurationSection + "']" +
						"[@" + ConfigDefs.sectionIdentifier + "=" + ToXPathLiteral(backendConfigurationId) + "]";

            XmlNode bkNode = node.SelectSingleNode(xpath);
            return bkNode;
        }

        /// <summary>
        /// Builds an XPath string literal, since XPath 1.0 has no escapes: with no single quote it
        /// uses single quotes, else with no double quote it uses double quotes, else concat splits
        /// on single quotes, so a'b"c becomes concat('a',"'",'b"c'). Null becomes '', which matches
        /// only an empty id.
        /// </summary>
        private static string ToXPathLiteral(string value)
        {
            if (value == null)
                return "''";
            if (value.IndexOf('\'') == -1)
                return "'" + value + "'";
            if (value.IndexOf('"') == -1)
                return "\"" + value + "\"";
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }
    }
}
