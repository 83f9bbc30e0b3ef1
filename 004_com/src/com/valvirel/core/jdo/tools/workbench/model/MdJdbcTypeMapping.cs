// Source file: com/valvirel/core/jdo/tools/workbench/model/MdJdbcTypeMapping.java

using System;
using com.ms.vjsharp.cor;
using OpenAccess.Sdk.IDEMetaData;
using System.Xml;
using StringList = com.valvirel.core.util.StringList;
using StringListParser = com.valvirel.core.util.StringListParser;
using JdbcConverterFactory = com.valvirel.core.jdbc.JdbcConverterFactory;
using JdbcTypeMapping = com.valvirel.core.jdbc.metadata.JdbcTypeMapping;
using JdbcTypes = com.valvirel.core.jdbc.metadata.JdbcTypes;
using IMdJdbcTypeMapping = OpenAccess.Sdk.IDEMetaData.IMdJdbcTypeMapping;
using IMdValue = OpenAccess.Sdk.IDEMetaData.IMdValue;
namespace com.valvirel.core.jdo.tools.workbench.model
{
	/// <summary>
	/// Holds one type mapping for a JDBC type code and an optional database. Each string field left
	/// null means no override, and the matching get...Str and getDef... methods then fall back to a
	/// default. A mapping with a database takes its defaults from the mapping for the same type
	/// with no database. A mapping with no database takes them from the driver mapping.
	/// </summary>
	[JavaInterfaces("2;java/lang/Comparable;OpenAccess/Sdk/IDEMetaData/IMdJdbcTypeMapping;")]
	public class MdJdbcTypeMapping : java.lang.Comparable, IMdJdbcTypeMapping
	{
		/// <summary>
		/// Data store that supplies the driver mapping, the database-independent mapping and the
		/// SQL type pick list.
		/// </summary>
		private MdDataStore ds;
		private string database;
		private int jdbcType;
		private string sqlType;
		/// <summary>
		/// Kept as text as the user typed it, not parsed, so it round-trips unchanged through write
		/// and read.
		/// </summary>
		private string length;
		private string scale;
		private string nulls;
		private string equalityTest;
		private string converter;
		/// <summary>
		/// Cached flag, set by changed and again by isEmpty; the two use different tests.
		/// </summary>
		private bool empty;
		public MdJdbcTypeMapping(MdDataStore ds)
		{
            
			this.ds = ds;
			empty = true;
		}
		
		private void changed()
		{
            
			// Counts as empty only when every override field is null; a value that merely equals
			// its default still makes the mapping non-empty here, unlike isEmpty.
			empty = sqlType == null && length == null && scale == null && nulls == null && equalityTest == null && converter == null;
		}
		
		private MdValue createMdValue(string s)
		{
            
			MdValue v = new MdValue(s);
			return v;
		}
		
		private MdValue createMdClassNameValue(string s)
		{
            
			MdValue v = new MdClassNameValue(s);
			return v;
		}
		
		private MdValueInt createMdValueInt(string s)
		{
            
			MdValueInt v = new MdValueInt(s);
			return v;
		}
		
		public virtual bool isEmpty()
		{
            
			// A field counts as unset if it is null or equal to its default text. For example,
			// sqlType "VARCHAR" with default "VARCHAR" still leaves the mapping empty. The
			// converter counts only when null. The result also overwrites the cached flag.
			empty = (sqlType == null || sqlType.Equals(getDefSqlType())) && (length == null || length.Equals(getDefLength())) && (scale == null || scale.Equals(getDefScale())) && (nulls == null || nulls.Equals(getDefNulls())) && (equalityTest == null || equalityTest.Equals(getDefEqualityTest())) && converter == null;
			return empty;
		}
		
		private JdbcTypeMapping getDriverMapping()
		{
            
			JdbcTypeMapping m;
			// Driver-level mapping for this type code; may be null, which every caller in this
			// class checks.
			m = ds.lookupDriverTypeMapping(jdbcType);
			return m;
		}
		
		private MdJdbcTypeMapping getAllMapping()
		{
            
			MdJdbcTypeMapping m;
			// Mapping for the same type code with a null database, used as the parent for
			// database-specific defaults.
			m = ds.getTypeMapping(jdbcType, null);
			return m;
		}
		
		public virtual string getDatabase()
		{
            
			string s;
			s = database;
			return s;
		}
		
		public virtual void setDatabase(string database)
		{
            
			this.database = database;
		}
		
		public virtual int getJdbcType()
		{
            
			int i;
			i = jdbcType;
			return i;
		}
		
		public virtual void setJdbcType(int jdbcType)
		{
            
			this.jdbcType = jdbcType;
		}
		
