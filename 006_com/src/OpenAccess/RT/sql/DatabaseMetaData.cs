using System;
using com.ms.vjsharp.cor;
using java = com.ms.vjsharp.cor;

namespace OpenAccess.RT.sql
{
	/// <summary>
	/// Comprehensive information about the database as a whole.
	/// <p>
	/// This interface is implemented by driver vendors to let users know the capabilities of a
	/// Database Management System (DBMS) in combination with
	/// the driver based on JDBC<SUP><font size="-2">TM</font></SUP>technology
	/// ("JDBC driver"). It is thus vendor-specific information.
	/// In reality there are two parts to this information. First, there is the basic information
	/// about the DBMS itself, such as supported SQL types. This information is returned by methods
	/// that are specified by this interface.
	/// <p>
	/// The second type of information is the description of the catalog
	/// (database) and other relationships that see between the
	/// tables offered by the catalog. This schema information, if supported by the DBMS, can be
	/// returned as specified methods in this interface.
	/// <p>
	/// The third type of information returned are lists of
	/// the SQL keywords, numeric functions, string + date + time + system functions, alias usage,
	/// join capabilities, group by support, etc.
	/// @version 1.50
	/// </summary>
	[JavaInterface]
	public interface DatabaseMetaData
	{
		/// <summary>
		/// Result codes for the PROCEDURE_TYPE column that getProcedures reports. They are compared
		/// by value, so they must keep these numbers.
		/// </summary>
		public const int procedureResultUnknown = 0;
		public const int procedureNoResult = 1;
		public const int procedureReturnsResult = 2;
		/// <summary>
		/// Parameter kinds for the COLUMN_TYPE column that getProcedureColumns reports. The numbers
		/// do not follow declaration order: Result is 3 and sits between InOut (2) and Out (4), and
		/// Return is 5. Code that ranks or ranges over these values must not assume the order in
		/// which they are listed here.
		/// </summary>
		public const int procedureColumnUnknown = 0;
		public const int procedureColumnIn = 1;
		public const int procedureColumnInOut = 2;
		public const int procedureColumnOut = 4;
		public const int procedureColumnReturn = 5;
		public const int procedureColumnResult = 3;
		/// <summary>
		/// Nullability codes for procedure parameters and result columns. 0 means no nulls, 1 means
		/// nullable and 2 means unknown, which is the same numbering as the column and type
		/// nullability sets below.
		/// </summary>
		public const int procedureNoNulls = 0;
		public const int procedureNullable = 1;
		public const int procedureNullableUnknown = 2;
		/// <summary>
		/// Nullability codes for the NULLABLE column of getColumns. They share the numbering 0, 1
		/// and 2 with the procedure and type sets, but they are separate constants and each set
		/// should be used only with its own result column.
		/// </summary>
		public const int columnNoNulls = 0;
		public const int columnNullable = 1;
		public const int columnNullableUnknown = 2;
		/// <summary>
		/// Scope codes for the SCOPE column of getBestRowIdentifier. The scope argument of that
		/// method takes these same values. The values 0 to 2 overlap with the bestRow pseudo codes
		/// that follow, so an int can only be read correctly if you know which column it came from.
		/// </summary>
		public const int bestRowTemporary = 0;
		public const int bestRowTransaction = 1;
		public const int bestRowSession = 2;
		/// <summary>
		/// PSEUDO_COLUMN codes for getBestRowIdentifier. They reuse 0 to 2, the same numbers as the
		/// scope codes above. Unknown is 0, so an unset or default int reads as "may or may not be
		/// a pseudo column".
		/// </summary>
		public const int bestRowUnknown = 0;
		public const int bestRowNotPseudo = 1;
		public const int bestRowPseudo = 2;
		/// <summary>
		/// PSEUDO_COLUMN codes for getVersionColumns. The numbers match the bestRow pseudo codes,
		/// but these are declared as a separate set.
		/// </summary>
		public const int versionColumnUnknown = 0;
		public const int versionColumnNotPseudo = 1;
		public const int versionColumnPseudo = 2;
		/// <summary>
		/// Codes for the UPDATE_RULE and DELETE_RULE columns that getImportedKeys, getExportedKeys
		/// and getCrossReference return. Restrict (1) and NoAction (3) are different values that
		/// describe the same behaviour, so a caller that tests for "no action" should accept either
		/// one. Values 5 to 7 describe deferrability, not a referential action.
		/// </summary>
		public const int importedKeyCascade = 0;
		public const int importedKeyRestrict = 1;
		public const int importedKeySetNull = 2;
		public const int importedKeyNoAction = 3;
		public const int importedKeySetDefault = 4;
		public const int importedKeyInitiallyDeferred = 5;
		public const int importedKeyInitiallyImmediate = 6;
		public const int importedKeyNotDeferrable = 7;
		/// <summary>
		/// Codes for the NULLABLE column of getTypeInfo. They use the same 0, 1 and 2 numbering as
		/// the column nullability codes.
		/// </summary>
		public const int typeNoNulls = 0;
		public const int typeNullable = 1;
		public const int typeNullableUnknown = 2;
		/// <summary>
		/// Codes for the SEARCHABLE column of getTypeInfo, listed from least to most support.
		/// typePredChar (1) means LIKE is supported only. typePredBasic (2) means everything except
		/// LIKE is supported. Because these two cover different operations, a higher number does
		/// not mean a superset of a lower one, except that typeSearchable (3) covers everything.
		/// </summary>
		public const int typePredNone = 0;
		public const int typePredChar = 1;
		public const int typePredBasic = 2;
		public const int typeSearchable = 3;
		/// <summary>
		/// Index TYPE codes for getIndexInfo. They are declared as short, unlike the int constants
		/// above, to match the short TYPE column. When TYPE is tableIndexStatistic, the row
		/// describes the table rather than an index: INDEX_NAME and COLUMN_NAME are null, and
		/// ORDINAL_POSITION is zero.
		/// </summary>
		public const short tableIndexStatistic = 0;
		public const short tableIndexClustered = 1;
		public const short tableIndexHashed = 2;
		public const short tableIndexOther = 3;

		/// <summary>
		/// Reports whether the current user can call every procedure that getProcedures returns.
		/// The attribute string marks SQLException as thrown for the runtime's exception mapping.
		/// This applies to every member that carries the same attribute.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool allProceduresAreCallable();

		/// <summary>
		/// Reports whether the current user can SELECT from every table that getTables returns.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool allTablesAreSelectable();

		/// <summary>
		/// Returns the URL for this DBMS.
		/// </summary>
		/// <returns> the URL for this DBMS or null if it cannot be
		/// generated
		/// </returns>
		/// <exception cref="SQLException"> if a database access error occurs </exception>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        string getURL();

		/// <summary>
		/// Returns the user name this database connection is known by.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		string getUserName();

		/// <summary>
		/// Returns whether this database can be modified.
		/// </summary>
		/// <returns> true if this database is read-only
		/// </returns>
		/// <exception cref="SQLException"> if a database access error occurs </exception>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool isReadOnly();

