using com.valvirel.core.jdbc.metadata;
using com.valvirel.core.jdbc.sql;
using com.valvirel.core.jdbc.sql.exp;
using com.valvirel.core.util;
using Xunit;

namespace Tests.Engine.Sql
{
    /// <summary>
    /// The dialects write the DDL of a small model (person with an index, address with
    /// a foreign key to person) and the SELECT that fetches one object.
    /// </summary>
    public class SqlDriverSqlTests
    {
        /// <summary>
        /// The model as the metadata builder leaves it: column types come from the driver's type
        /// mappings.
        /// </summary>
        internal static JdbcTable[] Model(SqlDriver driver)
        {
            // The mapping's default length is overridden, which gives VARCHAR(40) in the expected
            // DDL.
            JdbcTable person = Table("person", Column(driver, "id", 4, false), Column(driver, "name", 12, true));
            person.cols[1].length = 40;
            JdbcIndex idx = new JdbcIndex();
            idx.name = "idx_person_name";
            idx.setCols(new JdbcColumn[] { person.cols[1] });
            person.indexes = new JdbcIndex[] { idx };

            JdbcTable address = Table("address", Column(driver, "id", 4, false), Column(driver, "person_id", 4, false));
            JdbcConstraint fk = new JdbcConstraint();
            fk.name = "ref_address_person";
            // No destination columns are set; the expected SQL references person's primary key,
            // id.
            fk.src = address;
            fk.srcCols = new JdbcColumn[] { address.cols[1] };
            fk.dest = person;
            address.constraints = new JdbcConstraint[] { fk };
            return new JdbcTable[] { person, address };
        }

        internal static JdbcTable Table(string name, params JdbcColumn[] cols)
        {
            JdbcTable t = new JdbcTable();
            t.name = name;
            t.cols = cols;
            // The first column is always the primary key, and its constraint is named pk_ plus the
            // table name, e.g. pk_person.
            t.pk = new JdbcColumn[] { cols[0] };
            cols[0].pk = true;
            t.pkConstraintName = "pk_" + name;
            return t;
        }

        internal static JdbcColumn Column(SqlDriver driver, string name, int jdbcType, bool nulls)
        {
            JdbcTypeMapping m = driver.getTypeMapping(jdbcType);
            JdbcColumn c = new JdbcColumn();
            c.name = name;
            c.jdbcType = jdbcType;
            c.sqlType = m.getSqlType();
            c.length = m.getLength();
            c.scale = m.getScale();
            c.nulls = nulls;
            return c;
        }

        static string Ddl(SqlDriver driver, JdbcTable t)
        {
            java.io.StringWriter sw = new java.io.StringWriter();
            java.io.PrintWriter pw = new java.io.PrintWriter(sw);
            driver.generateCreateTable(t, null, pw, false);
            driver.generateCreateIndexes(t, null, pw, false);
            driver.generateConstraints(t, null, pw, false);
            pw.flush();
            // Line ends are made \n so the expected strings hold whatever separator the writer
            // uses.
            return sw.ToString().Replace("\r\n", "\n");
        }

        [Fact]
        public void MySqlWritesTablesIndexesAndConstraints()
        {
            MySqlSqlDriver driver = new MySqlSqlDriver();
            JdbcTable[] model = Model(driver);
            Assert.Equal(
                "CREATE TABLE person (\n" +
                "    id INTEGER NOT NULL,\n" +
                "    name VARCHAR(40) NULL,\n" +
                "    CONSTRAINT pk_person PRIMARY KEY (id)\n" +
                ") ENGINE = InnoDB;\n\n" +
                "ALTER TABLE person ADD INDEX idx_person_name(name);\n\n",
                Ddl(driver, model[0]));
            CharBuf s = new CharBuf();
            // Written directly, because a driver that has not seen a server version writes no
            // foreign key.
            driver.appendRefConstraint(s, model[1].constraints[0]);
            Assert.Equal("ALTER TABLE address ADD CONSTRAINT `ref_address_person` FOREIGN KEY `ref_address_person` (person_id) REFERENCES `person` (id)", s.ToString());
        }

        /// <summary>
        /// Until customizeForServer has read a server version of 5 or more, MySQL writes no
        /// foreign keys.
        /// </summary>
        [Fact]
        public void MySqlWritesNoForeignKeyBeforeTheServerVersionIsKnown()
        {
            MySqlSqlDriver driver = new MySqlSqlDriver();
            Assert.DoesNotContain("FOREIGN KEY", Ddl(driver, Model(driver)[1]));
        }

