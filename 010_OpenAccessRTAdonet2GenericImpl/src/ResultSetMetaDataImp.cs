/*
 * Answers column metadata questions for an IDataReader through the ResultSetMetaData interface,
 * reading the reader's schema table once at construction. Each column of the result is one row of
 * that table, and callers give 1-based column numbers that are shifted to 0-based row indexes.
 * Only the column count, column name and catalog name are answered from the table; the remaining
 * members throw an SQLException that names the member.
 */
using System;
using OpenAccess.RT.sql;
using System.Data;

namespace OpenAccess.RT.Adonet2Generic.Impl
{
    /// <summary>
    /// Implements the ResultSetMetaData interface.
    /// </summary>
    class ResultSetMetaDataImp : ResultSetMetaData
    {
        /// <summary>
        /// A snapshot of the reader's schema, with one row per result column; later calls read only
        /// this table and never the reader.
        /// </summary>
        private DataTable dataTable;

        internal ResultSetMetaDataImp(IDataReader reader)
        {
            // The reader must still be able to return its schema at this point, because the table
            // is captured here and reused for every later call.
            dataTable = reader.GetSchemaTable();
        }

        /// <summary>
        /// Returns the exception instead of throwing it, so callers write "throw
        /// NotImplementedYet(...)"; for example, "getScale" produces the message "Not implemented
        /// yet: ResultSetMetaDataImp.getScale".
        /// </summary>
        private static Exception NotImplementedYet(string s)
        {
            return new SQLException("Not implemented yet: ResultSetMetaDataImp." + s);
        }

        /// <summary>
        /// Columns are numbered from 1 here, as in getColumnName, and the catalog is read from
        /// the BaseCatalogName schema field when the provider supplies it.
        /// </summary>
        public string getCatalogName(int column)
        {
            // Column 1 maps to Rows[0]; a column number of 0 or one above the count indexes
            // outside the collection, and DataRowCollection throws for that.
            DataRow row = dataTable.Rows[column - 1];
            // Checks for the column first because the schema table may not have a BaseCatalogName
            // field; "as string" turns a DBNull value into null.
            return dataTable.Columns.Contains("BaseCatalogName") ? row["BaseCatalogName"] as string : null;
        }

        public string getColumnClassName(int column)
        {
            throw NotImplementedYet("getColumnClassName");
        }

        public int getColumnCount()
        {
            // Counts rows, not columns, of the schema table, because each row describes one result
            // column.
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
            // Uses the same 1-based indexing as getCatalogName, but casts the value directly
            // instead of using "as".
            return (string)dataTable.Rows[column - 1]["ColumnName"];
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
    } // end of class ResultSetMetaDataImp
} // end of namespace OpenAccess.RT.Adonet2Generic.Impl
