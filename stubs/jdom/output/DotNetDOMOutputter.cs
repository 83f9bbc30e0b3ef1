// Stand-in for JDOM's DOM outputter (org.jdom.output.DotNetDOMOutputter), which converts a JDOM
// document to System.Xml nodes. JDOM is the Java XML object model, which no registry serves for
// .NET.
namespace org.jdom.output
{
	using System.Xml;

	/// <summary>
	/// Converts JDOM content to System.Xml nodes. Elements without a namespace are put in the
	/// namespace given to the constructor, so the result fits into a document using that default
	/// namespace.
	/// </summary>
	public class DotNetDOMOutputter
	{
		private readonly string defaultNamespace;

		public DotNetDOMOutputter() : this(null)
		{
		}

		public DotNetDOMOutputter(string defaultNamespace)
		{
			this.defaultNamespace = defaultNamespace == null ? "" : defaultNamespace;
		}

		/// <summary>
		/// The root element of doc as an element of target (not added to it). Null if doc has no
		/// root element.
		/// </summary>
		public virtual XmlElement output(Document doc, XmlDocument target)
		{
			if (!doc.hasRootElement())
			{
				return null;
			}
			return output(doc.getRootElement(), target);
		}

		public virtual XmlElement output(Element e, XmlDocument target)
		{
			return toXml(e, target, defaultNamespace);
		}

		/// <summary>A new XmlDocument holding doc.</summary>
		public virtual XmlDocument output(Document doc)
		{
			return toXmlDocument(doc, defaultNamespace);
		}

		internal static XmlDocument toXmlDocument(Document doc, string defaultNamespace)
		{
			XmlDocument x = new XmlDocument();
			java.util.List content = doc.getContent();
			for (int i = 0; i < content.size(); i++)
			{
				object o = content.get(i);
				if (o is Element)
				{
					x.AppendChild(toXml((Element)o, x, defaultNamespace));
				}
				else if (o is Comment)
				{
					x.AppendChild(x.CreateComment(((Comment)o).getText()));
				}
				else if (o is DocType)
				{
					DocType dt = (DocType)o;
					x.AppendChild(x.CreateDocumentType(dt.getElementName(), dt.getPublicID(), dt.getSystemID(), null));
				}
			}
			return x;
		}

		internal static XmlElement toXml(Element e, XmlDocument x, string defaultNamespace)
		{
			string uri = e.getNamespaceURI();
			if (uri.Length == 0)
			{
				uri = defaultNamespace;
			}
			XmlElement xe = x.CreateElement(e.getNamespacePrefix(), e.getName(), uri);
			java.util.List attrs = e.getAttributes();
			for (int i = 0; i < attrs.size(); i++)
			{
				Attribute a = (Attribute)attrs.get(i);
				XmlAttribute xa = x.CreateAttribute(a.getNamespacePrefix(), a.getName(), a.getNamespaceURI());
				xa.Value = a.getValue();
				xe.Attributes.Append(xa);
			}
			java.util.List content = e.getContent();
			for (int i = 0; i < content.size(); i++)
			{
				object o = content.get(i);
				if (o is Element)
				{
					xe.AppendChild(toXml((Element)o, x, defaultNamespace));
				}
				else if (o is CDATA)
				{
					xe.AppendChild(x.CreateCDataSection(((CDATA)o).getText()));
				}
				else if (o is Text)
				{
					xe.AppendChild(x.CreateTextNode(((Text)o).getText()));
				}
				else if (o is Comment)
				{
					xe.AppendChild(x.CreateComment(((Comment)o).getText()));
				}
			}
			return xe;
		}
	}
}
