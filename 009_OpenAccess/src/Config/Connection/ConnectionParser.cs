/*
 * Finds the connection section with a given id, first under the application's root node and then
 * under each referenced assembly's config root, and turns its child elements into a
 * ConnectionData. The public GetConnectionData decides which source wins. The private overload
 * builds a new object, lets ParseConnectionData and Translate copy the elements into it, and then
 * runs the backend-specific step. When Translate meets a backendconfigurationname element, backend
 * configuration parsing starts at that point. GetReferences searches the same sources but collects
 * the reference elements of the section instead.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.Collections;
using OpenAccess.SPI.Util;

using OpenAccess.Config;
using OpenAccess.Config.Connection;
using OpenAccess.Config.Connection.Sql;
using OpenAccess.Config.References;
using OpenAccess.Config.Xml;
using OpenAccess.Exceptions;

namespace OpenAccess.Config.Connection
{
	internal class ConnectionParser
	{
		public ConnectionParser()
		{
		}


		/// <summary>
		/// The sources are tried in order: the application node first, then the references in array
		/// order. The first source that has a non-empty section wins. refs is read only when the
		/// application node has no such section, and it must not be null in that case.
		/// </summary>
		internal static ConnectionData GetConnectionData(String connectionId, String apiUser, String apiPassword, ArrayList mappingXmlNodes, ArrayList mappingSources, XmlElement valvirelNode, ReferenceData[] refs, String configFileName, Boolean partial)
		{
			ConnectionData dbd = null; 
			if (valvirelNode != null)
				dbd = GetConnectionData(connectionId, apiUser, apiPassword, valvirelNode, valvirelNode, mappingXmlNodes, mappingSources, refs, configFileName, partial);
			if (dbd != null)
				return dbd;
			for (int i = 0; i < refs.Length; i++)
			{
				// For a reference marked configrequired, reading ConfigRoot throws when no config
				// was loaded, so that reference aborts the whole search here.
				if (refs[i].ConfigRoot != null)
				{
					// The valvirel node is still passed so backend configuration lookups resolve
					// against the application's settings. Partial is forced to false for
					// references.
					dbd = GetConnectionData(connectionId, apiUser, apiPassword, (XmlElement)refs[i].ConfigRoot, valvirelNode, mappingXmlNodes, mappingSources, refs, configFileName, false);
					if (dbd != null)
						return dbd;
				}
			}
			// A section that exists but has no child nodes counts as missing, so it also leads
			// here.
			throw new ConfigurationException("The 'connection' section with id - " + connectionId + ", cannot be found in the configuration files.\n", ConfigurationException.ConfigErrorType.ConnectionSectionWithSpecifiedIdMissing);
		}

		private static ConnectionData GetConnectionData(String connectionId, String apiUser, String apiPassword, XmlElement node, XmlElement valvirelNode, ArrayList mappingXmlNodes, ArrayList mappingSources, ReferenceData[] refs, String configFileName, Boolean partial)
		{
			// Every attempt gets a new instance. Nothing here reads or fills ConnectionPool.
			ConnectionData connectionData = new ConnectionData();
            connectionData.ConnectionId = connectionId;
            connectionData.ConnectionProperties = new java.util.Properties();

			// Returning null makes the caller move on to the next source.
			if (!ParseConnectionData(node, valvirelNode, connectionData, mappingXmlNodes, mappingSources, refs, configFileName, partial))
				return null;

            // With no mapping nodes, the backend step is skipped and ConnectionProperties stays
            // empty, so no connection URL is added.
            if (mappingXmlNodes == null)
            {
                return connectionData;
            }

            switch (connectionData.BackendType)
            {
                case ConfigDefs.BackendType.voa:
                    SqlConnectionParser.GetConnectionData(connectionData, apiUser, apiPassword);
                    break;

                case ConfigDefs.BackendType.t7:
                    break;

                default:
                    throw new ConfigurationException("Unsupported backend: " + connectionData.Backend + " encountered during backend configuration parsing.");
            }
			return connectionData;
		}


		/// <summary>
		/// Returns true as soon as the section has any child node, even when none of them is a
		/// recognised element. In that case fields that were never set stay null.
		/// </summary>
		internal static Boolean ParseConnectionData(XmlNode node, XmlNode valvirelNode, ConnectionData connectionData, ArrayList mappingXmlNodes, ArrayList mappingSources, ReferenceData[] refs, String configFileName, Boolean partial)
		{
			XmlNode connectionNode = XPathQueries.GetConnection(node, connectionData.ConnectionId);
			if (connectionNode != null && connectionNode.HasChildNodes)
			{
				XmlNodeList nodes = connectionNode.ChildNodes;
				// Elements are applied in document order, so a repeated element overwrites the
				// earlier one. Backend configuration is parsed when its element is met, using only
				// the fields set by elements before it.
				foreach (XmlNode connectionItemNode in nodes)
					if (connectionItemNode.NodeType == XmlNodeType.Element)
						Translate(connectionItemNode, connectionData, valvirelNode, mappingXmlNodes, mappingSources, refs, configFileName, partial);
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Unknown element names are ignored. Values other than user and password are taken from
		/// InnerXml, so markup inside an element is kept as text.
		/// </summary>
		private static void Translate(XmlNode connectionItemNode, ConnectionData connectionData, XmlNode valvirelNode, ArrayList mappingXmlNodes, ArrayList mappingSources, ReferenceData[] refs, String configFileName, Boolean partial)
		{
			// Names are matched case-sensitively, so an element named "DatabaseName" falls through
			// to default and is ignored.
			switch (connectionItemNode.LocalName)
			{
				case "databasename":
					connectionData.DatabaseName = connectionItemNode.InnerXml;
					break;

				case "servername":
					connectionData.ServerName = connectionItemNode.InnerXml;
					break;

				case "port":
					connectionData.Port = connectionItemNode.InnerXml;
					break;

				case "user":
					// InnerText decodes entities, so "p&amp;w" becomes "p&w". InnerXml, used for
					// the other fields, would keep "p&amp;w".
					connectionData.User = connectionItemNode.InnerText;
					break;

				case "password":
					connectionData.Password = connectionItemNode.InnerText;
					break;

				case "integratedSecurity":
					// Boolean.Parse accepts "true" or "false" in any case after trimming. Any
					// other text throws FormatException, which propagates to the caller.
					connectionData.IntegratedSecurity = Boolean.Parse(connectionItemNode.InnerXml.Trim());
					break;

				case "connectionParams":
					connectionData.ConnectionParams = connectionItemNode.InnerXml;
					break;

				case "backendconfigurationname":
					connectionData.BackendConfigurationName = connectionItemNode.InnerXml;
					BackendConfiguration.BackendConfigurationParser.Parse(valvirelNode, connectionData, mappingXmlNodes, mappingSources, refs, configFileName, partial);
					break;

				default:
					break;
			}
		}


		/// <summary>
		/// Returns the references declared inside the connection section, without duplicates.
		/// ParseReference drops a name that already appears in refs, and the Find on brefs drops a
		/// name repeated within this section. Find stops at the first null slot, which is where the
		/// filled part of brefs ends.
		/// </summary>
		internal static ReferenceData[] GetReferences(String connectionId, XmlElement valvirelNode, ReferenceData[] refs)
		{
			XmlNode connectionNode = XPathQueries.GetConnection(valvirelNode, connectionId);
			if (connectionNode == null)
			{
				for (int i = 0; i < refs.Length; i++)
				{
					if (refs[i].ConfigRoot != null)
					{
						connectionNode = XPathQueries.GetConnection(refs[i].ConfigRoot, connectionId);
						if (connectionNode != null) break;
					}
				}
			}
			// An empty array, not null, is returned when the section is missing or empty.
			if (connectionNode == null || !connectionNode.HasChildNodes)
				return new ReferenceData[0];

			XmlNodeList nodes = connectionNode.ChildNodes;
			// The child node count is an upper bound that includes text and comment nodes. The
			// array is trimmed below; for example, five children holding two reference elements
			// give an array of length 2.
			ReferenceData[] brefs = new ReferenceData[nodes.Count];
			int cnt = 0;
			foreach (XmlNode connectionItemNode in nodes)
				if (connectionItemNode.NodeType == XmlNodeType.Element && connectionItemNode.LocalName == "reference")
				{
					ReferenceData refd = ReferencesParser.ParseReference(connectionItemNode, refs);
					if (refd != null && ReferenceData.Find(brefs, refd.AssemblyName) == null)
						brefs[cnt++] = refd;
				}
			if (cnt != brefs.Length)
			{
				ReferenceData[] orefs = brefs;
				brefs = new ReferenceData[cnt];
				for (int i = 0; i < cnt; i++)
					brefs[i] = orefs[i];
			}
			return brefs;
		}
	}
}
