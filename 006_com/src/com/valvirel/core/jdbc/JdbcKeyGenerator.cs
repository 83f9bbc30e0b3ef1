using System;
using com.ms.vjsharp.cor;
using com.valvirel.core.jdbc.metadata;
using OpenAccess.RT.sql;

namespace com.valvirel.core.jdbc
{
	/// <summary>
	/// Generates the primary keys of new rows of a class table: before the insert (pre insert
	/// generators, e.g. a last used number table) or after it (post insert generators, which read
	/// the key the database gave the row).
	/// </summary>
	[JavaInterface]
	public interface JdbcKeyGenerator
	{
		/// <summary>Adds the tables the generator needs (e.g. its key table) to set.</summary>
		void addKeyGenTables(java.util.HashSet set, JdbcMetaDataBuilder mdb);

		bool isPostInsertGenerator();

		/// <summary>The insert must name the key columns even though the key is read back.</summary>
		bool needsExtraPkDuringInsert();

		/// <summary>The key is an auto increment or identity column.</summary>
		bool isAutoIncPostInsertGenerator();

		/// <summary>SQL appended to the insert that returns the key (post insert), or null.</summary>
		String getPostInsertSQLSuffix(JdbcTable classTable);

		/// <summary>Reads the key of the row just inserted through stat into data.</summary>
		void generatePrimaryKeyPost(String className, JdbcTable classTable, Object[] data, Connection con, Statement stat);

		/// <summary>Puts the key of the next new row into data; newObjectCount rows of the table
		/// are about to be inserted.</summary>
		void generatePrimaryKeyPre(String className, JdbcTable classTable, int newObjectCount, Object[] data, Connection con);

		/// <summary>Called once with a connection before the first key is generated.</summary>
		void init(String className, JdbcTable classTable, Connection con);

		/// <summary>Keys are generated on a connection of their own, committed at once, so
		/// they are never rolled back.</summary>
		bool isRequiresOwnConnection();
	}
}
