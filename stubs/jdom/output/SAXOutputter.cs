// Stand-in for JDOM's SAX outputter (org.jdom.output.SAXOutputter), which replays a JDOM
// document as SAX events. JDOM is the Java XML object model, which no registry serves for .NET.
namespace org.jdom.output
{
	using org.xml.sax;
	using org.xml.sax.helpers;

	/// <summary>
	/// Fires the content of a document at a ContentHandler: its root element with attributes,
	/// child elements and text (CDATA as text) in document order. Comments, processing
	/// instructions and the DOCTYPE are not reported.
	/// </summary>
	public class SAXOutputter
	{
		private ContentHandler contentHandler;

		public SAXOutputter()
		{
		}

		public SAXOutputter(ContentHandler contentHandler)
		{
			this.contentHandler = contentHandler;
		}

		public virtual void setContentHandler(ContentHandler contentHandler)
		{
			this.contentHandler = contentHandler;
		}

		public virtual ContentHandler getContentHandler()
		{
			return contentHandler;
		}

		public virtual void output(Document document)
		{
			if (contentHandler == null)
			{
				throw new java.lang.IllegalStateException("No ContentHandler set");
			}
			contentHandler.startDocument();
			if (document.hasRootElement())
			{
				element(document.getRootElement());
			}
			contentHandler.endDocument();
		}

		private void element(Element e)
		{
			AttributesImpl atts = new AttributesImpl();
			java.util.List attrs = e.getAttributes();
			for (int i = 0; i < attrs.size(); i++)
			{
				Attribute a = (Attribute)attrs.get(i);
				atts.addAttribute(a.getNamespaceURI(), a.getName(), a.getQualifiedName(), "CDATA", a.getValue());
			}
			contentHandler.startElement(e.getNamespaceURI(), e.getName(), e.getQualifiedName(), atts);
			java.util.List content = e.getContent();
			for (int i = 0; i < content.size(); i++)
			{
				object o = content.get(i);
				if (o is Element)
				{
					element((Element)o);
				}
				else if (o is Text)
				{
					char[] ch = ((Text)o).getText().ToCharArray();
					contentHandler.characters(ch, 0, ch.Length);
				}
			}
			contentHandler.endElement(e.getNamespaceURI(), e.getName(), e.getQualifiedName());
		}
	}
}
