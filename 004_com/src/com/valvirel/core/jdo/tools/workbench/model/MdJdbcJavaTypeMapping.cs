/*
 * Models one editable row of the workbench's type-mapping table: a type name, optionally tied to a
 * database, plus string overrides for the JDBC type, SQL type, length, scale, nulls, equality
 * test, converter and enabled flag. A null override means "not set", and each getXxxStr method
 * then falls back to a default resolved through the data store: first a custom JDBC type mapping
 * chosen by jdbcTypeCode, then the database-less entry for the same type when a database is set,
 * then the driver's mapping. The getXxx methods wrap override and default into MdValue objects
 * with pick lists for editing, and each setter stores the text and recomputes the empty flag. Rows
 * round-trip through StringList in a fixed field order, are written as XML typeMapping elements,
 * and are ordered by compareTo or keyed by Key.
 */
using System;
using System.Xml;
using com.ms.vjsharp.cor;
using com.ms.vjsharp.lang;
using com.valvirel.core;
using com.valvirel.core.jdbc;
using com.valvirel.core.jdbc.metadata;
using com.valvirel.core.util;
using com.valvirel.core.util.classhelper;

namespace com.valvirel.core.jdo.tools.workbench.model
{
    [JavaInterfaces("2;java/lang/Comparable;OpenAccess/Sdk/IDEMetaData/IMdJdbcJavaTypeMapping;")]
    public partial class MdJdbcJavaTypeMapping : java.lang.Comparable, OpenAccess.Sdk.IDEMetaData.IMdJdbcJavaTypeMapping
    {
        /// <summary>
        /// Data store that answers every default lookup; it must be non-null before any default is
        /// resolved.
        /// </summary>
        private MdDataStore ds;
        private string javaType;
        private string database;
        private string jdbcType;
        /// <summary>
        /// Zero means no custom JDBC type mapping, so getCustomTypeMapping returns null and
        /// defaults come from the database or driver chain.
        /// </summary>
        private int jdbcTypeCode;
        private string sqlType;
        private string length;
        private string scale;
        private string nulls;
        private string equalityTest;
        private string converter;
        private string enabled;
        /// <summary>
        /// Derived in setJavaType from javaType and used as the primary sort key in compareTo.
        /// </summary>
        private string javaTypePackageLast;
        /// <summary>
        /// True while no override field is set; kept up to date by changed() and also rewritten by
        /// isEmpty().
        /// </summary>
        private bool empty;
        /// <summary>
        /// Custom rows sort before non-custom rows in compareTo.
        /// </summary>
        private bool custom;

        public MdJdbcJavaTypeMapping(MdDataStore ds)
        {
            this.ds = ds;
            // A new row has every override null, so it starts out empty.
            empty = true;
        }

        /// <summary>
        /// Counts only null overrides; an override equal to its default still makes the row
        /// non-empty here, unlike isEmpty().
        /// </summary>
        private void changed()
        {
            empty = (sqlType == null)
                    && (length == null)
                    && (scale == null)
                    && (nulls == null)
                    && (equalityTest == null)
                    && (converter == null)
                    && (enabled == null)
                    && (jdbcType == null);
        }

        private MdValue createMdValue(string s)
        {
            return new MdValue(s);
        }

        private MdValue createMdClassNameValue(string s)
        {
            return new MdClassNameValue(s);
        }

        /// <summary>
        /// Length and scale use this integer-valued MdValue; the other text fields use plain
        /// MdValue, and the converter uses a class-name value.
        /// </summary>
        private MdValueInt createMdValueInt(string s)
        {
            return new MdValueInt(s);
        }

        /// <summary>
        /// Looser than changed(): an override that equals its resolved default also counts as
        /// unset, so a row whose values match the defaults is empty. The converter is the exception
        /// and must be null. The result is stored back into the empty field as well as returned.
        /// </summary>
        public virtual bool isEmpty()
        {
            return empty = (sqlType == null || sqlType.Equals(getDefSqlType()))
                           && (length == null || length.Equals(getDefLength()))
                           && (scale == null || scale.Equals(getDefScale()))
                           && (nulls == null || nulls.Equals(getDefNulls()))
                           && (equalityTest == null ||
                               equalityTest.Equals(getDefEqualityTest()))
                           && (enabled == null ||
                               enabled.Equals(getDefEnabled()))
                           && (jdbcType == null ||
                               jdbcType.Equals(getDefJdbcType()))
                           && converter == null;
        }

