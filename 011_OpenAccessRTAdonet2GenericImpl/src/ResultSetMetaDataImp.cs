/*
 * Answers result-set column metadata from the schema table the reader returns when this object is
 * created. Each schema row describes one result column, so the 1-based column numbers of the
 * ResultSetMetaData calls map to row index column - 1. Only the column count, column name and
 * catalog name are answered; every other member throws a SQLException built by NotImplementedYet.
 */
using System;
using System.Data;
using OpenAccess.RT.sql;

namespace OpenAccess.RT.Adonet2Generic.Impl
{
	/// <summary> ResultSetMetaData for ado.net. It just gets schemaInfo form reader and stores it.
	/// </summary>
	class ResultSetMetaDataImp:ResultSetMetaData
	{
		private DataTable dataTable;

		internal ResultSetMetaDataImp(IDataReader reader)
		{
			// The schema is captured once here, so later calls never touch the reader and keep
			// working after it is closed.
			dataTable = reader.GetSchemaTable();
		}

		/// <summary>
		/// Returns the exception instead of throwing it so each caller can write throw
		/// NotImplementedYet(...) and satisfy the compiler's return-path check.
		/// </summary>
		private static Exception NotImplementedYet(string s)
		{
			return new SQLException("Not implemented yet: ResultSetMetaDataImp." + s);
		}

		#region ResultSetMetaData implementation
		/// <summary>
		/// Takes a 1-based column number and reads the BaseCatalogName item of the schema row,
		/// when the provider supplies it.
		/// </summary>
		public string getCatalogName(int column)
		{
			// Column 1 reads Rows[0]; a column of 0 or above the count makes the row collection
			// throw.
			DataRow row = dataTable.Rows[column - 1];
			// Some providers omit the BaseCatalogName schema column, hence the Contains check; a
			// DBNull value becomes null through the as cast.
			return dataTable.Columns.Contains("BaseCatalogName") ? row["BaseCatalogName"] as string : null;
		}

		public string getColumnClassName(int column)
		{
			throw NotImplementedYet("getColumnClassName");
		}

		public int getColumnCount()
		{
			// One schema row per result column, so the row count is the column count.
			return dataTable.Rows.Count;
		}

		public int getColumnDisplaySize(int column)
		{
			throw NotImplementedYet("getColumnDisplaySize");
		}

		public string getColumnLabel(int column)
		{
			throw NotImplementedYet("getColumnLabel");
		}

		public string getColumnName(int column)
		{
			// The direct cast throws if the provider stores DBNull in ColumnName.
			return (string) dataTable.Rows[column - 1]["ColumnName"];
		}

		public int getColumnType(int column)
		{
			throw NotImplementedYet("getColumnType");
		}

		public string getColumnTypeName(int column)
		{
			throw NotImplementedYet("getColumnTypeName");
		}

		public int getPrecision(int column)
		{
			throw NotImplementedYet("getPrecision");
		}

		public int getScale(int column)
		{
			throw NotImplementedYet("getScale");
		}

		public string getSchemaName(int column)
		{
			throw NotImplementedYet("getSchemaName");
		}

		public string getTableName(int column)
		{
			throw NotImplementedYet("getTableName");
		}

		public bool isAutoIncrement(int column)
		{
			throw NotImplementedYet("isAutoIncrement");
		}

		public bool isCaseSensitive(int column)
		{
			throw NotImplementedYet("isCaseSensitive");
		}

		public bool isCurrency(int column)
		{
			throw NotImplementedYet("isCurrency");
		}

		public bool isDefinitelyWritable(int column)
		{
			throw NotImplementedYet("isDefinitelyWritable");
		}

		public int isNullable(int column)
		{
			throw NotImplementedYet("isNullable");
		}

		public bool isReadOnly(int column)
		{
			throw NotImplementedYet("isReadOnly");
		}

		public bool isSearchable(int column)
		{
			throw NotImplementedYet("isSearchable");
		}

		public bool isSigned(int column)
		{
			throw NotImplementedYet("isSigned");
		}

		public bool isWritable(int column)
		{
			throw NotImplementedYet("isWritable");
		}

		#endregion
	}
}
