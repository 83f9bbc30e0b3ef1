using org.jdom;
using org.jdom.filter;
using org.jdom.output;
using com.valvirel.core.metadata.parser;
using java.util;

namespace com.valvirel.core.jdo.tools.workbench.model {

/**
 * Utilities for working with JDOM documents.
 */
public class XmlUtils {

    public static readonly Format XML_FORMAT = Format.getPrettyFormat();

    /**
     * No instances.
     */
    private XmlUtils() {
    }

    /**
     * Return true if an element has no useful content (other than whitewpace).
     */
    public static bool isEmpty(Element e) {
        // An extension always carries vendor-name and key, so with no children it counts as empty
        // when it has at most one more attribute (normally value).
        if (e.getName().Equals("extension")) {
            if (e.getChildren().isEmpty()) {
                List l = e.getAttributes();
                return l.size() <= 2;
            }
            return false;
        }
        // not an extension
        return e.getAttributes().isEmpty() && e.getChildren().isEmpty();
    }

    /**
     * Return true if a String is null or only contains whitespace.
     */
    public static bool isEmpty(string value) {
        // Null and whitespace-only strings both count as empty, so " " removes a value just as
        // null does.
        return value == null || value.Trim().Length == 0;
    }


    /**
     * Make a document dirty. Use walkToDocument to go up the hierarchy to
     * find the document to mark as dirty.
     */
    public static void makeDirty(MdElement e) {
        // A newly created extension is not yet attached to a document, so the walk goes up the
        // virtual parent chain until an attached ancestor is found; if none is, nothing is marked.
        Document doc = e.getDocument();
        if (doc == null) {
            MdElement p = e.getVirtualParent();
            if (p != null) makeDirty(p);
        } else {
            ((MdDocument) doc).setDirty(true);
        }
    }

    /**
     * Search an Element's children for an extension node of a given JDO extension
     * value and return it. The value can be a name or field as such as
     * com.valvirel.core.jdo.metadata.JdoExtension.NAME_JDO_JDBC_FIELD.
     */
    public static MdElement findExtension(Element @base, int key) {
        return findExtension(@base, JdoExtension.toKeyString(key));
    }

    /**
     * Search an Element's children for an extension node of a given JDO extension value and
     * return it. The value is as for setExtension.
     */
    public static MdElement findExtension(Element @base, string key) {
        List extensions = @base.getChildren("extension");
        for (Iterator i = extensions.iterator(); i.hasNext();) {
            Element ext = (Element) i.next();
            string vendorName = ext.getAttributeValue("vendor-name");
            // Extensions of other vendors are skipped even when their key matches.
            if (vendorName == null || !MetaDataParser.isOurVendorName(vendorName))
                continue;
            string k = ext.getAttributeValue("key");
            if (k != null && k.Equals(key)) {
                // The first matching extension wins; later duplicates with the same key are
                // ignored here.
                return (MdElement) ext;
            }
        }
        return null;
    }

    /**
     * Search an Element's children for an extension. If it is not found create one,
     * add it to the Element and return it.
     */
    public static MdElement findOrCreateExtension(MdElement @base, int key) {
        MdElement e = findExtension(@base, key);
        // The created extension is not added to base; only its virtual parent is set, so the
        // caller must add it for it to persist.
        if (e == null) e = createExtension(key, @base);
        return e;
    }

    /**
     * Search an Element's children for an extension. If it is not found then create one and
     * add it to the Element.
     */
    public static MdElement findOrCreateExtension(MdElement @base, string key) {
        MdElement e = findExtension(@base, key);
        if (e == null) e = createExtension(key, @base);
        return e;
    }

    /**
     * Search an Element's children for extension nodes of a given JDO extension
     * value and return them in a List.
     */
    public static List findExtensions(Element @base, int key) {
        string k = JdoExtension.toKeyString(key);
        List extensions = @base.getChildren("extension");
        // Duplicates are all returned, in document order.
        List r = new ArrayList();   // usually only have one
        for (Iterator i = extensions.iterator(); i.hasNext();) {
            Element ext = (Element) i.next();
            string vendorName = ext.getAttributeValue("vendor-name");
            if (vendorName == null || !MetaDataParser.isOurVendorName(vendorName))
                continue;
            string k2 = ext.getAttributeValue("key");
            if (k2 != null && k2.Equals(k)) {
                r.add(ext);
            }
        }
        return r;
    }

    /**
     * Create a new extension Element.
     */
    public static MdElement createExtension(int key, MdElement virtualParent) {
        string k = JdoExtension.toKeyString(key);
        return createExtension(k, virtualParent);
    }