        public virtual string getJavaType()
        {
            return javaType;
        }

        public virtual string getJavaTypePackageLast()
        {
            return javaTypePackageLast;
        }

        /// <summary>
        /// When the helper reports a nullable type for the name, the name is replaced by the one
        /// ClassHelper gives for that type before it is stored.
        /// </summary>
        public virtual void setJavaType(string javaType)
        {
            Type nullableType = OpenAccess.SPI.Util.DotNetMetaDataHelper.GetDotNetNullableType(javaType);
            if (nullableType != null)
            {
                java.lang.Class javaClass = java.lang.Class.FromType(nullableType);
                javaType = ClassHelper.get().FromClass(javaClass).getName();
            }

            this.javaType = javaType;
            if (javaType != null)
            {
                // The sort key is only recomputed for a non-null name; a null name leaves the
                // previous key in place.
                javaTypePackageLast = MdUtils.putClassNameFirst(javaType);
            }
            else
            {
                javaType = null;
            }
        }

        public virtual string getDatabase()
        {
            return database;
        }

        public virtual void setDatabase(string database)
        {
            this.database = database;
        }

        /// <summary>
        /// Driver-level mapping for this type, ignoring database; may be null when the driver has
        /// none.
        /// </summary>
        private JdbcJavaTypeMapping getDriverMapping()
        {
            JdbcJavaTypeMapping m = ds.lookupDriverJavaTypeMapping(javaType);
            return m;
        }

        /// <summary>
        /// Looks up the same type with a null database, so a database-specific row takes its
        /// defaults from the general row. That general row has database null and resolves its own
        /// defaults from the driver, e.g. javaType T with database D reads T/null, which reads the
        /// driver mapping for T.
        /// </summary>
        private MdJdbcJavaTypeMapping getAllMapping()
        {
            MdJdbcJavaTypeMapping m = ds.getJavaTypeMapping(javaType, null);
            return m;
        }

        private MdJdbcTypeMapping getCustomTypeMapping()
        {
            // Only rows with a nonzero jdbcTypeCode consult the data store's JDBC type mapping for
            // this database.
            return jdbcTypeCode == 0 ? null : ds.getTypeMapping(jdbcTypeCode, database);
        }

        public virtual string getJdbcTypeStr()
        {
            return jdbcType != null ? jdbcType : getDefJdbcType();
        }

        /// <summary>
        /// Unlike most other defaults, the JDBC type skips the custom type mapping step and goes
        /// straight to the general row or the driver.
        /// </summary>
        private string getDefJdbcType()
        {
            JdbcJavaTypeMapping m;
            if (database != null)
            {
                return getAllMapping().getJdbcTypeStr();
            }
            else
            {
                m = getDriverMapping();
                return m != null
                       ? JdbcTypes.toString(m.getJdbcType()) : null;
            }
        }

        public virtual MdValue getJdbcType()
        {
            MdValue v = createMdValue(jdbcType);
            v.setDefText(getDefJdbcType());
            v.setPickList(PickLists.JDBC_TYPE);
            return v;
        }

        /// <summary>
        /// Delegates to the string overload, which is expected to keep jdbcType and jdbcTypeCode in
        /// step.
        /// </summary>
        public virtual void setJdbcType(MdValue v)
        {
            setJdbcType(v.getText());
        }

        public virtual int getJdbcTypeCode()
        {
            return jdbcTypeCode;
        }

        public virtual string getSqlTypeStr()
        {
            return sqlType != null ? sqlType : getDefSqlType();
        }

        /// <summary>
        /// Resolution order: custom JDBC type mapping, then the general row when a database is set,
        /// then the driver's own SQL type, then the data store's mapping for the driver's JDBC type
        /// under the selected database. With no driver mapping the default is null.
        /// </summary>
        private string getDefSqlType()
        {
            MdJdbcTypeMapping m = getCustomTypeMapping();
            if (m != null)
            {
                return m.getSqlTypeStr();
            }
            if (database != null)
            {
                return getAllMapping().getSqlTypeStr();
            }
            JdbcJavaTypeMapping lm = getDriverMapping();
            if (lm != null)
            {
                String ss = lm.getSqlType();
                if (ss != null) return ss;
                m = ds.getTypeMapping(lm.getJdbcType(), ds.getSelectedDBImp());
                return m.getSqlTypeStr();
            }
            return null;
        }

