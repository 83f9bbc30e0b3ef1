/*
 * Answers each database metadata query by passing its arguments, together with the stored
 * connection, straight to the factory, which builds and returns the ResultSet. Both fields are set
 * once in the constructor and not changed afterwards, so one instance always queries through the
 * same connection and factory.
 */
using OpenAccess.RT;
using OpenAccess.RT.sql;

namespace OpenAccess.RT.Adonet2Generic.Impl
{
	partial class DatabaseMetaDataImp : DatabaseMetaData
	{
		#region Implementation details

		/// <summary>
		/// Passed as the first argument of every factory call below.
		/// </summary>
		protected ConnectionImp conImp;
		IADOFactory factory;

		public DatabaseMetaDataImp(ConnectionImp conImp, IADOFactory factory)
		{
			this.conImp = conImp;
			this.factory = factory;
		}

		#endregion

		#region DatabaseMetaData Members

		public ResultSet getColumns(string catalog, string schemaPattern, string tableNamePattern, string columnNamePattern)
		{
			return factory.GetColumns(conImp, catalog, schemaPattern, tableNamePattern, columnNamePattern);
		}

		public ResultSet getImportedKeys(string catalog, string schema, string table)
		{
			return factory.GetImportedKeys(conImp, catalog, schema, table);
		}

		public ResultSet getIndexInfo(string catalog, string schema, string table, bool unique, bool approximate)
		{
			return factory.GetIndexInfo(conImp, catalog, schema, table, unique, approximate);
		}

		public ResultSet getPrimaryKeys(string catalog, string schema, string table)
		{
			return factory.GetPrimaryKeys(conImp, catalog, schema, table);
		}

		/// <summary>
		/// The four arguments reach GetTables unchanged and in the same order.
		/// </summary>
		public ResultSet getTables(string s, string s1, string s2, string[] arrays)
		{
			return factory.GetTables(conImp, s, s1, s2, arrays);
		}

		#endregion
	}
}
