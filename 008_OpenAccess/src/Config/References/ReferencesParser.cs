/*
 * Reads the reference elements under the first references child of the main configuration node
 * into unresolved ReferenceData objects. Entries without an assemblyname and repeated names are
 * dropped.
 */
using System;
using System.Xml;
using System.Globalization;

namespace OpenAccess.Config.References
{
	internal class ReferencesParser
	{
		internal static ReferenceData[] GetReferences(System.Xml.XmlElement valvirelNode)
		{
			return ParseReferences(valvirelNode);
		}

		private static ReferenceData[] ParseReferences(XmlNode valvirelNode)
		{
			XmlNode referenceListNode=null;
			foreach(XmlNode childNode in valvirelNode)
			{
				if (childNode.LocalName == "references")
				{
					referenceListNode = childNode;
					break;
				}
			}
			if (referenceListNode == null || referenceListNode.ChildNodes == null)
				return new ReferenceData[0];
			// The array is sized for all child nodes and trimmed afterwards. Unused slots stay
			// null, which Find relies on to stop early.
			ReferenceData[] references = new ReferenceData[referenceListNode.ChildNodes.Count];
			int count=0;
			foreach (XmlNode reference in referenceListNode.ChildNodes)
			{
				if (reference.LocalName != "reference")
					continue;
				ReferenceData rd = ParseReference(reference, references);
				if (rd != null)
					references[count++] = rd;
			}
			if (count != references.Length)
			{
				ReferenceData[] datas = references;
				references = new ReferenceData[count];
				for (int i=0; i < count; i++)
					references[i] = datas[i];
			}
			return references;
		}

		internal static ReferenceData ParseReference(XmlNode reference, ReferenceData[] refs)
		{
			XmlAttribute assName = (XmlAttribute)reference.Attributes.GetNamedItem("assemblyname");
			// Returns null when the name is missing or already in refs, and callers skip such
			// entries.
			if (assName != null && ReferenceData.Find(refs, assName.Value) == null)
			{
				XmlAttribute req = (XmlAttribute)reference.Attributes.GetNamedItem("configrequired");
				// configrequired counts only when its value is "true" in any letter case; if it is
				// absent or has any other value, the reference is not required.
				bool required = req != null && req.Value.ToLower(CultureInfo.InvariantCulture).Equals("true");
				return new ReferenceData(assName.Value, required);
			}
			return null;
		}
	}
}
