// Stand-in for JDOM's builder from System.Xml (org.jdom.input.DotNetBuilder). JDOM is the Java
// XML object model, which no registry serves for .NET.
namespace org.jdom.input
{
	using System.Xml;

	/// <summary>
	/// Builds a JDOM document from a file or from System.Xml nodes, creating its objects with
	/// the factory set.
	/// </summary>
	public class DotNetBuilder
	{
		private JDOMFactory factory = new DefaultJDOMFactory();

		public DotNetBuilder()
		{
		}

		public virtual void setFactory(JDOMFactory factory)
		{
			this.factory = factory;
		}

		public virtual JDOMFactory getFactory()
		{
			return factory;
		}

		/// <summary>Read and build the XML file fileName.</summary>
		public virtual Document build(string fileName)
		{
			XmlDocument x = new XmlDocument();
			x.Load(fileName);
			return build(x);
		}

		/// <summary>Build a document of node: an XmlDocument, or an element that becomes the root.</summary>
		public virtual Document build(XmlNode node)
		{
			XmlElement root = node is XmlDocument ? ((XmlDocument)node).DocumentElement : (XmlElement)node;
			Document doc = factory.document(null);
			if (root != null)
			{
				doc.setRootElement(build(root));
			}
			return doc;
		}

		private Element build(XmlElement xe)
		{
			Element e = xe.NamespaceURI.Length == 0 ? factory.element(xe.LocalName) : factory.element(xe.LocalName, xe.Prefix, xe.NamespaceURI);
			foreach (XmlAttribute xa in xe.Attributes)
			{
				if (xa.Prefix == "xmlns" || xa.Name == "xmlns")
				{
					continue;
				}
				Namespace ns = xa.NamespaceURI.Length == 0 ? Namespace.NO_NAMESPACE : Namespace.getNamespace(xa.Prefix, xa.NamespaceURI);
				e.setAttribute(factory.attribute(xa.LocalName, xa.Value, ns));
			}
			foreach (XmlNode n in xe.ChildNodes)
			{
				switch (n.NodeType)
				{
					case XmlNodeType.Element:
						e.addContent((Content)build((XmlElement)n));
						break;
					case XmlNodeType.CDATA:
						e.addContent(factory.cdata(n.Value));
						break;
					case XmlNodeType.Text:
					case XmlNodeType.SignificantWhitespace:
						e.addContent(factory.text(n.Value));
						break;
					case XmlNodeType.Comment:
						e.addContent(factory.comment(n.Value));
						break;
				}
			}
			return e;
		}
	}
}