        /// <summary>
        /// The editing value carries the override, the resolved default as its default text, and
        /// the data store's SQL type list as pick list.
        /// </summary>
        public virtual MdValue getSqlType()
        {
            MdValue v = createMdValue(sqlType);
            v.setDefText(getDefSqlType());
            v.setPickList(ds.getSQLTypeList());
            return v;
        }

        public virtual void setSqlType(MdValue v)
        {
            sqlType = v.getText();
            changed();
        }

        public virtual string getLengthStr()
        {
            return length != null ? length : getDefLength();
        }

        /// <summary>
        /// Same chain as the SQL type; a driver length of -1 counts as unset and falls through to
        /// the JDBC type mapping, while e.g. 255 is returned as the string "255".
        /// </summary>
        private string getDefLength()
        {
            MdJdbcTypeMapping m = getCustomTypeMapping();
            if (m != null)
            {
                return m.getLengthStr();
            }
            if (database != null)
            {
                return getAllMapping().getLengthStr();
            }
            JdbcJavaTypeMapping lm = getDriverMapping();
            if (lm != null)
            {
                int length = lm.getLength();
                if (length != -1)
                {
                    return java.lang.Integer.toString(length);
                }
                m = ds.getTypeMapping(lm.getJdbcType(), ds.getSelectedDBImp());
                return m.getLengthStr();
            }
            return null;
        }

        public virtual MdValue getLength()
        {
            MdValue v = createMdValueInt(length);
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
            return scale != null ? scale : getDefScale();
        }

        /// <summary>
        /// Same chain as length, with -1 again meaning the driver leaves scale unset.
        /// </summary>
        private string getDefScale()
        {
            MdJdbcTypeMapping m = getCustomTypeMapping();
            if (m != null)
            {
                return m.getScaleStr();
            }
            if (database != null)
            {
                return getAllMapping().getScaleStr();
            }
            JdbcJavaTypeMapping lm = getDriverMapping();
            if (lm != null)
            {
                int scale = lm.getScale();
                if (scale != -1)
                {
                    return java.lang.Integer.toString(scale);
                }
                m = ds.getTypeMapping(lm.getJdbcType(), ds.getSelectedDBImp());
                return m.getScaleStr();
            }
            return null;
        }

        public virtual MdValue getScale()
        {
            MdValue v = createMdValueInt(scale);
            v.setDefText(getDefScale());
            return v;
        }

        public virtual void setScale(MdValue v)
        {
            scale = v.getText();
            changed();
        }

        public virtual string getNullsStr()
        {
            return nulls != null ? nulls : getDefNulls();
        }

        /// <summary>
        /// Driver nulls value 1 yields "false" and 2 yields "true"; any other value falls through
        /// to the JDBC type mapping for the selected database.
        /// </summary>
        private string getDefNulls()
        {
            MdJdbcTypeMapping m = getCustomTypeMapping();
            if (m != null)
            {
                return m.getNullsStr();
            }
            if (database != null)
            {
                return getAllMapping().getNullsStr();
            }
            JdbcJavaTypeMapping lm = getDriverMapping();
            if (lm != null)
            {
                switch (lm.getNulls())
                {
                    case 1:
                        return "false";
                    case 2:
                        return "true";
                }
                m = ds.getTypeMapping(lm.getJdbcType(), ds.getSelectedDBImp());
                return m.getNullsStr();
            }
            return null;
        }

        public virtual MdValue getNulls()
        {
            MdValue v = createMdValue(nulls);
            v.setDefText(getDefNulls());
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
            return equalityTest != null ? equalityTest : getDefEqualityTest();
        }

        /// <summary>
        /// Same mapping of driver values 1 and 2 to "false" and "true" as getDefNulls, with the
        /// same fallback for other values.
        /// </summary>
        private string getDefEqualityTest()
        {
            MdJdbcTypeMapping m = getCustomTypeMapping();
            if (m != null)
            {
                return m.getEqualityTestStr();
            }
            if (database != null)
            {
                return getAllMapping().getEqualityTestStr();
            }
            JdbcJavaTypeMapping lm = getDriverMapping();
            if (lm != null)
            {
                switch (lm.getEqualityTest())
                {
                    case 1:
                        return "false";
                    case 2:
                        return "true";
                }
                m = ds.getTypeMapping(lm.getJdbcType(), ds.getSelectedDBImp());
                return m.getEqualityTestStr();
            }
            return null;
        }

