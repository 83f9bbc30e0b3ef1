using System;
using System.Collections;
using System.Xml;

namespace ZenreTra.Sdk.Addin.Xml
{
	internal class XmlHelper
	{
		/// <summary>Removes every child element of that local name.</summary>
		public static void RemoveXmlNode(XmlElement parent, string localName)
		{
			// Nodes are collected first, because removing children while enumerating ChildNodes
			// would skip nodes or break the enumeration.
			ArrayList remove = new ArrayList();
			foreach (XmlNode node in parent.ChildNodes)
			{
				if (node.NodeType == XmlNodeType.Element && node.LocalName == localName)
					remove.Add(node);
			}
			foreach (XmlNode node in remove)
				parent.RemoveChild(node);
		}
	}
}
