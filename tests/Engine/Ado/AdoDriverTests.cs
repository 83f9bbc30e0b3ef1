using System;
using System.Data.Common;
using System.Reflection;
using OpenAccess.Config;
using OpenAccess.Config.Sql;
using OpenAccess.RT.sql;
using Xunit;

namespace Tests.Engine.Ado
{
    /// <summary>
    /// The ADO.NET driver assembly OpenAccess.Adonet, loaded by name as the runtime loads it,
    /// registers its DBDriver with DriverManager, and DriverManager connects through it to the
    /// MariaDB that BACKEND_MYSQL names (build/mariadb.sh starts one).
    /// </summary>
    public class AdoDriverTests
    {
        internal static readonly string Server, Port, Database, User, Password;

        static AdoDriverTests()
        {
            string env = Environment.GetEnvironmentVariable("BACKEND_MYSQL");
            if (env == null)
                throw new InvalidOperationException("BACKEND_MYSQL is not set (build/mariadb.sh prints it).");
            DbConnectionStringBuilder b = new DbConnectionStringBuilder();
            b.ConnectionString = env;
            Server = (string) b["Server"];
            Port = (string) b["Port"];
            Database = (string) b["Database"];
            User = (string) b["Uid"];
            Password = (string) b["Pwd"];
        }

        internal static string Url(string database)
        {
            return "Backend=mysql;Server=" + Server + ";Port=" + Port + ";Database=" + database + ";SslMode=None";
        }

        /// <summary>
        /// The runtime names the driver class from the connection URL and loads it from the
        /// assembly OpenAccess.Adonet; its static initializer registers it with DriverManager.
        /// </summary>
        internal static Driver LoadDriver()
        {
            string driverName = ConfigManager.GetBackendDrivername(new ConnectionString(Url(Database)));
            return (Driver) Assembly.Load("OpenAccess.Adonet").CreateInstance(driverName);
        }

        internal static Connection Connect(string db)
        {
            LoadDriver();
            return DriverManager.getConnection(Url(db), User, Password);
        }

        internal static void Sql(string db, string sql)
        {
            Connection con = Connect(db);
            try
            {
                Statement s = con.createStatement();
                s.execute(sql);
                s.close();
            }
            finally
            {
                con.close();
            }
        }

        internal static void FreshDatabase(string db)
        {
            Sql(Database, "DROP DATABASE IF EXISTS " + db);
            Sql(Database, "CREATE DATABASE " + db);
        }

        static void Recreate(Statement s, string table, string columns)
        {
            s.executeUpdate("DROP TABLE IF EXISTS " + table);
            s.executeUpdate("CREATE TABLE " + table + " (" + columns + ") ENGINE=InnoDB");
        }