    /// <summary>
    /// The element is detached; setting the virtual parent lets makeDirty reach the owning document
    /// before the element is added.
    /// </summary>
    private static MdElement createExtension(string keyValue, MdElement virtualParent) {
        MdElement e = new MdElement("extension");
        // New extensions are always written with the current vendor name, whatever vendor name the
        // file used before.
        e.setAttribute("vendor-name", "valvirel");
        e.setAttribute("key", keyValue);
        e.setVirtualParent(virtualParent);
        return e;
    }

    /**
     * Create a new extension Element with a value.
     */
    public static MdElement createExtension(int key, string value, MdElement virtualParent) {
        return createExtension(key, value, virtualParent, false);
    }

    /**
     * Create a new extension Element with a value and optionally tell the write code to
     * remove the value as part of the write process. This is useful when we want to move
     * an extension from one place to another (as the default write code is unable to).
     */
    public static MdElement createExtension(int key, string value, MdElement virtualParent, bool emptyIfExtValue) {
        MdElement e = createExtension(key, virtualParent);
        // The flag is stored on the element for the write code to act on; nothing here removes the
        // value.
        e.setEmptyIfExtValue(emptyIfExtValue);
        e.setAttribute("value", value);
        return e;
    }


    /**
     * Return the extension with the given key or null.
     */
    public static string getExtension(Element @base, int key) {
        Element e = findExtension(@base, key);
        return e == null ? null : e.getAttributeValue("value");
    }

    /**
     * Return the extension with the given keys or null.
     */
    public static string getExtension(Element @base, int key, int key2) {
        Element e = findExtension(@base, key);
        if (e == null) return null;
        // The second key is looked up among the children of the first extension, not of base.
        e = findExtension(e, key2);
        return e == null ? null : e.getAttributeValue("value");
    }

    /**
     * Set the extension with the given key.
     */
    public static void setExtension(MdElement @base, int key, string value) {
        Element e = findExtension(@base, key);
        // An empty value removes the extension rather than storing an empty value attribute.
        if (isEmpty(value)) {
            if (e == null) return;
            @base.removeContent(e);
        } else {
            if (e == null) {
                e = createExtension(key, @base);
                @base.addContent(e);
            }
            e.setAttribute("value", value);
        }
        // Marked dirty even when nothing changed in the non-empty path, since the value is set
        // unconditionally.
        makeDirty(@base);
    }

    /**
     * Try to return a JDOM element as a string.
     */
    public static string toString(Element e) {
        if (e == null) {
            return "null";
        }
        XMLOutputter op = new XMLOutputter(XML_FORMAT);
        // The leading newline puts the pretty-printed XML on its own line when appended to a log
        // message.
        return "\n" + op.outputString(e);
    }

    /**
     * Set the extension with the given keys.
     */
    public static void setExtension(MdElement @base, int key, int key2, string value) {
        MdElement e = findExtension(@base, key);
        if (isEmpty(value)) {
            if (e != null) {
                setExtension(e, key2, value);
                // After clearing the inner value, the outer extension is dropped if it is left
                // with only its vendor-name and key.
                if (isEmpty(e)) {
                    @base.removeContent(e);
                }
            }
        } else {
            if (e == null) {
                e = createExtension(key, @base);
                @base.addContent(e);
            }
            setExtension(e, key2, value);
        }
        makeDirty(@base);
    }

    /**
     * Set an attribute, removing it if the value is empty, and make the document dirty.
     */
    public static void setAttribute(MdElement @base, string name, string value) {
        if (isEmpty(value)) {
            @base.removeAttribute(name);
        } else {
            @base.setAttribute(name, value);
        }
        makeDirty(@base);
    }


    /**
     * Remove all extensions with a JDO extension key.
     */
    public static void removeExtensions(MdElement @base, int key) {
        List l = findExtensions(@base, key);
        if (l == null || l.isEmpty()) return;
        // Removal runs backwards over a separate list, so base's live child list is changed
        // without disturbing the indices still to be visited.
        for (int i = l.size() - 1; i >= 0; i--) {
            @base.removeContent((Element) l.get(i));
        }
        makeDirty(@base);
    }

    public static void removeAllExtensions(MdElement root, int key) {
        removeExtensions(root, key);
        // Every child is cast to MdElement, so the tree must consist only of MdElement instances
        // or this throws.
        for (Iterator i = root.getChildren().iterator(); i.hasNext();) {
            MdElement e = (MdElement) i.next();
            removeAllExtensions(e, key);
        }
        makeDirty(root);
    }

    /**
     * Get an attribute from a nested element.
     *
     * @param base   the base element
     * @param nested the nested element name
     * @param name   the attribute name
     * @return null if nothing to get
     */
    public static string getAttribute(Element @base, string nested, string name) {
        Element e = @base.getChild(nested);
        return e == null ? null : e.getAttributeValue(name);
    }