		/// <summary>
		/// The four null-sorting queries cover different models. High and Low describe where nulls
		/// sort relative to values, so their position depends on sort direction. AtStart and AtEnd
		/// describe a fixed position regardless of direction. Normally only one of the four is
		/// true.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool nullsAreSortedHigh();

		/// <summary>
		/// Nulls sort below all other values, so they come first in ascending order and last in
		/// descending order.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool nullsAreSortedLow();

		/// <summary>
		/// Nulls come first regardless of ascending or descending order.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool nullsAreSortedAtStart();

		/// <summary>
		/// Nulls come last regardless of ascending or descending order.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool nullsAreSortedAtEnd();

		/// <summary>
		/// Name of the database product. This is different from the driver name below.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		string getDatabaseProductName();

		/// <summary>
		/// Version string of the database product. It is free text and is not split into major and
		/// minor parts.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		string getDatabaseProductVersion();

		/// <summary>
		/// Name of the driver, as distinct from the database product name above.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		string getDriverName();

		/// <summary>
		/// Returns the version of the driver currently being
		/// used.
		/// </summary>
		/// <returns> the version of the driver currently being
		/// used </returns>
		/// <exception cref="SQLException"> if a database access error occurs </exception>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		string getDriverVersion();

		/// <summary>
		/// Unlike most members here, this method does not declare SQLException, so implementations
		/// are expected to answer without touching the database.
		/// </summary>
		int getDriverMajorVersion();

		/// <summary>
		/// Like getDriverMajorVersion, this method declares no SQLException.
		/// </summary>
		int getDriverMinorVersion();

		/// <summary>
		/// True if the database keeps its tables in local files.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool usesLocalFiles();

		/// <summary>
		/// True if each table is stored in a separate local file. This is only meaningful when
		/// usesLocalFiles is true.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool usesLocalFilePerTable();

		/// <summary>
		/// The case queries for unquoted identifiers: supportsMixedCaseIdentifiers means the
		/// database treats mixed case as case-sensitive and stores it that way, while the three
		/// stores queries tell which case it folds to. Normally only one of the stores methods is
		/// true.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsMixedCaseIdentifiers();

		/// <summary>
		/// Unquoted identifiers are stored in upper case.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool storesUpperCaseIdentifiers();

		/// <summary>
		/// Unquoted identifiers are stored in lower case.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool storesLowerCaseIdentifiers();

		/// <summary>
		/// Unquoted identifiers keep their mixed case in storage but are matched
		/// case-insensitively.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool storesMixedCaseIdentifiers();

		/// <summary>
		/// Same as the unquoted case queries above, but for quoted identifiers, which databases
		/// often handle differently.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsMixedCaseQuotedIdentifiers();

		/// <summary>
		/// Quoted identifiers are stored in upper case.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool storesUpperCaseQuotedIdentifiers();

		/// <summary>
		/// Quoted identifiers are stored in lower case.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool storesLowerCaseQuotedIdentifiers();

		/// <summary>
		/// Quoted identifiers keep their mixed case in storage but are matched case-insensitively.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool storesMixedCaseQuotedIdentifiers();

		/// <summary>
		/// The string used to quote identifiers. A single space is the usual way to report that
		/// quoting is not supported, so callers must not wrap names in it.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		string getIdentifierQuoteString();

		/// <summary>
		/// A comma-separated list of the database's SQL keywords beyond the standard ones. The
		/// other function lists below use the same comma-separated form.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		string getSQLKeywords();

		/// <summary>
		/// Comma-separated list of the numeric functions the database supports.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		string getNumericFunctions();

		/// <summary>
		/// Comma-separated list of the string functions the database supports.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		string getStringFunctions();

		/// <summary>
		/// Comma-separated list of the system functions the database supports.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		string getSystemFunctions();

		/// <summary>
		/// Comma-separated list of the time and date functions the database supports.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		string getTimeDateFunctions();

		/// <summary>
		/// The escape used for the wildcard characters _ and % in the pattern arguments of the
		/// catalog methods. A caller must prefix literal underscores in table or column names with
		/// it, or those characters will match any character.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		string getSearchStringEscape();

		/// <summary>
		/// Characters beyond a-z, 0-9 and _ that may appear in unquoted identifiers.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		string getExtraNameCharacters();

		/// <summary>
		/// True if ALTER TABLE can add a column.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsAlterTableWithAddColumn();

		/// <summary>
		/// True if ALTER TABLE can drop a column.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsAlterTableWithDropColumn();

		/// <summary>
		/// True if columns can be given aliases in a query.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsColumnAliasing();

		/// <summary>
		/// True if concatenating NULL with a non-null value gives NULL.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool nullPlusNonNullIsNull();

		/// <summary>
		/// This overload without arguments asks only whether CONVERT is available at all. The
		/// overload with two arguments asks about one specific pair of types.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsConvert();

		/// <summary>
		/// fromType and toType are type codes, the same codes reported in DATA_TYPE.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsConvert(int fromType, int toType);

		/// <summary>
		/// True if tables can be given correlation names.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsTableCorrelationNames();

		/// <summary>
		/// When true, correlation names must differ from the names of the tables they stand for.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsDifferentTableCorrelationNames();

		/// <summary>
		/// True if ORDER BY can contain expressions.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsExpressionsInOrderBy();

		/// <summary>
		/// True if ORDER BY can use columns that are not in the SELECT list.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsOrderByUnrelated();

		/// <summary>
		/// True if GROUP BY is supported at all.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsGroupBy();

		/// <summary>
		/// True if GROUP BY can use columns that are not in the SELECT list.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsGroupByUnrelated();

		/// <summary>
		/// True if GROUP BY can use columns outside the SELECT list, provided all SELECT columns
		/// are also grouped.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsGroupByBeyondSelect();

		/// <summary>
		/// True if LIKE supports an ESCAPE clause.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsLikeEscapeClause();

		/// <summary>
		/// True if a single execution can return more than one result set.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsMultipleResultSets();

		/// <summary>
		/// True if several connections can have transactions open at the same time.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsMultipleTransactions();

		/// <summary>
		/// True if columns can be declared NOT NULL.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsNonNullableColumns();

		/// <summary>
		/// The three grammar levels below go from minimum to core to extended, and each higher
		/// level implies the lower ones.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsMinimumSQLGrammar();

		/// <summary>
		/// Core grammar level; implies the minimum level.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsCoreSQLGrammar();

		/// <summary>
		/// Extended grammar level; implies the core and minimum levels.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsExtendedSQLGrammar();

		/// <summary>
		/// The three ANSI92 levels go from entry to intermediate to full, and each higher level
		/// implies the lower ones.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsANSI92EntryLevelSQL();

		/// <summary>
		/// ANSI92 intermediate level; implies the entry level.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsANSI92IntermediateSQL();