		public virtual string getJdbcTypeStr()
		{
            
			string s;
			s = com.valvirel.core.jdbc.metadata.JdbcTypes.toString(jdbcType);
			return s;
		}
		
		public virtual string getSqlTypeStr()
		{
            
			string s;
			// The override wins; otherwise the inherited or driver default, which may be null.
			s = sqlType == null ? getDefSqlType() : sqlType;
			return s;
		}
		
		private string getDefSqlType()
		{
            
			string s;
			JdbcTypeMapping dm;
			// Chained defaults: a database-specific mapping returns the effective value of the
			// database-independent mapping, which in turn is its own override or the driver value.
			if (database != null)
			{
                s = getAllMapping().getSqlTypeStr();
			}
			else
			{
				dm = getDriverMapping();
				s = dm != null ? dm.getSqlType() : null;
			}
			return s;
		}
		
		public virtual MdValue getSqlType()
		{
            
			MdValue v;
			v = createMdValue(sqlType);
			v.setDefText(getDefSqlType());
			// Offers the data store's SQL type names but still accepts free text.
			v.setPickList(ds.getSQLTypeList());
			v.setOnlyFromPickList(false);
			return v;
		}
		
		public virtual void setSqlType(MdValue v)
		{
            
			// The text may be null, which clears the override; changed then recomputes the empty
			// flag.
			sqlType = v.getText();
			changed();
		}
		
		public virtual string getLengthStr()
		{
            
			string s;
			s = length == null ? getDefLength() : length;
			return s;
		}
		
		private string getDefLength()
		{
            
			string s;
			JdbcTypeMapping dm;
			if (database != null)
			{
                s = getAllMapping().getLengthStr();
			}
			else
			{
				dm = getDriverMapping();
				// Driver length is an int, turned into decimal text, for example 255 becomes
				// "255".
				s = dm != null ? java.lang.Integer.toString(dm.getLength()) : null;
			}
			return s;
		}
		
		public virtual MdValue getLength()
		{
            
			MdValue v;
			// Integer value object for length, unlike the plain text value used for sqlType.
			v = createMdValueInt(length);
			v.setDefText(getDefLength());
			return v;
		}
		
		public virtual void setLength(MdValue v)
		{
            
			length = v.getText();
			changed();
		}
		
		public virtual string getScaleStr()
		{
            
			string s;
			s = scale == null ? getDefScale() : scale;
			return s;
		}
		
		private string getDefScale()
		{
            
			string s;
			JdbcTypeMapping dm;
			if (database != null)
			{
                s = getAllMapping().getScaleStr();
			}
			else
			{
				dm = getDriverMapping();
				s = dm != null ? java.lang.Integer.toString(dm.getScale()) : null;
			}
			return s;
		}
		
		public virtual MdValue getScale()
		{
            
			MdValue v;
			// Integer value object, as for length.
			v = createMdValueInt(scale);
			v.setDefText(getDefScale());
			return v;
		}
		
		public virtual void setScale(MdValue v)
		{
            
			scale = v.getText();
			changed();
		}
		
		
		/// <summary>
		/// Turns a driver tri-state code into pick-list text: 1 gives "false", 2 gives "true", any
		/// other code gives "?".
		/// </summary>
		private string triStateToStr(int v)
		{
            string result = "";
            
			switch (v)
			{
				
                case 1: 
                    result = "false";
                    break;
				
                case 2: 
                    result = "true";
                    break;
				
                default: 
                    result = "?";
                    break;
				
			}
            
			return result;
		}
		
		public virtual string getNullsStr()
		{
            
			string s;
			// Unlike getSqlTypeStr, this falls back straight to the driver mapping and not to
			// getDefNulls, so a database-specific mapping does not see the database-independent
			// override here. It returns null when there is neither an override nor a driver
			// mapping.
			s = nulls == null && getDriverMapping() != null ? triStateToStr(getDriverMapping().getNulls()) : nulls;
			return s;
		}
		
		private string getDefNulls()
		{
            
			string s;
			JdbcTypeMapping dm;
			if (database != null)
			{
                s = getAllMapping().getNullsStr();
			}
			else
			{
				dm = getDriverMapping();
				s = dm != null ? triStateToStr(dm.getNulls()) : null;
			}
			return s;
		}
		
		public virtual MdValue getNulls()
		{
            
			MdValue v;
			v = createMdValue(nulls);
			v.setDefText(getDefNulls());
			// Restricted to the boolean pick list, matching the "true"/"false" text produced by
			// triStateToStr.
			v.setPickList(PickLists.BOOLEAN);
			return v;
		}
		
		public virtual void setNulls(MdValue v)
		{
            
			nulls = v.getText();
			changed();
		}
		