    /**
     * Set an attribute on a nested element.
     *
     * @param base   the base element
     * @param nested the nested element name - the element is removed
     *               if the value is empty
     * @param name   the attribute name
     * @param value  the value - if empty then the attribute is removed
     */
    public static void setAttribute(MdElement @base, string nested, string name, string value) {
        bool empty = isEmpty(value);
        Element e = @base.getChild(nested);
        if (e == null) {
            // Clearing a value on a missing element does nothing and does not create the element.
            if (empty) return;
            e = new MdElement(nested);
            @base.addContent(e);
        }
        if (empty) {
            e.removeAttribute(name);
            // The nested element is removed only when it has neither attributes nor child elements
            // left.
            if (isEmpty(e)) {
                @base.removeContent(e);
            }
        } else {
            e.setAttribute(name, value);
        }
        makeDirty(@base);
    }


    /**
     * Set the text in a nested element.
     *
     * @param base   the base element
     * @param nested the nested element name - the element is removed
     *               if the value is empty
     * @param value  the text - if empty then the element is removed
     */
    public static void setText(MdElement @base, string nested, string value) {
        bool empty = isEmpty(value);
        Element e = @base.getChild(nested);
        if (e == null) {
            if (empty) return;
            e = new MdElement(nested);
            @base.addContent(e);
        }
        if (empty) {
            // The text is cleared before the emptiness check; isEmpty(Element) looks only at
            // attributes and children, so text alone never keeps the element.
            e.setText((string) null);
            if (isEmpty(e)) {
                @base.removeContent(e);
            }
        } else {
            // setContent replaces all existing content, including child elements and comments,
            // with a single CDATA section.
            e.setContent(new CDATA(value));
        }
        makeDirty(@base);
    }

    /**
     * Get the textual content of a nested element.
     *
     * @param base   the base element
     * @param nested the nested element name
     * @return null if the element does not exist
     */
    public static string getText(MdElement @base, string nested) {
        Element e = @base.getChild(nested);
        if (e != null) return e.getText();
        return null;
    }

    /**
     * Set the comment into the element.
     *
     * @param base    the root element
     * @param comment the comment value to set
     */
    public static void setComment(MdElement @base, string comment) {
        bool empty = isEmpty(comment);
        if (empty) {
            removeComments(@base);
            makeDirty(@base);
        } else {
            // Existing comments are removed first so repeated calls leave exactly one comment.
            removeComments(@base);
            @base.addContent(new Comment(comment));
            makeDirty(@base);
        }
    }

    /**
     * Remove all comments.
     *
     * @param base the root element
     */
    public static void removeComments(MdElement @base) {
        // The filter matches every Comment, so all comments directly under base are removed, not
        // only one.
        @base.removeContent(new RemoveCommentsFilter());
    }

    /**
     * Return the comment.
     *
     * @param base the root element
     * @return the comment or null if none
     */
    public static string getComment(MdElement @base) {
        if (@base != null) {
            List comments = @base.getContent(new GetCommentFilter());
            java.lang.StringBuffer buf = new java.lang.StringBuffer();
            for (Iterator i = comments.iterator(); i.hasNext();) {
                Comment comment = (Comment) i.next();
                buf.append(comment.getText());
                // Multiple comments are joined with newlines, with no trailing separator.
                if (i.hasNext()) {
                    buf.append("\n");
                }
            }
            string s = buf.ToString();
            // A comment containing only whitespace reads back as null, matching how setComment
            // treats it.
            return isEmpty(s) ? null : s;
        } else {
            return null;
        }
    }

    /**
     * Get an extension from a nested element.
     *
     * @param base   the base element
     * @param nested the nested element name
     * @param key    the extension key
     * @return the extension value or null if not found
     */
    public static string getExtension(Element @base, string nested, int key) {
        Element e = @base.getChild(nested);
        return e == null ? null : getExtension(e, key);
    }

    /**
     * Set an extension in a nested element.
     *
     * @param base   the base element
     * @param nested the nested element name - the element is removed
     *               if the value is empty
     * @param key    the extension key
     * @param value  the value - if empty then the extension is removed
     */
    public static void setExtension(MdElement @base, string nested, int key, string value) {
        MdElement e = (MdElement) @base.getChild(nested);
        if (isEmpty(value)) {
            if (e != null) {
                setExtension(e, key, value);
                if (isEmpty(e)) {
                    @base.removeContent(e);
                }
            }
        } else {
            if (e == null) {
                e = new MdElement(nested);
                @base.addContent(e);
            }
            setExtension(e, key, value);
        }
        makeDirty(@base);
    }

    /**
     * Get an extension from a nested element within an extension.
     *
     * @param base   the base element
     * @param nested the element to look in
     * @param key    the first level key
     * @param key2   the second level key
     * @return null if nothing to get
     */
    public static string getExtension(Element @base, string nested, int key, int key2) {
        Element e = @base.getChild(nested);
        return e == null ? null : getExtension(e, key, key2);
    }