		/// <summary>
		/// ANSI92 full level; implies the intermediate and entry levels.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsANSI92FullSQL();

		/// <summary>
		/// True if the SQL Integrity Enhancement Facility is supported.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsIntegrityEnhancementFacility();

		/// <summary>
		/// True if any form of outer join is supported. If this is false, the two more specific
		/// outer join queries below should also be false.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsOuterJoins();

		/// <summary>
		/// True if full outer joins are supported.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsFullOuterJoins();

		/// <summary>
		/// True if only a limited form of outer joins is supported.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsLimitedOuterJoins();

		/// <summary>
		/// Returns the database vendor's preferred term for "schema".
		/// 
		/// The Driver/Database uses an agreed upon semantics to determine
		/// whether or not they can work in concert.
		/// 
		/// This method communicates to the user the agreed upon vocubulary
		/// needed in these cases.
		/// 
		/// @return the vendors name for "schema" which is synonymous with "owner"
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		string getSchemaTerm();

		/// <summary>
		/// Returns the database vendor's preferred term for "procedure". 
		/// 
		/// The Driver/Database uses an agreed upon semantics to determine
		/// whether or not they can work in concert.
		/// 
		/// This method communicates to the user the agreed upon vocubulary
		/// needed in these cases.
		/// 
		/// @return vendors name for "procedure" 
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		string getProcedureTerm();

		/// <summary>
		/// Returns the database vendor's preferred term for "catalog".
		/// 
		/// The Driver/Database uses an agreed upon semantics to determine
		/// whether or not they can work in concert.
		/// 
		/// This method communicates to the user the agreed upon vocubulary
		/// needed in these cases.
		/// 
		/// @return the vendors name for "catalog" 
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		string getCatalogTerm();

		///<summary>
		/// Returns whether a "catalog" appears at the start of a qualified table.
		/// If <font size=-2> TRUE </font size=-2> the catalog appears at the start of a qualified
		/// table.  
		/// If <font size=-2> FALSE </font size=-2> the catalog appears at the end of a qualified
		/// table name.
		/// 
		/// When table names are qualified, they are done so in this form:
		/// 
		/// catalogName.schemaName.tableName
		/// 
		/// schemaName.tableName
		/// 
		/// tableNmae
		/// 
		/// The "catalog" is the acceptable synonym for "database".
		/// 
		/// This method communicates to the user where in a qualified table name
		/// they can expect to find the "catalog" name.
		/// 
		/// @return <font size=-2>TRUE</font size=-2> if the database qualified table name
		/// is prefixed by the catalog name.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool isCatalogAtStart();

		/// <summary>
		///  Returns the separator that this database uses when it qualifies 
		///  a table name.
		///  
		/// @return the character used to separate a qualified table name in a  
		///  query (ie: the "." or "->") or null if not supported
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		string getCatalogSeparator();

		/// <summary>
		/// Returns whether a schema name can be used in a data manipulation statement.
		/// 
		/// @return <font size=-2>TRUE</font size=-2> if this database allows a schema name
		/// in a data manipulation statement and <font size=-2>FALSE</font size=-2> if it
		/// does not
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsSchemasInDataManipulation();

		/// <summary>
		/// Returns whether a schema name can be used in a procedure call statement.
		/// 
		/// @return <font size=-2>TRUE</font size=-2> if this database allows a schema name
		/// in a procedure call statement and <font size=-2>FALSE</font size=-2> if it
		/// does not
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsSchemasInProcedureCalls();

		/// <summary>
		/// Returns whether a schema name can be used in a table definition statement.
		/// 
		/// @return <font size=-2>TRUE</font size=-2> if this database allows a schema name
		/// in a table statement and <font size=-2>FALSE</font size=-2> if it
		/// does not
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsSchemasInTableDefinitions();

		/// <summary>
		/// Returns whether a schema name can be used in an index definition statement.
		/// 
		/// @return <font size=-2>TRUE</font size=-2> if this database allows a schema name
		/// in a index statement and <font size=-2>FALSE</font size=-2> if it
		/// does not
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsSchemasInIndexDefinitions();

		/// <summary>
		/// Returns whether a schema name can be used in a privilege definition statement.
		/// 
		/// @return <font size=-2>TRUE</font size=-2> if this database allows a schema name
		/// in a privilege statement and <font size=-2>FALSE</font size=-2> if it
		/// does not
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsSchemasInPrivilegeDefinitions();

		/// <summary>
		/// Returns whether a catalog name can be used  in a data manipulation statement.
		/// 
		/// @return <font size=-2>TRUE</font size=-2> if this database allows a catalog name
		/// in a data manipulation statement and <font size=-2>FALSE</font size=-2> if it
		/// does not
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsCatalogsInDataManipulation();

		/// <summary>
		/// Returns whether a catalog name can be used in a procedure call statement.
		/// 
		/// @return <font size=-2>TRUE</font size=-2> if this database allows a catalog name
		/// in a procedure call statement and <font size=-2>FALSE</font size=-2> if it
		/// does not
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsCatalogsInProcedureCalls();

		/// <summary>
		/// Returns whether a catalog name can be used  in a table definition statement.
		/// 
		/// @return <font size=-2>TRUE</font size=-2> if this database allows a catalog name
		/// in a table statement and <font size=-2>FALSE</font size=-2> if it
		/// does not
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsCatalogsInTableDefinitions();

		/// <summary>
		/// Returns whether a catalog name can be used  in an index definition statement.
		/// 
		/// @return <font size=-2>TRUE</font size=-2> if this database allows a catalog name
		/// in a index statement and <font size=-2>FALSE</font size=-2> if it
		/// does not
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsCatalogsInIndexDefinitions();

		/// <summary>
		/// Returns whether a catalog name can be used in a privilege definition statement.
		/// 
		/// @return <font size=-2>TRUE</font size=-2> if this database allows a catalog name
		/// in a privilege statement and <font size=-2>FALSE</font size=-2> if it
		/// does not
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsCatalogsInPrivilegeDefinitions();

		/// <summary>
		/// Returns whether positioned DELETEs are supported. 
		/// 
		/// @return true if positioned DELETEs are supported
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsPositionedDelete();

		/// <summary>
		/// Returns whether positioned UPDATEs are supported. 
		/// 
		/// @return true if positioned UPDATEs are supported
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsPositionedUpdate();

		/// <summary>
		/// Returns whether SELECT FOR UPDATE is supported. 
		/// 
		/// @return true if SELECT FOR UPDATE is supported
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsSelectForUpdate();

		/// <summary>
		/// Returns whether stored procedures are supported.
		/// 
		/// @return true if stored procedures are supported
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsStoredProcedures();

		/// <summary>
		/// Returns whether sub-queries are allowed in comparisons. 
		/// 
		/// @return true if sub-queries are allowed in comparisons
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsSubqueriesInComparisons();

		/// <summary>
		/// True if subqueries can be used in EXISTS expressions.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsSubqueriesInExists();

