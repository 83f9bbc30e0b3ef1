// Stand-in for JDOM (org.jdom.Content, Parent, Text, CDATA, Comment, DocType), the Java XML
// object model, which no registry serves for .NET.
namespace org.jdom
{
	/// <summary>
	/// A node of an element's or a document's content.
	/// </summary>
	[System.Serializable]
	public abstract class Content : java.lang.Cloneable
	{
		internal Parent parent;

		/// <summary>The element or document holding this node, null if it is detached.</summary>
		public virtual Parent getParent()
		{
			return parent;
		}

		public virtual Element getParentElement()
		{
			return parent as Element;
		}

		/// <summary>Set the parent element (null to detach). Used by Element when adding content.</summary>
		public virtual Content setParent(Element parent)
		{
			this.parent = parent;
			return this;
		}

		internal void setParentImpl(Parent p)
		{
			if (p is Element || p == null)
			{
				setParent((Element)p);
			}
			else
			{
				parent = p;
			}
		}

		public virtual Document getDocument()
		{
			return parent == null ? null : parent.getDocument();
		}

		/// <summary>Remove this node from its parent.</summary>
		public virtual Content detach()
		{
			if (parent != null)
			{
				parent.removeContent(this);
			}
			return this;
		}

		/// <summary>The text value of the node (the text of all text under it for an element).</summary>
		public abstract string getValue();

		/// <summary>A deep copy without a parent.</summary>
		public virtual object clone()
		{
			Content c = (Content)MemberwiseClone();
			c.parent = null;
			return c;
		}
	}

	/// <summary>
	/// An element or document: something with content.
	/// </summary>
	public interface Parent
	{
		int getContentSize();

		int indexOf(Content child);

		java.util.List getContent();

		java.util.List getContent(org.jdom.filter.Filter filter);

		Content getContent(int index);

		java.util.List removeContent();

		java.util.List removeContent(org.jdom.filter.Filter filter);

		bool removeContent(Content child);

		Content removeContent(int index);

		Parent getParent();

		Document getDocument();
	}

	/// <summary>Character data.</summary>
	[System.Serializable]
	public class Text : Content
	{
		protected internal string value;

		protected Text()
		{
		}

		public Text(string str)
		{
			value = str;
		}

		public virtual string getText()
		{
			return value;
		}

		public virtual string getTextTrim()
		{
			return value == null ? null : value.Trim();
		}

		public virtual Text setText(string str)
		{
			value = str;
			return this;
		}

		public override string getValue()
		{
			return value;
		}

		public override string ToString()
		{
			return "[Text: " + value + "]";
		}
	}

	/// <summary>Character data written as a CDATA section.</summary>
	[System.Serializable]
	public class CDATA : Text
	{
		public CDATA(string str) : base(str)
		{
		}

		public override string ToString()
		{
			return "[CDATA: " + value + "]";
		}
	}

	/// <summary>An XML comment.</summary>
	[System.Serializable]
	public class Comment : Content
	{
		private string text;

		public Comment(string text)
		{
			this.text = text;
		}

		public virtual string getText()
		{
			return text;
		}

		public virtual Comment setText(string text)
		{
			this.text = text;
			return this;
		}

		public override string getValue()
		{
			return text;
		}

		public override string ToString()
		{
			return "[Comment: <!--" + text + "-->]";
		}
	}

	/// <summary>The document type declaration.</summary>
	[System.Serializable]
	public class DocType : Content
	{
		private string elementName;
		private string publicID;
		private string systemID;

		public DocType(string elementName) : this(elementName, null, null)
		{
		}

		public DocType(string elementName, string systemID) : this(elementName, null, systemID)
		{
		}

		public DocType(string elementName, string publicID, string systemID)
		{
			this.elementName = elementName;
			this.publicID = publicID;
			this.systemID = systemID;
		}

		public virtual string getElementName()
		{
			return elementName;
		}

		public virtual string getPublicID()
		{
			return publicID;
		}

		public virtual string getSystemID()
		{
			return systemID;
		}

		public override string getValue()
		{
			return "";
		}
	}
}
