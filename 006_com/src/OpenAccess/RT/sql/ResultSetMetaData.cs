using System;

namespace OpenAccess.RT.sql
{
	/// <summary>
	/// Describes the columns of a result set; columns are numbered from 1.
	/// </summary>
	[com.ms.vjsharp.cor.JavaInterface()]
	public interface ResultSetMetaData
	{
		int getColumnCount();
		bool isAutoIncrement(int column);
		bool isCaseSensitive(int column);
		bool isSearchable(int column);
		bool isCurrency(int column);
		/// <summary>
		/// One of DatabaseMetaData's columnNoNulls, columnNullable or columnNullableUnknown.
		/// </summary>
		int isNullable(int column);
		bool isSigned(int column);
		int getColumnDisplaySize(int column);
		String getColumnLabel(int column);
		String getColumnName(int column);
		String getSchemaName(int column);
		int getPrecision(int column);
		int getScale(int column);
		String getTableName(int column);
		String getCatalogName(int column);
		/// <summary>
		/// One of the Types codes.
		/// </summary>
		int getColumnType(int column);
		String getColumnTypeName(int column);
		bool isReadOnly(int column);
		bool isWritable(int column);
		bool isDefinitelyWritable(int column);
		String getColumnClassName(int column);
	}
}