		/// <summary>
		/// Returns whether sub-queries are allowed in 'in' statements.
		/// 
		/// @return true if sub-queries are allowed in 'in' statements
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsSubqueriesInIns();

		/// <summary>
		/// Returns whether sub-queries are allowed in quantified  
		/// expressions.
		/// 
		/// @return true if sub-queries are allows in quantified expressions
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsSubqueriesInQuantifieds();

		/// <summary>
		/// Returns whether correlated sub-queries are allowed. 
		/// 
		/// @return true if correlated sub-queries are supported
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsCorrelatedSubqueries();

		/// <summary>
		/// Returns whether the SQL UNION operator is supported. 
		/// 
		/// @return true if SQL UNION operator is supported
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsUnion();

		/// <summary>
		/// Returns whether the SQL UNION ALL operator is supported.
		/// 
		/// @return true if SQL UNION ALL operator is supported
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsUnionAll();

		/// <summary>
		/// Returns whether cursors remains open across commits.
		/// 
		/// @return true if cursors remain open across commits
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsOpenCursorsAcrossCommit();

		/// <summary>
		/// Returns whether cursors remain open across rollbacks.
		/// 
		/// @return true if cursors remain open across rollbacks
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsOpenCursorsAcrossRollback();

		/// <summary>
		/// Returns whether statements remain open across commits.
		/// 
		/// @return true if statements remain open across commits
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        bool supportsOpenStatementsAcrossCommit();

		/// <summary>
		/// Returns whether statements remain open across rollbacks.
		/// 
		/// @return true if statements remain open across rollbacks
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        bool supportsOpenStatementsAcrossRollback();

		/// <summary>
		/// Returns the maximum length a binary literal can have. 
		/// 
		/// @return the max binary literal length in bytes; 0 means no limit
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        int getMaxBinaryLiteralLength();

		/// <summary>
		/// Returns the maximum length a character literal can have. 
		/// 
		/// @return the max char literal length; 0 means no limit
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		int getMaxCharLiteralLength();

		/// <summary>
		/// Returns the max length for a column name.
		/// 
		/// @return the max column name length; 0 means no limit
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		int getMaxColumnNameLength();

		/// <summary>
		/// Returns the max number of columns allowed in a group by.
		/// 
		/// @return the max columns; 0 means no limit
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		int getMaxColumnsInGroupBy();

		/// <summary>
		/// Returns the max number of columns in an index.
		/// 
		/// @return the max columns; 0 means no limit
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		int getMaxColumnsInIndex();

		/// <summary>
		/// Returns the max number of columns allowed in an order-by clause. 
		/// 
		/// @return the max columns; 0 means no limit
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		int getMaxColumnsInOrderBy();

		/// <summary>
		/// Returns the max number of columns in a 'select' statement.
		/// 
		/// @return the max columns; 0 means no limit
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		int getMaxColumnsInSelect();

		/// <summary>
		/// Returns the max number of columns allowed in a table. 
		/// 
		/// @return the max columns; 0 means no limit
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		int getMaxColumnsInTable();

		/// <summary>
		/// Returns the max number of active connections that this 
		/// can have at a time.
		/// 
		/// @return the max number of active connections possible for this; 
		///  0 means no limit
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		int getMaxConnections();

		/// <summary>
		/// Returns the max length of a cursor name. 
		/// 
		/// @return max cursor name length in bytes; 0 means no limit
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		int getMaxCursorNameLength();

		/// <summary>
		/// Returns the max length in bytes of an index; includes all 
		/// of the parts that make up the index.
		/// 
		/// @return max index length in bytes; 0 means no limit
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		int getMaxIndexLength();

		/// <summary>
		/// Returns the max length for a schema name
		/// 
		/// @return max length in bytes; 0 means no limit
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		int getMaxSchemaNameLength();

		/// <summary>
		/// Returns the max length for a procedure name.
		/// 
		/// @return max length in bytes; 0 means no limit
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		int getMaxProcedureNameLength();

		/// <summary>
		/// Returns the max length for a catalog name. 
		/// 
		/// @return max length in bytes; 0 means no limit
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		int getMaxCatalogNameLength();

		/// <summary>
		/// Returns the max length of a single row. 
		/// 
		/// @return max row size in bytes; 0 means no limit
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		int getMaxRowSize();

		/// <summary>
		/// Returns whether the return value for getMaxRowSize 
		///  includes the SQL data types LONGVARCHAR and LONGVARBINARY. 
		/// 
		/// @return true if so
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool doesMaxRowSizeIncludeBlobs();

		/// <summary>
		/// Returns the max length of an SQL statement. 
		/// 
		/// @return max length in bytes; 0 means no limit
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		int getMaxStatementLength();

		/// <summary>
		/// Returns the max number of active statements that can be open at the same time.
		/// 
		/// @return the max statements; 0 means no limit
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		int getMaxStatements();

		/// <summary>
		/// Returns the max length for a table name.
		/// 
		/// @return max length in bytes; 0 means no limit
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		int getMaxTableNameLength();

		/// <summary>
		/// Returns the max number of tables allowed in a SELECT. 
		/// 
		/// @return max number of tables; 0 means no limit
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		int getMaxTablesInSelect();

		/// <summary>
		/// Returns the max length for a user name.
		/// 
		/// @return max length in bytes; 0 means no limit
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		int getMaxUserNameLength();

		/// <summary>
		/// Returns the default transaction isolation.
		/// 
		/// @return One of the constants from Connection that defines a transaction isolation level
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		int getDefaultTransactionIsolation();

		/// <summary>
		/// Returns whether this database has transaction support.
		/// 
		/// @return true means that this database has transaction support
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsTransactions();

		/// <summary>
		/// Returns whether this database supports the given transaction 
		///  isolation level.
		/// 
		/// @return true means that this dataase supports the given transaction 
		///  isolation level
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsTransactionIsolationLevel(int level);

		/// <summary>
		/// Returns whether this database supports both data definition and 
		/// data manipulation statements within a transaction. 
		/// 
		/// @return true if so; false means either data definition and data manipulation, must be 
		/// supported, but not within the same transaction, data is not supported at all,  
		/// or readonly transactions are requested for the database
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsDataDefinitionAndDataManipulationTransactions();

		/// <summary>
		/// Returns whether this database supports only data manipulation 
		/// statements within a transaction. 
		/// 
		/// @return true if so
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool supportsDataManipulationTransactionsOnly();

		/// <summary>
		/// Returns whether a data definition statement within 
		/// a transaction forces the transaction to commit. 
		/// 
		/// @return true if so
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool dataDefinitionCausesTransactionCommit();

		/// <summary>
		/// Returns whether a data definition statement within a transaction is ignored. 
		/// 
		/// @return true if so
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		bool dataDefinitionIgnoredInTransactions();

		/// <summary>
		/// In the catalog methods that follow, arguments named Pattern take LIKE-style wildcards,
		/// escaped with getSearchStringEscape. Arguments without that suffix must be exact names.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		ResultSet getProcedures(string catalog, string schemaPattern, string procedureNamePattern);

