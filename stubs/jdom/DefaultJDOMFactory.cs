// Stand-in for JDOM (org.jdom.JDOMFactory, DefaultJDOMFactory), the Java XML object model,
// which no registry serves for .NET.
namespace org.jdom
{
	/// <summary>
	/// Creates the objects a builder builds a document of; subclass it to build subclasses of
	/// Element and Document.
	/// </summary>
	public interface JDOMFactory
	{
		Document document(Element rootElement, DocType docType);

		Document document(Element rootElement);

		Element element(string name, Namespace @namespace);

		Element element(string name);

		Element element(string name, string uri);

		Element element(string name, string prefix, string uri);

		Attribute attribute(string name, string value, Namespace @namespace);

		Text text(string str);

		CDATA cdata(string str);

		Comment comment(string text);
	}

	public class DefaultJDOMFactory : JDOMFactory
	{
		public DefaultJDOMFactory()
		{
		}

		public virtual Document document(Element rootElement, DocType docType)
		{
			return new Document(rootElement, docType);
		}

		public virtual Document document(Element rootElement)
		{
			return new Document(rootElement);
		}

		public virtual Element element(string name, Namespace @namespace)
		{
			return new Element(name, @namespace);
		}

		public virtual Element element(string name)
		{
			return new Element(name);
		}

		public virtual Element element(string name, string uri)
		{
			return new Element(name, uri);
		}

		public virtual Element element(string name, string prefix, string uri)
		{
			return new Element(name, prefix, uri);
		}

		public virtual Attribute attribute(string name, string value, Namespace @namespace)
		{
			return new Attribute(name, value, @namespace);
		}

		public virtual Text text(string str)
		{
			return new Text(str);
		}

		public virtual CDATA cdata(string str)
		{
			return new CDATA(str);
		}

		public virtual Comment comment(string text)
		{
			return new Comment(text);
		}
	}
}
