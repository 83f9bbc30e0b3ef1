using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Globalization;

using java.util;

using OpenAccess.Config.Sql;

using OpenAccess.RT.sql;

namespace OpenAccess.RT.Adonet2Generic.Impl
{
	/// <summary> This interface is used by OpenAccess to wrap different providers.</summary>
	internal interface IADOFactory
	{
		/// <summary>
		/// Whether parameters are written as "?" placeholders rather than named ones.
		/// </summary>
		bool ParamNameQuestionMark();
		String ParamName(int i);
		/// <summary> Connects to the database. </summary>
		IDbConnection CreateConnection(ConnectionString conString);
		
		IDbDataParameter CreateParameter(int pos, Object parameterValue, System.Data.DbType dbType, int sqlType);
			
		IDbDataParameter CreateParameter(System.String name, Object parameterValue, System.Data.DbType dbType, int sqlType);
		
		/// <summary>
		/// rowNum is a hint; a provider may ignore it.
		/// </summary>
		void SetFetchSize(CommandImp command, int rowNum);

		/// <summary> This is supposed to map an appropriate provider implementation of SQLException</summary>
		Exception MapException(Exception exc);
		
		ResultSet GetTables(ConnectionImp conImp, String s, String s1, String s2, String[] arrays);
		
		ResultSet GetColumns(ConnectionImp conImp, String catalog, String schemaPattern, String tableName, String columnNamePattern);
		
		ResultSet GetPrimaryKeys(ConnectionImp conImp, String catalog, String schema, String table);
		
		ResultSet GetIndexInfo(ConnectionImp conImp, String catalog, String schema, String table, bool unique, bool approximate);
		
		ResultSet GetImportedKeys(ConnectionImp conImp, String catalog, String schema, String table);

		object WrapDecimal(Decimal dec);

		/// <summary>
		/// Returns the decimal as text formatted with culture, or null for a database null.
		/// </summary>
		String ReadDecimal(System.Data.IDataReader reader, System.Int32 colIdx, CultureInfo culture);

		ConnectionImp PrepareConnection(IDbConnection con, Properties props, String id);

		Object AdaptParameterType(ulong x);

		IDataReader OutputParamReader(object x);

		int GetDefaultLengthOrPrecision(int type);

		int GetDefaultLengthOrPrecision(System.Data.DbType type);

		String MapConnectionString(ConnectionString conString);

		bool HasRows(IDataReader rdr);

		/// <summary>
		/// True in ADO means to adaptively evaluate the metadata-protocol of the server.
		/// However, sometimes ADO detects the constraints at the cost of invalid null-values.
		/// Instead of that we want to set this flag here.
		/// </summary>
		bool ResolveImmediately
		{
			get;
		}

		Object GetLastInsertId(IDbCommand command);

		/// <summary> If the DB supports inserting generated keys then return true.
		/// For MySQL this is only the case if there is an identity column.
		/// </summary>
		/// <returns></returns>
		bool UpdateNeedsReader();

	}
}
