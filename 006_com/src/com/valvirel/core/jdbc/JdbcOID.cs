using System;
using com.ms.vjsharp.cor;
using com.valvirel.core.common;
using com.valvirel.core.jdbc.metadata;
using OpenAccess.RT.sql;

namespace com.valvirel.core.jdbc
{
	/// <summary>
	/// An OID of a JDBC store: the values of the primary key columns of the class's table.
	/// </summary>
	[JavaInterface]
	public interface JdbcOID : OID
	{
		/// <summary>Sets the key values as parameters from firstParam on; returns the next
		/// parameter index.</summary>
		int setParams(PreparedStatement ps, int firstParam);

		/// <summary>As setParams(ps, firstParam) with the given (e.g. foreign key) columns.</summary>
		int setParams(PreparedStatement ps, int firstParam, JdbcColumn[] pkc);

		/// <summary>Reads the key values from the columns from firstCol on; false if they are
		/// null (no row referenced).</summary>
		bool copyKeyFields(ResultSet rs, int firstCol);

		Object[] getKeyValues();

		void setKeyValues(Object[] values);
	}
}