        public virtual MdValue getEqualityTest()
        {
            MdValue v = createMdValue(equalityTest);
            v.setDefText(getDefEqualityTest());
            v.setPickList(PickLists.BOOLEAN);
            return v;
        }

        public virtual void setEqualityTest(MdValue v)
        {
            equalityTest = v.getText();
            changed();
        }

        public virtual string getEnabledStr()
        {
            return enabled != null ? enabled : getDefEnabled();
        }

        /// <summary>
        /// Enabled has no custom-mapping step and no JDBC type fallback, so a driver value other
        /// than 1 or 2, or no driver mapping, yields null.
        /// </summary>
        private string getDefEnabled()
        {
            JdbcJavaTypeMapping lm;
            if (database != null)
            {
                return getAllMapping().getEnabledStr();
            }
            lm = getDriverMapping();
            if (lm != null)
            {
                switch (lm.getEnabled())
                {
                    case 1:
                        return "false";
                    case 2:
                        return "true";
                }
            }
            return null;
        }

        public virtual MdValue getEnabled()
        {
            MdValue v = createMdValue(enabled);
            v.setDefText(getDefEnabled());
            v.setPickList(PickLists.BOOLEAN);
            return v;
        }

        public virtual void setEnabled(MdValue v)
        {
            enabled = v.getText();
            changed();
        }

        // just to get bool value for logic

        public virtual bool getEnabledBool()
        {
            if (enabled != null)
            {
                return enabled.Equals("true");
            }
            string defEnabled = getDefEnabled();
            return defEnabled == null || defEnabled.Equals("true");
        }

        public virtual string getConverterStr()
        {
            return converter != null ? converter : getDefConverter();
        }

        /// <summary>
        /// Same chain as the other defaults; a driver converter factory is reported by its class
        /// name.
        /// </summary>
        private string getDefConverter()
        {
            MdJdbcTypeMapping m = getCustomTypeMapping();
            if (m != null)
            {
                return m.getConverterStr();
            }
            if (database != null)
            {
                return getAllMapping().getConverterStr();
            }
            JdbcJavaTypeMapping lm = getDriverMapping();
            if (lm != null)
            {
                JdbcConverterFactory converter = lm.getConverterFactory();
                if (converter != null)
                {
                    return ObjectImpl.getClass(converter).getName();
                }
                m = ds.getTypeMapping(lm.getJdbcType(), ds.getSelectedDBImp());
                return m.getConverterStr();
            }
            return null;
        }

        public virtual MdValue getConverter()
        {
            // Free text is allowed as well as the pick list, since a converter is named by class.
            MdValue v = createMdClassNameValue(converter);
            v.setPickList(PickLists.JDBC_CONVERTER);
            v.setOnlyFromPickList(false);
            string defConverter = getDefConverter();
            // When no default converter resolves, the editor shows "none" rather than an empty
            // default.
            v.setDefText(defConverter != null ? defConverter : "none");
            return v;
        }

        public virtual void setConverter(MdValue v)
        {
            string c = v.getText();
            // An empty entry is normalised to null so that clearing the field counts as unset in
            // changed() and isEmpty().
            if (c != null && StringImpl.length(c) == 0)
            {
                c = null;
            }
            converter = c;
            changed();
        }

        public virtual bool isCustom()
        {
            return custom;
        }

        public virtual void setCustom(bool custom)
        {
            this.custom = custom;
        }

        /// <summary>
        /// Field order here must match read(). javaType is written unquoted and enabled is appended
        /// only when set, which makes it an optional trailing field.
        /// </summary>
        public virtual void write(StringList s)
        {
            s.append(javaType);
            s.appendQuoted(database);
            s.appendQuoted(jdbcType);
            s.appendQuoted(sqlType);
            s.appendQuoted(length);
            s.appendQuoted(scale);
            s.appendQuoted(nulls);
            s.appendQuoted(equalityTest);
            s.appendQuoted(converter);
            if (enabled != null)
            {
                s.appendQuoted(enabled);
            }
        }

