using System;
using System.Xml;
namespace com.valvirel.core.metadata.parser
{
	/// <summary>
	/// Parses a mapping document (a "mapping" or "jdo" element holding "namespace" or "package"
	/// elements with the "class" elements) into a JdoRoot. Only the extensions of our vendor
	/// (or of none, as the class generator writes them) are taken; an extension with an unknown
	/// key is an error.
	/// </summary>
	/// <remarks>
	/// It also takes a document as SAX events (the workbench replays its JDOM documents through
	/// a SAXOutputter): the events build the document, which is parsed at endDocument.
	/// </remarks>
	public class MetaDataParser : org.xml.sax.ContentHandler
	{
		public const String VENDOR_NAME = "valvirel";
		/// <summary>The vendor-name of older files, still read as ours.</summary>
		private const String OLD_VENDOR_NAME = "jdogenie";

		private String name;
		private JdoRoot root;

		public MetaDataParser()
		{
		}

		/// <summary>True for the vendor-name of our extensions, the current or the older one.</summary>
		public static bool isOurVendorName(String vendorName)
		{
			// The comparison ignores case, so "Valvirel" counts as ours too.
			return VENDOR_NAME.Equals(vendorName, StringComparison.OrdinalIgnoreCase)
				|| OLD_VENDOR_NAME.Equals(vendorName, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>Start on a new document; name is where it comes from (for messages).</summary>
		public virtual void init(String name)
		{
			this.name = name;
			// Cleared so that getJdoRoot returns null until this document is parsed.
			root = null;
		}

		/// <summary>The root of the last document parsed.</summary>
		public virtual JdoRoot getJdoRoot()
		{
			return root;
		}

		private XmlDocument saxDocument;
		private XmlNode saxCurrent;

		public virtual void startDocument()
		{
			// The events must start with startDocument; saxCurrent is the node that new elements
			// and text go into.
			saxDocument = new XmlDocument();
			saxCurrent = saxDocument;
		}

		public virtual void startElement(String uri, String localName, String qName, org.xml.sax.Attributes atts)
		{
			// The qualified name keeps any prefix. A null namespace becomes "", the form
			// XmlDocument uses for none.
			XmlElement e = saxDocument.CreateElement(qName, uri == null ? "" : uri);
			for (int i = 0; i < atts.getLength(); i++)
			{
				String u = atts.getURI(i);
				XmlAttribute a = saxDocument.CreateAttribute(atts.getQName(i), u == null ? "" : u);
				a.Value = atts.getValue(i);
				e.Attributes.Append(a);
			}
			saxCurrent.AppendChild(e);
			saxCurrent = e;
		}

		public virtual void endElement(String uri, String localName, String qName)
		{
			// This goes back to the enclosing node. It relies on start and end events being
			// balanced.
			saxCurrent = saxCurrent.ParentNode;
		}

		public virtual void characters(char[] ch, int start, int length)
		{
			// Text between the document's elements has no place in the tree.
			if (saxCurrent is XmlElement)
			{
				// Each call adds its own text node. InnerText joins them, so text split across
				// calls still reads as one string.
				saxCurrent.AppendChild(saxDocument.CreateTextNode(new String(ch, start, length)));
			}
		}

		/// <summary>Parses the document the events built; getJdoRoot() then returns it.</summary>
		public virtual void endDocument()
		{
			XmlDocument doc = saxDocument;
			// Cleared before parsing, so the next document starts fresh even if parsing throws.
			saxDocument = null;
			saxCurrent = null;
			if (doc.DocumentElement == null)
			{
				throw com.valvirel.core.common.BindingSupportImpl.getInstance().runtime("Empty mapping document: " + name);
			}
			// The result is kept in root; the return value is not needed here.
			parse(doc);
		}

		/// <summary>Parse the mapping element node (or a document holding one).</summary>
		public virtual JdoRoot parse(XmlNode node)
		{
			// The root element's own name is not checked. Only its package and namespace children
			// are read, and other children are skipped.
			if (node is XmlDocument)
			{
				node = ((XmlDocument)node).DocumentElement;
			}
			root = new JdoRoot();
			root.name = name;
			java.util.ArrayList pkgs = new java.util.ArrayList();
			foreach (XmlNode n in node.ChildNodes)
			{
				if (n.NodeType == XmlNodeType.Element && (n.LocalName == "package" || n.LocalName == "namespace"))
				{
					pkgs.add(parsePackage((XmlElement)n));
				}
			}
			root.packages = new JdoPackage[pkgs.size()];
			pkgs.toArray(root.packages);
			return root;
		}

		private JdoPackage parsePackage(XmlElement e)
		{
			JdoPackage p = new JdoPackage();
			p.parent = root;
			// A missing name gives the empty string, not null.
			p.name = attr(e, "name", "");
			java.util.ArrayList classes = new java.util.ArrayList();
			java.util.ArrayList exts = new java.util.ArrayList();
			foreach (XmlNode n in e.ChildNodes)
			{
				if (n.NodeType != XmlNodeType.Element)
				{
					continue;
				}
				if (n.LocalName == "class")
				{
					classes.add(parseClass((XmlElement)n, p));
				}
				else if (n.LocalName == "extension")
				{
					addExtension(exts, (XmlElement)n, p);
				}
			}
			p.classes = new JdoClass[classes.size()];
			classes.toArray(p.classes);
			p.extensions = toExtensions(exts);
			return p;
		}

		private JdoClass parseClass(XmlElement e, JdoPackage pkg)
		{
			JdoClass c = new JdoClass();
			c.parent = pkg;
			c.name = required(e, "name", c);
			String s = attr(e, "identity-type", null);
			if (s != null)
			{
				c.identityType = toCode(s, new String[] { "application", "datastore", "nondurable" }, "identity-type", c);
			}
			c.objectIdClass = attr(e, "objectid-class", null);
			// Any value other than exactly "false" counts as true, so the default is to require an
			// extent.
			c.requiresExtent = !"false".Equals(attr(e, "requires-extent", "true"));
			c.pcSuperclass = attr(e, "persistence-capable-superclass", null);
			foreach (XmlNode n in e.ChildNodes)
			{
				if (n.NodeType != XmlNodeType.Element)
				{
					continue;
				}
				XmlElement ce = (XmlElement)n;
				switch (ce.LocalName)
				{
					case "field":
						c.addElement(parseField(ce, c));
						break;
					// Class-level extensions go into the element list next to the fields rather
					// than into a separate array.
					case "extension":
						if (isOurs(ce))
						{
							c.addElement(parseExtension(ce, c));
						}
						break;
					case "query":
						c.addJdoQuery(parseQuery(ce, c));
						break;
					case "fetch-group":
						c.addJdoFetchGroup(parseFetchGroup(ce, c));
						break;
				}
			}
			// A class with no fields or extensions gets an empty array, so callers can iterate
			// without a null check.
			if (c.elements == null)
			{
				c.elements = new JdoElement[0];
			}
			return c;
		}

		private JdoField parseField(XmlElement e, JdoClass cls)
		{
			JdoField f = new JdoField();
			f.parent = cls;
			f.name = required(e, "name", f);
			String s = attr(e, "persistence-modifier", null);
			if (s != null)
			{
				f.persistenceModifier = toCode(s, new String[] { "persistent", "transactional", "none" }, "persistence-modifier", f);
			}
			// Only the exact, case-sensitive value "true" makes a primary key.
			f.primaryKey = "true".Equals(attr(e, "primary-key", "false"));
			s = attr(e, "null-value", null);
			if (s != null)
			{
				f.nullValue = toCode(s, new String[] { "exception", "default", "none" }, "null-value", f);
			}
			f.defaultFetchGroup = toTriState(attr(e, "default-fetch-group", null), "default-fetch-group", f);
			f.embedded = toTriState(attr(e, "embedded", null), "embedded", f);
			java.util.ArrayList exts = new java.util.ArrayList();
			foreach (XmlNode n in e.ChildNodes)
			{
				if (n.NodeType != XmlNodeType.Element)
				{
					continue;
				}
				XmlElement ce = (XmlElement)n;
				switch (ce.LocalName)
				{
					// A second collection, map or array element replaces the first, since each
					// case overwrites the field's slot.
					case "collection":
					{
						JdoCollection c = new JdoCollection();
						c.parent = f;
						c.elementType = attr(ce, "element-type", null);
						c.embeddedElement = toTriState(attr(ce, "embedded-element", null), "embedded-element", c);
						c.extensions = parseExtensions(ce, c);
						f.collection = c;
						break;
					}
					case "map":
					{
						JdoMap m = new JdoMap();
						m.parent = f;
						m.keyType = attr(ce, "key-type", null);
						m.embeddedKey = toTriState(attr(ce, "embedded-key", null), "embedded-key", m);
						m.valueType = attr(ce, "value-type", null);
						m.embeddedValue = toTriState(attr(ce, "embedded-value", null), "embedded-value", m);
						m.extensions = parseExtensions(ce, m);
						f.map = m;
						break;
					}
					case "array":
					{
						JdoArray a = new JdoArray();
						a.parent = f;
						a.embeddedElement = toTriState(attr(ce, "embedded-element", null), "embedded-element", a);
						a.extensions = parseExtensions(ce, a);
						f.array = a;
						break;
					}
					case "extension":
						addExtension(exts, ce, f);
						break;
				}
			}
			f.extensions = toExtensions(exts);
			return f;
		}

		private JdoQuery parseQuery(XmlElement e, JdoClass cls)
		{
			JdoQuery q = new JdoQuery();
			q.parent = cls;
			q.name = required(e, "name", q);
			q.language = attr(e, "language", null);
			q.ignoreCache = "true".Equals(attr(e, "ignore-cache", "false"));
			q.filter = attr(e, "filter", null);
			// A filter attribute takes precedence over body text. The body includes the text of
			// nested elements, and whitespace-only text gives no filter.
			if (q.filter == null)
			{
				String t = e.InnerText.Trim();
				q.filter = t.Length == 0 ? null : t;
			}
			q.parameters = attr(e, "parameters", null);
			q.variables = attr(e, "variables", null);
			q.ordering = attr(e, "ordering", null);
			q.extensions = parseExtensions(e, q);
			return q;
		}

		private JdoFetchGroup parseFetchGroup(XmlElement e, JdoClass cls)
		{
			JdoFetchGroup g = new JdoFetchGroup(cls);
			// Errors in a fetch group, including its nested entries, are reported with the context
			// of the class.
			g.name = required(e, "name", cls);
			foreach (XmlNode n in e.ChildNodes)
			{
				if (n.NodeType != XmlNodeType.Element)
				{
					continue;
				}
				XmlElement ce = (XmlElement)n;
				if (ce.LocalName == "fetch-group")
				{
					g.includeFG(required(ce, "name", cls));
				}
				else if (ce.LocalName == "field")
				{
					JdoFetchGroupField f = new JdoFetchGroupField(g);
					f.name = required(ce, "name", cls);
					f.addNextFgName(attr(ce, "next-fetch-group", null));
					f.addNextKeyFgName(attr(ce, "next-key-fetch-group", null));
					f.setRecDepth(attr(ce, "fetch-depth", null));
					g.add(f);
				}
			}
			return g;
		}

		private static bool isOurs(XmlElement e)
		{
			String v = attr(e, "vendor-name", null);
			return v == null || isOurVendorName(v);
		}

		private JdoExtension[] parseExtensions(XmlElement e, JdoElement parent)
		{
			java.util.ArrayList exts = new java.util.ArrayList();
			foreach (XmlNode n in e.ChildNodes)
			{
				if (n.NodeType == XmlNodeType.Element && n.LocalName == "extension")
				{
					addExtension(exts, (XmlElement)n, parent);
				}
			}
			return toExtensions(exts);
		}

		private void addExtension(java.util.ArrayList exts, XmlElement e, JdoElement parent)
		{
			if (isOurs(e))
			{
				exts.add(parseExtension(e, parent));
			}
		}

		/// <summary>
		/// An extension and the extensions nested in it.
		/// </summary>
		private JdoExtension parseExtension(XmlElement e, JdoElement parent)
		{
			JdoExtension x = new JdoExtension();
			x.parent = parent;
			String k = required(e, "key", parent);
			x.key = JdoExtension.parseKey(k);
			// parseKey marks an unknown key with int.MinValue. Such a key is an error, not
			// something to skip.
			if (x.key == int.MinValue)
			{
				throw com.valvirel.core.common.BindingSupportImpl.getInstance().runtime("Invalid extension key '" + k + "'\n" + parent.getContext());
			}
			x.value = attr(e, "value", null);
			java.util.ArrayList nested = new java.util.ArrayList();
			foreach (XmlNode n in e.ChildNodes)
			{
				if (n.NodeType == XmlNodeType.Element && n.LocalName == "extension")
				{
					XmlElement ne = (XmlElement)n;
					String v = attr(ne, "vendor-name", null);
					// Nested extensions are filtered like top-level ones: no vendor name, or ours.
					if (v == null || isOurVendorName(v))
					{
						nested.add(parseExtension(ne, x));
					}
				}
			}
			x.nested = toExtensions(nested);
			return x;
		}

		private static JdoExtension[] toExtensions(java.util.ArrayList a)
		{
			// An empty list gives null, never an empty array, so every extensions field may be
			// null.
			if (a.size() == 0)
			{
				return null;
			}
			JdoExtension[] r = new JdoExtension[a.size()];
			a.toArray(r);
			return r;
		}

		private static String attr(XmlElement e, String name, String def)
		{
			XmlAttribute a = e.GetAttributeNode(name);
			// An attribute that is present but empty returns "", not the default.
			return a == null ? def : a.Value;
		}

		private static String required(XmlElement e, String name, JdoElement context)
		{
			// A present but empty value passes this check.
			String s = attr(e, name, null);
			if (s == null)
			{
				throw com.valvirel.core.common.BindingSupportImpl.getInstance().runtime("Expected '" + name + "' attribute on " + e.LocalName + "\n" + context.getContext());
			}
			return s;
		}

		/// <summary>1 for the first of values, 2 for the second ...</summary>
		private static int toCode(String s, String[] values, String attrName, JdoElement context)
		{
			for (int i = 0; i < values.Length; i++)
			{
				if (values[i].Equals(s))
				{
					return i + 1;
				}
			}
			throw com.valvirel.core.common.BindingSupportImpl.getInstance().runtime("Invalid " + attrName + " '" + s + "': expected " + String.Join(", ", values) + "\n" + context.getContext());
		}

		/// <summary>null gives 0 (not set), "false" 1 and "true" 2.</summary>
		private static int toTriState(String s, String attrName, JdoElement context)
		{
			if (s == null)
			{
				return 0;
			}
			// Example: embedded="true" gives 2, and "TRUE" is rejected.
			return toCode(s, new String[] { "false", "true" }, attrName, context);
		}
	}
}
