/*
 * Adapts the generic SqlDriver to SQL Server by supplying type mappings, name-length limits, SQL
 * fragments for DDL and joins, script generation for schema migration, a reader that rebuilds the
 * live schema from catalog queries, and mapping of server error codes to binding exceptions. A few
 * instance fields carry state between calls. customizeForDriver sets adoBatchBehavior and
 * usingJtds, which getAutoIncColumnValue and dropTable read later. customizeForServer picks, once
 * per instance, the identity query that getAutoIncPostInsertSQLSuffix returns. The script
 * generators write statements into a CharBuf and separate them with getRunCommand, so the output
 * runs as a series of "go" batches. getDBSchema works in passes that share a currTable cursor and
 * reset it to null between passes.
 */
using System;
using com.valvirel.core.jdbc.metadata;
using com.valvirel.core.jdbc.sql.exp;
using com.valvirel.core.jdbc.sql.conv;
using com.valvirel.core.jdbc.sql.diff;
using com.valvirel.core.util.classhelper;
using com.valvirel.core.util;
using OpenAccess.SPI.Util;

namespace com.valvirel.core.jdbc.sql {
  public class MsSqlDriver : SqlDriver {
    /// <summary>
    /// Until customizeForServer runs, the identity query is scope_identity() and the flag is false,
    /// so the first customizeForServer call still reads the server version. adoBatchBehavior starts
    /// false, which makes getAutoIncColumnValue step past one result before reading the identity.
    /// </summary>
    public MsSqlDriver() {
      this.clobStringConverterFactory = new ClobStringConverter.Factory();
      this.identityFetch = IDENTITY_FETCH_2000;
      this.identityFetchCalculated = false;
      this.adoBatchBehavior = false;
    }
    /// <summary>
    /// Overrides only the listed JDBC types and sends every other code to the base driver. DATE,
    /// TIME and TIMESTAMP all collapse to DATETIME, BIT is stored as TINYINT and BIGINT as NUMERIC
    /// with 19 digits. Code -11 maps to UNIQUEIDENTIFIER. CLOB gets this driver's clob converter,
    /// while the binary types share the inherited nullBytesAsBinaryConverterFactory.
    /// </summary>
    public override JdbcTypeMapping getTypeMapping(int jdbcType) {
      switch (jdbcType) {
      case -11: return new JdbcTypeMapping("UNIQUEIDENTIFIER", 0, 0, 2, 2, null);
      case java.sql.Types.DOUBLE: return new JdbcTypeMapping("FLOAT", 0, 0, 2, 1, null);
      case java.sql.Types.INTEGER: return new JdbcTypeMapping("INT", 0, 0, 2, 1, null);
      case java.sql.Types.BIT: return new JdbcTypeMapping("TINYINT", 0, 0, 2, 2, null);
      case java.sql.Types.BIGINT: return new JdbcTypeMapping("NUMERIC", 19, 0, 2, 2, null);
      case java.sql.Types.DATE:
      case java.sql.Types.TIME:
      case java.sql.Types.TIMESTAMP: return new JdbcTypeMapping("DATETIME", 0, 0, 2, 1, null);
      case java.sql.Types.CLOB: return new JdbcTypeMapping("TEXT", 0, 0, 2, 1, this.clobStringConverterFactory);
      case java.sql.Types.LONGVARCHAR: return new JdbcTypeMapping("TEXT", 0, 0, 2, 1, null);
      case java.sql.Types.VARBINARY: return new JdbcTypeMapping("VARBINARY", 255, 0, 2, 1, this.nullBytesAsBinaryConverterFactory);
      case java.sql.Types.LONGVARBINARY:
      case java.sql.Types.BLOB: return new JdbcTypeMapping("IMAGE", 0, 0, 2, 1, this.nullBytesAsBinaryConverterFactory);
      default: return base.getTypeMapping(jdbcType);
      }
    }
    public override bool isPutOrderColsInSelect() {
      bool result = true; return result;
    }
    /// <summary>
    /// Starts from the base map and edits its entries in place rather than adding new ones, so each
    /// looked-up key must already be present in the base map. A missing entry would leave the cast
    /// value null, and the setter call on it would fail.
    /// </summary>
    public override java.util.HashMap getJavaTypeMappings() {
      java.util.HashMap map = base.getJavaTypeMappings();
      // One BooleanConverter factory instance is shared by the primitive boolean, the boxed
      // Boolean and the nullable bool entries further down.
      com.valvirel.core.jdbc.sql.conv.BooleanConverter.Factory f1 = new com.valvirel.core.jdbc.sql.conv.BooleanConverter.Factory();
      ((com.valvirel.core.jdbc.metadata.JdbcJavaTypeMapping)map.get(com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Boolean.TYPE))).setConverterFactory(f1);
      ((com.valvirel.core.jdbc.metadata.JdbcJavaTypeMapping)map.get(com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.lang.Boolean))))).setConverterFactory(f1);
      ((com.valvirel.core.jdbc.metadata.JdbcJavaTypeMapping)map.get(com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Byte.TYPE))).setJdbcType(java.sql.Types.SMALLINT);
      ((com.valvirel.core.jdbc.metadata.JdbcJavaTypeMapping)map.get(com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.lang.Byte))))).setJdbcType(java.sql.Types.SMALLINT);
      // java.util.Date and System.DateTime each get their own timestamp converter factory, and
      // nullable DateTime gets a third.
      com.valvirel.core.jdbc.sql.conv.DateTimestampConverter.Factory f3 = new com.valvirel.core.jdbc.sql.conv.DateTimestampConverter.Factory();
      ((com.valvirel.core.jdbc.metadata.JdbcJavaTypeMapping)map.get(com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.Date))))).setConverterFactory(f3);
      com.valvirel.core.jdbc.sql.conv.DateTime2TimestampConverter.Factory f4 = new com.valvirel.core.jdbc.sql.conv.DateTime2TimestampConverter.Factory();
      ((com.valvirel.core.jdbc.metadata.JdbcJavaTypeMapping)map.get(com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(System.DateTime))))).setConverterFactory(f4);
      com.valvirel.core.jdbc.sql.conv.NullDateTime2TimestampConverter.Factory f5 = new com.valvirel.core.jdbc.sql.conv.NullDateTime2TimestampConverter.Factory();
      // Nullable types are looked up by name through DotNetMetaDataHelper. When the lookup returns
      // null, that mapping is left as the base map had it and nothing fails.
      Type t = DotNetMetaDataHelper.GetDotNetNullableType("System.Nullable`1[[System.DateTime");
      java.lang.Class cls;
      if (t != null) {
        cls = global::java.lang.Class.FromType(t);
        ((com.valvirel.core.jdbc.metadata.JdbcJavaTypeMapping)map.get(com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(cls))).setConverterFactory(f5);
      }
      t = DotNetMetaDataHelper.GetDotNetNullableType("System.Nullable`1[[System.SByte");
      java.lang.Class cls2;
      if (t != null) {
        cls2 = global::java.lang.Class.FromType(t);
        ((com.valvirel.core.jdbc.metadata.JdbcJavaTypeMapping)map.get(com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(cls2))).setJdbcType(java.sql.Types.SMALLINT);
      }
      t = DotNetMetaDataHelper.GetDotNetNullableType("System.Nullable`1[[System.Bool");
      java.lang.Class cls3;
      if (t != null) {
        cls3 = global::java.lang.Class.FromType(t);
        ((com.valvirel.core.jdbc.metadata.JdbcJavaTypeMapping)map.get(com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(cls3))).setConverterFactory(f1);
      }
      java.util.HashMap result = map; return result;
    }
    public override bool isNullForeignKeyOk() {
      bool result = false; return result;
    }
    /// <summary>
    /// Builds on the default generator and caps column, table, constraint and index names at 30
    /// characters each. The temp table names built by dropSequenceColumn and addSequenceColumn use
    /// the same limit of 30.
    /// </summary>
    public override JdbcNameGenerator createJdbcNameGenerator() {
      DefaultJdbcNameGenerator gen = this.createDefaultJdbcNameGenerator();
      gen.setMaxColumnNameLength(30);
      gen.setMaxTableNameLength(30);
      gen.setMaxConstraintNameLength(30);
      gen.setMaxIndexNameLength(30);
      JdbcNameGenerator result = gen; return result;
    }
    /// <summary>
    /// usingJtds is set to true whatever driver is passed, and after that dropTable swallows
    /// SQLExceptions raised while it reads constraint rows. The ADO batch flag is copied from the
    /// driver and later decides whether getAutoIncColumnValue calls getMoreResults first.
    /// </summary>
    public override void customizeForDriver(OpenAccess.RT.sql.Driver jdbcDriver) {
      this.usingJtds = true;
      this.adoBatchBehavior = jdbcDriver.getADOBatchBehavior();
    }
    public override bool isCustomizeForServerRequired() {
      bool result = true; return result;
    }
    /// <summary>
    /// SQL Server 7 has no scope_identity(), so @@identity is used there. The version is read
    /// once.
    /// </summary>
    public override void customizeForServer(OpenAccess.RT.sql.Connection con) {
      // Because of this guard the version query runs at most once per driver instance, and later
      // connections reuse the first answer even if they reach a different server.
      if (this.identityFetchCalculated)
        return;
      String version = this.getMsSqlVersion(con);
      // Only a version string containing " 7.00" switches to @@identity. A null version or any
      // other text keeps the scope_identity() query set in the constructor.
      if (version != null && com.ms.vjsharp.lang.StringImpl.indexOf(version, " 7.00") >= 0)
        this.identityFetch = IDENTITY_FETCH;
      // The flag is set even when the version was null, so a failed match is not retried.
      this.identityFetchCalculated = true;
    }
    private String getMsSqlVersion(OpenAccess.RT.sql.Connection con) {
      String version = null;
      OpenAccess.RT.sql.Statement st = null;
      OpenAccess.RT.sql.ResultSet rs = null;
      try {
        st = con.createStatement();
        rs = st.executeQuery("select @@version");
        rs.next();
        version = rs.getString(1);
        // When autocommit is off, the commit ends the transaction that this metadata query opened,
        // so the caller's connection is not left inside it.
        if (!con.getAutoCommit())
          con.commit();
        String result = version; return result;
      }
      finally {
        if (rs != null) {
          try {
            rs.close();
          }
          catch (OpenAccess.RT.sql.SQLException ignore) {
          }
        }
        if (st != null) {
          try {
            st.close();
          }
          catch (OpenAccess.RT.sql.SQLException ignore) {
          }
        }
      }
    }
    /// <summary>
    /// Writes only the constraint clause with no ALTER TABLE prefix. That lets the same text sit
    /// inside a CREATE TABLE body, as in dropSequenceColumn and addSequenceColumn, or follow "ALTER
    /// TABLE t ADD " in addPrimaryKeyConstraint. For example, pkConstraintName pk_item with key
    /// column id gives "CONSTRAINT pk_item PRIMARY KEY (id)".
    /// </summary>
    public override void appendPrimaryKeyConstraint(com.valvirel.core.jdbc.metadata.JdbcTable t, com.valvirel.core.util.CharBuf s) {
      s.append("CONSTRAINT ");
      s.append(t.pkConstraintName);
      s.append(" PRIMARY KEY (");
      appendColumnNameList(t.pk, s);
      s.append(')');
    }
    /// <summary>
    /// Emits a standalone ALTER TABLE statement. The referenced columns are always the destination
    /// table's primary key in dest.pk order, so srcCols must match dest.pk in count and order for
    /// the pairs to line up.
    /// </summary>
    public override void appendRefConstraint(com.valvirel.core.util.CharBuf s, com.valvirel.core.jdbc.metadata.JdbcConstraint c) {
      s.append("ALTER TABLE ");
      s.append(c.src.name);
      s.append(" ADD CONSTRAINT ");
      s.append(c.name);
      s.append(" FOREIGN KEY (");
      appendColumnNameList(c.srcCols, s);
      s.append(") REFERENCES ");
      s.append(c.dest.name);
      s.append('(');
      appendColumnNameList(c.dest.pk, s);
      s.append(')');
    }
    /// <summary>
    /// Each statement is followed by a "go" line and a blank line, so a printed script runs
    /// statement by statement as separate batches.
    /// </summary>
    public override void print(java.io.PrintWriter @out, String sql) {
      @out.println(sql);
      @out.println("go");
      @out.println();
    }
    /// <summary>
    /// A null join expression produces a CROSS JOIN with no ON clause. Otherwise outer picks LEFT
    /// JOIN over an inner JOIN. The alias is optional, and the condition is appended inside
    /// parentheses by the expression itself.
    /// </summary>
    public override void appendSqlFromJoin(com.valvirel.core.jdbc.metadata.JdbcTable table, String alias, com.valvirel.core.jdbc.sql.exp.SqlExp exp, bool outer, com.valvirel.core.util.CharBuf s) {
      if (exp == null)
        s.append(" CROSS JOIN ");
      else if (outer)
        s.append(" LEFT JOIN ");
      else
        s.append(" JOIN ");
      s.append(table.name);
      if (alias != null) {
        s.append(" AS ");
        s.append(alias);
      }
      if (exp != null) {
        s.append(" ON (");
        exp.appendSQL(this, s, null);
        s.append(')');
      }
    }
    /// <summary>
    /// Emits only "leftAlias.left = rightAlias.right". The outer flag does not change the text,
    /// because this driver writes the LEFT JOIN keyword in appendSqlFromJoin instead.
    /// </summary>
    public override void appendSqlJoin(String leftAlias, com.valvirel.core.jdbc.metadata.JdbcColumn left, String rightAlias, com.valvirel.core.jdbc.metadata.JdbcColumn right, bool outer, com.valvirel.core.util.CharBuf s) {
      s.append(leftAlias);
      s.append('.');
      s.append(left.name);
      s.append(" = ");
      s.append(rightAlias);
      s.append('.');
      s.append(right.name);
    }
    /// <summary>
    /// Operator code 8 is rendered as "+". Every other operator code gets the base driver's text.
    /// </summary>
    public override String getSqlBinaryOp(int op) {
      switch (op) {
      case 8: return "+";
      default: return base.getSqlBinaryOp(op);
      }
    }
    public override String getName() {
      String result = "mssql"; return result;
    }
    public override bool isClearBatchRequired() {
      bool result = true; return result;
    }
    public override bool isInsertBatchingSupported() {
      bool result = true; return result;
    }
    public override bool isUpdateBatchingSupported() {
      bool result = true; return result;
    }
    public override bool isScrollableResultSetSupported() {
      bool result = true; return result;
    }
    public override bool isOptimizeExistsUnderOrToOuterJoin() {
      bool result = true; return result;
    }
    /// <summary>
    /// Reads the compile-time constant ansiJoinSyntax, which is true, so callers get ANSI JOIN ...
    /// ON syntax from this driver.
    /// </summary>
    public override bool isAnsiJoinSyntax() {
      bool result = MsSqlDriver.ansiJoinSyntax; return result;
    }
    /// <summary>
    /// Before dropping the table, drops every constraint that sp_helpconstraint reports for it, so
    /// the DROP TABLE is not blocked by those constraints. The procedure returns several results.
    /// The two skipResultSet calls discard the first two, and the third is read as the constraint
    /// list.
    /// </summary>
    public override void dropTable(OpenAccess.RT.sql.Connection con, String table, OpenAccess.RT.sql.Statement stat) {
      OpenAccess.RT.sql.ResultSet rs = null;
      try {
        stat = con.createStatement();
        stat.executeQuery(new java.lang.StringBuffer().append("sp_helpconstraint ").append(table).ToString());
        this.skipResultSet(stat);
        this.skipResultSet(stat);
        rs = stat.getResultSet();
        if (rs != null) {
          java.util.ArrayList alterStats = new java.util.ArrayList();
          try {
            // Each first-column value is split at its first colon. The text before it is the
            // table, and the text from two characters after it is the constraint. For example,
            // "orders: fk_cust" gives i = 6, tName "orders" and cName "fk_cust".
            while (rs.next()) {
              String descr = rs.getString(1);
              int i = com.ms.vjsharp.lang.StringImpl.indexOf(descr, ':');
              String tName = com.ms.vjsharp.lang.StringImpl.substring(descr, 0, i);
              String cName = com.ms.vjsharp.lang.StringImpl.substring(descr, i + 2);
              // The DROP CONSTRAINT statements are collected here and run only after the loop.
              // Executing on the same statement while iterating would discard the result set still
              // being read.
              alterStats.add(new java.lang.StringBuffer().append("ALTER TABLE ").append(tName).append(" DROP CONSTRAINT ").append(cName).ToString());
            }
            rs.close();
          }
          catch (OpenAccess.RT.sql.SQLException) {
            if (!this.usingJtds) {
              throw;
            }
          }
          for (java.util.Iterator i = alterStats.iterator(); i.hasNext(); ) {
            String s = (String) i.next();
            stat.execute(s);
          }
        }
        // Runs even when the procedure produced no third result set, in which case no constraints
        // are dropped first.
        stat.execute(new java.lang.StringBuffer().append("DROP TABLE ").append(table).ToString());
      }
      finally {
        if (rs != null) {
          try {
            rs.close();
          }
          catch (OpenAccess.RT.sql.SQLException ignore) {
          }
        }
      }
    }
    /// <summary>
    /// Reads the current result set to its end and closes it if there is one, then moves the
    /// statement on to its next result. Two calls therefore move from the first result to the
    /// third.
    /// </summary>
    private void skipResultSet(OpenAccess.RT.sql.Statement stat) {
      OpenAccess.RT.sql.ResultSet rs = stat.getResultSet();
      if (rs != null) {
        while (rs.next()) { }
        rs.close();
      }
      stat.getMoreResults();
    }
    /// <summary>
    /// Writes the nullability out in both cases rather than leaving it to the server's session
    /// default.
    /// </summary>
    public override void appendCreateColumnNulls(com.valvirel.core.jdbc.metadata.JdbcTable t, com.valvirel.core.jdbc.metadata.JdbcColumn c, com.valvirel.core.util.CharBuf s) {
      if (c.nulls)
        s.append(" NULL");
      else
        s.append(" NOT NULL");
    }
    public override String getConnectionValidateSQL() {
      String result = "SELECT db_name()"; return result;
    }
    public override bool isAutoIncSupported() {
      bool result = true; return result;
    }
    /// <summary>
    /// Appends a bare IDENTITY with no seed or increment, so the server's defaults for both apply.
    /// </summary>
    public override void appendCreateColumnAutoInc(com.valvirel.core.jdbc.metadata.JdbcTable t, com.valvirel.core.jdbc.metadata.JdbcColumn c, com.valvirel.core.util.CharBuf s) {
      s.append(" IDENTITY");
    }
    /// <summary>
    /// Returns whichever identity query customizeForServer chose, which is scope_identity() unless
    /// the server reported 7.00. The returned text begins with a newline.
    /// </summary>
    public override String getAutoIncPostInsertSQLSuffix(com.valvirel.core.jdbc.metadata.JdbcTable classTable) {
      String result = this.identityFetch; return result;
    }
    /// <summary>
    /// Unless adoBatchBehavior is set, first steps past the current result with getMoreResults to
    /// reach the identity query's result set. The value is read from column 1 of the first row and
    /// converted by the first primary-key column, so that column's type decides the returned
    /// object.
    /// </summary>
    public override object getAutoIncColumnValue(com.valvirel.core.jdbc.metadata.JdbcTable classTable, OpenAccess.RT.sql.Connection con, OpenAccess.RT.sql.Statement stat) {
      if (!this.adoBatchBehavior) {
        stat.getMoreResults();
      }
      OpenAccess.RT.sql.ResultSet rs = stat.getResultSet();
      try {
        rs.next();
        object result = classTable.pk[0].get(rs, 1); return result;
      }
      finally {
        try {
          rs.close();
        }
        catch (OpenAccess.RT.sql.SQLException ignore) {
        }
      }
    }
    /// <summary>
    /// Runs SET identity_insert with ON or OFF on its own short-lived statement. The setting
    /// belongs to the session, so it affects later inserts on the same connection, not on other
    /// connections.
    /// </summary>
    public override void enableIdentityInsert(OpenAccess.RT.sql.Connection con, String table, bool on) {
      OpenAccess.RT.sql.Statement stat = con.createStatement();
      try {
        stat.execute(new java.lang.StringBuffer().append("SET identity_insert ").append(table).append(!on ? " OFF" : " ON").ToString());
      }
      finally {
        try {
          stat.close();
        }
        catch (OpenAccess.RT.sql.SQLException ignore) {
        }
      }
    }
    /// <summary>
    /// Returns null, so this driver supplies no select-for-update text.
    /// </summary>
    public override char[] getSelectForUpdate() {
      char[] result = null; return result;
    }
    /// <summary>
    /// Rebuilds the live schema as a map of JdbcTable objects in passes. Base tables come from
    /// connection metadata and columns from sp_columns. Unless params asks for columns only,
    /// primary keys, indexes and foreign keys follow, each under its own flag. Every pass groups
    /// rows by table with a currTable cursor, flushes the collected array when the table name
    /// changes and flushes once more after the loop, so each pass depends on its query returning
    /// rows grouped by table.
    /// </summary>
    public override java.util.HashMap getDBSchema(OpenAccess.RT.sql.Connection con, com.valvirel.core.jdbc.sql.diff.ControlParams @params) {
      // ii is only used in the index pass, where XOR with true turns the NON_UNIQUE value into its
      // negation.
      bool ii = true;
      java.util.HashMap schema = new java.util.HashMap();
      String currTable = null;
      OpenAccess.RT.sql.ResultSet rs = null;
      // tableColNames is used as a set of base-table names, with each name stored as both key and
      // value.
      java.util.HashMap tableColNames = new java.util.HashMap();
      try {
        rs = con.getMetaData().getTables(null, this.getSchema(con), null, null);
        while (rs.next()) {
          // Column 4 of getTables is the table type. Only rows whose trimmed type is exactly
          // "TABLE" are kept, which leaves views and other object types out of every later pass.
          if (com.ms.vjsharp.lang.StringImpl.equals(com.ms.vjsharp.lang.StringImpl.trim(rs.getString(4)), "TABLE")) {
            String name = com.ms.vjsharp.lang.StringImpl.trim(rs.getString(3));
            tableColNames.put(name, name);
          }
        }
      }
      finally {
        if (rs != null) {
          try {
            rs.close();
          }
          catch (OpenAccess.RT.sql.SQLException ignore) {
          }
        }
      }
      String dbname = this.getDBName(con);
      // Single quotes in the database name are doubled so the name fits inside the quoted literal.
      // For example, ab'c becomes 'ab''c'. The call lists columns of all tables, qualified by the
      // current database and using ODBC version 3.
      String sproc = new java.lang.StringBuffer().append("sp_columns null, null, '").append(dbname == null ? null : dbname.Replace("'", "''")).append("', null, @ODBCVer = 3").ToString();
      OpenAccess.RT.sql.Statement stat = con.createStatement();
      rs = stat.executeQuery(sproc);
      java.util.ArrayList lst = null;
      while (rs.next()) {
        String tn = com.ms.vjsharp.lang.StringImpl.trim(rs.getString(3));
        // Rows for tables outside the collected set are skipped, so no JdbcTable is ever created
        // for them.
        if (!tableColNames.containsKey(tn))
          continue;
        if (currTable == null) {
          currTable = tn;
          lst = new java.util.ArrayList();
          com.valvirel.core.jdbc.metadata.JdbcTable newTable = new com.valvirel.core.jdbc.metadata.JdbcTable();
          newTable.name = currTable;
          schema.put(currTable, newTable);
        }
        // When the table name changes, the collected columns become the previous table's cols and
        // a new JdbcTable is started. A table whose rows came back in two separate runs would be
        // replaced by a fresh entry holding only the later run.
        if (!com.ms.vjsharp.lang.StringImpl.equals(tn, currTable)) {
          com.valvirel.core.jdbc.metadata.JdbcColumn[] newCols = new com.valvirel.core.jdbc.metadata.JdbcColumn[lst.size()];
          lst.toArray(newCols);
          com.valvirel.core.jdbc.metadata.JdbcTable table1 = (com.valvirel.core.jdbc.metadata.JdbcTable) schema.get(currTable);
          table1.cols = newCols;
          currTable = tn;
          lst.clear();
          com.valvirel.core.jdbc.metadata.JdbcTable newTable = new com.valvirel.core.jdbc.metadata.JdbcTable();
          newTable.name = currTable;
          schema.put(currTable, newTable);
        }
        com.valvirel.core.jdbc.metadata.JdbcColumn c = new com.valvirel.core.jdbc.metadata.JdbcColumn();
        lst.add(c);
        c.name = rs.getString(4);
        String typeName = com.ms.vjsharp.lang.StringImpl.trim(rs.getString(6));
        // A type name with a space keeps only its first word as sqlType and is marked autoinc when
        // it ends with "identity". For example, "int identity" gives sqlType "int" and autoinc
        // true.
        if (com.ms.vjsharp.lang.StringImpl.indexOf(typeName, ' ') != -1) {
          c.sqlType = com.ms.vjsharp.lang.StringImpl.substring(typeName, 0, com.ms.vjsharp.lang.StringImpl.indexOf(typeName, ' '));
          if (com.ms.vjsharp.lang.StringImpl.endsWith(typeName, "identity")) {
            c.autoinc = true;
          }
        }
        else c.sqlType = typeName;
        int type = rs.getInt(5);
        int length = rs.getInt(8);
        c.jdbcType = type;
        // NUMERIC length is the reported length minus 2, so a reported 21 is stored as 19.
        if (java.sql.Types.NUMERIC == type) c.length = length - 2;
        else if (type == -8) {
          c.jdbcType = java.sql.Types.CHAR;
          c.length = length / 2;
        }
        else if (type == -9) {
          c.jdbcType = java.sql.Types.VARCHAR;
          c.length = length / 2;
        }
        else if (type == -10) {
          c.jdbcType = java.sql.Types.LONGVARCHAR;
          if (com.ms.vjsharp.lang.StringImpl.equals(c.sqlType, "xml")) c.length = -2;
          else c.length = 0;
        }
        else if (type == -11) c.length = 0;
        else if (com.ms.vjsharp.lang.StringImpl.equalsIgnoreCase(c.sqlType, "text")) c.length = 0;
        else c.length = length;
        c.scale = rs.getInt(9);
        c.nulls = rs.getBoolean(11);
        // For bit, integer and date/time JDBC types, both length and scale are reset to 0 after
        // being read, overriding the values taken from the procedure.
        switch (c.jdbcType) {
        case java.sql.Types.BIT:
        case java.sql.Types.TINYINT:
        case java.sql.Types.SMALLINT:
        case java.sql.Types.INTEGER:
        case java.sql.Types.DATE:
        case java.sql.Types.TIME:
        case java.sql.Types.TIMESTAMP:
          c.length = 0; c.scale = 0;
          break;
        }
      }
      // Flushes the last table's columns. lst is still null when no row matched a known table, and
      // then the schema stays empty.
      if (lst != null) {
        com.valvirel.core.jdbc.metadata.JdbcColumn[] newCols = new com.valvirel.core.jdbc.metadata.JdbcColumn[lst.size()];
        if (newCols != null) {
          lst.toArray(newCols);
          com.valvirel.core.jdbc.metadata.JdbcTable lastTable = (com.valvirel.core.jdbc.metadata.JdbcTable) schema.get(currTable);
          lastTable.cols = newCols;
          lst.clear();
        }
      }
      // The cursor is reset so the primary-key pass starts its own grouping from the first table
      // it meets.
      currTable = null;
      if (rs != null) {
        try {
          rs.close();
        }
        catch (OpenAccess.RT.sql.SQLException ignore) {
        }
      }
      if (stat != null) {
        try {
          stat.close();
        }
        catch (OpenAccess.RT.sql.SQLException ignore) {
        }
      }
      // Everything up to the lowercase re-keying at the end is skipped when only columns are to be
      // checked.
      if (!@params.checkColumnsOnly()) {
        if (@params.isCheckPK()) {
          java.util.HashMap idxHash = null;
          // Lists key columns from the system catalog tables for indexes whose status has the 2048
          // bit set, for up to 16 key positions. The rows are ordered by table name and key
          // sequence and carry TABLE_NAME, COLUMN_NAME, KEY_SEQ and PK_NAME.
          String s = "select TABLE_NAME = o.name,\n" +
          "       COLUMN_NAME = c.name, \n" +
          "       KEY_SEQ =\n" +
          "           case\n" +
          "               when c.name = index_col(o.name, i.indid,  1) then convert (smallint,1)\n" +
          "               when c.name = index_col(o.name, i.indid,  2) then convert (smallint,2) \n" +
          "               when c.name = index_col(o.name, i.indid,  3) then convert (smallint,3) \n" +
          "               when c.name = index_col(o.name, i.indid,  4) then convert (smallint,4)\n" +
          "               when c.name = index_col(o.name, i.indid,  5) then convert (smallint,5) \n" +
          "               when c.name = index_col(o.name, i.indid,  6) then convert (smallint,6)\n" +
          "               when c.name = index_col(o.name, i.indid,  7) then convert (smallint,7)\n" +
          "               when c.name = index_col(o.name, i.indid,  8) then convert (smallint,8) \n" +
          "               when c.name = index_col(o.name, i.indid,  9) then convert (smallint,9) \n" +
          "               when c.name = index_col(o.name, i.indid, 10) then convert (smallint,10)\n" +
          "               when c.name = index_col(o.name, i.indid, 11) then convert (smallint,11)\n" +
          "               when c.name = index_col(o.name, i.indid, 12) then convert (smallint,12) \n" +
          "               when c.name = index_col(o.name, i.indid, 13) then convert (smallint,13)\n" +
          "               when c.name = index_col(o.name, i.indid, 14) then convert (smallint,14) \n" +
          "               when c.name = index_col(o.name, i.indid, 15) then convert (smallint,15) \n" +
          "               when c.name = index_col(o.name, i.indid, 16) then convert (smallint,16) \n" +
          "           end, \n" +
          "       PK_NAME = convert(sysname,i.name) \n" +
          "  from sysindexes i, syscolumns c, sysobjects o\n" +
          " where o.id = c.id \n" +
          "   and o.id = i.id \n" +
          "  -- and i.status2 & 2 = 2\n" +
          "   and i.status & 2048 = 2048\n" +
          "   and (c.name = index_col (o.name, i.indid,  1) or \n" +
          "           c.name = index_col (o.name, i.indid,  2) or \n" +
          "           c.name = index_col (o.name, i.indid,  3) or \n" +
          "           c.name = index_col (o.name, i.indid,  4) or \n" +
          "           c.name = index_col (o.name, i.indid,  5) or \n" +
          "           c.name = index_col (o.name, i.indid,  6) or \n" +
          "           c.name = index_col (o.name, i.indid,  7) or \n" +
          "           c.name = index_col (o.name, i.indid,  8) or \n" +
          "           c.name = index_col (o.name, i.indid,  9) or \n" +
          "           c.name = index_col (o.name, i.indid, 10) or \n" +
          "           c.name = index_col (o.name, i.indid, 11) or \n" +
          "           c.name = index_col (o.name, i.indid, 12) or \n" +
          "           c.name = index_col (o.name, i.indid, 13) or \n" +
          "           c.name = index_col (o.name, i.indid, 14) or \n" +
          "           c.name = index_col (o.name, i.indid, 15) or \n" +
          "           c.name = index_col (o.name, i.indid, 16) \n" +
          "       )  \n" +
          " ORDER BY 1, 3";
          OpenAccess.RT.sql.Statement st2 = con.createStatement();
          OpenAccess.RT.sql.ResultSet rs2 = st2.executeQuery(s);
          int col = 0;
          String oldKeyName = null;
          // In this pass idxHash is a set of the current table's key column names, col counts that
          // table's key rows, and oldKeyName keeps the PK_NAME of the most recent row.
          while (rs2.next()) {
            String tableName = rs2.getString(1);
            if (!schema.containsKey(tableName))
              continue;
            if (currTable == null) {
              currTable = tableName;
              idxHash = new java.util.HashMap();
            }
            // On a table change, the pk array is sized by the row count and filled by walking the
            // table's own cols, so the key columns end up in table column order rather than
            // KEY_SEQ order. Each matched column also gets its pk flag set. If a key column name
            // is not found in cols, the array keeps a trailing null entry.
            if (!com.ms.vjsharp.lang.StringImpl.equals(tableName, currTable)) {
              int sz = col;
              com.valvirel.core.jdbc.metadata.JdbcColumn[] pkCols = new com.valvirel.core.jdbc.metadata.JdbcColumn[sz];
              int icp = 0;
              com.valvirel.core.jdbc.metadata.JdbcTable ourTable = (com.valvirel.core.jdbc.metadata.JdbcTable) schema.get(currTable);
              for (int i = 0; i < ourTable.cols.Length; i++) {
                com.valvirel.core.jdbc.metadata.JdbcColumn ourCol = ourTable.cols[i];
                if (idxHash.containsKey(ourCol.name)) {
                  pkCols[icp] = ourCol;
                  ourCol.pk = true;
                  icp++;
                }
              }
              ourTable.pk = pkCols;
              ourTable.pkConstraintName = oldKeyName;
              currTable = tableName;
              idxHash.clear();
              col = 0;
            }
            col++;
            idxHash.put(rs2.getString(2), null);
            oldKeyName = rs2.getString(4);
          }
          // Flushes the last table's key. ourTable is checked for null here, unlike in the loop.
          if (currTable != null) {
            int sz = col;
            com.valvirel.core.jdbc.metadata.JdbcColumn[] pkCols = new com.valvirel.core.jdbc.metadata.JdbcColumn[sz];
            int icp = 0;
            com.valvirel.core.jdbc.metadata.JdbcTable ourTable = (com.valvirel.core.jdbc.metadata.JdbcTable) schema.get(currTable);
            if (ourTable != null) {
              for (int i = 0; i < ourTable.cols.Length; i++) {
                com.valvirel.core.jdbc.metadata.JdbcColumn ourCol = ourTable.cols[i];
                if (idxHash.containsKey(ourCol.name)) {
                  pkCols[icp] = ourCol;
                  ourCol.pk = true;
                  icp++;
                }
              }
              ourTable.pk = pkCols;
              ourTable.pkConstraintName = oldKeyName;
            }
            currTable = null;
          }
          if (rs2 != null) {
            try {
              rs2.close();
            }
            catch (OpenAccess.RT.sql.SQLException ignore) {
            }
          }
          if (st2 != null) {
            try {
              st2.close();
            }
            catch (OpenAccess.RT.sql.SQLException ignore) {
            }
          }
        }
        if (@params.isCheckIndex()) {
          // Lists index columns of user tables, excluding index id 1 and some status bits. The
          // rows carry TABLE_NAME, COLUMN_NAME, INDEX_NAME, NON_UNIQUE, TYPE (1 when indid is at
          // most 1, otherwise 3) and ORDINAL_POSITION, ordered by table, index and position.
          String s = "select 'TABLE_NAME' = o.name, \n" +
          "       'COLUMN_NAME' = INDEX_COL(o.name,indid,colid),\n" +
          "       'INDEX_NAME' = x.name,\n" +
          "       'NON_UNIQUE' =\n" +
          "         case\n" +
          "           when x.status & 2 != 2 then convert (smallint,1)\n" +
          "           else convert (smallint,0)\n" +
          "         end,\n" +
          "       'TYPE' = \n" +
          "         case\n" +
          "           when x.indid > 1 then convert (smallint,3)\n" +
          "           else convert (smallint,1)\n" +
          "         end,\n" +
          "       'ORDINAL_POSITION' = colid \n" +
          "  from sysindexes x, syscolumns c, sysobjects o \n" +
          " where x.id = object_id(o.name) \n" +
          "   and x.id = o.id \n" +
          "   and o.type = 'U' \n" +
          "   and x.indid != 1\n" +
          "   AND (x.status & 32) = 0\n" +
          "   and x.id = c.id\n" +
          "   and c.colid < keycnt+(x.status&18)/18\n" +
          "   and INDEX_COL(o.name,indid,colid) <> ''\n" +
          " ORDER BY TABLE_NAME, INDEX_NAME,ORDINAL_POSITION";
          OpenAccess.RT.sql.Statement st2 = con.createStatement();
          OpenAccess.RT.sql.ResultSet rs2 = st2.executeQuery(s);
          java.util.HashMap idxHash = null;
          java.util.ArrayList indexes = null;
          while (rs2.next()) {
            String tableName = rs2.getString(1);
            if (!schema.containsKey(tableName))
              continue;
            if (currTable == null) {
              currTable = tableName;
              idxHash = new java.util.HashMap();
              indexes = new java.util.ArrayList();
            }
            String keyName = rs2.getString(3);
            com.valvirel.core.jdbc.metadata.JdbcTable ourTable = (com.valvirel.core.jdbc.metadata.JdbcTable) schema.get(tableName);
            // Rows with a null index name, or with the table's primary-key constraint name, are
            // ignored. That keeps the key index out of the indexes list. pkConstraintName is only
            // filled by the primary-key pass, so this filter depends on isCheckPK having been on.
            // A skipped row never triggers the table-change flush.
            if (keyName != null && !com.ms.vjsharp.lang.StringImpl.equals(keyName, ourTable.pkConstraintName)) {
              if (!com.ms.vjsharp.lang.StringImpl.equals(tableName, currTable)) {
                com.valvirel.core.jdbc.metadata.JdbcTable tab = (com.valvirel.core.jdbc.metadata.JdbcTable) schema.get(currTable);
                int sz = indexes.size();
                com.valvirel.core.jdbc.metadata.JdbcIndex[] newCols = new com.valvirel.core.jdbc.metadata.JdbcIndex[sz];
                indexes.toArray(newCols);
                tab.indexes = newCols;
                currTable = tableName;
                indexes.clear();
                idxHash.clear();
              }
              ourTable = (com.valvirel.core.jdbc.metadata.JdbcTable) schema.get(currTable);
              // For an index already seen, the matching JdbcIndex is found by name and its cols
              // array is copied into one that is one element longer, with the new column last. For
              // example, [a] plus a row for b becomes [a, b], and b is marked partOfIndex.
              if (idxHash.containsKey(keyName)) {
                com.valvirel.core.jdbc.metadata.JdbcIndex ind = null;
                for (java.util.Iterator i = indexes.iterator(); i.hasNext(); ) {
                  com.valvirel.core.jdbc.metadata.JdbcIndex candidate = (com.valvirel.core.jdbc.metadata.JdbcIndex) i.next();
                  if (com.ms.vjsharp.lang.StringImpl.equals(candidate.name, keyName)) ind = candidate;
                }
                com.valvirel.core.jdbc.metadata.JdbcColumn[] oldCols = ind.cols;
                int sz = oldCols.Length + 1;
                com.valvirel.core.jdbc.metadata.JdbcColumn[] newCols = new com.valvirel.core.jdbc.metadata.JdbcColumn[sz];
                java.lang.System.arraycopy(oldCols, 0, newCols, 0, oldCols.Length);
                String col = rs2.getString(2);
                for (int i = 0; i < ourTable.cols.Length; i++) {
                  com.valvirel.core.jdbc.metadata.JdbcColumn j = ourTable.cols[i];
                  if (com.ms.vjsharp.lang.StringImpl.equals(col, j.name)) {
                    newCols[oldCols.Length] = j;
                    j.partOfIndex = true;
                  }
                }
                ind.setCols(newCols);
              }
              else {
                idxHash.put(keyName, null);
                com.valvirel.core.jdbc.metadata.JdbcIndex ind = new com.valvirel.core.jdbc.metadata.JdbcIndex();
                ind.name = keyName;
                // unique is the negation of NON_UNIQUE, via XOR with ii. TYPE 1 marks the index as
                // clustered. The new index starts with exactly one column.
                ind.unique = (rs2.getBoolean(4) ^ ii);
                if (rs2.getShort(5) == 1) {
                  ind.clustered = true;
                }
                String col = rs2.getString(2);
                int sz = 1;
                com.valvirel.core.jdbc.metadata.JdbcColumn[] newCols = new com.valvirel.core.jdbc.metadata.JdbcColumn[sz];
                for (int i = 0; i < ourTable.cols.Length; i++) {
                  com.valvirel.core.jdbc.metadata.JdbcColumn j = ourTable.cols[i];
                  if (com.ms.vjsharp.lang.StringImpl.equals(col, j.name)) {
                    newCols[0] = j;
                    j.partOfIndex = true;
                  }
                }
                ind.setCols(newCols);
                indexes.add(ind);
              }
            }
          }
          // Flushes the indexes collected for the last table.
          if (currTable != null) {
            com.valvirel.core.jdbc.metadata.JdbcTable tab = (com.valvirel.core.jdbc.metadata.JdbcTable) schema.get(currTable);
            if (tab != null) {
              int sz = indexes.size();
              com.valvirel.core.jdbc.metadata.JdbcIndex[] newCols = new com.valvirel.core.jdbc.metadata.JdbcIndex[sz];
              indexes.toArray(newCols);
              tab.indexes = newCols;
              indexes.clear();
              idxHash.clear();
            }
            currTable = null;
          }
          if (rs2 != null) {
            try {
              rs2.close();
            }
            catch (OpenAccess.RT.sql.SQLException ignore) {
            }
          }
          if (st2 != null) {
            try {
              st2.close();
            }
            catch (OpenAccess.RT.sql.SQLException ignore) {
            }
          }
        }
        if (@params.isCheckConstraint()) {
          // Foreign keys are read through three session temp tables that are created, filled in
          // order and dropped at the end, all on the same connection because # tables are local to
          // it. #fkeysall holds one row per foreign key with 16 column-id pairs. #fkeys turns
          // these into one row per key position. #fkeysout resolves the ids to names.
          String s = " create table #fkeysall(  \n" +
          "    rkeyid int NOT NULL,  \n" +
          "    rkey1 int NOT NULL,  \n" +
          "    rkey2 int NOT NULL,  \n" +
          "    rkey3 int NOT NULL,  \n" +
          "    rkey4 int NOT NULL,  \n" +
          "    rkey5 int NOT NULL,  \n" +
          "    rkey6 int NOT NULL,  \n" +
          "    rkey7 int NOT NULL,  \n" +
          "    rkey8 int NOT NULL,  \n" +
          "    rkey9 int NOT NULL,  \n" +
          "    rkey10 int NOT NULL,  \n" +
          "    rkey11 int NOT NULL,  \n" +
          "    rkey12 int NOT NULL,  \n" +
          "    rkey13 int NOT NULL,  \n" +
          "    rkey14 int NOT NULL,  \n" +
          "    rkey15 int NOT NULL,  \n" +
          "    rkey16 int NOT NULL,  \n" +
          "    fkeyid int NOT NULL,  \n" +
          "    fkey1 int NOT NULL,  \n" +
          "    fkey2 int NOT NULL,  \n" +
          "    fkey3 int NOT NULL,  \n" +
          "    fkey4 int NOT NULL,  \n" +
          "    fkey5 int NOT NULL,  \n" +
          "    fkey6 int NOT NULL,  \n" +
          "    fkey7 int NOT NULL,  \n" +
          "    fkey8 int NOT NULL,  \n" +
          "    fkey9 int NOT NULL,  \n" +
          "    fkey10 int NOT NULL,  \n" +
          "    fkey11 int NOT NULL,  \n" +
          "    fkey12 int NOT NULL,  \n" +
          "    fkey13 int NOT NULL,  \n" +
          "    fkey14 int NOT NULL,  \n" +
          "    fkey15 int NOT NULL,  \n" +
          "    fkey16 int NOT NULL,  \n" +
          "    constid int NOT NULL,  \n" +
          "    name sysname collate database_default NOT NULL)  ";
          OpenAccess.RT.sql.Statement st2 = con.createStatement();
          st2.execute(s);
          st2.close();
          s = "create table #fkeys(  \n" +
          "   pktable_id  int NOT NULL,  \n" +
          "   pkcolid     int NOT NULL,  \n" +
          "   fktable_id  int NOT NULL,  \n" +
          "   fkcolid     int NOT NULL,  \n" +
          "   KEY_SEQ     smallint NOT NULL,  \n" +
          "   fk_id       int NOT NULL,  \n" +
          "   PK_NAME     sysname collate database_default NOT NULL)  ";
          st2 = con.createStatement();
          st2.execute(s);
          st2.close();
          s = " create table #fkeysout(  \n" +
          "   PKTABLE_QUALIFIER sysname collate database_default NULL,  \n" +
          "   PKTABLE_OWNER sysname collate database_default NULL,  \n" +
          "   PKTABLE_NAME sysname collate database_default NOT NULL,  \n" +
          "   PKCOLUMN_NAME sysname collate database_default NOT NULL,  \n" +
          "   FKTABLE_QUALIFIER sysname collate database_default NULL,  \n" +
          "   FKTABLE_OWNER sysname collate database_default NULL,\n" +
          "   FKTABLE_NAME sysname collate database_default NOT NULL,\n" +
          "   FKCOLUMN_NAME sysname collate database_default NOT NULL,\n" +
          "   KEY_SEQ smallint NOT NULL,\n" +
          "   UPDATE_RULE smallint NULL,\n" +
          "   DELETE_RULE smallint NULL,\n" +
          "   FK_NAME sysname collate database_default NULL,\n" +
          "   PK_NAME sysname collate database_default NULL,\n" +
          "   DEFERRABILITY smallint null)";
          st2 = con.createStatement();
          st2.execute(s);
          st2.close();
          s = "insert into #fkeysall\n" +
          "       select\n" +
          "       r.rkeyid,\n" +
          "       r.rkey1, r.rkey2, r.rkey3, r.rkey4,\n" +
          "       r.rkey5, r.rkey6, r.rkey7, r.rkey8,\n" +
          "       r.rkey9, r.rkey10, r.rkey11, r.rkey12,\n" +
          "       r.rkey13, r.rkey14, r.rkey15, r.rkey16,\n" +
          "       r.fkeyid,\n" +
          "       r.fkey1, r.fkey2, r.fkey3, r.fkey4,\n" +
          "       r.fkey5, r.fkey6, r.fkey7, r.fkey8,\n" +
          "       r.fkey9, r.fkey10, r.fkey11, r.fkey12,\n" +
          "       r.fkey13, r.fkey14, r.fkey15, r.fkey16,\n" +
          "       r.constid,\n" +
          "       i.name\n" +
          "  from sysreferences r, sysobjects o, sysindexes i\n" +
          " where r.constid = o.id\n" +
          "   AND o.xtype = 'F'\n" +
          "   AND r.rkeyindid = i.indid\n" +
          "   AND r.rkeyid = i.id\n";
          st2 = con.createStatement();
          st2.execute(s);
          st2.close();
          // The 16 UNION ALL branches turn each #fkeysall row into 16 rows with KEY_SEQ 1 to 16.
          // Positions whose column ids match no syscolumns row drop out in the join that fills
          // #fkeysout.
          s = "insert into #fkeys\n" +
          "   select rkeyid, rkey1, fkeyid, fkey1, 1, constid, name\n" +
          "   from #fkeysall\n" +
          "  union all\n" +
          "   select rkeyid, rkey2, fkeyid, fkey2, 2, constid, name\n" +
          "   from #fkeysall\n" +
          "  union all\n" +
          "   select rkeyid, rkey3, fkeyid, fkey3, 3, constid, name\n" +
          "   from #fkeysall\n" +
          "  union all\n" +
          "   select rkeyid, rkey4, fkeyid, fkey4, 4, constid, name\n" +
          "   from #fkeysall\n" +
          "  union all\n" +
          "   select rkeyid, rkey5, fkeyid, fkey5, 5, constid, name\n" +
          "   from #fkeysall\n" +
          "  union all\n" +
          "   select rkeyid, rkey6, fkeyid, fkey6, 6, constid, name\n" +
          "   from #fkeysall\n" +
          "  union all\n" +
          "   select rkeyid, rkey7, fkeyid, fkey7, 7, constid, name\n" +
          "   from #fkeysall\n" +
          "  union all\n" +
          "   select rkeyid, rkey8, fkeyid, fkey8, 8, constid, name\n" +
          "   from #fkeysall\n" +
          "  union all\n" +
          "   select rkeyid, rkey9, fkeyid, fkey9, 9, constid, name\n" +
          "   from #fkeysall\n" +
          "  union all\n" +
          "   select rkeyid, rkey10, fkeyid, fkey10, 10, constid, name\n" +
          "   from #fkeysall\n" +
          "  union all\n" +
          "   select rkeyid, rkey11, fkeyid, fkey11, 11, constid, name\n" +
          "   from #fkeysall\n" +
          "  union all\n" +
          "   select rkeyid, rkey12, fkeyid, fkey12, 12, constid, name\n" +
          "   from #fkeysall\n" +
          "  union all\n" +
          "   select rkeyid, rkey13, fkeyid, fkey13, 13, constid, name\n" +
          "   from #fkeysall\n" +
          "  union all\n" +
          "   select rkeyid, rkey14, fkeyid, fkey14, 14, constid, name\n" +
          "   from #fkeysall\n" +
          "  union all\n" +
          "   select rkeyid, rkey15, fkeyid, fkey15, 15, constid, name\n" +
          "   from #fkeysall\n" +
          "  union all\n" +
          "   select rkeyid, rkey16, fkeyid, fkey16, 16, constid, name\n" +
          "   from #fkeysall";
          st2 = con.createStatement();
          st2.execute(s);
          st2.close();
          s = "insert into #fkeysout\n" +
          "  select   PKTABLE_QUALIFIER = convert(sysname,db_name()),\n" +
          "           PKTABLE_OWNER = convert(sysname,USER_NAME(o1.uid)),\n" +
          "           PKTABLE_NAME = convert(sysname,o1.name),\n" +
          "           PKCOLUMN_NAME = convert(sysname,c1.name),\n" +
          "           FKTABLE_QUALIFIER = convert(sysname,db_name()),\n" +
          "           FKTABLE_OWNER = convert(sysname,USER_NAME(o2.uid)),\n" +
          "           FKTABLE_NAME = convert(sysname,o2.name),\n" +
          "           FKCOLUMN_NAME = convert(sysname,c2.name),\n" +
          "           KEY_SEQ,\n" +
          "           UPDATE_RULE = CASE WHEN (ObjectProperty(fk_id, 'CnstIsUpdateCascade')=1)\n" +
          "THEN   convert(smallint,0) ELSE convert(smallint,1) END,\n" +
          "       DELETE_RULE = CASE WHEN (ObjectProperty(fk_id, 'CnstIsDeleteCascade')=1)\n" +
          "THEN   convert(smallint,0) ELSE convert(smallint,1) END,\n" +
          "       FK_NAME = convert(sysname,OBJECT_NAME(fk_id)),\n" +
          "       PK_NAME,\n" +
          "       DEFERRABILITY = 7 /* SQL_NOT_DEFERRABLE */\n" +
          "  from #fkeys f,\n" +
          "       sysobjects o1, sysobjects o2,\n" +
          "       syscolumns c1, syscolumns c2\n" +
          " where o1.id = f.pktable_id\n" +
          "   AND o2.id = f.fktable_id\n" +
          "   AND c1.id = f.pktable_id\n" +
          "   AND c2.id = f.fktable_id\n" +
          "   AND c1.colid = f.pkcolid\n" +
          "   AND c2.colid = f.fkcolid";
          st2 = con.createStatement();
          st2.execute(s);
          st2.close();
          // Rows are ordered by FK table, then FK name, then key sequence, which is the grouping
          // the loop below relies on. Columns 1, 3, 4 and 6 are read, meaning PK table, FK table,
          // FK column and FK name.
          s = "select PKTABLE_NAME, PKCOLUMN_NAME,\n" +
          "       FKTABLE_NAME, FKCOLUMN_NAME,\n" +
          "       KEY_SEQ, FK_NAME, PK_NAME\n" +
          "  from #fkeysout\n" +
          " ORDER BY 3,6,5";
          st2 = con.createStatement();
          OpenAccess.RT.sql.ResultSet rs2 = st2.executeQuery(s);
          java.util.HashMap constrHash = null;
          java.util.ArrayList constraints = null;
          while (rs2.next()) {
            String tableName = rs2.getString(3);
            if (!schema.containsKey(tableName))
              continue;
            if (currTable == null) {
              currTable = tableName;
              constrHash = new java.util.HashMap();
              constraints = new java.util.ArrayList();
            }
            // When the FK table changes, the constraints collected so far are flushed to the
            // previous table and both collections are cleared.
            if (!com.ms.vjsharp.lang.StringImpl.equals(tableName, currTable)) {
              com.valvirel.core.jdbc.metadata.JdbcTable tab = (com.valvirel.core.jdbc.metadata.JdbcTable) schema.get(currTable);
              int sz = constraints.size();
              com.valvirel.core.jdbc.metadata.JdbcConstraint[] newCols = new com.valvirel.core.jdbc.metadata.JdbcConstraint[sz];
              constraints.toArray(newCols);
              tab.constraints = newCols;
              currTable = tableName;
              constrHash.clear();
              constraints.clear();
            }
            String keyName = rs2.getString(6);
            com.valvirel.core.jdbc.metadata.JdbcTable ourTable = (com.valvirel.core.jdbc.metadata.JdbcTable) schema.get(currTable);
            // For a constraint already seen, the next source column is appended to a copy of
            // srcCols that is one element longer, and the column is flagged foreignKey. Only
            // source columns are collected, and the referenced columns come from dest.pk when
            // appendRefConstraint writes the SQL.
            if (constrHash.containsKey(keyName)) {
              com.valvirel.core.jdbc.metadata.JdbcConstraint constr = null;
              for (java.util.Iterator i = constraints.iterator(); i.hasNext(); ) {
                com.valvirel.core.jdbc.metadata.JdbcConstraint j = (com.valvirel.core.jdbc.metadata.JdbcConstraint) i.next();
                if (com.ms.vjsharp.lang.StringImpl.equals(j.name, keyName)) constr = j;
              }
              com.valvirel.core.jdbc.metadata.JdbcColumn[] oldCols = constr.srcCols;
              int sz = oldCols.Length + 1;
              com.valvirel.core.jdbc.metadata.JdbcColumn[] newCols = new com.valvirel.core.jdbc.metadata.JdbcColumn[sz];
              java.lang.System.arraycopy(oldCols, 0, newCols, 0, oldCols.Length);
              String col = rs2.getString(4);
              for (int i = 0; i < ourTable.cols.Length; i++) {
                com.valvirel.core.jdbc.metadata.JdbcColumn j = ourTable.cols[i];
                if (com.ms.vjsharp.lang.StringImpl.equals(col, j.name)) {
                  newCols[oldCols.Length] = j;
                  j.foreignKey = true;
                }
              }
              constr.srcCols = newCols;
            }
            else {
              constrHash.put(keyName, null);
              com.valvirel.core.jdbc.metadata.JdbcConstraint constr = new com.valvirel.core.jdbc.metadata.JdbcConstraint();
              constr.name = keyName;
              constr.src = ourTable;
              String col = rs2.getString(4);
              int sz = 1;
              com.valvirel.core.jdbc.metadata.JdbcColumn[] newCols = new com.valvirel.core.jdbc.metadata.JdbcColumn[sz];
              for (int i = 0; i < ourTable.cols.Length; i++) {
                com.valvirel.core.jdbc.metadata.JdbcColumn j = ourTable.cols[i];
                if (com.ms.vjsharp.lang.StringImpl.equals(col, j.name)) {
                  newCols[0] = j;
                  j.foreignKey = true;
                }
              }
              constr.srcCols = newCols;
              // dest is looked up by PK table name and is null when the referenced table is not in
              // the collected schema.
              constr.dest = (com.valvirel.core.jdbc.metadata.JdbcTable) schema.get(rs2.getString(1));
              constraints.add(constr);
            }
          }
          // The constraints null check covers the case where no row matched a known table.
          if (currTable != null && constraints != null) {
            com.valvirel.core.jdbc.metadata.JdbcTable tab = (com.valvirel.core.jdbc.metadata.JdbcTable) schema.get(currTable);
            int sz = constraints.size();
            com.valvirel.core.jdbc.metadata.JdbcConstraint[] newCols = new com.valvirel.core.jdbc.metadata.JdbcConstraint[sz];
            if (newCols != null) {
              constraints.toArray(newCols);
              tab.constraints = newCols;
            }
          }
          if (rs2 != null) {
            try {
              rs2.close();
            }
            catch (OpenAccess.RT.sql.SQLException ignore) {
            }
          }
          if (st2 != null) {
            try {
              st2.close();
            }
            catch (OpenAccess.RT.sql.SQLException ignore) {
            }
          }
          OpenAccess.RT.sql.Statement st = con.createStatement();
          // All three temp tables are dropped in one statement once the results have been read.
          st.execute("DROP TABLE #fkeysall, #fkeys, #fkeysout");
          if (st != null) {
            try {
              st.close();
            }
            catch (OpenAccess.RT.sql.SQLException ignore) {
            }
          }
        }
      }
      // Re-keys the schema by table name lowercased with the default locale. Two tables whose
      // names differ only in case end up under one key, and the one met later in iteration order
      // wins.
      java.util.HashMap lowerCaseSchema = new java.util.HashMap();
      java.util.Collection values = schema.values();
      global::java.util.Locale loc = global::java.util.Locale.getDefault();
      for (java.util.Iterator i = values.iterator(); i.hasNext(); ) {
        com.valvirel.core.jdbc.metadata.JdbcTable t = (com.valvirel.core.jdbc.metadata.JdbcTable) i.next();
        lowerCaseSchema.put(com.ms.vjsharp.lang.StringImpl.toLowerCase(t.name, loc), t);
      }
      this.fixAllNames(lowerCaseSchema);
      java.util.HashMap result = lowerCaseSchema; return result;
    }
    /// <summary>
    /// Returns the current database name, or null when the query returns no row. getDBSchema passes
    /// it to sp_columns as the qualifier.
    /// </summary>
    public virtual String getDBName(OpenAccess.RT.sql.Connection con) {
      String name = null;
      OpenAccess.RT.sql.Statement st = null;
      OpenAccess.RT.sql.ResultSet rs = null;
      try {
        st = con.createStatement();
        rs = st.executeQuery("select db_name()");
        if (rs.next()) {
          name = rs.getString(1);
        }
      }
      finally {
        if (rs != null) {
          try {
            rs.close();
          }
          catch (OpenAccess.RT.sql.SQLException ignore) {
          }
        }
        if (st != null) {
          try {
            st.close();
          }
          catch (OpenAccess.RT.sql.SQLException ignore) {
          }
        }
      }
      String result = name; return result;
    }
    /// <summary>
    /// Date and time columns default to getdate(), type -11 to newid(), and all other types use the
    /// base driver's default. The add-column and modify-column scripts use it to fill rows that
    /// would otherwise violate NOT NULL.
    /// </summary>
    public override String getDefaultForType(com.valvirel.core.jdbc.metadata.JdbcColumn ourCol) {
      switch (ourCol.jdbcType) {
      case java.sql.Types.TIMESTAMP:
      case java.sql.Types.DATE:
      case java.sql.Types.TIME: return "getdate()";
      case -11: return "newid()";
      default: return base.getDefaultForType(ourCol);
      }
    }
    /// <summary>
    /// The separator put between generated statements, a "go" on its own line with newlines around
    /// it.
    /// </summary>
    public override String getRunCommand() {
      String result = "\ngo\n"; return result;
    }
    /// <summary>
    /// A sequence column is handed to addSequenceColumn, which rebuilds the table. Any other column
    /// is first added as NULL so that existing rows are accepted. For a NOT NULL column, every row
    /// is then set to the type default and the column is altered to NOT NULL. For example, a
    /// non-null date column created gives ADD created &lt;type&gt; NULL, UPDATE SET created =
    /// getdate(), then ALTER COLUMN created &lt;type&gt; NOT NULL, each followed by go.
    /// </summary>
    public override void appendAddNewColumn(com.valvirel.core.jdbc.metadata.JdbcTable t, com.valvirel.core.jdbc.metadata.JdbcColumn c, com.valvirel.core.util.CharBuf s, bool comments) {
      if (comments && this.isCommentSupported() && c.comment != null) {
        s.append(this.comment(new java.lang.StringBuffer().append("add column for field ").append(c.comment).ToString()));
      }
      s.append("\n");
      if (this.isAddSequenceColumn(c))
        this.addSequenceColumn(t, c, s, comments);
      else {
        s.append("ALTER TABLE ");
        s.append(t.name);
        s.append(" ADD ");
        s.append(c.name);
        s.append(' ');
        this.appendColumnType(c, s);
        s.append(" NULL");
        if (c.autoinc) this.appendCreateColumnAutoInc(t, c, s);
        s.append(this.getRunCommand());
        if (!c.nulls) {
          s.append("UPDATE ");
          s.append(t.name);
          s.append(" SET ");
          s.append(c.name);
          s.append(" = ");
          s.append(this.getDefaultForType(c));
          s.append(this.getRunCommand());
          s.append("ALTER TABLE ");
          s.append(t.name);
          s.append(" ALTER COLUMN ");
          s.append(c.name);
          s.append(' ');
          this.appendColumnType(c, s);
          if (c.autoinc) this.appendCreateColumnAutoInc(t, c, s);
          this.appendCreateColumnNulls(t, c, s);
          s.append(this.getRunCommand());
        }
      }
    }
    /// <summary>
    /// The header comment names the field's comment when there is one and the column name when
    /// there is not. The new type is applied either by rebuilding the column through a temporary
    /// name, when mustRecreate says the column shrinks, or by an in-place ALTER COLUMN.
    /// </summary>
    public override void appendModifyColumn(com.valvirel.core.jdbc.sql.diff.TableDiff tableDiff, com.valvirel.core.jdbc.sql.diff.ColumnDiff diff, com.valvirel.core.util.CharBuf s, bool comments) {
      com.valvirel.core.jdbc.metadata.JdbcTable t = tableDiff.getOurTable();
      com.valvirel.core.jdbc.metadata.JdbcColumn c = diff.getOurCol();
      if (comments && this.isCommentSupported() && c.comment != null) {
        s.append(this.comment(new java.lang.StringBuffer().append("modify column for field ").append(c.comment).ToString()));
      }
      if (comments && this.isCommentSupported() && c.comment == null) {
        s.append(this.comment(new java.lang.StringBuffer().append("modify column ").append(c.name).ToString()));
      }
      s.append("\n");
      bool needToRecreate = this.mustRecreate(diff);
      if (needToRecreate) {
        // In the rebuild path, the old column is renamed to a temp name and the new column is
        // added as NULL. Values are copied over with CONVERT, and then the temp column is dropped.
        String tmpColName = this.getTempColumnName(t);
        s.append("sp_rename '");
        s.append(t.name);
        s.append('.');
        s.append(c.name);
        s.append("', ");
        s.append(tmpColName);
        s.append(this.getRunCommand());
        s.append("ALTER TABLE ");
        s.append(t.name);
        s.append(" ADD ");
        s.append(c.name);
        s.append(' ');
        this.appendColumnType(c, s);
        s.append(" NULL");
        s.append(this.getRunCommand());
        s.append("UPDATE ");
        s.append(t.name);
        s.append("\n");
        s.append("   SET ");
        s.append(c.name);
        s.append(" = ");
        // The pad width equals the length of the prefix "   SET name = ", which is 7 + name + 3.
        // For example, a column named price gives 15.
        String pad = this.pad(10 + com.ms.vjsharp.lang.StringImpl.length(c.name));
        // When the column also becomes NOT NULL, NULL source values are replaced by the type
        // default through a CASE, so that the later NOT NULL alter succeeds. An inline comment in
        // the script marks the spot for a custom default.
        if (diff.isNullDiff() && !c.nulls) {
          s.append("CASE ");
          s.append("\n");
          s.append(pad);
          s.append("  WHEN ");
          s.append(tmpColName);
          s.append(" IS NOT NULL");
          s.append("\n");
          s.append(pad);
          s.append("  THEN CONVERT(");
          this.appendColumnType(c, s);
          s.append(", ");
          s.append(tmpColName);
          s.append(")");
          s.append("\n");
          s.append(pad);
          s.append("  ELSE ");
          s.append(this.getDefaultForType(c));
          s.append(this.comment(new java.lang.StringBuffer().append("Add your own default value here, for when ").append(c.name).append(" is null.").ToString()));
          s.append("\n");
          s.append(pad);
          s.append("END");
        }
        else {
          s.append("CONVERT(");
          this.appendColumnType(c, s);
          s.append(", ");
          s.append(tmpColName);
          s.append(")");
        }
        s.append(this.getRunCommand());
        s.append("ALTER TABLE ");
        s.append(t.name);
        s.append(" DROP COLUMN ");
        s.append(tmpColName);
        // The new column was added as NULL, so NOT NULL can only be applied once the data has been
        // copied and the temp column dropped.
        if (!c.nulls) {
          s.append(this.getRunCommand());
          s.append("ALTER TABLE ");
          s.append(t.name);
          s.append(" ALTER COLUMN ");
          s.append(c.name);
          s.append(' ');
          this.appendColumnType(c, s);
          this.appendCreateColumnNulls(t, c, s);
        }
      }
      else {
        // In the in-place path, existing NULLs are overwritten with the default before ALTER
        // COLUMN makes the column NOT NULL, since the alter would fail while NULLs remain.
        if (diff.isNullDiff() && !c.nulls) {
          s.append("UPDATE ");
          s.append(t.name);
          s.append("\n");
          s.append("   SET ");
          s.append(c.name);
          s.append(" = ");
          s.append(this.getDefaultForType(c));
          s.append(' ');
          s.append(this.comment(new java.lang.StringBuffer().append("Add your own default value here, for when ").append(c.name).append(" is null.").ToString()));
          s.append("\n");
          s.append(" WHERE ");
          s.append(c.name);
          s.append(" IS NULL");
          s.append(this.getRunCommand());
        }
        s.append("ALTER TABLE ");
        s.append(t.name);
        s.append(" ALTER COLUMN ");
        s.append(c.name);
        s.append(' ');
        this.appendColumnType(c, s);
        this.appendCreateColumnNulls(t, c, s);
      }
    }
    /// <summary>
    /// Recreation is needed only when length or scale shrinks. For example, a database length of
    /// 100 against ours of 50 returns true, while 50 against 100 is altered in place.
    /// </summary>
    private bool mustRecreate(com.valvirel.core.jdbc.sql.diff.ColumnDiff diff) {
      com.valvirel.core.jdbc.metadata.JdbcColumn our = diff.getOurCol();
      com.valvirel.core.jdbc.metadata.JdbcColumn db = diff.getDbCol();
      bool needToRecreate = false;
      if (diff.isLenghtDiff() && db.length > our.length)
        needToRecreate = true;
      if (diff.isScaleDiff() && db.scale > our.scale)
        needToRecreate = true;
      bool result = needToRecreate; return result;
    }
    /// <summary>
    /// Removing a sequence column goes through dropSequenceColumn's table rebuild. Any other column
    /// is dropped with a plain ALTER TABLE ... DROP COLUMN.
    /// </summary>
    public override void appendDropColumn(com.valvirel.core.jdbc.sql.diff.TableDiff tableDiff, com.valvirel.core.jdbc.metadata.JdbcColumn c, com.valvirel.core.util.CharBuf s, bool comments) {
      if (comments && this.isCommentSupported()) {
        s.append(this.comment(new java.lang.StringBuffer().append("dropping unknown column ").append(c.name).ToString()));
      }
      s.append("\n");
      if (this.isDropSequenceColumn(tableDiff, c))
        this.dropSequenceColumn(tableDiff.getOurTable(), c, s, comments);
      else {
        s.append("ALTER TABLE ");
        s.append(tableDiff.getOurTable().name);
        s.append(" DROP COLUMN ");
        s.append(c.name);
      }
    }
    public override void appendRefDropConstraint(com.valvirel.core.util.CharBuf s, com.valvirel.core.jdbc.metadata.JdbcConstraint c, bool comments) {
      s.append("ALTER TABLE ");
      s.append(c.src.name);
      s.append(" DROP CONSTRAINT ");
      s.append(c.name);
    }
    /// <summary>
    /// Uses the "DROP INDEX table.index" form, which names the table and the index together.
    /// </summary>
    public override void appendDropIndex(com.valvirel.core.util.CharBuf s, com.valvirel.core.jdbc.metadata.JdbcTable t, com.valvirel.core.jdbc.metadata.JdbcIndex idx, bool comments) {
      s.append("DROP INDEX ");
      s.append(t.name);
      s.append('.');
      s.append(idx.name);
    }
    /// <summary>
    /// Reuses the constraint clause from appendPrimaryKeyConstraint after "ALTER TABLE name ADD ".
    /// </summary>
    public override void addPrimaryKeyConstraint(com.valvirel.core.jdbc.metadata.JdbcTable t, com.valvirel.core.util.CharBuf s) {
      s.append("ALTER TABLE ");
      s.append(t.name);
      s.append(" ADD ");
      this.appendPrimaryKeyConstraint(t, s);
    }
    /// <summary>
    /// Drops the key by the name stored in pkConstraintName, which getDBSchema sets from the
    /// catalog's PK_NAME.
    /// </summary>
    public override void dropPrimaryKeyConstraint(com.valvirel.core.jdbc.metadata.JdbcTable t, com.valvirel.core.util.CharBuf s) {
      s.append("ALTER TABLE ");
      s.append(t.name);
      s.append(" DROP CONSTRAINT ");
      s.append(t.pkConstraintName);
    }
    /// <summary>
    /// Rebuilds the table without going through ALTER. A temp table is created from
    /// getColsForCreateTable with the primary key, the DISTINCT rows of the old table are copied
    /// in, the old table is dropped and the temp table is renamed to the old name. The column c
    /// does not appear in the generated SQL. DISTINCT collapses rows that are identical in the kept
    /// columns.
    /// </summary>
    public virtual void dropSequenceColumn(com.valvirel.core.jdbc.metadata.JdbcTable t, com.valvirel.core.jdbc.metadata.JdbcColumn c, com.valvirel.core.util.CharBuf s, bool comments) {
      String tmpTableName = this.getTempTableName(t, 30);
      s.append(this.comment("create a temp table to store old table values."));
      s.append("\n");
      s.append("CREATE TABLE ");
      s.append(tmpTableName);
      s.append(" (\n");
      com.valvirel.core.jdbc.metadata.JdbcColumn[] cols = t.getColsForCreateTable();
      int paramCount = cols.Length;
      bool first = true;
      // A newline is written before every column except the first, and each column's text comes
      // from appendCreateColumn.
      for (int i = 0; i < paramCount; i++) {
        if (first) {
          first = false;
        }
        else {
          s.append("\n");
        }
        s.append("    ");
        this.appendCreateColumn(t, cols[i], s, comments);
      }
      s.append("\n    ");
      this.appendPrimaryKeyConstraint(t, s);
      s.append("\n)");
      s.append(this.getRunCommand());
      s.append(this.comment("insert a distinct list into the temp table."));
      s.append("\n");
      s.append("INSERT INTO ");
      s.append(tmpTableName);
      s.append("(");
      for (int i = 0; i < paramCount; i++) {
        s.append(cols[i].name);
        if ((i + 1) != paramCount) {
          s.append(", ");
        }
      }
      s.append(")");
      s.append("\nSELECT DISTINCT ");
      for (int i = 0; i < paramCount; i++) {
        if (i != 0) {
          s.append("\n       ");
        }
        s.append(cols[i].name);
        if ((i + 1) != paramCount) {
          s.append(", ");
        }
      }
      s.append("\n  FROM ");
      s.append(t.name);
      s.append(this.getRunCommand());
      s.append(this.comment("drop main table."));
      s.append("\n");
      s.append("DROP TABLE ");
      s.append(t.name);
      s.append(this.getRunCommand());
      s.append(this.comment("rename temp table to main table."));
      s.append("\n");
      s.append("sp_rename ");
      s.append(tmpTableName);
      s.append(", ");
      s.append(t.name);
    }
    /// <summary>
    /// Gives every row a list position that counts from 0 within its group of the non-sequence key
    /// column. Rows are copied into a temp table with an extra NUMERIC(6) IDENTITY column, in key
    /// order. The smallest identity per group is stored, and sequence = identity minus that
    /// minimum. For example, group 7 with identities 1, 2, 3 and group 9 with 4, 5 get 0, 1, 2 and
    /// 0, 1. The table is then recreated and refilled from the temp table.
    /// </summary>
    public virtual void addSequenceColumn(com.valvirel.core.jdbc.metadata.JdbcTable t, com.valvirel.core.jdbc.metadata.JdbcColumn c, com.valvirel.core.util.CharBuf s, bool comments) {
      // Both temp names come from identical calls, so getTempTableName must return a different
      // name each time for the two tables to coexist.
      String tmpTableName = this.getTempTableName(t, 30);
      String tmpMinTableName = this.getTempTableName(t, 30);
      String sequenceCol = this.getTempColumnName(t);
      com.valvirel.core.jdbc.metadata.JdbcColumn skCol = null;
      com.valvirel.core.jdbc.metadata.JdbcColumn seqCol = null;
      com.valvirel.core.jdbc.metadata.JdbcColumn[] cols = t.getColsForCreateTable();
      int paramCount = cols.Length;
      int i;
      // seqCol ends up as the last column for which isAddSequenceColumn is true, and skCol as the
      // last primary-key column that is not the sequence column. Both must be found, because the
      // script uses their names.
      for (i = 0; i < paramCount; i++) {
        if (this.isAddSequenceColumn(cols[i])) {
          seqCol = cols[i];
        }
        else if (t.isInPrimaryKey(cols[i].name)) {
          skCol = cols[i];
        }
      }
      s.append(this.comment("Generate a sequence number so that we can implement a List."));
      s.append("\n");
      s.append(this.comment("create a temp table with a extra identity column."));
      s.append("\n");
      s.append("CREATE TABLE ");
      s.append(tmpTableName);
      s.append(" (\n    ");
      s.append(sequenceCol);
      s.append(" NUMERIC(6) IDENTITY,");
      for (i = 0; i < paramCount; i++) {
        s.append("\n    ");
        this.appendCreateColumn(t, cols[i], s, comments);
      }
      s.append("\n)");
      s.append(this.getRunCommand());
      s.append(this.comment("insert a '0' in the sequence column and copy the rest of the old table into the temp table."));
      s.append("\n");
      s.append("INSERT INTO ");
      s.append(tmpTableName);
      s.append("(");
      for (i = 0; i < paramCount; i++) {
        s.append(cols[i].name);
        if ((i + 1) != paramCount) {
          s.append(", ");
        }
      }
      s.append(")");
      s.append("\nSELECT ");
      for (i = 0; i < paramCount; i++) {
        if (i != 0) {
          s.append("\n       ");
        }
        // The sequence column gets a literal 0 at this point, and the real position is written by
        // the UPDATE further down.
        if (this.isAddSequenceColumn(cols[i]))
          s.append('0');
        else s.append(cols[i].name);
        if ((i + 1) != paramCount) {
          s.append(", ");
        }
      }
      s.append("\n  FROM ");
      s.append(t.name);
      // Ordering by the group key makes the identity values consecutive within each group, which
      // the minimum subtraction relies on.
      s.append("\n ORDER BY ");
      s.append(skCol.name);
      s.append(this.getRunCommand());
      s.append(this.comment("create a temp table to store the minimum id."));
      s.append("\n");
      s.append("CREATE TABLE ");
      s.append(tmpMinTableName);
      s.append(" (\n    ");
      s.append(skCol.name);
      s.append(' ');
      this.appendColumnType(skCol, s);
      this.appendCreateColumnNulls(t, skCol, s);
      s.append(",\n    ");
      s.append("min_id");
      s.append(" INTEGER\n)");
      s.append(this.getRunCommand());
      s.append(this.comment("store the minimum id."));
      s.append("\n");
      s.append("INSERT INTO ");
      s.append(tmpMinTableName);
      s.append(" (");
      s.append(skCol.name);
      s.append(", ");
      s.append("min_id");
      s.append(")\n");
      s.append("SELECT ");
      s.append(skCol.name);
      s.append(",\n       ");
      s.append("MIN(");
      s.append(sequenceCol);
      s.append(")\n");
      s.append("  FROM ");
      s.append(tmpTableName);
      s.append("\n");
      s.append(" GROUP BY ");
      s.append(skCol.name);
      s.append(this.getRunCommand());
      s.append(this.comment("update the temp table's sequence column."));
      s.append("\n");
      // Uses the UPDATE ... FROM join form, matching each temp row to its group's minimum through
      // skCol.
      s.append("UPDATE ");
      s.append(tmpTableName);
      s.append("\n   SET ");
      s.append(seqCol.name);
      s.append(" = (");
      s.append(sequenceCol);
      s.append(" - ");
      s.append("b.");
      s.append("min_id");
      s.append(")\n");
      s.append("  FROM ");
      s.append(tmpTableName);
      s.append(" a,\n");
      s.append("       ");
      s.append(tmpMinTableName);
      s.append(" b\n");
      s.append(" WHERE a.");
      s.append(skCol.name);
      s.append(" = b.");
      s.append(skCol.name);
      s.append(this.getRunCommand());
      s.append(this.comment(new java.lang.StringBuffer().append("drop main table ").append(t.name).append(".").ToString()));
      s.append("\n");
      s.append("DROP TABLE ");
      s.append(t.name);
      s.append(this.getRunCommand());
      s.append(this.comment(new java.lang.StringBuffer().append("recreate table ").append(t.name).append(".").ToString()));
      s.append("\n");
      // The table is recreated with every column, including the sequence column, and with its
      // primary key constraint.
      s.append("CREATE TABLE ");
      s.append(t.name);
      s.append(" (\n");
      bool first = true;
      for (i = 0; i < paramCount; i++) {
        if (first) {
          first = false;
        }
        else {
          s.append("\n");
        }
        s.append("    ");
        this.appendCreateColumn(t, cols[i], s, comments);
      }
      s.append("\n    ");
      this.appendPrimaryKeyConstraint(t, s);
      s.append("\n)");
      s.append(this.getRunCommand());
      s.append(this.comment(new java.lang.StringBuffer().append("populate table ").append(t.name).append(" with the new sequence column.").ToString()));
      s.append("\n");
      s.append("INSERT INTO ");
      s.append(t.name);
      s.append("(");
      for (i = 0; i < paramCount; i++) {
        s.append(cols[i].name);
        if ((i + 1) != paramCount) {
          s.append(", ");
        }
      }
      s.append(")");
      s.append("\nSELECT ");
      for (i = 0; i < paramCount; i++) {
        if (i != 0) {
          s.append("\n       ");
        }
        s.append(cols[i].name);
        if ((i + 1) != paramCount) {
          s.append(", ");
        }
      }
      s.append("\n  FROM ");
      s.append(tmpTableName);
      s.append(this.getRunCommand());
      s.append(this.comment("drop temp tables."));
      s.append("\n");
      s.append("DROP TABLE ");
      s.append(tmpTableName);
      s.append(this.getRunCommand());
      s.append("DROP TABLE ");
      s.append(tmpMinTableName);
      s.append(this.getRunCommand());
    }
    /// <summary>
    /// Checks are made in a fixed order: lock timeout, then duplicate key, then login-related error
    /// codes, then database-not-found. Anything else goes to the base mapping. The first two use
    /// the given message, falling back to the cause's text when message is null. The later two
    /// always use the cause's own message.
    /// </summary>
    public override java.lang.RuntimeException mapException(java.lang.Throwable cause, String message, bool isFatal) {
      if (this.isLockTimeout(cause)) {
        java.lang.Throwable[] exceptions = {cause};
        return com.valvirel.core.common.BindingSupportImpl.getInstance().lockNotGranted(message != null ? message : com.valvirel.core.jdbc.JdbcUtils.toString(cause), exceptions, null);
      }
      else if (this.isDuplicateKey(cause)) {
        return com.valvirel.core.common.BindingSupportImpl.getInstance().duplicateKey(message != null ? message : com.valvirel.core.jdbc.JdbcUtils.toString(cause), cause, null);
      }
      else {
        if (cause is OpenAccess.RT.sql.SQLException) {
          OpenAccess.RT.sql.SQLException se = (OpenAccess.RT.sql.SQLException) cause;
          int reason = se.getErrorCode();
          // Error codes 18456, 18450, 18452 and 233 are mapped to an authentication failure. So is
          // code 0 when the message matches this exact text.
          if (reason == 18456 || reason == 18450 || reason == 18452 || reason == 233 || (reason == 0 && com.ms.vjsharp.lang.StringImpl.equals(se.getMessage(), "I/O Error: SSO Failed: Native SSPI library not loaded."))) {
            return com.valvirel.core.common.BindingSupportImpl.getInstance().authentication(cause.getMessage(), cause);
          }
          else if (reason == 4060) {
            return com.valvirel.core.common.BindingSupportImpl.getInstance().databaseNotFound(cause.getMessage(), cause);
          }
        }
      }
      java.lang.RuntimeException result = base.mapException(cause, message, isFatal); return result;
    }
    public override bool isHandleLockTimeout() {
      bool result = true; return result;
    }
    public override bool isHandleDuplicateKey() {
      bool result = true; return result;
    }
    /// <summary>
    /// True only for an SQLException with error code 1222. Any other throwable, or other code,
    /// gives false.
    /// </summary>
    public override bool isLockTimeout(java.lang.Throwable cause) {
      if (cause is OpenAccess.RT.sql.SQLException) {
        OpenAccess.RT.sql.SQLException se = (OpenAccess.RT.sql.SQLException) cause;
        if (se.getErrorCode() == 1222) {
          return true;
        }
      }
      return false;
    }
    /// <summary>
    /// True only for an SQLException with error code 2627 or 2601.
    /// </summary>
    public override bool isDuplicateKey(java.lang.Throwable cause) {
      if (cause is OpenAccess.RT.sql.SQLException) {
        OpenAccess.RT.sql.SQLException se = (OpenAccess.RT.sql.SQLException) cause;
        if (se.getErrorCode() == 2627 || se.getErrorCode() == 2601) {
          return true;
        }
      }
      return false;
    }
    /// <summary>
    /// Cuts the Database= part out of the URL, writes a CREATE DATABASE statement for that name,
    /// and returns a URL that points at master. The match is case-sensitive, and a URL without
    /// "Database=" raises a RuntimeException.
    /// </summary>
    public override String createDatabase(String url, global::java.util.Properties p, OpenAccess.RT.sql.Driver drv, global::java.io.PrintWriter @out) {
      int i = com.ms.vjsharp.lang.StringImpl.indexOf(url, "Database=");
      if (i < 0)
        throw new java.lang.RuntimeException("MsSqlDriver.createDatabase");
      int semi = com.ms.vjsharp.lang.StringImpl.indexOf(url, ';', i);
      String dbName = semi != -1 ? com.ms.vjsharp.lang.StringImpl.substring(url, i + 9, semi) : com.ms.vjsharp.lang.StringImpl.substring(url, i + 9);
      String url2 = com.ms.vjsharp.lang.StringImpl.substring(url, 0, i);
      if (semi != -1)
        url2 = new java.lang.StringBuffer().append(url2).append(com.ms.vjsharp.lang.StringImpl.substring(url, semi + 1)).ToString();
      url2 = new java.lang.StringBuffer().append(url2).append(";Database=master;").ToString();
      @out.write(new java.lang.StringBuffer().append("CREATE DATABASE ").append(dbName).ToString());
      String result = url2; return result;
    }
    public override java.util.List getSQLTypeList() {
      java.util.List result = MsSqlDriver.SQL_SERVER_TYPES; return result;
    }
    /// <summary>
    /// IN lists are limited to 30 operands for this driver.
    /// </summary>
    public override int getMaxInOperands() {
      int result = 30; return result;
    }
    private com.valvirel.core.jdbc.sql.conv.ClobStringConverter.Factory clobStringConverterFactory;
    private const bool ansiJoinSyntax = true;
    private const String IDENTITY_FETCH = "\nselect @@identity";
    private const String IDENTITY_FETCH_2000 = "\nselect scope_identity()";
    private String identityFetch;
    /// <summary>
    /// Set after the first customizeForServer call so the server version is read only once per
    /// instance.
    /// </summary>
    private bool identityFetchCalculated;
    /// <summary>
    /// Copied from the driver in customizeForDriver. While false, getAutoIncColumnValue calls
    /// getMoreResults before reading the identity result.
    /// </summary>
    private bool adoBatchBehavior;
    /// <summary>
    /// Set by customizeForDriver. While true, dropTable keeps going past SQLExceptions raised while
    /// it reads constraint rows.
    /// </summary>
    private bool usingJtds;
    private static java.util.List SQL_SERVER_TYPES;
  }
}