        /// <summary>
        /// Reads fields in the order write() emits them; enabled is read only if more input
        /// remains. The type and JDBC type go through their setters so the sort key and type code
        /// are derived, and changed() runs last to recompute the empty flag from the loaded
        /// overrides.
        /// </summary>
        public virtual void read(StringListParser p)
        {
            setJavaType(p.nextString());
            database = p.nextQuotedString();
            setJdbcType(p.nextQuotedString());
            sqlType = p.nextQuotedString();
            length = p.nextQuotedString();
            scale = p.nextQuotedString();
            nulls = p.nextQuotedString();
            equalityTest = p.nextQuotedString();
            converter = p.nextQuotedString();
            if (p.hasNext())
            {
                enabled = p.nextQuotedString();
            }
            changed();
        }

        /// <summary>
        /// Orders custom rows before non-custom ones, then by the derived sort key, then puts a
        /// null database before any named one and compares named databases as strings. The argument
        /// must be an MdJdbcJavaTypeMapping or the cast throws.
        /// </summary>
        public virtual int compareTo(object o)
        {
            MdJdbcJavaTypeMapping m = (MdJdbcJavaTypeMapping) o;
            if (!m.custom && custom)
            {
                return -1;
            }
            if (m.custom && !custom)
            {
                return 1;
            }
            int c = StringImpl.compareTo(javaTypePackageLast,
                m.javaTypePackageLast);
            if (c != 0) return c;
            if (database == null)
            {
                return m.database == null ? 0 : -1;
            }
            if (m.database == null)
            {
                return 1;
            }
            return StringImpl.compareTo(database, m.database);
        }

        /// <summary>
        /// A fresh key each call, built from the type and database as they are now.
        /// </summary>
        public virtual Key getKey()
        {
            return new Key(javaType, database);
        }

        [JavaFlags(41)]
        public class Key
        {
            private string javaType;
            private string database;

            public Key(string javaType, string database)
            {
                this.javaType = javaType;
                this.database = database;
            }

            /// <summary>
            /// Combines the type's hash with the database's hash when present, e.g. a key with
            /// database null hashes the same as the bare type name.
            /// </summary>
            public override int GetHashCode()
            {
                int hash = StringImpl.hashCode(javaType);
                if (database != null)
                {
                    hash += StringImpl.hashCode(database);
                }
                return hash;
            }

            /// <summary>
            /// Type names compare through StringImpl.equals; databases match only when both are
            /// null or both are equal strings. The argument must be a Key or the cast throws.
            /// </summary>
            public override bool Equals(object o)
            {
                Key k = (Key) o;
                return StringImpl.equals(javaType, k.javaType)
                       && (database == null
                           ? k.database == null
                           : k.database != null
                             && StringImpl.equals(k.database, database));
            }

            public virtual string getJavaType()
            {
                return javaType;
            }

            public virtual string getDatabase()
            {
                return database;
            }

            public override string ToString()
            {
                // Null parts print as "null", e.g. a type with no database gives the type name
                // followed by " null".
                return (javaType ?? "null") + " " + (database ?? "null");
            }

            public virtual object MemberwiseClone()
            {
                // The object returned is the shallow copy from Object.MemberwiseClone.
                com.ms.vjsharp.lang.ObjectImpl.clone(this);
                return base.MemberwiseClone();
            }
        }

        /// <summary>
        /// Lists only non-null fields, each as a label and value followed by a space.
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder buf = new System.Text.StringBuilder();

            if (javaType != null)
            {
                buf.Append("javaType: " + javaType + " ");
            }
            if (database != null)
            {
                buf.Append("database: " + database + " ");
            }
            if (jdbcType != null)
            {
                buf.Append("jdbcType: " + jdbcType + " ");
            }
            if (sqlType != null)
            {
                buf.Append("sqlType: " + sqlType + " ");
            }
            if (length != null)
            {
                buf.Append("length: " + length + " ");
            }
            if (scale != null)
            {
                buf.Append("scale: " + scale + " ");
            }
            if (nulls != null)
            {
                buf.Append("nulls: " + nulls + " ");
            }
            if (converter != null)
            {
                buf.Append("converter: " + converter + " ");
            }
            if (equalityTest != null)
            {
                buf.Append("equalityTest: " + equalityTest + " ");
            }
            if (equalityTest != null)
            {
                buf.Append("custom: " + (custom ? "true" : "false"));
            }
            return buf.ToString();
        }


