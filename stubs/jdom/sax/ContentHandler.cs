// Stand-in for the part of SAX (org.xml.sax) that JDOM's SAXOutputter drives: the content
// events and the attributes of an element. SAX is Java's streaming XML API, which no registry
// serves for .NET.
namespace org.xml.sax
{
	/// <summary>
	/// Receives the content of a document as events, in document order: startDocument, then
	/// for each element startElement, its content, endElement, and at last endDocument.
	/// </summary>
	public interface ContentHandler
	{
		void startDocument();

		void endDocument();

		/// <summary>
		/// uri and localName are the element's namespace and name, qName its prefixed name;
		/// atts holds its attributes (not the namespace declarations).
		/// </summary>
		void startElement(string uri, string localName, string qName, Attributes atts);

		void endElement(string uri, string localName, string qName);

		/// <summary>Text content: length characters of ch from start.</summary>
		void characters(char[] ch, int start, int length);
	}

	/// <summary>The attributes of an element, by index or by prefixed name.</summary>
	public interface Attributes
	{
		int getLength();

		string getURI(int index);

		string getLocalName(int index);

		string getQName(int index);

		/// <summary>The value at index, null if out of range.</summary>
		string getValue(int index);

		/// <summary>The value of the attribute with that prefixed name, or null.</summary>
		string getValue(string qName);
	}
}

namespace org.xml.sax.helpers
{
	/// <summary>A list of attributes filled by addAttribute.</summary>
	public class AttributesImpl : org.xml.sax.Attributes
	{
		private readonly java.util.ArrayList uris = new java.util.ArrayList();
		private readonly java.util.ArrayList localNames = new java.util.ArrayList();
		private readonly java.util.ArrayList qNames = new java.util.ArrayList();
		private readonly java.util.ArrayList values = new java.util.ArrayList();

		/// <summary>type is the SAX attribute type ("CDATA" ...); it is not kept.</summary>
		public virtual void addAttribute(string uri, string localName, string qName, string type, string value)
		{
			uris.add(uri);
			localNames.add(localName);
			qNames.add(qName);
			values.add(value);
		}

		public virtual void clear()
		{
			uris.clear();
			localNames.clear();
			qNames.clear();
			values.clear();
		}

		public virtual int getLength()
		{
			return qNames.size();
		}

		public virtual string getURI(int index)
		{
			return get(uris, index);
		}

		public virtual string getLocalName(int index)
		{
			return get(localNames, index);
		}

		public virtual string getQName(int index)
		{
			return get(qNames, index);
		}

		public virtual string getValue(int index)
		{
			return get(values, index);
		}

		public virtual string getValue(string qName)
		{
			int i = qNames.indexOf(qName);
			return i < 0 ? null : (string)values.get(i);
		}

		private static string get(java.util.ArrayList list, int index)
		{
			return index < 0 || index >= list.size() ? null : (string)list.get(index);
		}
	}
}
