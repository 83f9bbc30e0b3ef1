/*
 * Gives the converters here their common shape: subclasses supply get, set and getValueType, and
 * the rest of JdbcConverter gets defaults. The four-argument get ignores javaTypeCode and forwards
 * to the three-argument get, so a subclass needs only one read method. By default isOracleStyleLOB
 * is false and there is no not-null string. The set overloads taking an int or a ResultSet always
 * throw a fatal datastore exception, so a subclass reached through them must override them.
 */
using com.ms.vjsharp.cor;
using com.valvirel.core.common;
using com.valvirel.core.jdbc.metadata;
using com.valvirel.core.jdbc.sql.conv;
using OpenAccess.RT;
using OpenAccess.RT.sql;
using OpenAccess.Reflect;
using System;
using System.Runtime.CompilerServices;
namespace com.valvirel.core.jdbc.sql.conv
{
	[JavaInterfaces("1;com/valvirel/core/jdbc/JdbcConverter;")]
	public abstract class JdbcConverterBase : JdbcConverter
	{
		[JavaThrownExceptions("2;OpenAccess/RT/sql/SQLException;OpenAccess/RT/JDOFatalDataStoreException;")]
		public abstract Object get(ResultSet rs, int index, JdbcColumn col);

		[JavaThrownExceptions("2;OpenAccess/RT/sql/SQLException;OpenAccess/RT/JDOFatalDataStoreException;")]
		public abstract void set(PreparedStatement ps, int index, JdbcColumn col, Object value);

		public abstract Class getValueType();

		public virtual bool isOracleStyleLOB()
		{
			bool result = false;
			return result;
		}

		public virtual String getOracleStyleLOBNotNullString()
		{
			String result = null;
			return result;
		}

		/// <summary>
		/// javaTypeCode is dropped; overriding only the three-argument get is enough for both read
		/// paths.
		/// </summary>
		[JavaThrownExceptions("2;OpenAccess/RT/sql/SQLException;OpenAccess/RT/JDOFatalDataStoreException;")]
		public virtual Object get(ResultSet rs, int index, JdbcColumn col, int javaTypeCode)
		{
			Object result = get(rs, index, col);
			return result;
		}

		/// <summary>
		/// Throws instead of boxing the int and calling the Object set. The message names the
		/// overload that was reached.
		/// </summary>
		[JavaThrownExceptions("2;OpenAccess/RT/sql/SQLException;OpenAccess/RT/JDOFatalDataStoreException;")]
		public virtual void set(PreparedStatement ps, int index, JdbcColumn col, int value)
		{
			throw com.valvirel.core.common.BindingSupportImpl.getInstance().fatalDatastore("set(..int) called");
		}

		/// <summary>
		/// Writing through a ResultSet is refused in the same way, with a fatal datastore
		/// exception.
		/// </summary>
		[JavaThrownExceptions("2;OpenAccess/RT/sql/SQLException;OpenAccess/RT/JDOFatalDataStoreException;")]
		public virtual void set(ResultSet rs, int index, JdbcColumn col, Object value)
		{
			throw com.valvirel.core.common.BindingSupportImpl.getInstance().fatalDatastore("set(rs..) called");
		}

		/// <summary>
		/// ObjectImpl.clone is called and its result is ignored. The shallow copy returned by
		/// base.MemberwiseClone keeps the runtime type, so subclass fields are copied too.
		/// </summary>
		[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		[JavaFlags(4227076)]
		public virtual Object MemberwiseClone()
		{
			com.ms.vjsharp.lang.ObjectImpl.clone((Object)this);
			Object result = base.MemberwiseClone();
			return result;
		}

		[JavaFlags(4227073)]
		public override String ToString()
		{
			return com.ms.vjsharp.lang.ObjectImpl.jloToString((Object)this);
		}
	}
}