        #region IMdJdbcJavaTypeMapping Members

        /// <summary>
        /// Interface adapters: the getters return the typed MdValue, and the setters cast the
        /// incoming IMdValue to MdValue, which throws InvalidCastException for any other
        /// implementation.
        /// </summary>
        public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getSqlType()
        {
            OpenAccess.Sdk.IDEMetaData.IMdValue v = getSqlType();
            return v;
        }

        public virtual void _setSqlType(OpenAccess.Sdk.IDEMetaData.IMdValue v)
        {
            setSqlType((MdValue)v);
        }

        public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getLength()
        {
            OpenAccess.Sdk.IDEMetaData.IMdValue v = getLength();
            return v;
        }

        public virtual void _setLength(OpenAccess.Sdk.IDEMetaData.IMdValue v)
        {
            setLength((MdValue)v);
        }

        public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getScale()
        {
            OpenAccess.Sdk.IDEMetaData.IMdValue v = getScale();
            return v;
        }

        public virtual void _setScale(OpenAccess.Sdk.IDEMetaData.IMdValue v)
        {
            setScale((MdValue)v);
        }

        public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getNulls()
        {
            OpenAccess.Sdk.IDEMetaData.IMdValue v = getNulls();
            return v;
        }

        public virtual void _setNulls(OpenAccess.Sdk.IDEMetaData.IMdValue v)
        {
            setNulls((MdValue)v);
        }

        public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getJdbcType()
        {
            OpenAccess.Sdk.IDEMetaData.IMdValue v = getJdbcType();
            return v;
        }

        public virtual void _setJdbcType(OpenAccess.Sdk.IDEMetaData.IMdValue v)
        {
            setJdbcType((MdValue)v);
        }

        #endregion


        /// <summary>
        /// Writes a typeMapping element in the parent's namespace holding the type and only the
        /// JDBC type, SQL type, length, scale and nulls overrides that are set; database, equality
        /// test, converter and enabled are not written.
        /// </summary>
        public virtual void write(XmlNode parentNode)
        {
            XmlDocument document = parentNode.OwnerDocument;
            string ns = parentNode.NamespaceURI;

            XmlElement typeMapping = document.CreateElement("typeMapping", ns);

            // Keeps only the text before the first comma, e.g. "System.Int32, mscorlib" becomes
            // "System.Int32". This also overwrites the stored javaType, and a null javaType throws
            // here.
            if (javaType.IndexOf(",") > -1)
                javaType = javaType.Substring(0, javaType.IndexOf(","));

            XmlElement CLRType = document.CreateElement("CLRType", ns);
            CLRType.AppendChild(document.CreateTextNode(javaType));
            typeMapping.AppendChild(CLRType);

            if (jdbcType != null)
            {
                XmlElement ADOType = document.CreateElement("ADOType", ns);
                ADOType.AppendChild(document.CreateTextNode(jdbcType));
                typeMapping.AppendChild(ADOType);
            }

            if (sqlType != null)
            {
                XmlElement SQLType = document.CreateElement("SQLType", ns);
                SQLType.AppendChild(document.CreateTextNode(sqlType));
                typeMapping.AppendChild(SQLType);
            }

            if (length != null)
            {
                XmlElement Length = document.CreateElement("Length", ns);
                Length.AppendChild(document.CreateTextNode(length));
                typeMapping.AppendChild(Length);
            }

            if (scale != null)
            {
                XmlElement Scale = document.CreateElement("Scale", ns);
                Scale.AppendChild(document.CreateTextNode(scale));
                typeMapping.AppendChild(Scale);
            }

            if (nulls != null)
            {
                XmlElement Nulls = document.CreateElement("Nulls", ns);
                Nulls.AppendChild(document.CreateTextNode(nulls));
                typeMapping.AppendChild(Nulls);
            }
            parentNode.AppendChild(typeMapping);
        }

        public virtual object MemberwiseClone()
        {
            // The object returned is the shallow copy from Object.MemberwiseClone, so the copy
            // shares the same data store.
            com.ms.vjsharp.lang.ObjectImpl.clone(this);
            return base.MemberwiseClone();
        }
    }
}
