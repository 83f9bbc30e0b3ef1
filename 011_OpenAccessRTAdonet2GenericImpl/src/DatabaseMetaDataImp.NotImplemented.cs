using OpenAccess.RT.sql;

namespace OpenAccess.RT.Adonet2Generic.Impl
{
	/// <summary>
	/// The rest of the DatabaseMetaData contract. The driver answers only the schema reads the
	/// runtime uses (tables, columns, keys and indexes, in DatabaseMetaDataImp.cs); every other
	/// question reports that it is not implemented.
	/// </summary>
	partial class DatabaseMetaDataImp
	{
		/// <summary>
		/// Every method here throws whatever DBDriver.NotImplemented returns, with the method's
		/// name in the message. None of them falls back to a default answer, so a caller that
		/// probes capabilities has to catch the exception.
		/// </summary>
		public bool allProceduresAreCallable()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.allProceduresAreCallable");
		}

		public bool allTablesAreSelectable()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.allTablesAreSelectable");
		}

		/// <summary>
		/// The connection URL and user name cannot be read back through this object.
		/// </summary>
		public string getURL()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getURL");
		}

		public string getUserName()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getUserName");
		}

		public bool isReadOnly()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.isReadOnly");
		}

		/// <summary>
		/// All four null-ordering questions throw, so a caller must know where nulls sort without
		/// asking here.
		/// </summary>
		public bool nullsAreSortedHigh()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.nullsAreSortedHigh");
		}

		public bool nullsAreSortedLow()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.nullsAreSortedLow");
		}

		public bool nullsAreSortedAtStart()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.nullsAreSortedAtStart");
		}

		public bool nullsAreSortedAtEnd()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.nullsAreSortedAtEnd");
		}

		/// <summary>
		/// Product and driver names and versions throw as well, so they cannot be used to choose
		/// dialect-specific behavior.
		/// </summary>
		public string getDatabaseProductName()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getDatabaseProductName");
		}

		public string getDatabaseProductVersion()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getDatabaseProductVersion");
		}

		public string getDriverName()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getDriverName");
		}

		public string getDriverVersion()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getDriverVersion");
		}

		public int getDriverMajorVersion()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getDriverMajorVersion");
		}

		public int getDriverMinorVersion()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getDriverMinorVersion");
		}

		public bool usesLocalFiles()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.usesLocalFiles");
		}

		public bool usesLocalFilePerTable()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.usesLocalFilePerTable");
		}

		/// <summary>
		/// The identifier case questions throw, plain and quoted alike. Code that folds a name's
		/// case before passing it to the exact or LIKE matches of the schema reads must decide that
		/// fold itself.
		/// </summary>
		public bool supportsMixedCaseIdentifiers()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsMixedCaseIdentifiers");
		}

		public bool storesUpperCaseIdentifiers()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.storesUpperCaseIdentifiers");
		}

		public bool storesLowerCaseIdentifiers()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.storesLowerCaseIdentifiers");
		}

		public bool storesMixedCaseIdentifiers()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.storesMixedCaseIdentifiers");
		}

		public bool supportsMixedCaseQuotedIdentifiers()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsMixedCaseQuotedIdentifiers");
		}

		public bool storesUpperCaseQuotedIdentifiers()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.storesUpperCaseQuotedIdentifiers");
		}

		public bool storesLowerCaseQuotedIdentifiers()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.storesLowerCaseQuotedIdentifiers");
		}

		public bool storesMixedCaseQuotedIdentifiers()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.storesMixedCaseQuotedIdentifiers");
		}

		/// <summary>
		/// The quote string and search escape throw too, so LIKE patterns passed to the schema
		/// reads cannot be escaped with a value learned from here.
		/// </summary>
		public string getIdentifierQuoteString()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getIdentifierQuoteString");
		}

		/// <summary>
		/// The function lists throw instead of returning an empty list, so an empty result never
		/// means "none supported".
		/// </summary>
		public string getSQLKeywords()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getSQLKeywords");
		}

		public string getNumericFunctions()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getNumericFunctions");
		}

		public string getStringFunctions()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getStringFunctions");
		}

		public string getSystemFunctions()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getSystemFunctions");
		}

		public string getTimeDateFunctions()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getTimeDateFunctions");
		}

		public string getSearchStringEscape()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getSearchStringEscape");
		}

		public string getExtraNameCharacters()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getExtraNameCharacters");
		}

		public bool supportsAlterTableWithAddColumn()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsAlterTableWithAddColumn");
		}

		public bool supportsAlterTableWithDropColumn()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsAlterTableWithDropColumn");
		}

		public bool supportsColumnAliasing()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsColumnAliasing");
		}

		public bool nullPlusNonNullIsNull()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.nullPlusNonNullIsNull");
		}

		public bool supportsConvert()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsConvert");
		}

		/// <summary>
		/// This overload names the same method in its message as the parameterless one, so the
		/// message does not tell the two apart.
		/// </summary>
		public bool supportsConvert(int fromType, int toType)
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsConvert");
		}

		public bool supportsTableCorrelationNames()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsTableCorrelationNames");
		}

		public bool supportsDifferentTableCorrelationNames()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsDifferentTableCorrelationNames");
		}

		public bool supportsExpressionsInOrderBy()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsExpressionsInOrderBy");
		}

		public bool supportsOrderByUnrelated()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsOrderByUnrelated");
		}

		public bool supportsGroupBy()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsGroupBy");
		}

		public bool supportsGroupByUnrelated()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsGroupByUnrelated");
		}

		public bool supportsGroupByBeyondSelect()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsGroupByBeyondSelect");
		}

		public bool supportsLikeEscapeClause()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsLikeEscapeClause");
		}

		public bool supportsMultipleResultSets()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsMultipleResultSets");
		}

		public bool supportsMultipleTransactions()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsMultipleTransactions");
		}

		public bool supportsNonNullableColumns()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsNonNullableColumns");
		}

		/// <summary>
		/// The grammar and SQL level questions throw for every level, including the entry level.
		/// </summary>
		public bool supportsMinimumSQLGrammar()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsMinimumSQLGrammar");
		}

		public bool supportsCoreSQLGrammar()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsCoreSQLGrammar");
		}

		public bool supportsExtendedSQLGrammar()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsExtendedSQLGrammar");
		}

		public bool supportsANSI92EntryLevelSQL()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsANSI92EntryLevelSQL");
		}

		public bool supportsANSI92IntermediateSQL()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsANSI92IntermediateSQL");
		}

		public bool supportsANSI92FullSQL()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsANSI92FullSQL");
		}

		public bool supportsIntegrityEnhancementFacility()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsIntegrityEnhancementFacility");
		}

		public bool supportsOuterJoins()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsOuterJoins");
		}

		public bool supportsFullOuterJoins()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsFullOuterJoins");
		}

		public bool supportsLimitedOuterJoins()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsLimitedOuterJoins");
		}

		public string getSchemaTerm()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getSchemaTerm");
		}

		public string getProcedureTerm()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getProcedureTerm");
		}

		public string getCatalogTerm()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getCatalogTerm");
		}

		public bool isCatalogAtStart()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.isCatalogAtStart");
		}

		public string getCatalogSeparator()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getCatalogSeparator");
		}

		/// <summary>
		/// Schema and catalog support questions throw as well.
		/// </summary>
		public bool supportsSchemasInDataManipulation()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsSchemasInDataManipulation");
		}

		public bool supportsSchemasInProcedureCalls()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsSchemasInProcedureCalls");
		}

		public bool supportsSchemasInTableDefinitions()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsSchemasInTableDefinitions");
		}

		public bool supportsSchemasInIndexDefinitions()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsSchemasInIndexDefinitions");
		}

		public bool supportsSchemasInPrivilegeDefinitions()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsSchemasInPrivilegeDefinitions");
		}

		public bool supportsCatalogsInDataManipulation()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsCatalogsInDataManipulation");
		}

		public bool supportsCatalogsInProcedureCalls()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsCatalogsInProcedureCalls");
		}

		public bool supportsCatalogsInTableDefinitions()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsCatalogsInTableDefinitions");
		}

		public bool supportsCatalogsInIndexDefinitions()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsCatalogsInIndexDefinitions");
		}

		public bool supportsCatalogsInPrivilegeDefinitions()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsCatalogsInPrivilegeDefinitions");
		}

		public bool supportsPositionedDelete()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsPositionedDelete");
		}

		public bool supportsPositionedUpdate()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsPositionedUpdate");
		}

		public bool supportsSelectForUpdate()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsSelectForUpdate");
		}

		public bool supportsStoredProcedures()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsStoredProcedures");
		}

		public bool supportsSubqueriesInComparisons()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsSubqueriesInComparisons");
		}

		public bool supportsSubqueriesInExists()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsSubqueriesInExists");
		}

		public bool supportsSubqueriesInIns()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsSubqueriesInIns");
		}

		public bool supportsSubqueriesInQuantifieds()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsSubqueriesInQuantifieds");
		}

		public bool supportsCorrelatedSubqueries()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsCorrelatedSubqueries");
		}

		public bool supportsUnion()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsUnion");
		}

		public bool supportsUnionAll()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsUnionAll");
		}

		/// <summary>
		/// Cursor and statement survival across commit or rollback cannot be asked.
		/// </summary>
		public bool supportsOpenCursorsAcrossCommit()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsOpenCursorsAcrossCommit");
		}

		public bool supportsOpenCursorsAcrossRollback()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsOpenCursorsAcrossRollback");
		}

		public bool supportsOpenStatementsAcrossCommit()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsOpenStatementsAcrossCommit");
		}

		public bool supportsOpenStatementsAcrossRollback()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsOpenStatementsAcrossRollback");
		}

		/// <summary>
		/// The maximum-length and count questions throw instead of returning 0, which the
		/// DatabaseMetaData contract uses for "no limit or unknown".
		/// </summary>
		public int getMaxBinaryLiteralLength()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getMaxBinaryLiteralLength");
		}

		public int getMaxCharLiteralLength()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getMaxCharLiteralLength");
		}

		public int getMaxColumnNameLength()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getMaxColumnNameLength");
		}

		public int getMaxColumnsInGroupBy()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getMaxColumnsInGroupBy");
		}

		public int getMaxColumnsInIndex()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getMaxColumnsInIndex");
		}

		public int getMaxColumnsInOrderBy()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getMaxColumnsInOrderBy");
		}

		public int getMaxColumnsInSelect()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getMaxColumnsInSelect");
		}

		public int getMaxColumnsInTable()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getMaxColumnsInTable");
		}

		public int getMaxConnections()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getMaxConnections");
		}

		public int getMaxCursorNameLength()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getMaxCursorNameLength");
		}

		public int getMaxIndexLength()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getMaxIndexLength");
		}

		public int getMaxSchemaNameLength()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getMaxSchemaNameLength");
		}

		public int getMaxProcedureNameLength()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getMaxProcedureNameLength");
		}

		public int getMaxCatalogNameLength()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getMaxCatalogNameLength");
		}

		public int getMaxRowSize()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getMaxRowSize");
		}

		public bool doesMaxRowSizeIncludeBlobs()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.doesMaxRowSizeIncludeBlobs");
		}

		public int getMaxStatementLength()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getMaxStatementLength");
		}

		public int getMaxStatements()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getMaxStatements");
		}

		public int getMaxTableNameLength()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getMaxTableNameLength");
		}

		public int getMaxTablesInSelect()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getMaxTablesInSelect");
		}

		public int getMaxUserNameLength()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getMaxUserNameLength");
		}

		/// <summary>
		/// Transaction questions throw for every isolation level passed in.
		/// </summary>
		public int getDefaultTransactionIsolation()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getDefaultTransactionIsolation");
		}

		public bool supportsTransactions()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsTransactions");
		}

		public bool supportsTransactionIsolationLevel(int level)
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsTransactionIsolationLevel");
		}

		public bool supportsDataDefinitionAndDataManipulationTransactions()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsDataDefinitionAndDataManipulationTransactions");
		}

		public bool supportsDataManipulationTransactionsOnly()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsDataManipulationTransactionsOnly");
		}

		public bool dataDefinitionCausesTransactionCommit()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.dataDefinitionCausesTransactionCommit");
		}

		public bool dataDefinitionIgnoredInTransactions()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.dataDefinitionIgnoredInTransactions");
		}

		/// <summary>
		/// The result set queries here throw instead of returning an empty result, so no empty
		/// result means "nothing found".
		/// </summary>
		public ResultSet getProcedures(string catalog, string schemaPattern, string procedureNamePattern)
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getProcedures");
		}

		public ResultSet getProcedureColumns(string catalog, string schemaPattern, string procedureNamePattern, string columnNamePattern)
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getProcedureColumns");
		}

		public ResultSet getSchemas()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getSchemas");
		}

		public ResultSet getCatalogs()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getCatalogs");
		}

		/// <summary>
		/// The names that table type filters accept cannot be listed from here.
		/// </summary>
		public ResultSet getTableTypes()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getTableTypes");
		}

		public ResultSet getColumnPrivileges(string catalog, string schema, string table, string columnNamePattern)
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getColumnPrivileges");
		}

		public ResultSet getTablePrivileges(string catalog, string schemaPattern, string tableNamePattern)
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getTablePrivileges");
		}

		public ResultSet getBestRowIdentifier(string catalog, string schema, string table, int scope, bool nullable)
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getBestRowIdentifier");
		}

		public ResultSet getVersionColumns(string catalog, string schema, string table)
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getVersionColumns");
		}

		/// <summary>
		/// Foreign keys cannot be looked up from the referenced table, nor as a cross reference
		/// between two tables.
		/// </summary>
		public ResultSet getExportedKeys(string catalog, string schema, string table)
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getExportedKeys");
		}

		public ResultSet getCrossReference(string primaryCatalog, string primarySchema, string primaryTable, string foreignCatalog, string foreignSchema, string foreignTable)
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getCrossReference");
		}

		public ResultSet getTypeInfo()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getTypeInfo");
		}

		/// <summary>
		/// The result set and visibility questions throw for every type and concurrency value.
		/// </summary>
		public bool supportsResultSetType(int type)
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsResultSetType");
		}

		public bool supportsResultSetConcurrency(int type, int concurrency)
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsResultSetConcurrency");
		}

		public bool ownUpdatesAreVisible(int type)
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.ownUpdatesAreVisible");
		}

		public bool ownDeletesAreVisible(int type)
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.ownDeletesAreVisible");
		}

		public bool ownInsertsAreVisible(int type)
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.ownInsertsAreVisible");
		}

		public bool othersUpdatesAreVisible(int type)
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.othersUpdatesAreVisible");
		}

		public bool othersDeletesAreVisible(int type)
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.othersDeletesAreVisible");
		}

		public bool othersInsertsAreVisible(int type)
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.othersInsertsAreVisible");
		}

		public bool updatesAreDetected(int type)
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.updatesAreDetected");
		}

		public bool deletesAreDetected(int type)
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.deletesAreDetected");
		}

		public bool insertsAreDetected(int type)
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.insertsAreDetected");
		}

		/// <summary>
		/// Batch support cannot be asked, so a caller must choose between batched and single
		/// statements without this answer.
		/// </summary>
		public bool supportsBatchUpdates()
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.supportsBatchUpdates");
		}

		public ResultSet getUDTs(string catalog, string schemaPattern, string typeNamePattern, int[] types)
		{
			throw DBDriver.NotImplemented("DatabaseMetaData.getUDTs");
		}

		public Connection getConnection()
		{
			// This object gives no way back to its connection.
			throw DBDriver.NotImplemented("DatabaseMetaData.getConnection");
		}
	}
}