		/// <summary>
		/// Describes the parameters and result columns of the matching procedures. COLUMN_TYPE
		/// takes values from the procedureColumn codes.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		ResultSet getProcedureColumns(string catalog, string schemaPattern, string procedureNamePattern, string columnNamePattern);

		/// <summary>
		/// The types argument filters by table type, using the names that getTableTypes returns.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		ResultSet getTables(string catalog, string schemaPattern, string tableNamePattern, string[] types);

		/// <summary>
		/// Lists the schema names available in this database.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		ResultSet getSchemas();

		/// <summary>
		/// Lists the catalog names available in this database.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		ResultSet getCatalogs();

		/// <summary>
		/// Lists the table type names this database uses. These are the values accepted by the
		/// types argument of getTables.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		ResultSet getTableTypes();

		/// <summary>
		/// Describes the columns of the matching tables. NULLABLE takes values from the column
		/// nullability codes.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		ResultSet getColumns(string catalog, string schemaPattern, string tableNamePattern, string columnNamePattern);

		/// <summary>
		/// Returns a description of the access rights for a table's columns.
		/// 
		/// <P>Only privileges matching the column name criteria are 
		/// returned. 
		/// 
		/// <P>Each privilige description has the following columns: <OL> 
		///	<LI><B>TABLE_CAT</B> String {@inheritDoc} 
		///	<LI><B>TABLE_SCHEM</B> String {@inheritDoc} 
		///	<LI><B>TABLE_NAME</B> String {@inheritDoc} 
		///	<LI><B>COLUMN_NAME</B> String {@inheritDoc} 
		///	<LI><B>GRANTOR</B> String - grantor of access (may be null) 
		///	</B> <LI><B>GRANTEE</B> String - grantee of access 
		///	<LI><B>PRIVILEGE</B> String - name of access (SELECT, 
		///   INSERT, UPDATE, REFRENCES, ...) 
		///	<LI><B>IS_GRANTABLE</B> String - "YES" if grantee is permitted 
		///   to grant to others; "NO" if not; null if unknown 
		/// </OL> 
		/// 
		/// @param catalog a catalog name; "" retrieves those without a catalog 
		/// @param schema a schema name pattern; "" retrieves those without a schema 
		/// @param table a table name 
		/// @param columnNamePattern a column name pattern 
		/// @return ResultSet - each row is a column privilege description
		/// @see #getSearchStringEscape
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        ResultSet getColumnPrivileges(string catalog, string schema, string table, string columnNamePattern);

		/// <summary>
		/// Returns a description of the access rights for each table available 
		/// in a catalog. 
		/// 
		/// <P>Only privileges matching the schema and table name 
		/// criteria are returned.  They are ordered by
		/// TABLE_SCHEM, TABLE_NAME,
		/// and PRIVILEGE. 
		/// 
		/// <P>Each privilige description has the following columns: <OL> 
		///	<LI><B>TABLE_CAT</B> String {@inheritDoc} 
		///	<LI><B>TABLE_SCHEM</B> String {@inheritDoc} 
		///	<LI><B>TABLE_NAME</B> String {@inheritDoc} 
		///	<LI><B>GRANTOR</B> String - grantor of access (may be null) 
		///	<LI><B>GRANTEE</B> String - grantee of access 
		///	<LI><B>PRIVILEGE</B> String - name of access (SELECT, 
		///   INSERT, UPDATE, REFRENCES, ...) 
		///	<LI><B>IS_GRANTABLE</B> String - "YES" if grantee is permitted 
		///   to grant to others; "NO" if not; null if unknown 
		/// </OL> 
		/// 
		/// @param catalog a catalog name; "" retrieves those without a catalog; 
		///  null means drop catalog name from the selection criteria
		/// @param schemaPattern a schema name pattern; "" retrieves those 
		///  without a schema
		/// @param tableNamePattern a table name pattern; For all tables 
		///  this would be %
		/// @return ResultSet - each row is a table privilege description
		/// @see #getSearchStringEscape
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        ResultSet getTablePrivileges(string catalog, string schemaPattern, string tableNamePattern);

		/// <summary>
		/// Returns a description of a table's  optimal set of columns 
		/// that uniquely identifies a row. They are ordered by SCOPE. 
		/// 
		/// <P>Each column description has the following columns: <OL> 
		///	<LI><B>SCOPE</B> short => actual scope of result 
		///	<UL> 
		///	<LI> bestRowTemporary - very temporary, while using row 
		///	<LI> bestRowTransaction - valid for remainder of current transaction 
		///	<LI> bestRowSession - valid for remainder of current session 
		///	</UL> 
		///	<LI><B>COLUMN_NAME</B> String  => column name 
		///	<LI><B>DATA_TYPE</B> short => SQL data type from java.sql.Types 
		///	<LI><B>TYPE_NAME</B> String  => Data source dependent type name 
		///	<LI><B>COLUMN_SIZE</B> int => precision 
		///	<LI><B>BUFFER_LENGTH</B> int  => not used 
		///	<LI><B>DECIMAL_DIGITS</B> short  => scale 
		///	<LI><B>PSEUDO_COLUMN</B> short => is this a pseudo column 
		///  like an Oracle ROWID 
		///	<UL> 
		///	<LI> bestRowUnknown - may or may not be pseudo column 
		///	<LI> bestRowNotPseudo - is NOT a pseudo column 
		///	<LI> bestRowPseudo - is a pseudo column 
		///	</UL> 
		/// </OL> 
		/// 
		/// @param catalog a catalog name; "" retrieves those without a catalog 
		/// @param schema a schema name pattern; "" retrieves those without a schema 
		/// @param table a table name 
		/// @param scope the scope of interest; use same values as SCOPE
		/// @param nullable include columns that are nullable.
		/// @return ResultSet - each row is a column description 
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        ResultSet getBestRowIdentifier(string catalog, string schema, string table, int scope, bool nullable);

		/// <summary>
		/// Returns a description of a table's columns that are automatically 
		/// updated when any value in a row is updated.  They are 
		/// unordered. 
		/// 
		/// <P>Each column description has the following columns: <OL> 
		///	<LI><B>SCOPE</B> short => is not used 
		///	<LI><B>COLUMN_NAME</B> String  => column name 
		///	<LI><B>DATA_TYPE</B> short => SQL data type from java.sql.Types 
		///	<LI><B>TYPE_NAME</B> String  => Data source dependent type name 
		///	<LI><B>COLUMN_SIZE</B> int => precision 
		///	<LI><B>BUFFER_LENGTH</B> int  => length of column value in bytes 
		///	<LI><B>DECIMAL_DIGITS</B> short  => scale 
		///	<LI><B>PSEUDO_COLUMN</B> short => is this a pseudo column 
		///  like an Oracle ROWID 
		///	<UL> 
		///	<LI> versionColumnUnknown - may or may not be pseudo column 
		///	<LI> versionColumnNotPseudo - is NOT a pseudo column 
		///	<LI> versionColumnPseudo - is a pseudo column 
		///	</UL> 
		/// </OL> 
		/// 
		/// @param catalog a catalog name; "" retrieves those without a catalog 
		/// @param schema a schema name pattern; "" retrieves those without a schema 
		/// @param table a table name 
		/// @return ResultSet - each row is a column description 
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        ResultSet getVersionColumns(string catalog, string schema, string table);

