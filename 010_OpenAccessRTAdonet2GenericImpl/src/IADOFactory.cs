using System;
using System.Data;
using com.valvirel.core.metadata;

namespace OpenAccess.RT.Adonet2Generic.Impl
{
	/// <summary>
	/// Provider-specific behaviour behind the generic ADO.NET layer: connections, parameters,
	/// metadata queries, value conversion and error mapping.
	/// </summary>
	internal interface IADOFactory
	{
		/// <summary>
		/// Whether parameters are written as question marks rather than by name.
		/// </summary>
		bool ParamNameQuestionMark();
		string ParamName(int i);

		///<summary>
		/// Creates a new Connection. PlaceHolder for ado driver
		/// specific handling. 
		///</summary>
		///<param name="conString">The connection string</param>
		IDbConnection CreateConnection(OpenAccess.Config.Sql.ConnectionString conString);


		/// <summary>
		/// Creates a new Parameter.
		/// </summary>
		/// <param name="pos">Position of Parameter starting with zero</param>
		/// <param name="parameterValue">Value of the parameter</param>
		/// <param name="dbType">ADO.NET DbType</param>
		/// <param name="sqlType">SQL type</param>
		IDbDataParameter CreateParameter(int pos, object parameterValue,
			DbType dbType, int sqlType);


		/// <summary>
		/// Creates a new Parameter.
		/// </summary>
		/// <param name="name">Name of the parameter in the SQL String. Name may include a Prefix.</param>
		/// <param name="parameterValue">Value of the parameter</param>
		/// <param name="dbType">ADO.NET DbType</param>
		/// <param name="sqlType">SQL type</param>
		IDbDataParameter CreateParameter(string name, object parameterValue,
			DbType dbType, int sqlType);


		/// <summary>
		/// Sets the fetchsize for the number of rows to be fetched with the first
		/// read. If the value is not possible, handles correct error mapping while 
		/// throwing an exception. 
		/// </summary>
		/// <param name="rowNum">RowNum</param>
		void SetFetchSize(CommandImp command, int rowNum);

		/// <summary>
		/// Maps exceptions to OpenAccess exceptions.
		/// </summary>
		/// <param name="exc">The exception to be mapped</param>
		/// <returns>The mapped exception. Should be thrown by caller. </returns>
		Exception MapException(Exception exc);



		/// <summary>
		/// Reads meta data for the tables.
		/// </summary>
		RT.sql.ResultSet GetTables(ConnectionImp conImp, string catalog, string schemaPattern, string tableNamePattern, string[] types);

		/// <summary>
		/// Reads meta data for the columns.
		/// </summary>
		RT.sql.ResultSet GetColumns(ConnectionImp conImp, string catalog,
			string schemaPattern, string tableName, string columnNamePattern);

		/// <summary>
		/// Reads meta data for the primary keys.
		/// </summary>
		RT.sql.ResultSet GetPrimaryKeys(ConnectionImp conImp, string catalog, string schema, string table);

		/// <summary>
		/// Reads meta data for the indices
		/// </summary>
		RT.sql.ResultSet GetIndexInfo(ConnectionImp conImp, string catalog, string schema, string table,
			bool unique, bool approximate);

		/// <summary>
		/// Reads meta data for the imported keys
		/// </summary>
		RT.sql.ResultSet GetImportedKeys(ConnectionImp conImp, string catalog, string schema, string table);

		/// <summary>
		/// Wraps a decimal for usage as a parameter value
		/// </summary>
		object WrapDecimal(decimal dec);

		/// <summary>
		/// Reads a decimal from a data reader. Returns null if the sql value is null.
		/// </summary>
		string ReadDecimal(IDataReader reader, int colIdx, System.Globalization.CultureInfo culture);

		/// <summary>
		/// After Creating a new Connection the props from the odf.conf 
		/// file are set through this method. This allows the Factory to handle
		/// driver specific exceptions. 
		/// </summary>
		/// <param name="con">The current connection</param>
		/// <param name="props">The connection properties</param>
		/// <returns>The con-Param</returns>
		ConnectionImp PrepareConnection(IDbConnection con, java.util.Properties props, string id);

		/// <summary>
		/// Handles the mapping of the unsigned long object type for output params. This type
		/// is not recognized as a valid parameter type by OCI.Net, therefore mapping must 
		/// be performed.
		/// </summary>
		/// <param name="x">Value to map</param>
		/// <returns>mapped value</returns>
		object AdaptParameterType(ulong x);

		/// <summary>
		/// Turns an output parameter value into a reader.
		/// </summary>
		/// <param name="x">The output object (Usually IDataReader). It will be a fatal
		/// internal error if the value is of another type</param>
		/// <returns>The IDataReader</returns>
		IDataReader OutputParamReader(object x);

		/// <summary>
		/// Returns whether readers are resolved immediately.
		/// </summary>
		bool ResolveImmediately
		{
			// When true, ScrollableDataReader buffers all rows and closes the source reader at
			// construction.
			get;
		}

		/// <summary>
		/// Returns the default length or precision for the column type.
		/// </summary>
		/// <param name="type">The jdbc column type</param>
		/// <returns>The default length or precision</returns>
		int GetDefaultLengthOrPrecision(int type);

		/// <summary>
		/// Returns the default length or precision for the column type.
		/// </summary>
		/// <param name="type">The ADO.net DbType</param>
		/// <returns>The default length or precision</returns>
		int GetDefaultLengthOrPrecision(DbType type);

		/// <summary>
		/// Returns driver and provider specific connection string.
		/// </summary>
		/// <param name="conString">The parsed connection string</param>
		/// <returns>The provider specific connection string</returns>
		string MapConnectionString(OpenAccess.Config.Sql.ConnectionString conString);

	
        /// <summary>
        /// Reports whether a reader has rows, letting providers supply their own check.
        /// </summary>
        bool HasRows(IDataReader rdr);

		/// <summary>
		/// Returns the identifier generated by the last insert, read from the given reader.
		/// </summary>
		object GetLastInsertId(IDataReader r);

		/// <summary>
		/// Whether update statements have to be executed through a reader.
		/// </summary>
		bool UpdateNeedsReader();
	}
}
