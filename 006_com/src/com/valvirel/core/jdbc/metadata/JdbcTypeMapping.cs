using System;
namespace com.valvirel.core.jdbc.metadata
{
	/// <summary>
	/// How columns of one JDBC type are created on one database: the SQL type, default length
	/// and scale, whether the column allows nulls, whether it can be compared for equality (for
	/// changed-value locking) and the factory of the converter that reads and writes it. The
	/// drivers supply one per type; a data store may override them.
	/// </summary>
	public class JdbcTypeMapping
	{
		/// <summary>Values of nulls, equalityTest and enabled: not set, false, true.</summary>
		public const int NOT_SET = 0;
		public const int FALSE = 1;
		public const int TRUE = 2;

		private String database;
		private int jdbcType;
		private String sqlType;
		private int length = -1;
		private int scale = -1;
		private int nulls;
		private int equalityTest;
		private JdbcConverterFactory converterFactory;
		private int enabled;

		public JdbcTypeMapping()
		{
		}

		public JdbcTypeMapping(String sqlType, int length, int scale, int nulls, int equalityTest, JdbcConverterFactory converterFactory)
		{
			this.sqlType = sqlType;
			this.length = length;
			this.scale = scale;
			this.nulls = nulls;
			this.equalityTest = equalityTest;
			this.converterFactory = converterFactory;
		}

		/// <summary>
		/// True if this mapping is for jdbcType and applies to database: one without a database
		/// applies to all of them.
		/// </summary>
		public virtual bool match(int jdbcType, String database)
		{
			return this.jdbcType == jdbcType && (this.database == null || this.database.Equals(database));
		}

		/// <summary>
		/// Fill every value not set here from t. Values set here win.
		/// </summary>
		public virtual void copyFrom(JdbcTypeMapping t)
		{
			if (jdbcType == 0)
			{
				jdbcType = t.jdbcType;
			}
			if (sqlType == null)
			{
				sqlType = t.sqlType;
			}
			if (length < 0)
			{
				length = t.length;
			}
			if (scale < 0)
			{
				scale = t.scale;
			}
			if (nulls == NOT_SET)
			{
				nulls = t.nulls;
			}
			if (equalityTest == NOT_SET)
			{
				equalityTest = t.equalityTest;
			}
			if (converterFactory == null)
			{
				converterFactory = t.converterFactory;
			}
			if (enabled == NOT_SET)
			{
				enabled = t.enabled;
			}
		}

		public virtual String getDatabase()
		{
			return database;
		}

		public virtual void setDatabase(String database)
		{
			this.database = database;
		}

		public virtual int getJdbcType()
		{
			return jdbcType;
		}

		public virtual void setJdbcType(int jdbcType)
		{
			this.jdbcType = jdbcType;
		}

		public virtual String getSqlType()
		{
			return sqlType;
		}

		public virtual void setSqlType(String sqlType)
		{
			this.sqlType = sqlType;
		}

		public virtual int getLength()
		{
			return length;
		}

		public virtual void setLength(int length)
		{
			this.length = length;
		}

		public virtual int getScale()
		{
			return scale;
		}

		public virtual void setScale(int scale)
		{
			this.scale = scale;
		}

		public virtual int getNulls()
		{
			return nulls;
		}

		public virtual void setNulls(int nulls)
		{
			this.nulls = nulls;
		}

		public virtual int getEqualityTest()
		{
			return equalityTest;
		}

		public virtual void setEqualityTest(int equalityTest)
		{
			this.equalityTest = equalityTest;
		}

		public virtual JdbcConverterFactory getConverterFactory()
		{
			return converterFactory;
		}

		public virtual void setConverterFactory(JdbcConverterFactory converterFactory)
		{
			this.converterFactory = converterFactory;
		}

		public virtual int getEnabled()
		{
			return enabled;
		}

		public virtual void setEnabled(int enabled)
		{
			this.enabled = enabled;
		}

		public virtual Object MemberwiseClone()
		{
			return base.MemberwiseClone();
		}

		public override String ToString()
		{
			return JdbcTypes.toString(jdbcType) + " " + database + " " + sqlType + "(" + length + "," + scale + ")";
		}
	}
}