		/// <summary>
		/// Returns a description of a table's primary key columns.  They 
		/// are ordered by COLUMN_NAME. 
		/// 
		/// <P>Each column description has the following columns: <OL> 
		///	<LI><B>TABLE_CAT</B> String {@inheritDoc} 
		///	<LI><B>TABLE_SCHEM</B> String {@inheritDoc} 
		///	<LI><B>TABLE_NAME</B> String {@inheritDoc} 
		///	<LI><B>COLUMN_NAME</B> String  => column name 
		///	<LI><B>KEY_SEQ</B> short => sequence number within primary key
		///	<LI><B>PK_NAME</B> String  => primary key name 
		/// </OL> 
		/// 
		/// @param catalog a catalog name; "" retrieves those without a catalog 
		/// @param schema a schema name pattern; "" retrieves those without a schema 
		/// @param table a table name 
		/// @return ResultSet - each row is a primary key column description 
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        ResultSet getPrimaryKeys(string catalog, string schema, string table);

		/// <summary>
		/// Returns a description of the primary key columns that are 
		/// referenced by a table's foreign key columns (the primary keys 
		/// imported by a table).  They are ordered by PKTABLE_CAT, 
		/// PKTABLE_SCHEM, PKTABLE_NAME, and KEY_SEQ. 
		/// 
		/// <P>Each primary key column description has the following columns: <OL> 
		///	<LI><B>PKTABLE_CAT</B> String  => primary key table catalog 
		///		being imported (may be null) 
		///	<LI><B>PKTABLE_SCHEM</B> String  => primary key table schema 
		///		being imported (may be null) 
		///	<LI><B>PKTABLE_NAME</B> String  => primary key table name 
		///		being imported 
		///	<LI><B>PKCOLUMN_NAME</B> String  => primary key column name 
		///		being imported 
		///	<LI><B>FKTABLE_CAT</B> String {@inheritDoc} 
		///	<LI><B>FKTABLE_SCHEM</B> String {@inheritDoc} 
		///	<LI><B>FKTABLE_NAME</B> String  => foreign key table name 
		///	<LI><B>FKCOLUMN_NAME</B> String  => foreign key column name 
		///	<LI><B>KEY_SEQ</B> short => sequence number within foreign key
		///	<LI><B>UPDATE_RULE</B> short => What happens to 
		///   foreign key when primary is updated: 
		///	<UL> 
		///	<LI> importedNoAction - do not allow update of primary 
		///		key if it has been imported 
		///	<LI> importedKeyCascade - change imported key to agree 
		///		with primary key update 
		///	<LI> importedKeySetNull - change imported key to NULL if 
		///		its primary key has been updated 
		///	<LI> importedKeySetDefault - change imported key to default values 
		///		if its primary key has been updated 
		///	<LI> importedKeyRestrict - same as importedKeyNoAction 
		///		(for ODBC 2.x compatibility) 
		///	</UL> 
		///	<LI><B>DELETE_RULE</B> short => What happens to 
		///  the foreign key when primary is deleted. 
		///	<UL> 
		///	<LI> importedKeyNoAction - do not allow delete of primary 
		///		key if it has been imported 
		///	<LI> importedKeyCascade - delete rows that import a deleted key 
		///	<LI> importedKeySetNull - change imported key to NULL if 
		///		its primary key has been deleted 
		///	<LI> importedKeyRestrict - same as importedKeyNoAction 
		///		(for ODBC 2.x compatibility) 
		///	<LI> importedKeySetDefault - change imported key to default if 
		///		its primary key has been deleted 
		///	</UL> 
		///	<LI><B>FK_NAME</B> String  => foreign key name (may be null) 
		///	<LI><B>PK_NAME</B> String  => primary key name (may be null) 
		/// </OL> 
		/// 
		/// @param catalog a catalog name; "" retrieves those without a catalog
		/// @param schema a schema name; "" retrieves those without a schema 
		/// @param table a table name 
		/// @return ResultSet - each row is a primary key column description 
		/// @see #getExportedKeys
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        ResultSet getImportedKeys(string catalog, string schema, string table);

		/// <summary>
		/// Returns a description of the foreign key columns that reference a
		/// table's primary key columns (the foreign keys exported by a
		/// table).  They are ordered by FKTABLE_CAT, FKTABLE_SCHEM,
		/// FKTABLE_NAME, and KEY_SEQ. 
		/// 
		/// <P>Each foreign key column description has the following columns: <OL> 
		///	<LI><B>PKTABLE_CAT</B> String  => primary key table catalog (may be null) 
		///	<LI><B>PKTABLE_SCHEM</B> String  => primary key table schema (may be null) 
		///	<LI><B>PKTABLE_NAME</B> String  => primary key table name 
		///	<LI><B>PKCOLUMN_NAME</B> String  => primary key column name 
		///	<LI><B>FKTABLE_CAT</B> String {@inheritDoc} 
		///	<LI><B>FKTABLE_SCHEM</B> String {@inheritDoc} 
		///	<LI><B>FKTABLE_NAME</B> String  => foreign key table name 
		///	<LI><B>FKCOLUMN_NAME</B> String  => foreign key column name 
		///	<LI><B>KEY_SEQ</B> short => sequence number within foreign key
		///	<LI><B>UPDATE_RULE</B> short => What happens to 
		///   foreign key when primary is updated: 
		///	<UL> 
		///	<LI> importedNoAction - do not allow update of primary 
		///		key if it has been imported 
		///	<LI> importedKeyCascade - change imported key to agree 
		///		with primary key update 
		///	<LI> importedKeySetNull - change imported key to NULL if 
		///		its primary key has been updated 
		///	<LI> importedKeySetDefault - change imported key to default values 
		///		if its primary key has been updated 
		///	<LI> importedKeyRestrict - same as importedKeyNoAction 
		///		(for ODBC 2.x compatibility) 
		///	</UL> 
		///	<LI><B>DELETE_RULE</B> short => What happens to 
		///  the foreign key when primary is deleted. 
		///	<UL> 
		///	<LI> importedKeyNoAction - do not allow delete of primary 
		///		key if it has been imported 
		///	<LI> importedKeyCascade - delete rows that import a deleted key 
		///	<LI> importedKeySetNull - change imported key to NULL if 
		///		its primary key has been deleted 
		///	<LI> importedKeyRestrict - same as importedKeyNoAction 
		///		(for ODBC 2.x compatibility) 
		///	<LI> importedKeySetDefault - change imported key to default if 
		///		its primary key has been deleted 
		///	</UL> 
		///	<LI><B>FK_NAME</B> String  => foreign key identifier (may be null) 
		///	<LI><B>PK_NAME</B> String  => primary key identifier (may be null) 
		/// </OL> 
		/// 
		/// @param catalog a catalog name; "" retrieves those without a catalog 
		/// @param schema a schema name pattern; "" retrieves those without a schema 
		/// @param table a table name 
		/// @return ResultSet - each row is a foreign key column description 
		/// @see #getImportedKeys
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        ResultSet getExportedKeys(string catalog, string schema, string table);

