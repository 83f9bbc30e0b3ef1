// Stand-in for JDOM (org.jdom.Element), the Java XML object model, which no registry serves
// for .NET.
namespace org.jdom
{
	using java.util;

	/// <summary>
	/// An XML element: a name in a namespace, attributes and content (elements, text,
	/// comments).
	/// </summary>
	[System.Serializable]
	public class Element : Content, Parent
	{
		protected string name;
		protected Namespace @namespace;
		private AttributeList attributes;
		private ArrayList content = new ArrayList();
		private ArrayList additionalNamespaces;

		protected Element()
		{
			@namespace = Namespace.NO_NAMESPACE;
		}

		public Element(string name) : this(name, Namespace.NO_NAMESPACE)
		{
		}

		public Element(string name, Namespace @namespace)
		{
			setName(name);
			setNamespace(@namespace);
		}

		public Element(string name, string uri) : this(name, Namespace.getNamespace("", uri))
		{
		}

		public Element(string name, string prefix, string uri) : this(name, Namespace.getNamespace(prefix, uri))
		{
		}

		public virtual string getName()
		{
			return name;
		}

		public virtual Element setName(string name)
		{
			string reason = Verifier.checkElementName(name);
			if (reason != null)
			{
				throw new IllegalNameException(name, "element", reason);
			}
			this.name = name;
			return this;
		}

		public virtual Namespace getNamespace()
		{
			return @namespace;
		}

		public virtual Element setNamespace(Namespace @namespace)
		{
			this.@namespace = @namespace == null ? Namespace.NO_NAMESPACE : @namespace;
			return this;
		}

		public virtual string getNamespacePrefix()
		{
			return @namespace.getPrefix();
		}

		public virtual string getNamespaceURI()
		{
			return @namespace.getURI();
		}

		/// <summary>The namespace mapped to prefix here or in an enclosing element, or null.</summary>
		public virtual Namespace getNamespace(string prefix)
		{
			// JDOM maps the prefix "xml" to the XML namespace without a declaration; this stub
			// does not, so it gives null unless declared.
			if (prefix == null)
			{
				return null;
			}
			if (prefix == @namespace.getPrefix())
			{
				return @namespace;
			}
			for (int i = 0; additionalNamespaces != null && i < additionalNamespaces.size(); i++)
			{
				Namespace n = (Namespace)additionalNamespaces.get(i);
				if (prefix == n.getPrefix())
				{
					return n;
				}
			}
			Element p = getParentElement();
			return p != null ? p.getNamespace(prefix) : (prefix.Length == 0 ? Namespace.NO_NAMESPACE : null);
		}

		public virtual string getQualifiedName()
		{
			string p = @namespace.getPrefix();
			return p.Length == 0 ? name : p + ":" + name;
		}

		public virtual void addNamespaceDeclaration(Namespace additional)
		{
			// JDOM throws IllegalAddException for a declaration whose prefix collides with the
			// element's own namespace or another declaration; this stub adds any.
			if (additionalNamespaces == null)
			{
				additionalNamespaces = new ArrayList();
			}
			additionalNamespaces.add(additional);
		}

		public virtual List getAdditionalNamespaces()
		{
			return additionalNamespaces == null ? (List)new ArrayList() : additionalNamespaces;
		}

		/// <summary>The text of all the text nodes under this element.</summary>
		public override string getValue()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			for (int i = 0; i < content.size(); i++)
			{
				object o = content.get(i);
				if (o is Element || o is Text)
				{
					sb.Append(((Content)o).getValue());
				}
			}
			return sb.ToString();
		}

