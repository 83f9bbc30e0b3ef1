using System;
namespace com.valvirel.core.jdbc.sql
{
	/// <summary>
	/// Makes up the names of the tables, columns, constraints and indexes that the mapping does
	/// not name. The generator remembers the names in use so that the names it makes up are
	/// unique: table names in the schema, column names in their table. Array arguments hold the
	/// names already given (null for one to generate) and receive the generated ones.
	/// </summary>
	public interface JdbcNameGenerator
	{
		/// <summary>Reserve a table name given by the mapping.</summary>
		void addTableName(String name);

		/// <summary>Reserve a column name given by the mapping.</summary>
		void addColumnName(String tableName, String columnName);

		bool isColumnInUse(String tableName, String columnName);

		/// <summary>The table of a class (the name without namespace, e.g. "Ns.OrderLine" gives "order_line").</summary>
		String generateClassTableName(String className);

		/// <summary>The primary key column of a class with datastore identity.</summary>
		String generateDatastorePKName(String tableName);

		/// <summary>The column holding the class id in the table of a class hierarchy.</summary>
		String generateClassIdColumnName(String tableName);

		/// <summary>The column holding the version of a class with version optimistic locking.</summary>
		String generateVersionColumnName(String tableName);

		String generateFieldColumnName(String tableName, String fieldName, bool primaryKey);

		/// <summary>The foreign key columns of a reference to the table refTableName with primary key refPkNames.</summary>
		void generateRefFieldColumnNames(String tableName, String fieldName, String[] columnNames, String refTableName, String[] refPkNames);

		/// <summary>The columns of a reference to any class: the class id column first, then the key columns.</summary>
		void generatePolyRefFieldColumnNames(String tableName, String fieldName, String[] columnNames);

		/// <summary>The link table of a collection or map field.</summary>
		String generateLinkTableName(String tableName, String fieldName, String valueTableName);

		/// <summary>The columns of the link table referencing the owner (table mainTableName, primary key mainPkNames).</summary>
		void generateLinkTableMainRefNames(String linkTableName, String mainTableName, String[] mainPkNames, String[] columnNames);

		/// <summary>The columns of the link table referencing the values (table valueTableName, primary key valuePkNames).</summary>
		void generateLinkTableValueRefNames(String linkTableName, String valueTableName, String[] valuePkNames, String[] columnNames);

		/// <summary>The column of the link table holding a value that is not a reference.</summary>
		String generateLinkTableValueName(String linkTableName, bool key);

		/// <summary>The column of the link table holding the position of the value in the list.</summary>
		String generateLinkTableSequenceName(String linkTableName);

		String generatePkConstraintName(String tableName);

		String generateRefConstraintName(String tableName, String refTableName, String[] fkNames);

		String generateIndexName(String tableName, String[] columnNames);
	}
}