		public virtual string getEqualityTestStr()
		{
            
			string s;
			// Same fallback as getNullsStr: straight to the driver mapping, skipping the
			// database-independent mapping.
			s = equalityTest == null && getDriverMapping() != null ? triStateToStr(getDriverMapping().getEqualityTest()) : equalityTest;
			return s;
		}
		
		private string getDefEqualityTest()
		{
            
			string s;
			JdbcTypeMapping dm;
			if (database != null)
			{
                s = getAllMapping().getEqualityTestStr();
			}
			else
			{
				dm = getDriverMapping();
				s = dm != null ? triStateToStr(dm.getEqualityTest()) : null;
			}
			return s;
		}
		
		public virtual MdValue getEqualityTest()
		{
            
			MdValue v;
			v = createMdValue(equalityTest);
			v.setDefText(getDefEqualityTest());
			v.setPickList(PickLists.BOOLEAN);
			return v;
		}
		
		public virtual void setEqualityTest(MdValue v)
		{
            
			equalityTest = v.getText();
			changed();
		}
		
		public virtual string getConverterStr()
		{
            
			JdbcConverterFactory cq;
			string s;
			// With no override, this reports the class name of the driver's converter factory. If
			// there is no driver mapping or no factory, it returns the converter field, which is
			// then null.
			if (converter == null && getDriverMapping() != null)
			{
                cq = getDriverMapping().getConverterFactory();
                
				if (cq != null)
				{
                    s = com.ms.vjsharp.lang.ObjectImpl.getClass(cq).getName();
                    return s;
				}
			}
            return converter;
		}
		
		private string getDefConverter()
		{
            
			string s;
			JdbcTypeMapping dm;
			JdbcConverterFactory cf;
			if (database != null)
			{
                s = getAllMapping().getConverterStr();
			}
			else
			{
				dm = getDriverMapping();
				if (dm != null)
				{
                    cf = dm.getConverterFactory();
					s = cf != null ? com.ms.vjsharp.lang.ObjectImpl.getClass(cf).getName() : null;
				}
				else
				{
					s = null;
				}
			}
			return s;
		}
		
		public virtual MdValue getConverter()
		{
            
			MdValue v;
			string s;
			// Class-name value; the converter pick list is offered but free text is accepted.
			v = createMdClassNameValue(converter);
			v.setPickList(PickLists.JDBC_CONVERTER);
			v.setOnlyFromPickList(false);
			s = getDefConverter();
			// Shows "none" as the default text when no default converter can be found.
			v.setDefText(s == null ? "none" : s);
			return v;
		}
		
		public virtual void setConverter(MdValue v)
		{
            
			converter = v.getText();
			changed();
		}
		
		/// <summary>
		/// Writes a fixed token order: type name unquoted, then database, sqlType, length, scale,
		/// nulls, equalityTest and converter quoted. read depends on this exact order.
		/// </summary>
		public virtual void write(StringList s)
		{
            
			s.append(com.valvirel.core.jdbc.metadata.JdbcTypes.toString(jdbcType));
			s.appendQuoted(database);
			s.appendQuoted(sqlType);
			s.appendQuoted(length);
			s.appendQuoted(scale);
			s.appendQuoted(nulls);
			s.appendQuoted(equalityTest);
			s.appendQuoted(converter);
		}
		
		public virtual void read(StringListParser p)
		{
            
			// Reads the tokens in the same order write produced them, then recomputes the empty
			// flag.
			jdbcType = com.valvirel.core.jdbc.metadata.JdbcTypes.parse(p.nextString());
			database = p.nextQuotedString();
			sqlType = p.nextQuotedString();
			length = p.nextQuotedString();
			scale = p.nextQuotedString();
			nulls = p.nextQuotedString();
			equalityTest = p.nextQuotedString();
			converter = p.nextQuotedString();
			changed();
		}
		
		public virtual int compareTo(object o)
		{
            
			MdJdbcTypeMapping m;
			int n;
			m = (MdJdbcTypeMapping)o;
			// Sorts first by type code. For equal codes, a null database sorts before any named
			// one, for example null against "x" gives -1. Two named databases compare as strings.
			n = jdbcType - m.jdbcType;
			if (n != 0)
			{
                return n;
			}
			if (database == null && m.database == null)
			{
				return 0;
			}
			if (database == null)
			{
				return -1;
			}
			if (m.database == null)
			{
                return 1;
			}
			return com.ms.vjsharp.lang.StringImpl.compareTo(database, m.database);
		}
		
