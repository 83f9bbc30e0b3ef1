/*
 * Shared helpers for the generators that build JDO metadata XML with jdom. Vendor settings become
 * "extension" elements carrying a key attribute and an optional value attribute, with keys under
 * the "db" prefix. addColumn nests a column's type, name, SQL type, length and scale under one
 * extension. The string helpers indent multi-line Javadoc and capitalise names.
 */
using System;
using org.jdom;
using com.valvirel.core.jdbc.metadata;

namespace com.valvirel.core.jdo.tools.workbench.classgeneration.codegen
{
	/// <summary>
	/// Base class for the components that generate the code used to generate various
	/// entities such as fields, class methods, etc.
	/// </summary>
	public abstract class GenBase
	{
		public const System.String JDBC_PREFIX = "db";

		protected internal virtual System.String fixJavaDoc(System.String str, int spaces)
		{
			// The array ends up as a newline, spaces+1 blanks, a star and a blank; with spaces 2
			// that gives "\n   * ", so each later Javadoc line continues the comment block.
			char[] spaceChars = new char[spaces + 3];
			for (int i = 1; i < spaceChars.Length; i++)
			{
				spaceChars[i] = ' ';
			}
			spaceChars[0] = '\n';
			spaceChars[spaceChars.Length - 2] = '*';
			return str == null?null:replace(str, "\n", new System.String(spaceChars));
		}

		private System.String replace(System.String text, System.String repl, System.String with)
		{
			if (text == null)
			{
				return null;
			}
			int i = 0;
			int j = 0;
			System.Text.StringBuilder buf = new System.Text.StringBuilder(text.Length);
			// Replaces non-overlapping matches from left to right and copies whatever follows the
			// last match.
			while ((j = text.IndexOf(repl, i)) != - 1)
			{
				buf.Append(text.Substring(i, (j) - (i))).Append(with);
				i = j + repl.Length;
			}

			buf.Append(text.Substring(i));
			return buf.ToString();
		}

		protected internal virtual System.String getFirstCap(System.String name, System.Boolean removeLastS)
		{
			char[] chars = name.ToCharArray();
			// Only one leading underscore is dropped, and the first remaining character is
			// upper-cased.
			if (chars[0] == '_')
			{
				chars = name.Substring(1).ToCharArray();
			}
			chars[0] = Char.ToUpper(chars[0]);
			// For example, "_orders" with removeLastS true becomes "Orders" and then "Order"; only
			// a lowercase trailing 's' is cut.
			return removeLastS && chars[chars.Length-1] == 's' ? new System.String(chars, 0, chars.Length - 1) :
				new System.String(chars);
		}

		protected internal virtual void  addTable(Element parent, System.String tableName)
		{
			createExtElement(parent, JDBC_PREFIX + "-table-name", tableName);
		}

		protected internal virtual Element createExtElement(Element parent, System.String key)
		{
			Element extAttr = new Element("extension");
			// The element is attached to parent before it is returned, so callers may hang nested
			// extensions on it.
			parent.addContent(extAttr);
			extAttr.setAttribute("key", key);
			return extAttr;
		}

		protected internal virtual Element createExtElement(Element parent, System.String key, System.String value)
		{
			Element extAttr = new Element("extension");
			parent.addContent(extAttr);
			extAttr.setAttribute("key", key);
			extAttr.setAttribute("value", value);
			return extAttr;
		}

		protected internal virtual void addColumn(Element fieldEle, JdbcColumn col)
		{
			if (col == null)
			{
				// A missing column adds nothing to the field element.
				return ;
			}
			Element colEle = createExtElement(fieldEle, JDBC_PREFIX + "-column");
			createExtElement(colEle, JDBC_PREFIX + "-type", JdbcTypes.toString(col.jdbcType));
			createExtElement(colEle, JDBC_PREFIX + "-column-name", col.name);
			bool bXml = false;
			// The SQL type is written only for "xml", and such a column always gets a length
			// entry, even when it is 0.
			if (col.sqlType != null && col.sqlType.Equals("xml"))
			{
				createExtElement(colEle, JDBC_PREFIX + "-sql-type", col.sqlType);
				bXml = true;
			}
			if (col.length > 0 || bXml)
			{
				createExtElement(colEle, JDBC_PREFIX + "-length", ""+col.length);
			}
			// Scale appears only when positive; a zero scale writes no entry.
			if (col.scale > 0)
			{
				createExtElement(colEle, JDBC_PREFIX + "-scale", ""+col.scale);
			}
		}
	}
}
