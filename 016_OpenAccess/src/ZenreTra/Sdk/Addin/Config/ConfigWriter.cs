using System;
using System.Xml;

using OpenAccess.Config;
using OpenAccess.Config.Xml;

namespace ZenreTra.Sdk.Addin.Config
{
	/// <summary>
	/// Finds, and where asked creates, the elements of the openaccess node of a config file.
	/// New elements take the namespace of the element they are added to.
	/// </summary>
	internal class ConfigWriter
	{
		/// <summary>The first child element of that local name, or null.</summary>
		internal static XmlElement GetChild(XmlNode parent, string localName)
		{
			foreach (XmlNode node in parent.ChildNodes)
			{
				if (node.NodeType == XmlNodeType.Element && node.LocalName == localName)
					return (XmlElement)node;
			}
			return null;
		}

		internal static XmlElement AddChild(XmlNode parent, string localName)
		{
			XmlDocument doc = parent is XmlDocument ? (XmlDocument)parent : parent.OwnerDocument;
			XmlElement child = doc.CreateElement(localName, parent.NamespaceURI);
			parent.AppendChild(child);
			return child;
		}

		/// <summary>
		/// The item element of the connection connectionId. With create, a missing connection or
		/// item is added; with setValue, the item's text becomes value.
		/// </summary>
		public static XmlNode GetConnectionItemNode(XmlNode rootNode, string connectionId, string itemName, string value, bool create, bool setValue)
		{
			XmlElement connection = (XmlElement)XPathQueries.GetConnection(rootNode, connectionId);
			if (connection == null)
			{
				if (!create) return null;
				XmlElement connections = GetChild(rootNode, ConfigDefs.connectionsSection);
				if (connections == null)
					connections = AddChild(rootNode, ConfigDefs.connectionsSection);
				connection = AddChild(connections, ConfigDefs.connectionSection);
				connection.SetAttribute(ConfigDefs.sectionIdentifier, connectionId);
			}
			return GetItemNode(connection, itemName, value, create, setValue);
		}

		/// <summary>
		/// The backend configuration of that id. With create, a missing one is added with the
		/// given backend.
		/// </summary>
		public static XmlNode GetBackendConfigurationNode(XmlNode rootNode, string id, string backend, bool create)
		{
			XmlElement configuration = (XmlElement)XPathQueries.GetBackendConfiguration(rootNode, id);
			if (configuration == null && create)
			{
				XmlElement configurations = GetChild(rootNode, ConfigDefs.backendConfigurationsSection);
				if (configurations == null)
					configurations = AddChild(rootNode, ConfigDefs.backendConfigurationsSection);
				configuration = AddChild(configurations, ConfigDefs.backendConfigurationSection);
				configuration.SetAttribute(ConfigDefs.sectionIdentifier, id);
				if (backend != null)
					configuration.SetAttribute(ConfigDefs.backendAttr, backend);
			}
			return configuration;
		}

		/// <summary>A setting element of a backend configuration, see GetItemNode.</summary>
		public static XmlNode GetBackendConfigItemNode(XmlElement backendConfNode, string name, string value, bool create, bool setValue)
		{
			return GetItemNode(backendConfNode, name, value, create, setValue);
		}

		private static XmlNode GetItemNode(XmlElement parent, string name, string value, bool create, bool setValue)
		{
			XmlElement item = GetChild(parent, name);
			if (item == null)
			{
				if (!create) return null;
				item = AddChild(parent, name);
			}
			if (setValue)
				item.InnerText = value;
			return item;
		}
	}
}