		public virtual MdJdbcTypeMapping.Key getKey()
		{
            
			MdJdbcTypeMapping.Key k;
			// Key built from the same two fields that compareTo uses, so mappings that compare as
			// 0 give equal keys.
			k = new MdJdbcTypeMapping.Key(jdbcType, database);
			return k;
		}
		
		/// <summary>
		/// The underscore methods adapt this class to IMdJdbcTypeMapping; the jdbc type is exposed
		/// read-only as its name.
		/// </summary>
		public virtual IMdValue _getJdbcType()
		{
            
			string s;
			IMdValue v;
			s = getJdbcTypeStr();
			v = (IMdValue)new MdValue(s);
			return v;
		}
		
		public virtual IMdValue _getSqlType()
		{
            
			IMdValue v;
			v = (IMdValue)getSqlType();
			return v;
		}
		
		public virtual void _setSqlType(IMdValue v)
		{
            
			// Requires an MdValue; any other IMdValue implementation throws InvalidCastException.
			setSqlType((MdValue)v);
		}
		
		public virtual IMdValue _getLength()
		{
            
			IMdValue v;
			v = (IMdValue)getLength();
			return v;
		}
		
		public virtual void _setLength(IMdValue v)
		{
            
			setLength((MdValue)v);
		}
		
		public virtual IMdValue _getScale()
		{
            
			IMdValue v;
			v = (IMdValue)getScale();
			return v;
		}
		
		public virtual void _setScale(IMdValue v)
		{
            
			setScale((MdValue)v);
		}
		
		public virtual IMdValue _getNulls()
		{
            
			IMdValue v;
			v = (IMdValue)getNulls();
			return v;
		}
		
		public virtual void _setNulls(IMdValue v)
		{
            
			setNulls((MdValue)v);
		}
		
		
		/// <summary>
		/// Appends this mapping as a typeMapping element to the given node.
		/// </summary>
		/// <param name="parentNode"></param>
		public virtual void write(XmlNode parentNode)
		{
            // New elements are created in the parent's namespace so they match their siblings.
            XmlDocument doc = parentNode.OwnerDocument;
			string ns = parentNode.NamespaceURI;
            XmlElement typeMapping = doc.CreateElement("typeMapping", ns);
			XmlElement adoTypeNode = doc.CreateElement("ADOType", ns);
			// The type name is always written.
			adoTypeNode.AppendChild(doc.CreateTextNode(JdbcTypes.toString(jdbcType)));
			typeMapping.AppendChild(adoTypeNode);
			// Each of the optional fields sqlType, length, scale and nulls becomes a child element
			// only when its override is non-null. database, equalityTest and converter are not
			// written by this method.
			if (sqlType != null)
			{
				XmlElement sqlTypeNode = doc.CreateElement("SQLType", ns);
				sqlTypeNode.AppendChild(doc.CreateTextNode(sqlType));
				typeMapping.AppendChild(sqlTypeNode);
			}
			if (length != null)
			{
				XmlElement lengthNode = doc.CreateElement("Length", ns);
				lengthNode.AppendChild(doc.CreateTextNode(length));
				typeMapping.AppendChild(lengthNode);
			}
			if (scale != null)
			{
				XmlElement scaleNode = doc.CreateElement("Scale", ns);
				scaleNode.AppendChild(doc.CreateTextNode(scale));
				typeMapping.AppendChild(scaleNode);
			}
			if (nulls != null)
			{
				XmlElement nullsNode = doc.CreateElement("Nulls", ns);
				nullsNode.AppendChild(doc.CreateTextNode(nulls));
				typeMapping.AppendChild(nullsNode);
			}
			// The element is attached only after all its children are built.
			parentNode.AppendChild(typeMapping);
		}

		/// <summary>
		/// Hash key on type code plus optional database, with null-safe equality.
		/// </summary>
		[JavaFlags(41)]
		public class Key
		{
			private int jdbcType;
			private string database;
			public Key(int jdbcType, string database)
			{
				this.jdbcType = jdbcType;
				this.database = database;
			}
			public override int GetHashCode()
			{
				// A null database hashes to the bare type code, for example 12. Otherwise the hash
				// is the string hash plus the code. Equal keys therefore hash equally.
				return database == null ? jdbcType : com.ms.vjsharp.lang.StringImpl.hashCode(database) + jdbcType;
			}
			public override bool Equals(object o)
			{
				MdJdbcTypeMapping.Key k;
				// Expects another Key; any other type throws InvalidCastException.
				k = (MdJdbcTypeMapping.Key)o;
				if (jdbcType != k.jdbcType)
				{
					return false;
				}
				if (database == null)
				{
                    return k.database == null;
				}
				// Databases compare case-sensitively; null matches only null.
				return k.database != null && k.database.Equals(database);
			}
		}
	}
}