        [Fact]
        public void PreparedStatementsWriteAndReadStringsNumbersDatesDecimalsNullsAndBlobs()
        {
            Connection con = Connect(Database);
            try
            {
                Statement s = con.createStatement();
                Recreate(s, "ado_values", "id INT NOT NULL PRIMARY KEY, name VARCHAR(40), price DECIMAL(10,2), born DATETIME, data BLOB, qty BIGINT");
                PreparedStatement ins = con.prepareStatement("INSERT INTO ado_values (id, name, price, born, data, qty) VALUES (?, ?, ?, ?, ?, ?)");
                ins.setInt(1, 1);
                ins.setString(2, "first", true, 40);
                ins.setBigDecimal(3, new java.math.BigDecimal("12.34"), 10, 2);
                ins.setTimestamp(4, new Timestamp(105, 2, 7, 10, 11, 12, 0));
                ins.setBytes(5, new sbyte[] { 1, -2, 3 }, 3);
                ins.setLong(6, 1234567890123L);
                Assert.Equal(1, ins.executeUpdate());
                // The second round only changes the values of the prepared parameters.
                ins.setInt(1, 2);
                ins.setNull(2, Types.VARCHAR, 40, 0, true);
                ins.setNull(3, Types.DECIMAL, 10, 2, false);
                ins.setNull(4, Types.TIMESTAMP, 0, 0, false);
                ins.setNull(5, Types.BLOB, 0, 0, false);
                ins.setNull(6, Types.BIGINT, 0, 0, false);
                Assert.Equal(1, ins.executeUpdate());
                ins.close();

                PreparedStatement sel = con.prepareStatement("SELECT id, name, price, born, data, qty FROM ado_values WHERE id >= ? ORDER BY id");
                sel.setInt(1, 1);
                ResultSet rs = sel.executeQuery();
                ResultSetMetaData md = rs.getMetaData();
                Assert.Equal(6, md.getColumnCount());
                Assert.Equal("name", md.getColumnName(2));
                Assert.True(rs.next());
                Assert.Equal(1, rs.getInt(1));
                Assert.Equal("first", rs.getString(2));
                Assert.False(rs.wasNull());
                Assert.Equal("12.34", rs.getBigDecimal(3).ToString());
                Assert.Equal("2005-03-07 10:11:12.0", rs.getTimestamp(4).ToString());
                Assert.Equal(new sbyte[] { 1, -2, 3 }, rs.getBytes(5));
                Assert.Equal(3L, rs.getBlob(5).length());
                Assert.Equal(1234567890123L, rs.getLong(6));
                Assert.True(rs.next());
                Assert.Null(rs.getString(2));
                Assert.True(rs.wasNull());
                Assert.Null(rs.getBigDecimal(3));
                Assert.Null(rs.getTimestamp(4));
                Assert.Null(rs.getBytes(5));
                Assert.Equal(0L, rs.getLong(6));
                Assert.True(rs.wasNull());
                Assert.False(rs.next());
                rs.close();
                sel.close();
            }
            finally
            {
                con.close();
            }
        }

        /// <summary>
        /// The reads getDBSchema and the reverse engineering make: tables, columns, primary and
        /// foreign keys and indexes of a schema made here.
        /// </summary>
        [Fact]
        public void MetaDataListsTablesColumnsKeysAndIndexes()
        {
            Connection con = Connect(Database);
            try
            {
                Statement s = con.createStatement();
                s.executeUpdate("DROP TABLE IF EXISTS ado_line");
                Recreate(s, "ado_order", "id INT NOT NULL PRIMARY KEY, customer VARCHAR(30) NOT NULL, total DECIMAL(12,3)");
                s.executeUpdate("CREATE INDEX ix_order_customer ON ado_order (customer)");
                Recreate(s, "ado_line", "order_id INT NOT NULL, pos INT NOT NULL, note VARCHAR(20), PRIMARY KEY (order_id, pos)," +
                    " CONSTRAINT fk_line_order FOREIGN KEY (order_id) REFERENCES ado_order (id)");
                DatabaseMetaData dmd = con.getMetaData();

                ResultSet rs = dmd.getTables(null, null, "ado_%", null);
                System.Collections.Generic.List<string> tables = new System.Collections.Generic.List<string>();
                while (rs.next())
                    tables.Add(rs.getString("TABLE_NAME"));
                Assert.Contains("ado_order", tables);
                Assert.Contains("ado_line", tables);

                rs = dmd.getColumns(null, null, "ado_order", null);
                Assert.True(rs.next());
                Assert.Equal("id", rs.getString("COLUMN_NAME"));
                Assert.Equal(Types.INTEGER, rs.getInt("DATA_TYPE"));
                Assert.Equal("NO", rs.getString("IS_NULLABLE"));
                Assert.True(rs.next());
                Assert.Equal("customer", rs.getString("COLUMN_NAME"));
                Assert.Equal(Types.VARCHAR, rs.getInt("DATA_TYPE"));
                Assert.Equal(30, rs.getInt("COLUMN_SIZE"));
                Assert.True(rs.next());
                Assert.Equal(Types.DECIMAL, rs.getInt("DATA_TYPE"));
                Assert.Equal(12, rs.getInt("COLUMN_SIZE"));
                Assert.Equal(3, rs.getInt("DECIMAL_DIGITS"));
                Assert.Equal("YES", rs.getString("IS_NULLABLE"));
                Assert.False(rs.next());

                rs = dmd.getPrimaryKeys(null, null, "ado_line");
                Assert.True(rs.next());
                Assert.Equal("order_id", rs.getString("COLUMN_NAME"));
                Assert.True(rs.next());
                Assert.Equal("pos", rs.getString("COLUMN_NAME"));
                Assert.False(rs.next());

                rs = dmd.getImportedKeys(null, null, "ado_line");
                Assert.True(rs.next());
                Assert.Equal("fk_line_order", rs.getString("FK_NAME"));
                Assert.Equal("order_id", rs.getString("FKCOLUMN_NAME"));
                Assert.Equal("ado_order", rs.getString("PKTABLE_NAME"));
                Assert.Equal("id", rs.getString("PKCOLUMN_NAME"));
                Assert.False(rs.next());

                rs = dmd.getIndexInfo(null, null, "ado_order", false, false);
                System.Collections.Hashtable unique = new System.Collections.Hashtable();
                while (rs.next())
                    unique[rs.getString("INDEX_NAME")] = !rs.getBoolean("NON_UNIQUE");
                Assert.Equal(true, unique["PRIMARY"]);
                Assert.Equal(false, unique["ix_order_customer"]);
            }
            finally
            {
                con.close();
            }
        }