		/// <summary>
		/// Returns a description of the foreign key columns in the foreign key 
		/// table that reference the primary key columns of the primary key 
		/// table (describe how one table imports another's key.) This 
		/// should normally return a single foreign key/primary key pair 
		/// (most tables only import a foreign key from a table once.) They 
		/// are ordered by FKTABLE_CAT, FKTABLE_SCHEM, FKTABLE_NAME, and 
		/// KEY_SEQ. 
		/// 
		/// <P>Each foreign key column description has the following columns: <OL> 
		///	<LI><B>PKTABLE_CAT</B> String  => primary key table catalog (may be null) 
		///	<LI><B>PKTABLE_SCHEM</B> String  => primary key table schema (may be null) 
		///	<LI><B>PKTABLE_NAME</B> String  => primary key table name 
		///	<LI><B>PKCOLUMN_NAME</B> String  => primary key column name 
		///	<LI><B>FKTABLE_CAT</B> String {@inheritDoc} 
		///	<LI><B>FKTABLE_SCHEM</B> String {@inheritDoc} 
		///	<LI><B>FKTABLE_NAME</B> String  => foreign key table name 
		///	<LI><B>FKCOLUMN_NAME</B> String  => foreign key column name 
		///	<LI><B>KEY_SEQ</B> short => sequence number within foreign key
		///	<LI><B>UPDATE_RULE</B> short => What happens to 
		///   foreign key when primary is updated: 
		///	<UL> 
		///	<LI> importedNoAction - do not allow update of primary 
		///		key if it has been imported 
		///	<LI> importedKeyCascade - change imported key to agree 
		///		with primary key update 
		///	<LI> importedKeySetNull - change imported key to NULL if 
		///		its primary key has been updated 
		///	<LI> importedKeySetDefault - change imported key to default values 
		///		if its primary key has been updated 
		///	<LI> importedKeyRestrict - same as importedKeyNoAction 
		///		(for ODBC 2.x compatibility) 
		///	</UL> 
		///	<LI><B>DELETE_RULE</B> short => What happens to 
		///  the foreign key when primary is deleted. 
		///	<UL> 
		///	<LI> importedKeyNoAction - do not allow delete of primary 
		///		key if it has been imported 
		///	<LI> importedKeyCascade - delete rows that import a deleted key 
		///	<LI> importedKeySetNull - change imported key to NULL if 
		///		its primary key has been deleted 
		///	<LI> importedKeyRestrict - same as importedKeyNoAction 
		///		(for ODBC 2.x compatibility) 
		///	<LI> importedKeySetDefault - change imported key to default if 
		///		its primary key has been deleted 
		///	</UL> 
		///	<LI><B>FK_NAME</B> String  => foreign key identifier (may be null) 
		///	<LI><B>PK_NAME</B> String  => primary key identifier (may be null) 
		/// </OL> 
		/// 
		/// @param primaryCatalog a catalog name; "" retrieves those without a catalog 
		/// @param primarySchema a schema name pattern; "" retrieves those without a schema 
		/// @param primaryTable the table name that exports the key 
		/// @param foreignCatalog a catalog name; "" retrieves those without a catalog 
		/// @param foreignSchema a schema name pattern; "" retrieves those without a schema 
		/// @param foreignTable the table name that imports the key 
		/// @return ResultSet - each row is a foreign key column description 
		/// @see #getImportedKeys
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        ResultSet getCrossReference(string primaryCatalog, string primarySchema, string primaryTable, string foreignCatalog, string foreignSchema, string foreignTable);

		/// <summary>
		/// Returns a description of all the data types supported by
		/// this database. They are ordered by DATA_TYPE and then by how
		/// closely the data type maps to the corresponding JDBC SQL type.
		/// 
		/// <P>Each type description has the following columns: <OL> 
		///	<LI><B>TYPE_NAME</B> String {@inheritDoc} 
		///	<LI><B>DATA_TYPE</B> short {@inheritDoc}
		///	<LI><B>PRECISION</B> int => maximum precision 
		///	<LI><B>LITERAL_PREFIX</B> String => prefix used to quote a literal 
		///		(may be null) 
		///	<LI><B>LITERAL_SUFFIX</B> String => suffix used to quote a literal 
		///   (may be null) 
		///	<LI><B>CREATE_PARAMS</B> String => parameters used in creating 
		///   the type (may be null) 
		///	<LI><B>NULLABLE</B> short => can you use NULL for this type? 
		///	<UL> 
		///	<LI> typeNoNulls - does not allow NULL values 
		///	<LI> typeNullable - allows NULL values 
		///	<LI> typeNullableUnknown - nullability unknown 
		///	</UL> 
		///	<LI><B>CASE_SENSITIVE</B> boolean=> is it case sensitive? 
		///	<LI><B>SEARCHABLE</B> short => can you use "WHERE" based on this type: 
		///	<UL> 
		///	<LI> typePredNone - No support 
		///	<LI> typePredChar - Only supported with WHERE .. LIKE 
		///	<LI> typePredBasic - Supported except for WHERE .. LIKE 
		///	<LI> typeSearchable - Supported for all WHERE .. 
		///	</UL> 
		///	<LI><B>UNSIGNED_ATTRIBUTE</B> boolean => is it unsigned? 
		///	<LI><B>FIXED_PREC_SCALE</B> boolean => can it be a money value? 
		///	<LI><B>AUTO_INCREMENT</B> boolean => can it be used for an 
		///   auto-increment value? 
		///	<LI><B>LOCAL_TYPE_NAME</B> String => localized version of type name 
		///   (may be null) 
		///	<LI><B>MINIMUM_SCALE</B> short => minimum scale supported 
		///	<LI><B>MAXIMUM_SCALE</B> short => maximum scale supported 
		/// </OL> 
		/// 
		/// @return ResultSet - each row is a SQL type description 
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        ResultSet getTypeInfo();

