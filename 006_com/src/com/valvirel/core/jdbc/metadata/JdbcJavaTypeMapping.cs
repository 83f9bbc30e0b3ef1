using System;
using OpenAccess.Reflect;
namespace com.valvirel.core.jdbc.metadata
{
	/// <summary>
	/// How fields of one Java/.NET type are stored: the JDBC type of the column and, where they
	/// differ from the JdbcTypeMapping of that type, the column settings and converter. Values not
	/// set are filled from the JdbcTypeMapping by copyFrom. A field's own mapping (from its
	/// extensions) is of this class too.
	/// </summary>
	public class JdbcJavaTypeMapping : JdbcTypeMapping
	{
		private Class javaType;

		public JdbcJavaTypeMapping()
		{
		}

		public JdbcJavaTypeMapping(Class javaType, int jdbcType, bool nulls)
		{
			this.javaType = javaType;
			setJdbcType(jdbcType);
			setNulls(nulls ? TRUE : FALSE);
		}

		public JdbcJavaTypeMapping(Class javaType, int jdbcType, bool nulls, bool equalityTest) : this(javaType, jdbcType, nulls)
		{
			setEqualityTest(equalityTest ? TRUE : FALSE);
		}

		public JdbcJavaTypeMapping(Class javaType, int jdbcType, JdbcConverterFactory converterFactory)
		{
			this.javaType = javaType;
			setJdbcType(jdbcType);
			setConverterFactory(converterFactory);
		}

		public JdbcJavaTypeMapping(Class javaType, int jdbcType, JdbcConverterFactory converterFactory, bool equalityTest) : this(javaType, jdbcType, converterFactory)
		{
			setEqualityTest(equalityTest ? TRUE : FALSE);
		}

		public JdbcJavaTypeMapping(Class javaType, int jdbcType, int length, int scale, int nulls, JdbcConverterFactory converterFactory)
		{
			this.javaType = javaType;
			setJdbcType(jdbcType);
			setLength(length);
			setScale(scale);
			setNulls(nulls);
			setConverterFactory(converterFactory);
		}

		public JdbcJavaTypeMapping(Class javaType, int jdbcType, int length, int scale, int nulls, JdbcConverterFactory converterFactory, bool equalityTest) : this(javaType, jdbcType, length, scale, nulls, converterFactory)
		{
			setEqualityTest(equalityTest ? TRUE : FALSE);
		}

		public virtual Class getJavaType()
		{
			return javaType;
		}

		public virtual void setJavaType(Class javaType)
		{
			this.javaType = javaType;
		}

		/// <summary>
		/// Fill the values not set here from m, the Java type too.
		/// </summary>
		public virtual void copyFrom(JdbcJavaTypeMapping m)
		{
			if (javaType == null)
			{
				javaType = m.javaType;
			}
			base.copyFrom(m);
		}

		public override String ToString()
		{
			return (javaType == null ? "null" : javaType.getName()) + " -> " + base.ToString();
		}
	}
}