        /// <summary>
        /// A full-text index has neither a sort order nor a cardinality: SHOW INDEX gives NULL.
        /// </summary>
        [Fact]
        public void IndexInfoListsAFullTextIndex()
        {
            Connection con = Connect(Database);
            try
            {
                Recreate(con.createStatement(), "ado_text", "id INT NOT NULL PRIMARY KEY, body VARCHAR(100), FULLTEXT INDEX ft_body (body)");
                ResultSet rs = con.getMetaData().getIndexInfo(null, null, "ado_text", false, false);
                Assert.True(rs.next());
                Assert.Equal("PRIMARY", rs.getString("INDEX_NAME"));
                Assert.Equal("A", rs.getString("ASC_OR_DESC"));
                Assert.True(rs.next());
                Assert.Equal("ft_body", rs.getString("INDEX_NAME"));
                Assert.Null(rs.getString("ASC_OR_DESC"));
                Assert.Null(rs.getString("CARDINALITY"));
                Assert.False(rs.next());
            }
            finally
            {
                con.close();
            }
        }

        [Fact]
        public void CommitKeepsAndRollbackUndoesTheWork()
        {
            Connection con = Connect(Database);
            try
            {
                Statement s = con.createStatement();
                Recreate(s, "ado_txn", "id INT NOT NULL PRIMARY KEY");
                con.setAutoCommit(false);
                PreparedStatement ins = con.prepareStatement("INSERT INTO ado_txn VALUES (?)");
                ins.setInt(1, 1);
                ins.executeUpdate();
                con.rollback();
                ins.setInt(1, 2);
                ins.executeUpdate();
                con.commit();
                con.setAutoCommit(true);
                ResultSet rs = s.executeQuery("SELECT id FROM ado_txn");
                Assert.True(rs.next());
                Assert.Equal(2, rs.getInt(1));
                Assert.False(rs.next());
                rs.close();
            }
            finally
            {
                con.close();
            }
        }

