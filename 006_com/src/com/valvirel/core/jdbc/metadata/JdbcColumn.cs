using System;
using com.valvirel.core.jdbc.sql.exp;
using OpenAccess.Reflect;
using OpenAccess.RT.sql;
namespace com.valvirel.core.jdbc.metadata
{
	/// <summary>
	/// A column of a JdbcTable: its name, JDBC and SQL type, size and the type of the values
	/// stored in it. Columns are built from a JdbcJavaTypeMapping (resolved for the field or the
	/// referenced primary key) and read and written through their converter, or directly through
	/// JdbcUtils by javaTypeCode when the mapping has none.
	/// </summary>
	public class JdbcColumn
	{
		public String name;
		public JdbcTable table;
		/// <summary>The java.sql.Types code of the column.</summary>
		public int jdbcType;
		/// <summary>The type of the values stored; may be null for columns read from a database.</summary>
		public Class javaType;
		/// <summary>MDStatics type code of javaType, used by JdbcUtils to read and write the value.</summary>
		public int javaTypeCode;
		public String sqlType;
		public int length;
		public int scale;
		public bool nulls;
		/// <summary>False if values of this column cannot be compared with = (changed locking).</summary>
		public bool equalityTest;
		public bool pk;
		public bool autoinc;
		public bool foreignKey;
		public bool partOfIndex;
		/// <summary>Character data in a national character type (NCHAR, NVARCHAR, NTEXT).</summary>
		public bool isUnicode;
		public String comment;
		public JdbcConverter converter;
		/// <summary>
		/// Set for a column that also belongs to another field of the table (e.g. a foreign key
		/// that is part of the primary key). Shared columns are created once and not updated.
		/// </summary>
		private bool shared;

		public JdbcColumn()
		{
		}

		/// <summary>
		/// A column for values of the resolved mapping m (see JdbcMappingResolver.resolveMapping).
		/// The converter is made by the mapping's factory, if it has one.
		/// </summary>
		public JdbcColumn(JdbcJavaTypeMapping m, JdbcTypeRegistry jdbcTypeRegistry)
		{
			jdbcType = m.getJdbcType();
			sqlType = m.getSqlType();
			length = m.getLength() < 0 ? 0 : m.getLength();
			scale = m.getScale() < 0 ? 0 : m.getScale();
			nulls = m.getNulls() != JdbcTypeMapping.FALSE;
			equalityTest = m.getEqualityTest() != JdbcTypeMapping.FALSE;
			setJavaType(m.getJavaType());
			isUnicode = sqlType != null && sqlType.StartsWith("N", StringComparison.OrdinalIgnoreCase);
			JdbcConverterFactory f = m.getConverterFactory();
			if (f != null)
			{
				converter = f.createJdbcConverter(this, null, jdbcTypeRegistry);
			}
		}

		public virtual void setJavaType(Class javaType)
		{
			this.javaType = javaType;
			javaTypeCode = javaType == null ? 0 : com.valvirel.core.metadata.MDStaticUtils.toTypeCode(javaType);
		}

		/// <summary>The name without a schema or table in front ("s.t.c" gives "c").</summary>
		public virtual String getShortName()
		{
			int i = name == null ? -1 : name.LastIndexOf('.');
			return i < 0 ? name : name.Substring(i + 1);
		}

		public virtual void setTable(JdbcTable table)
		{
			this.table = table;
		}

		public virtual void setShared(bool shared)
		{
			this.shared = shared;
		}

		public virtual bool isShared()
		{
			return shared;
		}

		/// <summary>
		/// True if the column is written by inserts and updates of its field. A shared column is
		/// written by the field that owns it only.
		/// </summary>
		public virtual bool isForUpdate()
		{
			return !shared;
		}

		/// <summary>
		/// A copy that can be renamed and put in another table, e.g. a foreign key column made
		/// from the primary key column it references. Only the type settings are copied.
		/// </summary>
		public virtual JdbcColumn copy()
		{
			JdbcColumn c = new JdbcColumn();
			c.name = name;
			c.jdbcType = jdbcType;
			c.javaType = javaType;
			c.javaTypeCode = javaTypeCode;
			c.sqlType = sqlType;
			c.length = length;
			c.scale = scale;
			c.nulls = nulls;
			c.equalityTest = equalityTest;
			c.isUnicode = isUnicode;
			c.converter = converter;
			return c;
		}

		public virtual Object get(ResultSet rs, int index)
		{
			if (converter != null)
			{
				return converter.get(rs, index, this);
			}
			return com.valvirel.core.jdbc.JdbcUtils.get(rs, index, javaTypeCode, scale);
		}

		public virtual int getInt(ResultSet rs, int index)
		{
			if (converter != null)
			{
				Object o = converter.get(rs, index, this);
				if (o is java.lang.Number)
				{
					return ((java.lang.Number)o).intValue();
				}
				return o == null ? 0 : Convert.ToInt32(o);
			}
			return rs.getInt(index);
		}

		public virtual void set(PreparedStatement ps, int index, Object value)
		{
			if (converter != null)
			{
				converter.set(ps, index, this, value);
			}
			else
			{
				com.valvirel.core.jdbc.JdbcUtils.set(ps, index, value, javaTypeCode, jdbcType, this);
			}
		}

		public virtual void set(PreparedStatement ps, int index, int value)
		{
			if (converter != null)
			{
				converter.set(ps, index, this, value);
			}
			else
			{
				com.valvirel.core.jdbc.JdbcUtils.set(ps, index, value, javaTypeCode, jdbcType);
			}
		}

		/// <summary>
		/// An expression selecting this column from the table of se.
		/// </summary>
		public virtual SqlExp toSqlExp(SelectExp se)
		{
			return new ColumnExp(this, se, null);
		}

		public override String ToString()
		{
			return name + " " + JdbcTypes.toString(jdbcType) + " " + sqlType + "(" + length + "," + scale + ")" + (nulls ? " null" : " not null") + (pk ? " pk" : "");
		}
	}
}
