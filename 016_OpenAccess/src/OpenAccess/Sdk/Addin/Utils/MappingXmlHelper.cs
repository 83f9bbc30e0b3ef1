using System;
using System.Collections;
using System.Xml;

using OpenAccess.Config;
using OpenAccess.Config.Xml;

using ZenreTra.Sdk.Addin.Config;
using ZenreTra.Sdk.Addin.Model;

namespace OpenAccess.Sdk.Addin.Utils
{
	/// <summary>
	/// The mapping parts of a project's config file: the backend configuration its connection
	/// names, the mappings that configuration names (mappingname) and their class entries.
	/// </summary>
	internal class MappingXmlHelper
	{
		public static ConfigManager GetConfigManager(VAProject project)
		{
			return ConnectionDataManager.GetConfigManager(project);
		}

		/// <summary>The backend configuration of the project's connection.</summary>
		public static XmlNode GetBackendConfigurationXmlNode(VAProject project, ConfigManager manager)
		{
			XmlNode node = manager.GetBackendConfigurationNode();
			if (node == null)
				throw new ApplicationException("The connection '" + project.GetProjectExtenderProperty("ConnectionId")
					+ "' of project " + project.Name + " names no backend configuration.");
			return node;
		}

		/// <summary>The mappings the backend configuration names, in this config file only.</summary>
		public static XmlElement[] GetMappingXmlElements(XmlNode backendConfigurationNode, ConfigManager manager)
		{
			return manager.GetMappingNodesFromBackendConfiguration(backendConfigurationNode, true);
		}

		/// <summary>The name a backend configuration's first mapping gets: its own id and "Mapping".</summary>
		public static string DefaultMappingname(XmlElement backendConfigurationNode)
		{
			return backendConfigurationNode.GetAttribute(ConfigDefs.sectionIdentifier) + "Mapping";
		}

		/// <summary>Lets the backend configuration use the mapping of that name.</summary>
		public static void CreateMappingnameXmlElement(XmlNode backendConfigurationNode, string mappingName)
		{
			XmlElement element = ConfigWriter.AddChild(backendConfigurationNode, ConfigDefs.mappingnameElement);
			element.InnerText = mappingName;
		}

		/// <summary>The mappings section of the openaccess node; with create, added when missing.</summary>
		public static XmlNode GetMappingsXmlElement(XmlNode rootNode, bool create)
		{
			XmlElement mappings = ConfigWriter.GetChild(rootNode, ConfigDefs.mappingsSection);
			if (mappings == null && create)
				mappings = ConfigWriter.AddChild(rootNode, ConfigDefs.mappingsSection);
			return mappings;
		}

		/// <summary>
		/// Removes the entries of the named classes (full names) from the mappings the backend
		/// configuration uses.
		/// </summary>
		public static void RemoveClassNodesFromBackendConfiguration(XmlNode backendConfigurationNode, ArrayList classNames)
		{
			XmlNode rootNode = backendConfigurationNode.ParentNode == null ? null : backendConfigurationNode.ParentNode.ParentNode;
			if (rootNode == null)
				return;
			foreach (XmlNode nameNode in backendConfigurationNode.ChildNodes)
			{
				if (nameNode.NodeType != XmlNodeType.Element || nameNode.LocalName != ConfigDefs.mappingnameElement)
					continue;
				XmlElement mapping = (XmlElement)XPathQueries.GetMapping(rootNode, nameNode.InnerText.Trim());
				if (mapping != null)
					RemoveClassNodes(mapping, classNames);
			}
		}

		private static void RemoveClassNodes(XmlElement mapping, ArrayList classNames)
		{
			foreach (XmlNode ns in mapping.ChildNodes)
			{
				if (ns.NodeType != XmlNodeType.Element || ns.LocalName != "namespace")
					continue;
				string nsName = ((XmlElement)ns).GetAttribute("name");
				ArrayList remove = new ArrayList();
				foreach (XmlNode cls in ns.ChildNodes)
				{
					if (cls.NodeType != XmlNodeType.Element || cls.LocalName != "class")
						continue;
					string name = ((XmlElement)cls).GetAttribute("name");
					if (classNames.Contains(nsName.Length > 0 ? nsName + "." + name : name))
						remove.Add(cls);
				}
				foreach (XmlNode cls in remove)
					ns.RemoveChild(cls);
			}
		}
	}
}