        /// <summary>
        /// The SQL driver tells a refused login (1045) and an unknown database (1049) by the
        /// error code; the client wraps both in an error of its own that has no code.
        /// </summary>
        [Fact]
        public void WrongPasswordAndMissingDatabaseGiveTheServersErrorCodes()
        {
            LoadDriver();
            SQLException wrongPassword = Assert.ThrowsAny<SQLException>(() => DriverManager.getConnection(Url(Database), User, Password + "x"));
            Assert.Equal(1045, wrongPassword.getErrorCode());
            SQLException missingDatabase = Assert.ThrowsAny<SQLException>(() => DriverManager.getConnection(Url("ado_no_such_db"), User, Password));
            Assert.Equal(1049, missingDatabase.getErrorCode());
        }

        /// <summary>
        /// MySqlSqlDriver reads the key of an AUTO_INCREMENT insert from the statement's
        /// LastInsertId property.
        /// </summary>
        [Fact]
        public void ExecuteOfAnInsertGivesTheGeneratedKey()
        {
            Connection con = Connect(Database);
            try
            {
                Recreate(con.createStatement(), "ado_auto", "id INT NOT NULL AUTO_INCREMENT PRIMARY KEY, note VARCHAR(10)");
                PreparedStatement ps = con.prepareStatement("INSERT INTO ado_auto (note) VALUES (?)");
                PropertyInfo lastInsertId = ps.GetType().GetProperty("LastInsertId");
                ps.setString(1, "a", true, 10);
                Assert.False(ps.execute());
                Assert.Equal(1L, lastInsertId.GetValue(ps, null));
                ps.setString(1, "b", true, 10);
                Assert.False(ps.execute());
                Assert.Equal(2L, lastInsertId.GetValue(ps, null));
                ps.close();
            }
            finally
            {
                con.close();
            }
        }

        /// <summary>
        /// Once prepared, a parameter keeps the type of its first value.
        /// </summary>
        [Fact]
        public void PreparedParameterRefusesAValueOfAnotherType()
        {
            Connection con = Connect(Database);
            try
            {
                PreparedStatement ps = con.prepareStatement("SELECT ? + 1");
                ps.setInt(1, 1);
                ps.executeQuery().close();
                SQLException e = Assert.ThrowsAny<SQLException>(() => ps.setString(1, "1", true, 1));
                Assert.Contains("Invalid type", e.getMessage());
                ps.close();
            }
            finally
            {
                con.close();
            }
        }

        /// <summary>
        /// MS SQL (System.Data.SqlClient), Oracle (System.Data.OracleClient) and Oracle's own
        /// provider (stand-in) are accepted and mapped, and a connect attempt ends at the server
        /// that is not there; a factory the driver does not have is refused.
        /// </summary>
        [Fact]
        public void MsSqlAndOracleConnectEndsAtTheMissingServer()
        {
            Driver driver = LoadDriver();
            string mssql = "Backend=mssql;Server=127.0.0.1;Database=shop;Integrated Security=false;User=sa;Password=pw;Connect Timeout=2";
            string oracle = "Backend=oracle;Server=127.0.0.1;Database=xe;User=scott;Password=tiger";
            string odp = "Backend=oracle;Factory=odp;Server=127.0.0.1;Database=xe;User=scott;Password=tiger";
            Assert.StartsWith("Data Source=127.0.0.1,1433;Initial Catalog=shop;User ID=sa;Password=pw;", driver.getPhysicalConnectionString(mssql, null));
            Assert.Equal("Data Source=//127.0.0.1:1521/xe;Pooling=false;User Id=scott;Password=tiger;", driver.getPhysicalConnectionString(oracle, null));
            foreach (string url in new string[] { mssql, oracle, odp })
            {
                Assert.True(driver.acceptsURL(url));
                Assert.ThrowsAny<SQLException>(() => driver.connect(url, new java.util.Properties()));
            }
            string ole = "Backend=mssql;Factory=ole;Server=127.0.0.1;Database=shop";
            Assert.False(driver.acceptsURL(ole));
            SQLException e = Assert.ThrowsAny<SQLException>(() => driver.connect(ole, new java.util.Properties()));
            Assert.Contains("Cannot use factory for ole", e.getMessage());
        }
    }
}