		/// <summary>The text directly in this element, "" if there is none.</summary>
		public virtual string getText()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			for (int i = 0; i < content.size(); i++)
			{
				Text t = content.get(i) as Text;
				if (t != null)
				{
					sb.Append(t.getText());
				}
			}
			return sb.ToString();
		}

		public virtual string getTextTrim()
		{
			return getText().Trim();
		}

		public virtual string getTextNormalize()
		{
			return System.Text.RegularExpressions.Regex.Replace(getText(), "\\s+", " ").Trim();
		}

		/// <summary>Replace the content of the element with the text.</summary>
		public virtual Element setText(string text)
		{
			removeContent();
			if (text != null)
			{
				addContent(new Text(text));
			}
			return this;
		}

		public virtual string getChildText(string name)
		{
			Element c = getChild(name);
			return c == null ? null : c.getText();
		}

		public virtual string getChildTextTrim(string name)
		{
			Element c = getChild(name);
			return c == null ? null : c.getTextTrim();
		}

		public virtual string getChildText(string name, Namespace ns)
		{
			Element c = getChild(name, ns);
			return c == null ? null : c.getText();
		}

		// content

		public virtual int getContentSize()
		{
			return content.size();
		}

		public virtual int indexOf(Content child)
		{
			for (int i = 0; i < content.size(); i++)
			{
				if (content.get(i) == child)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>The content of the element (the list itself).</summary>
		public virtual List getContent()
		{
			// JDOM gives a live list that sets the parent and checks each add; adding to this list
			// sets no parent and checks nothing.
			return content;
		}

		/// <summary>The content matching filter, in a new list.</summary>
		public virtual List getContent(org.jdom.filter.Filter filter)
		{
			ArrayList a = new ArrayList();
			for (int i = 0; i < content.size(); i++)
			{
				if (filter.matches(content.get(i)))
				{
					a.add(content.get(i));
				}
			}
			return a;
		}

		public virtual Content getContent(int index)
		{
			return (Content)content.get(index);
		}

		public virtual Element addContent(string str)
		{
			return addContent((Content)new Text(str));
		}

		public virtual Element addContent(Content child)
		{
			return addContent(content.size(), child);
		}

		/// <summary>Add a child element; the element added to is returned.</summary>
		public virtual Parent addContent(Element child)
		{
			return addContent(content.size(), (Content)child);
		}

		public virtual Element addContent(int index, Content child)
		{
			if (child == null)
			{
				throw new IllegalAddException("Cannot add null object");
			}
			if (child.getParent() != null)
			{
				throw new IllegalAddException(this, child, "The content already has an existing parent \"" + child.getParent() + "\"");
			}
			if (child is Document || child is DocType)
			{
				throw new IllegalAddException(this, child, "A DocType is not allowed except at the document level");
			}
			for (Element p = this; p != null; p = p.getParentElement())
			{
				if (p == child)
				{
					throw new IllegalAddException(this, child, "The element cannot be added to itself or one of its descendants");
				}
			}
			content.add(index, child);
			child.setParentImpl(this);
			return this;
		}

		public virtual Element addContent(Collection c)
		{
			// JDOM undoes the whole add if one item fails; here the items before a failing one
			// stay added.
			object[] a = c.toArray();
			for (int i = 0; i < a.Length; i++)
			{
				if (a[i] is string)
				{
					addContent((string)a[i]);
				}
				else
				{
					addContent((Content)a[i]);
				}
			}
			return this;
		}

		/// <summary>Replace the whole content with child.</summary>
		public virtual Element setContent(Content child)
		{
			removeContent();
			return addContent(child);
		}

		public virtual Element setContent(Collection c)
		{
			// JDOM keeps the old content if the new cannot be added; this stub has already removed
			// it by then.
			removeContent();
			return addContent(c);
		}

		/// <summary>Remove all the content; returns it.</summary>
		public virtual List removeContent()
		{
			ArrayList old = new ArrayList(content);
			while (content.size() > 0)
			{
				removeContent(content.size() - 1);
			}
			return old;
		}

		public virtual List removeContent(org.jdom.filter.Filter filter)
		{
			ArrayList removed = new ArrayList();
			for (int i = content.size() - 1; i >= 0; i--)
			{
				if (filter.matches(content.get(i)))
				{
					removed.add(0, removeContent(i));
				}
			}
			return removed;
		}

		public virtual bool removeContent(Content child)
		{
			int i = indexOf(child);
			if (i < 0)
			{
				return false;
			}
			removeContent(i);
			return true;
		}

		public virtual bool removeContent(Element child)
		{
			return removeContent((Content)child);
		}

		public virtual Content removeContent(int index)
		{
			Content c = (Content)content.remove(index);
			c.setParentImpl(null);
			return c;
		}

		// children

		/// <summary>The child elements, in a new list.</summary>
		public virtual List getChildren()
		{
			ArrayList a = new ArrayList();
			for (int i = 0; i < content.size(); i++)
			{
				if (content.get(i) is Element)
				{
					a.add(content.get(i));
				}
			}
			return a;
		}

		/// <summary>The child elements with the given name and no namespace.</summary>
		public virtual List getChildren(string name)
		{
			return getChildren(name, Namespace.NO_NAMESPACE);
		}

		public virtual List getChildren(string name, Namespace ns)
		{
			ArrayList a = new ArrayList();
			for (int i = 0; i < content.size(); i++)
			{
				Element e = content.get(i) as Element;
				if (e != null && e.name == name && e.@namespace.Equals(ns))
				{
					a.add(e);
				}
			}
			return a;
		}

		public virtual Element getChild(string name)
		{
			return getChild(name, Namespace.NO_NAMESPACE);
		}

		public virtual Element getChild(string name, Namespace ns)
		{
			for (int i = 0; i < content.size(); i++)
			{
				Element e = content.get(i) as Element;
				if (e != null && e.name == name && e.@namespace.Equals(ns))
				{
					return e;
				}
			}
			return null;
		}

		public virtual bool removeChild(string name)
		{
			Element e = getChild(name);
			return e != null && removeContent((Content)e);
		}

		public virtual bool removeChildren(string name)
		{
			List a = getChildren(name);
			for (int i = 0; i < a.size(); i++)
			{
				removeContent((Content)a.get(i));
			}
			return a.size() > 0;
		}

		// attributes

		/// <summary>The attributes (the list itself).</summary>
		public virtual List getAttributes()
		{
			if (attributes == null)
			{
				attributes = new AttributeList(this);
			}
			return attributes;
		}

		public virtual Attribute getAttribute(string name)
		{
			return getAttribute(name, Namespace.NO_NAMESPACE);
		}

		public virtual Attribute getAttribute(string name, Namespace ns)
		{
			return attributes == null ? null : (Attribute)attributes.get(name, ns);
		}

		public virtual string getAttributeValue(string name)
		{
			Attribute a = getAttribute(name);
			return a == null ? null : a.getValue();
		}

		public virtual string getAttributeValue(string name, string def)
		{
			Attribute a = getAttribute(name);
			return a == null ? def : a.getValue();
		}

		public virtual string getAttributeValue(string name, Namespace ns)
		{
			Attribute a = getAttribute(name, ns);
			return a == null ? null : a.getValue();
		}

		/// <summary>Set the value of the attribute, adding it if the element has none of the name.</summary>
		public virtual Element setAttribute(string name, string value)
		{
			Attribute a = getAttribute(name);
			if (a == null)
			{
				getAttributes().add(new Attribute(name, value));
			}
			else
			{
				a.setValue(value);
			}
			return this;
		}

		public virtual Element setAttribute(string name, string value, Namespace ns)
		{
			Attribute a = getAttribute(name, ns);
			if (a == null)
			{
				getAttributes().add(new Attribute(name, value, ns));
			}
			else
			{
				a.setValue(value);
			}
			return this;
		}

		public virtual Element setAttribute(Attribute attribute)
		{
			getAttributes().add(attribute);
			return this;
		}

		public virtual Element setAttributes(List a)
		{
			getAttributes().clear();
			getAttributes().addAll(a);
			return this;
		}

		public virtual bool removeAttribute(string name)
		{
			return attributes != null && attributes.remove(name, Namespace.NO_NAMESPACE);
		}

		public virtual bool removeAttribute(string name, Namespace ns)
		{
			return attributes != null && attributes.remove(name, ns);
		}

		public virtual bool removeAttribute(Attribute attribute)
		{
			return attributes != null && attributes.remove(attribute.getName(), attribute.getNamespace());
		}

		public virtual bool isRootElement()
		{
			return parent is Document;
		}

		public override Document getDocument()
		{
			if (parent is Document)
			{
				return (Document)parent;
			}
			return parent == null ? null : parent.getDocument();
		}

		/// <summary>A deep copy of the element, attributes and content, without a parent.</summary>
		public override object clone()
		{
			Element e = (Element)MemberwiseClone();
			e.parent = null;
			e.attributes = null;
			e.content = new ArrayList();
			if (additionalNamespaces != null)
			{
				e.additionalNamespaces = new ArrayList(additionalNamespaces);
			}
			if (attributes != null)
			{
				for (int i = 0; i < attributes.size(); i++)
				{
					e.getAttributes().add(((Attribute)attributes.get(i)).clone());
				}
			}
			for (int i = 0; i < content.size(); i++)
			{
				e.addContent((Content)((Content)content.get(i)).clone());
			}
			return e;
		}

		public override string ToString()
		{
			return "[Element: <" + getQualifiedName() + (getNamespaceURI().Length == 0 ? "" : " [Namespace: " + getNamespaceURI() + "]") + "/>]";
		}
	}
}