        [Fact]
        public void MsSqlWritesTheSqlServerForm()
        {
            MsSqlDriver driver = new MsSqlDriver();
            JdbcTable[] model = Model(driver);
            Assert.Equal(
                "CREATE TABLE person (\n" +
                "    id INT NOT NULL,\n" +
                "    name VARCHAR(40) NULL,\n" +
                "    CONSTRAINT pk_person PRIMARY KEY (id)\n" +
                ")\ngo\n\n" +
                "CREATE INDEX idx_person_name ON person(name)\ngo\n\n",
                Ddl(driver, model[0]));
            // EndsWith, because the output starts with address's own CREATE TABLE.
            Assert.EndsWith(
                "ALTER TABLE address ADD CONSTRAINT ref_address_person FOREIGN KEY (person_id) REFERENCES person(id)\ngo\n\n",
                Ddl(driver, model[1]));
        }

        /// <summary>
        /// The select for one object by primary key, built and written the way FetchSpec does:
        /// a select on a single table gets no alias.
        /// </summary>
        [Fact]
        public void SelectForOneClassById()
        {
            MySqlSqlDriver driver = new MySqlSqlDriver();
            JdbcTable person = Model(driver)[0];
            SelectExp root = new SelectExp();
            root.table = person;
            root.selectList = new ColumnExp(person.cols[0], root, null);
            root.selectList.setNext(new ColumnExp(person.cols[1], root, null));
            root.whereExp = new BinaryOpExp(new ColumnExp(person.cols[0], root, null), BinaryOpExp.EQUAL, new ParamExp(4, null));

            SqlBuffer buf = new SqlBuffer();
            // One table gives one alias. The alias is then cleared, so the SQL names the table
            // without one, as FetchSpec does for a single table.
            Assert.Equal(1, root.createAlias(0));
            root.alias = null;
            root.appendSQL(driver, buf.getSqlbuf(), null);
            // The ranges appendSQL recorded let getSql swap the select list: with the count flag,
            // "SELECT id, name" becomes "SELECT COUNT(*)".
            buf.setSelectListRange(root.distinct, root.selectListStartIndex, root.selectListFirstColEndIndex, root.selectListEndIndex);
            buf.setOrderByRange(root.orderByStartIndex, root.orderByEndIndex);

            Assert.Equal("SELECT id, name FROM person WHERE id = ?", buf.getSql(driver, false, false).TrimEnd());
            Assert.Equal("SELECT COUNT(*) FROM person WHERE id = ?", buf.getSql(driver, false, true).TrimEnd());
        }

        /// <summary>
        /// An outer join is written in ANSI form by MySQL and SQL Server and with (+) in the
        /// where clause by Oracle.
        /// </summary>
        [Fact]
        public void OuterJoinIsWrittenInEachDialectsForm()
        {
            Assert.Equal("SELECT a0.name, a1.id FROM person a0 LEFT JOIN address AS a1 ON (a0.id = a1.person_id)",
                         JoinSql(new MySqlSqlDriver()));
            Assert.Equal("SELECT a0.name, a1.id FROM person a0 LEFT JOIN address AS a1 ON (a0.id = a1.person_id)",
                         JoinSql(new MsSqlDriver()));
            Assert.Equal("SELECT a0.name, a1.id FROM person a0, address a1 WHERE a0.id = a1.person_id (+)",
                         JoinSql(new OracleSqlDriver()));
        }

        static string JoinSql(SqlDriver driver)
        {
            JdbcTable[] model = Model(driver);
            SelectExp root = new SelectExp();
            root.table = model[0];
            SelectExp address = new SelectExp();
            address.table = model[1];
            // Joins person.id to address.person_id. setOuterRec makes it an outer join, and the
            // two tables are aliased a0 and a1.
            root.addJoin(new Join(address, new JoinExp(model[0].cols[0], root, model[1].cols[1], address)));
            address.setOuterRec();
            root.selectList = new ColumnExp(model[0].cols[1], root, null);
            root.selectList.setNext(new ColumnExp(model[1].cols[0], address, null));
            Assert.Equal(2, root.createAlias(0));
            CharBuf s = new CharBuf();
            root.appendSQL(driver, s, null);
            return s.ToString();
        }

        /// <summary>
        /// A nullable int column (int?, type code 73) bound from a plain int keeps its value.
        /// </summary>
        [Fact]
        public void NullableIntColumnBindsItsValueUnchanged()
        {
            JdbcColumn c = new JdbcColumn();
            c.javaTypeCode = 73;
            c.jdbcType = 4;
            com.valvirel.core.jdbc.sql.conv.DummyPreparedStmt ps = new com.valvirel.core.jdbc.sql.conv.DummyPreparedStmt();
            // 70000 lies outside the 16-bit range, so it could not come back unchanged through a
            // 16-bit conversion.
            c.set(ps, 1, 70000);
            Assert.Equal("70000", ps.value);
        }
    }
}