    /**
     * Get an extension from a nested element within an extension.
     *
     * @param base   the base element
     * @param nested the extension key for an element to look in
     * @param key    the first level key
     * @param key2   the second level key
     * @return null if nothing to get
     */
    public static string getExtension(Element @base, int nested, int key, int key2) {
        MdElement e = findExtension(@base, nested);
        return e == null ? null : getExtension(e, key, key2);
    }

    /**
     * Set an extension in a nested element within an extension.
     *
     * @param base   the base element
     * @param nested the nested element name - the element is removed
     *               if the value is empty
     * @param key    the first level key
     * @param key2   the second level key
     * @param value  the value - if empty then the extension is removed
     */
    public static void setExtension(MdElement @base, string nested, int key, int key2, string value) {
        MdElement e = (MdElement) @base.getChild(nested);
        if (isEmpty(value)) {
            if (e != null) {
                setExtension(e, key, key2, value);
                if (isEmpty(e)) {
                    @base.removeContent(e);
                }
            }
        } else {
            if (e == null) {
                e = new MdElement(nested);
                @base.addContent(e);
            }
            setExtension(e, key, key2, value);
        }
        makeDirty(@base);
    }

    /**
     * Set an extension in an extension.
     *
     * @param base   the base element
     * @param key    the first level key
     * @param key2   the second level key
     * @param key3   the third level key
     * @param value  the value - if empty then the extension is removed
     */
    public static void setExtension(MdElement @base, int key, int key2, int key3, string value) {
        MdElement e = findExtension(@base, key);
        if (isEmpty(value)) {
            if (e != null) {
                setExtension(e, key2, key3, value);
                if (isEmpty(e)) {
                    @base.removeContent(e);
                }
            }
        } else {
            if (e == null) {
                e = createExtension(key, @base);
                @base.addContent(e);
            }
            setExtension(e, key2, key3, value);
        }
        makeDirty(@base);
    }


    /**
     * Get info for a table or column and return an object that
     * makes it easy to access the info. Will return a match
     * for the selected DB or a generic def that matches any.
     */
    public static MdColumn findCol(MdElement container, string selectedDB) {
        return new MdColumn(findOrCreateColElement(container, selectedDB));
    }

    /**
     * Find the col def element for the selected db or a generic one. Create
     * an empty one if no match is found.
     */
    public static MdElement findOrCreateColElement(MdElement container, string selectedDB) {
        MdElement ext = null;
        List l = findExtensions(container, 104);
        if (l != null) {
            Element generic = null;
            Element matched = null;
            for (Iterator i = l.iterator(); i.hasNext();) {
                Element e = (Element) i.next();
                string db = e.getAttributeValue("value");
                if (db == null) {
                    generic = e;
                } else if (selectedDB != null && db.Equals(selectedDB)) {
                    matched = e;
                    break;
                }
            }
            if (matched != null) {
                ext = (MdElement) matched;
            } else if (generic != null) {
                ext = (MdElement) generic;
            }
        }
        if (ext == null) {
            // The fallback extension is not added to container, so an unused column definition
            // leaves the document unchanged.
            ext = createExtension(104, container);
        }
        return ext;
    }

    /**
     * Recursively scan the model managed by root and rename extensions
     * to what they need to be in the next version.
     */
    public static void renameExtension(Element root, int find, int replace) {
        renameExtension(root, JdoExtension.toKeyString(find), JdoExtension.toKeyString(replace));
    }

    /**
     * Recursively scan the model managed by root and rename extensions
     * to what they need to be in the next version.
     */
    private static void renameExtension(Element root, string find, string replace) {
        if (root.getName().Equals("extension")) {
            string vendor = root.getAttributeValue("vendor-name");
            if (MetaDataParser.isOurVendorName(vendor)) {
                // Older vendor names are rewritten to the current one during the scan, even when
                // the key does not match.
                if ("jdogenie".Equals(vendor)) {
                    root.setAttribute("vendor-name", "valvirel");
                }
                string v = root.getAttributeValue("key");
                if (v != null && v.Equals(find)) {
                    root.setAttribute("key", replace);
                }
            }
        }
        // Recursion covers extensions nested inside extensions as well as ordinary elements.
        for (Iterator i = root.getChildren().iterator(); i.hasNext();) {
            object o = i.next();
            if (o is Element) {
                renameExtension((Element) o, find, replace);
            }
        }
    }

    /// <summary>
    /// The two filters have identical matching rules and differ only in where they are used.
    /// </summary>
    public class RemoveCommentsFilter : Filter {
        public virtual bool matches(object o) {
            return o is Comment;
        }
    }

    public class GetCommentFilter : Filter {
        public virtual bool matches(object o) {
            return o is Comment;
        }
    }

}

}
