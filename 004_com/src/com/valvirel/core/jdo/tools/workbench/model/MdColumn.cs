namespace com.valvirel.core.jdo.tools.workbench.model
{
	using System;
	using JdbcColumn = com.valvirel.core.jdbc.metadata.JdbcColumn;
	using JdbcTypes = com.valvirel.core.jdbc.metadata.JdbcTypes;

	/// <summary>
	/// Model of a column definition: the db-column extension element of a field, a reference or
	/// a link table. Values not set in the element default to the compiled column (JdbcColumn)
	/// and then to the Defaults given by the owner (e.g. the primary key column of a
	/// referenced class).
	/// </summary>
	public class MdColumn : GraphColumn, OpenAccess.Sdk.IDEMetaData.IMdColumn
	{
		private const int JDBC_LENGTH = 101;
		private const int JDBC_SCALE = 102;
		private const int JDBC_NULLS = 103;
		private const int JDBC_COLUMN_NAME = 105;
		private const int JDBC_TYPE = 107;
		private const int JDBC_SQL_TYPE = 109;
		private const int JDBC_CONVERTER = 110;

		private MdElement element;
		private MdColumnOwner owner;
		private JdbcColumn jdbcColumn;
		private Defaults def;
		private GraphTable table;
		private bool primaryKey;
		private String shared;

		public MdColumn(MdElement element)
		{
			this.element = element;
		}

		/// <summary>
		/// Default values for the parts of a column that are not set explicitly.
		/// </summary>
		public abstract class Defaults
		{
			public virtual String getType() { return null; }
			public virtual String getSqlType() { return null; }
			public virtual String getLength() { return null; }
			public virtual String getScale() { return null; }
			public virtual String getNulls() { return null; }
			public virtual String getShared() { return null; }
			public virtual String getConverter() { return null; }
		}

		public virtual MdElement getElement()
		{
			return element;
		}

		public virtual void setOwner(MdColumnOwner owner)
		{
			this.owner = owner;
		}

		public virtual void setJdbcColumn(JdbcColumn jdbcColumn)
		{
			this.jdbcColumn = jdbcColumn;
		}

		public virtual JdbcColumn getJdbcColumn()
		{
			return jdbcColumn;
		}

		public virtual void setDef(Defaults def)
		{
			this.def = def;
		}

		public virtual void setTable(GraphTable table)
		{
			this.table = table;
		}

		public virtual GraphTable getTable()
		{
			return table;
		}

		public virtual void setPrimaryKey(bool primaryKey)
		{
			this.primaryKey = primaryKey;
		}

		public virtual bool isPrimaryKey()
		{
			return primaryKey;
		}

		private String get(int key)
		{
			return XmlUtils.getExtension(element, key);
		}

		/// <summary>
		/// Sets or (for an empty value) removes one part. The owner hears when the element turns
		/// empty or non-empty and when the type changes.
		/// </summary>
		private void set(int key, MdValue v)
		{
			bool wasEmpty = element.isEmpty();
			XmlUtils.setExtension(element, key, v == null ? null : v.getText());
			if (owner != null)
			{
				if (wasEmpty != element.isEmpty())
					owner.columnEmptyChanged(this);
				if (key == JDBC_TYPE || key == JDBC_SQL_TYPE)
					owner.columnTypeChanged(this);
			}
		}

		private static MdValue value(String text, String defText)
		{
			MdValue v = new MdValue(text);
			v.setDefText(defText);
			v.setOnlyFromPickList(false);
			return v;
		}

		public virtual String getNameStr()
		{
			return get(JDBC_COLUMN_NAME);
		}

		public virtual String getDefName()
		{
			return jdbcColumn != null ? jdbcColumn.name : null;
		}

		public virtual MdValue getName()
		{
			return value(getNameStr(), getDefName());
		}

		public virtual void setName(MdValue v)
		{
			set(JDBC_COLUMN_NAME, v);
		}

		public virtual String getTypeStr()
		{
			return get(JDBC_TYPE);
		}

		public virtual String getDefType()
		{
			if (jdbcColumn != null)
				return JdbcTypes.toString(jdbcColumn.jdbcType);
			return def != null ? def.getType() : null;
		}

		public virtual MdValue getType()
		{
			return value(getTypeStr(), getDefType());
		}

		public virtual void setType(MdValue v)
		{
			set(JDBC_TYPE, v);
		}

		public virtual MdValue getSqlType()
		{
			String d = jdbcColumn != null ? jdbcColumn.sqlType : (def != null ? def.getSqlType() : null);
			return value(get(JDBC_SQL_TYPE), d);
		}

		public virtual void setSqlType(MdValue v)
		{
			set(JDBC_SQL_TYPE, v);
		}

		public virtual MdValue getLength()
		{
			String d = jdbcColumn != null ? java.lang.Integer.toString(jdbcColumn.length) : (def != null ? def.getLength() : null);
			return value(get(JDBC_LENGTH), d);
		}

		public virtual void setLength(MdValue v)
		{
			set(JDBC_LENGTH, v);
		}

		public virtual MdValue getScale()
		{
			String d = jdbcColumn != null ? java.lang.Integer.toString(jdbcColumn.scale) : (def != null ? def.getScale() : null);
			return value(get(JDBC_SCALE), d);
		}

		public virtual void setScale(MdValue v)
		{
			set(JDBC_SCALE, v);
		}

		public virtual MdValue getNulls()
		{
			String d = jdbcColumn != null ? (jdbcColumn.nulls ? "true" : "false") : (def != null ? def.getNulls() : null);
			MdValue v = value(get(JDBC_NULLS), d);
			v.setPickList(PickLists.BOOLEAN);
			v.setOnlyFromPickList(true);
			return v;
		}

		public virtual void setNulls(MdValue v)
		{
			set(JDBC_NULLS, v);
		}

		public virtual MdValue getJdbcConverter()
		{
			String d = def != null ? def.getConverter() : null;
			return value(get(JDBC_CONVERTER), d);
		}

		public virtual void setJdbcConverter(MdValue v)
		{
			set(JDBC_CONVERTER, v);
		}

		/// <summary>
		/// Whether the column is shared with another field; kept with the model only.
		/// </summary>
		public virtual MdValue getShared()
		{
			MdValue v = value(shared, def != null ? def.getShared() : "false");
			v.setPickList(PickLists.BOOLEAN);
			v.setOnlyFromPickList(true);
			return v;
		}

		public virtual void setShared(MdValue v)
		{
			shared = v == null ? null : v.getText();
		}

		public virtual String getColumnName()
		{
			String s = getNameStr();
			return s != null ? s : getDefName();
		}

		public virtual String getComment()
		{
			return jdbcColumn != null ? jdbcColumn.comment : null;
		}

		/// <summary>
		/// The column as it appears in a create table statement, e.g. "name VARCHAR(50) NOT NULL".
		/// </summary>
		public virtual String getSqlDDL()
		{
			System.Text.StringBuilder s = new System.Text.StringBuilder();
			String name = getColumnName();
			if (name != null)
				s.Append(name).Append(' ');
			String sqlType = getSqlType().ToString();
			if (sqlType != null)
			{
				s.Append(sqlType);
				String len = getLength().ToString();
				if (len != null && len.Length > 0 && !len.Equals("0"))
				{
					s.Append('(').Append(len);
					String scale = getScale().ToString();
					if (scale != null && scale.Length > 0 && !scale.Equals("0"))
						s.Append(',').Append(scale);
					s.Append(')');
				}
			}
			if ("false".Equals(getNulls().ToString()))
				s.Append(" NOT NULL");
			return s.ToString().Trim();
		}

		/// <summary>
		/// Writes the name of the compiled column into the element when none is set, so the
		/// mapping keeps using the same column.
		/// </summary>
		public virtual void writeNameToMetaData()
		{
			if (getNameStr() == null && getDefName() != null)
				XmlUtils.setExtension(element, JDBC_COLUMN_NAME, getDefName());
		}
		public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getColumnName() { return getName(); }
		public virtual void _setColumnName(OpenAccess.Sdk.IDEMetaData.IMdValue v) { setName((MdValue)v); }
		public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getJdbcType() { return getType(); }
		public virtual void _setJdbcType(OpenAccess.Sdk.IDEMetaData.IMdValue v) { setType((MdValue)v); }
		public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getLength() { return getLength(); }
		public virtual void _setLength(OpenAccess.Sdk.IDEMetaData.IMdValue v) { setLength((MdValue)v); }
		public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getScale() { return getScale(); }
		public virtual void _setScale(OpenAccess.Sdk.IDEMetaData.IMdValue v) { setScale((MdValue)v); }
	}
}