		/// <summary>
		/// Returns a description of a table's indices and statistics. They are 
		/// ordered by NON_UNIQUE, INDEX_QUALIFIER, INDEX_NAME, and 
		/// ORDINAL_POSITION. 
		/// 
		/// <P>Each index column description has the following columns: <OL> 
		///	<LI><B>TABLE_CAT</B> String {@inheritDoc} 
		///	<LI><B>TABLE_SCHEM</B> String {@inheritDoc} 
		///	<LI><B>TABLE_NAME</B> String  => table name 
		///	<LI><B>NON_UNIQUE</B> boolean  => Can index values be non-unique? 
		///  false when TYPE is tableIndexStatistic 
		///	<LI><B>INDEX_QUALIFIER</B> String  => index catalog (may be null); 
		///  null when TYPE is tableIndexStatistic
		///	<LI><B>INDEX_NAME</B> String  => index name; null when TYPE is 
		///  tableIndexStatistic
		///	<LI><B>TYPE</B> short  => index type: 
		///	<UL> 
		///	<LI> tableIndexStatistic - this identifies table statistics that are 
		///   returned in conjuction with a table's index descriptions 
		///	<LI> tableIndexClustered - this is a clustered index 
		///	<LI> tableIndexHashed - this is a hashed index 
		///	<LI> tableIndexOther - this is some other style of index 
		///	</UL> 
		///	<LI><B>ORDINAL_POSITION</B> short  => column sequence number 
		///  within index; zero when TYPE is tableIndexStatistic
		///	<LI><B>COLUMN_NAME</B> String  => column name; null when TYPE is 
		///  tableIndexStatistic
		///	<LI><B>ASC_OR_DESC</B> String  => column sort sequence, "A" => ascending 
		///  "D" => descending, may be null if sort sequence is not supported; 
		///  null when TYPE is tableIndexStatistic
		///	<LI><B>CARDINALITY</B> int  => When TYPE is tableIndexStatisic then 
		///  this is the number of rows in the table; otherwise it is the 
		///  number of unique values in the index. 
		///	<LI><B>PAGES</B> int  => When TYPE is  tableIndexStatisic then 
		///  this is the number of pages used for the table, otherwise it 
		///  is the number of pages used for the current index.
		///	<LI><B>FILTER_CONDITION</B> String  => Filter condition, if any.
		///  (may be null)
		/// </OL> 
		/// 
		/// @param catalog a catalog name; "" retrieves those without a catalog 
		/// @param schema a schema name pattern; "" retrieves those without a schema 
		/// @param table a table name 
		/// @param unique when true, return only indices for unique values; 
		///  when false, return indices regardless of whether unique or not 
		/// @param approximate when true, result is allowed to reflect approximate 
		///  or out of data values; when false, results are requested to be 
		///  accurate 
		/// @return ResultSet - each row is an index column description 
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        ResultSet getIndexInfo(string catalog, string schema, string table, bool unique, bool approximate);

		//------------------------- JDBC 2.0 -----------------------------------

		/// <summary>
		/// Returns whether this database supports the given result set type. 
		/// 
		/// @param type defined in java.sql.ResultSet
		/// @return true if so
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        bool supportsResultSetType(int type);

		/// <summary>
		/// Returns whether this database supports the concurrency type in combination 
		/// with the given result set type. 
		/// 
		/// @param type defined in java.sql.ResultSet 
		/// @param concurrency type defined in java.sql.ResultSet
		/// @return true if so
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        bool supportsResultSetConcurrency(int type, int concurrency);

		/// <summary>
		/// Returns whether for the given type of ResultSet, the result set's own 
		///  updates are visible.
		/// 
		/// @param type defined in java.sql.ResultSet
		/// @return true if updates are visible for the given result set type
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        bool ownUpdatesAreVisible(int type);

		/// <summary>
		/// Returns whether a result set's own deletes are visible.
		/// 
		/// @param type defined in java.sql.ResultSet
		/// @return true if deletes are visible for the given result set type
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        bool ownDeletesAreVisible(int type);

		/// <summary>
		/// Returns whether a result set's own inserts are visible.
		/// 
		/// @param type defined in java.sql.ResultSet
		/// @return true if inserts are visible for the given result set type
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        bool ownInsertsAreVisible(int type);

		/// <summary>
		/// Returns whether updates made by others are visible. 
		/// 
		/// @param type defined in java.sql.ResultSet
		/// @return true if updates made by others
		/// are visible for the given result set type
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        bool othersUpdatesAreVisible(int type);

		/// <summary>
		/// Returns whether deletes made by others are visible.
		/// 
		/// @param type defined in java.sql.ResultSet
		/// @return true if deletes made by others
		/// are visible for the given result set type
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        bool othersDeletesAreVisible(int type);

		/// <summary>
		/// Returns whether inserts made by others are visible. 
		/// 
		/// @param type defined in java.sql.ResultSet
		/// @return true if inserts made by others
		/// are visible for the given result set type
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        bool othersInsertsAreVisible(int type);

		/// <summary>
		/// Returns whether or not a visible row update can be detected by 
		///  calling ResultSet.rowUpdated().
		/// 
		/// @param type ResultSet type, one of ResultSet.TYPE_SCROLL_INSENSITIVE or
		/// ResultSet.TYPE_SCROLL_SENSITIVE
		/// @return true if changes are detected by the resultset type
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        bool updatesAreDetected(int type);

		/// <summary>
		/// Returns whether or not a visible row delete can be detected by 
		///  calling ResultSet.rowDeleted().  If deletesAreDetected()
		/// returns false, then deleted rows are removed from the result set.
		/// 
		/// @param type ResultSet type, one of ResultSet.TYPE_SCROLL_INSENSITIVE or
		/// ResultSet.TYPE_SCROLL_SENSITIVE
		/// @return true if changes are detected by the resultset type
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        bool deletesAreDetected(int type);

		/// <summary>
		/// Returns whether or not a visible row insert can be detected by 
		/// calling ResultSet.rowInserted().
		/// 
		/// @param type ResultSet type, one of ResultSet.TYPE_SCROLL_INSENSITIVE or
		/// ResultSet.TYPE_SCROLL_SENSITIVE
		/// @return true if changes are detected by the resultset type
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        bool insertsAreDetected(int type);

		///<summary>
		/// Returns whether this database supports batch updates.
		/// 
		/// @return true if this database supports batch updates; false otherwise
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        bool supportsBatchUpdates();

		///<summary>
		/// Returns a description of the user-defined types defined 
		/// in a particular schema.
		/// 
		/// @param catalog a catalog name; "" retrieves those without a catalog;
		/// null means that the catalog name should not be used to 
		/// narrow the search
		/// @param schemaPattern a schema name pattern; "" retrieves those
		/// without a schema; null means that the schema name should not be 
		/// used to narrow the search
		/// @param typeNamePattern a type name pattern; may be a fully-qualified
		/// name
		/// @param types an array of user-defined types (STRUCT, DISTINCT,
		/// JAVA_STRUCT) to include; null returns all but JAVA_OBJECT
		/// @return ResultSet - each row is a type description
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        ResultSet getUDTs(string catalog, string schemaPattern, string typeNamePattern, int[] types);

		///<summary>
		/// Retrieves the connection that produced this metadata object.
		/// <P>
		/// 
		/// @return the connection that produced this metadata object
		/// @since 1.2
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        Connection getConnection();
	}
}
