/*
 * Builds a ConnectionData for a connection id by finding its connection section and copying each
 * child element onto the object. It searches the main configuration node first and then each
 * reference's config root. Reading the backendconfigurationname element runs
 * BackendConfigurationParser at once, which fills the backend fields and may add SQL mappings to
 * the caller's mappingXmlNodes and mappingSources lists. When mapping lists are supplied, a voa
 * connection also gets its connection URL from SqlConnectionParser. GetReferences separately
 * collects the reference elements of a connection section.
 */
using System;
using System.Collections;
using java.util;

using OpenAccess.Config.BackendConfiguration;
using OpenAccess.Config.Connection;
using OpenAccess.Config.Xml;
using OpenAccess.Config.References;
using OpenAccess.Config.Connection.Sql;

namespace OpenAccess.Config.Connection
{
	internal class ConnectionParser
	{
		internal static ConnectionData GetConnectionData(string connectionId, string apiUser, string apiPassword, ArrayList mappingXmlNodes, ArrayList mappingSources, System.Xml.XmlElement valvirelNode, ReferenceData[] refs, string configFileName, bool partial)
		{
			ConnectionData connectionData = null;

			if (valvirelNode != null)
			{
				connectionData = GetConnectionData(connectionId, apiUser, apiPassword, valvirelNode, valvirelNode, mappingXmlNodes, mappingSources, refs, configFileName, partial);
			}
			if (connectionData != null)
				return connectionData;

			// The fallback over references always passes partial as false, so a connection found
			// only in a referenced config is parsed fully even when the caller asked for a partial
			// parse.
			for (int i=0; i < refs.Length; i++)
			{
				if (refs[i].ConfigRoot != null)
				{
					connectionData = GetConnectionData(connectionId, apiUser, apiPassword, refs[i].ConfigRoot, valvirelNode, mappingXmlNodes, mappingSources, refs, configFileName, false);
					if (connectionData != null)
						return connectionData;
				}
			}
			
			throw new OpenAccess.Exceptions.ConfigurationException(
				"The 'connection' section with id - " + connectionId + ", cannot be found in the configuration files.\n", 
				OpenAccess.Exceptions.ConfigurationException.ConfigErrorType.ConnectionSectionWithSpecifiedIdMissing);						
		}

		private static ConnectionData GetConnectionData(string connectionId, string apiUser, string apiPassword, System.Xml.XmlElement node, System.Xml.XmlElement valvirelNode, ArrayList mappingXmlNodes, ArrayList mappingSources, ReferenceData[] refs, string configFileName, bool partial)
		{
			ConnectionData _connectionData = new ConnectionData();
			_connectionData.ConnectionId = connectionId;
			_connectionData.ConnectionProperties = new Properties();
			if (!ParseConnectionData(node, valvirelNode, _connectionData, mappingXmlNodes, mappingSources, refs, configFileName, partial))
				return null;

			// With no mapping lists the object is returned as parsed, with no connection URL in
			// its properties.
			if (mappingXmlNodes == null)
				return _connectionData;

			switch(_connectionData.BackendType)
			{
				case ConfigDefs.BackendType.voa:
		
					SqlConnectionParser.GetConnectionData(_connectionData, apiUser, apiPassword);
					break;
				case ConfigDefs.BackendType.t7:
					break;
				default: 
					throw new OpenAccess.Exceptions.ConfigurationException("Unsupported backend: " + _connectionData.Backend + " encountered during backend configuration parsing.");
			}	
		
			return _connectionData;
		}

		internal static bool ParseConnectionData(System.Xml.XmlNode node, System.Xml.XmlNode valvirelNode, ConnectionData connectionData, ArrayList mappingXmlNodes, ArrayList mappingSources, ReferenceData[] refs, string configFileName, bool partial)
		{
			System.Xml.XmlNode connectionXmlNode = XPathQueries.GetConnection(node, connectionData.ConnectionId);
			// Returns false when the section is missing or has no child nodes, which makes the
			// caller try the next root. Any section with children counts as found, even if none of
			// them is a recognized element.
			if (connectionXmlNode != null)
			{
				if (connectionXmlNode.HasChildNodes)
				{
					System.Xml.XmlNodeList connectionItems = connectionXmlNode.ChildNodes;
					foreach (System.Xml.XmlNode connectionItemNode in connectionItems)
					{
						// Only elements are translated; text, comment and whitespace nodes are
						// skipped.
						if (connectionItemNode.NodeType == System.Xml.XmlNodeType.Element)
							Translate(connectionItemNode, connectionData, valvirelNode, mappingXmlNodes, mappingSources, refs, configFileName, partial);
					}
					return true;
				}
			}
			return false;
		}

