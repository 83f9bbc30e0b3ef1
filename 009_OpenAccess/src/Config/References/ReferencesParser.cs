/*
 * Reads the first child element named "references" of the application node and turns each
 * "reference" child into a ReferenceData. Children without an assemblyname attribute, and repeated
 * names, are dropped. ConnectionParser reuses ParseReference for references declared inside a
 * connection section.
 */
using System;
using System.Xml;

using OpenAccess.Config.Xml;

namespace OpenAccess.Config.References
{
	internal class ReferencesParser
	{
		internal static ReferenceData[] GetReferences(XmlElement valvirelNode)
		{
			return ParseReferences(valvirelNode);
		}


		private static ReferenceData[] ParseReferences(XmlNode valvirelNode)
		{
			XmlNode references = null;
			foreach (XmlNode xn in valvirelNode)
			{
				if (xn.LocalName == "references")
				{
					references = xn;
					break;
				}
			}
			if (references == null || references.ChildNodes == null)
				return new ReferenceData[0];
			// Sized to all child nodes, including whitespace and comments, then trimmed to the
			// count actually filled.
			ReferenceData[] rda = new ReferenceData[references.ChildNodes.Count];
			int cnt = 0;
			foreach (XmlNode reference in references.ChildNodes)
			{
				if (reference.LocalName == "reference")
				{
					// Passing the array being filled makes a repeated assemblyname return null.
					// Find ends at the first empty slot, which marks the filled prefix.
					ReferenceData r = ParseReference(reference, rda);
					if (r != null)
						rda[cnt++] = r;
				}
			}
			if (cnt != rda.Length)
			{
				ReferenceData[] ra = rda;
				rda = new ReferenceData[cnt];
				for (int i = 0; i < cnt; i++)
					rda[i] = ra[i];
			}
			return rda;
		}


		internal static ReferenceData ParseReference(XmlNode reference, ReferenceData[] refs) 
		{
			XmlAttribute xmlAtt = (XmlAttribute)reference.Attributes.GetNamedItem("assemblyname");
			if (xmlAtt != null && ReferenceData.Find(refs, xmlAtt.Value) == null)
			{
				XmlAttribute cfgAtt = (XmlAttribute)reference.Attributes.GetNamedItem("configrequired");
				// Only "true" in any case turns the setting on. Absence or any other text leaves
				// it false.
				Boolean cfgRequired = cfgAtt != null && cfgAtt.Value.ToLower(System.Globalization.CultureInfo.InvariantCulture).Equals("true");
				return new ReferenceData(xmlAtt.Value, cfgRequired);
			}
			return null;
		}
	}
}
