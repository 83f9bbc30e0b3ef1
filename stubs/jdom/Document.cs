// Stand-in for JDOM (org.jdom.Document), the Java XML object model, which no registry serves
// for .NET.
namespace org.jdom
{
	using java.util;

	/// <summary>
	/// An XML document: a root element, maybe a DocType, comments.
	/// </summary>
	[System.Serializable]
	public class Document : Parent, java.lang.Cloneable
	{
		private ArrayList content = new ArrayList();

		public Document()
		{
		}

		public Document(Element rootElement) : this(rootElement, null)
		{
		}

		public Document(Element rootElement, DocType docType)
		{
			if (docType != null)
			{
				setDocType(docType);
			}
			if (rootElement != null)
			{
				setRootElement(rootElement);
			}
		}

		public virtual bool hasRootElement()
		{
			return indexOfRoot() >= 0;
		}

		private int indexOfRoot()
		{
			for (int i = 0; i < content.size(); i++)
			{
				if (content.get(i) is Element)
				{
					return i;
				}
			}
			return -1;
		}

		public virtual Element getRootElement()
		{
			int i = indexOfRoot();
			if (i < 0)
			{
				throw new java.lang.IllegalStateException("Root element not set");
			}
			return (Element)content.get(i);
		}

		/// <summary>Set the root element, replacing the old one.</summary>
		public virtual Document setRootElement(Element rootElement)
		{
			int i = indexOfRoot();
			if (rootElement.getParent() != null)
			{
				throw new IllegalAddException(this, rootElement, "The element already has an existing parent");
			}
			if (i < 0)
			{
				content.add(rootElement);
			}
			else
			{
				((Content)content.get(i)).setParentImpl(null);
				content.set(i, rootElement);
			}
			rootElement.setParentImpl(this);
			return this;
		}

		public virtual Element detachRootElement()
		{
			int i = indexOfRoot();
			return i < 0 ? null : (Element)removeContent(i);
		}

		public virtual DocType getDocType()
		{
			for (int i = 0; i < content.size(); i++)
			{
				if (content.get(i) is DocType)
				{
					return (DocType)content.get(i);
				}
			}
			return null;
		}

		public virtual Document setDocType(DocType docType)
		{
			DocType old = getDocType();
			if (old != null)
			{
				removeContent(old);
			}
			if (docType != null)
			{
				content.add(0, docType);
				docType.setParentImpl(this);
			}
			return this;
		}

		public virtual Document addContent(Content child)
		{
			if (child.getParent() != null)
			{
				throw new IllegalAddException(this, child, "The content already has an existing parent");
			}
			// JDOM also refuses Text and a second DocType at the document level; this stub does
			// not.
			if (child is Element && hasRootElement())
			{
				throw new IllegalAddException(this, child, "Cannot add a second root element, only one is allowed");
			}
			content.add(child);
			child.setParentImpl(this);
			return this;
		}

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

		public virtual List getContent()
		{
			// JDOM returns a live list that checks each add; adding to this raw list sets no
			// parent and checks nothing.
			return content;
		}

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

		public virtual Content removeContent(int index)
		{
			Content c = (Content)content.remove(index);
			c.setParentImpl(null);
			return c;
		}

		public virtual Parent getParent()
		{
			return null;
		}

		public virtual Document getDocument()
		{
			return this;
		}

		public virtual object clone()
		{
			Document d = (Document)MemberwiseClone();
			d.content = new ArrayList();
			for (int i = 0; i < content.size(); i++)
			{
				d.addContent((Content)((Content)content.get(i)).clone());
			}
			return d;
		}

		public override string ToString()
		{
			return "[Document: " + (hasRootElement() ? "Root is " + getRootElement() : "No root element") + "]";
		}
	}
}
