/*
 * Helpers for classifying configuration elements and reading optional attributes.
 */
namespace OpenAccess.Config.Xml
{
	using System.Xml;

	internal class XmlHelper 
	{
		// Handy method to identify children that are of the format:
		/*
		* <elementName>childvalue</elementName>
		*/
		public static bool IsChildKeyValuePair(XmlNode node)
		{
			// True for <port>1433</port>, and also for an element whose only child is an empty
			// element.
			if(node.ChildNodes.Count == 1 && node.FirstChild.HasChildNodes == false)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Returns null, not an empty string, when the attribute is absent.
		/// </summary>
		public static string GetXmlAttribute(XmlElement element, string attrName)  
		{
			XmlAttribute attr = null;
			if ((attr = element.Attributes[attrName]) != null)  
			{
				return attr.Value;
			}
			return null;
		}

		public XmlHelper() {}
	}
}