		private static void Translate(System.Xml.XmlNode connectionItemNode, ConnectionData connectionData, System.Xml.XmlNode valvirelNode, ArrayList mappingXmlNodes, ArrayList mappingSources, ReferenceData[] refs, string configFileName, bool partial)
		{
			// Unknown element names fall through and are ignored. Elements are applied in document
			// order, so a repeated element overwrites the earlier value.
			switch(connectionItemNode.LocalName)
			{
				case "databasename":
				{
					connectionData.DatabaseName = connectionItemNode.InnerXml;
					break;
				}

				case "servername":
				{
					connectionData.ServerName = connectionItemNode.InnerXml;
					break;
				}

				case "port":
				{
					connectionData.Port = connectionItemNode.InnerXml;
					break;
				}

				case "user":
				{
					// user and password use InnerText, so entity references such as &amp; are
					// decoded, while the other fields take InnerXml, the raw markup.
					connectionData.User = connectionItemNode.InnerText;
					break;
				}
				case "password":
				{
					connectionData.Password = connectionItemNode.InnerText;
					break;
				}

				case "integratedSecurity":
				{
					// Boolean.Parse accepts only true or false in any letter case; any other text
					// throws a FormatException.
					connectionData.IntegratedSecurity = Boolean.Parse(connectionItemNode.InnerXml.Trim());
					break;
				}

				case "connectionParams":
				{
					connectionData.ConnectionParams = connectionItemNode.InnerXml;
					break;
				}

				case "backendconfigurationname":
				{
					connectionData.BackendConfigurationName = connectionItemNode.InnerXml;
					// The backend configuration is parsed as soon as this element is met, so
					// Backend, Driver and BackendType are set before any later element is read.
					OpenAccess.Config.BackendConfiguration.BackendConfigurationParser.Parse (valvirelNode, connectionData, mappingXmlNodes, mappingSources, refs, configFileName, partial);
					break;
				}
			}
		}

		internal static ReferenceData[] GetReferences(string connectionId, System.Xml.XmlElement valvirelNode, ReferenceData[] refs)
		{
			// Uses the same search order as for connection data: the main node first, then the
			// first reference config root that has the section.
			System.Xml.XmlNode connectionNode = XPathQueries.GetConnection(valvirelNode, connectionId);
			int i;
			if (connectionNode == null)
			{
				for (i=0; i < refs.Length; i++)
				{
					if (refs[i].ConfigRoot != null)
					{
						connectionNode = XPathQueries.GetConnection(refs[i].ConfigRoot, connectionId);
						if (connectionNode != null)
							break;
					}
				}
			}
			if (connectionNode == null || !connectionNode.HasChildNodes)
				return new ReferenceData[0];

			System.Xml.XmlNodeList connectionItems = connectionNode.ChildNodes;
			// The array is sized for every child node and trimmed afterwards. For example, 5
			// children of which 2 are distinct reference elements give an array of length 2.
			ReferenceData[] retval = new ReferenceData[connectionItems.Count];
			int retvalCount = 0;
			foreach (System.Xml.XmlNode connectionItemNode in connectionItems)
			{
				if (connectionItemNode.NodeType == System.Xml.XmlNodeType.Element && connectionItemNode.LocalName == "reference")
				{
					ReferenceData rd = ReferencesParser.ParseReference(connectionItemNode, refs);
					// Duplicates are dropped in two places: ParseReference skips names already in
					// refs, and Find skips names already collected here, stopping at the first
					// empty slot.
					if (rd != null && ReferenceData.Find(retval, rd.AssemblyName) == null)
						retval[retvalCount++] = rd;
				}
			}
			if (retvalCount != retval.Length)
			{
				ReferenceData[] datas = retval;
				retval = new ReferenceData[retvalCount];
				for (i=0; i < retvalCount; i++)
					retval[i] = datas[i];
			}
			return retval;

		}
	}
}
