using com.valvirel.core.jdbc.metadata;
using com.valvirel.core.jdbc.sql;
using com.valvirel.core.jdbc.sql.diff;
using com.valvirel.core.jdo.tools.ant;
using Tests.Engine.Sql;
using Xunit;

namespace Tests.Engine.Schema
{
    /// <summary>
    /// The rules under schema migration: the diff of the model against the tables read
    /// from the database, the fix script the driver writes from it, and the script parser that
    /// runs it statement by statement.
    /// </summary>
    public class SchemaDiffTests
    {
        static JdbcTable Person(SqlDriver driver, bool withAge)
        {
            JdbcTable t = SqlDriverSqlTests.Model(driver)[0];
            t.indexes = null;
            if (withAge)
            {
                JdbcColumn age = SqlDriverSqlTests.Column(driver, "age", 4, false);
                t.cols = new JdbcColumn[] { t.cols[0], t.cols[1], age };
            }
            return t;
        }

        static string Fix(SqlDriver driver, TableDiff diff)
        {
            java.util.ArrayList diffs = new java.util.ArrayList();
            diffs.add(diff);
            java.io.StringWriter sw = new java.io.StringWriter();
            java.io.PrintWriter pw = new java.io.PrintWriter(sw);
            driver.reportFixes(diffs, pw);
            pw.flush();
            return sw.ToString();
        }

        [Fact]
        public void MatchingTableHasNoDiff()
        {
            MySqlSqlDriver driver = new MySqlSqlDriver();
            Assert.Null(DiffUtil.checkTable(driver, Person(driver, true), Person(driver, true), new ControlParams()));
        }

        /// <summary>
        /// A field added to a class gives a column missing from the database. MySQL adds a NOT
        /// NULL column as nullable, fills it and then makes it NOT NULL.
        /// </summary>
        [Fact]
        public void NewNotNullColumnIsAddedFilledAndTightened()
        {
            MySqlSqlDriver driver = new MySqlSqlDriver();
            TableDiff diff = DiffUtil.checkTable(driver, Person(driver, true), Person(driver, false), new ControlParams());
            Assert.NotNull(diff);
            ColumnDiff cd = (ColumnDiff) diff.getColDiffs().get(0);
            Assert.True(cd.isMissingCol());
            Assert.Equal("age", cd.getOurCol().name);

            java.util.ArrayList parts = new SQLScriptParser().parse(Fix(driver, diff), true);
            Assert.Equal(3, parts.size());
            Assert.Equal("ALTER TABLE person ADD COLUMN age INTEGER NULL", ((SQLScriptParser.SQLScriptPart) parts.get(0)).getSql());
            Assert.Equal("UPDATE person SET age = 0", ((SQLScriptParser.SQLScriptPart) parts.get(1)).getSql());
            Assert.Equal("ALTER TABLE person CHANGE COLUMN age age INTEGER NOT NULL", ((SQLScriptParser.SQLScriptPart) parts.get(2)).getSql());
        }

        /// <summary>
        /// A longer column in the model is a length difference; the ControlParams switch turns
        /// the check off, and an extra database column is only reported when asked for.
        /// </summary>
        [Fact]
        public void ChecksFollowTheControlParams()
        {
            MySqlSqlDriver driver = new MySqlSqlDriver();
            JdbcTable ours = Person(driver, false);
            ours.cols[1].length = 80;
            TableDiff diff = DiffUtil.checkTable(driver, ours, Person(driver, false), new ControlParams());
            Assert.True(((ColumnDiff) diff.getColDiffs().get(0)).isLenghtDiff());
            Assert.Contains("CHANGE COLUMN `name` `name` VARCHAR(80) NULL", Fix(driver, diff));

            ControlParams noLength = new ControlParams();
            noLength.setCheckLength(false);
            Assert.Null(DiffUtil.checkTable(driver, ours, Person(driver, false), noLength));

            ControlParams noExtra = new ControlParams();
            noExtra.setCheckExtraColumns(false);
            Assert.Null(DiffUtil.checkTable(driver, Person(driver, false), Person(driver, true), noExtra));
            TableDiff extra = DiffUtil.checkTable(driver, Person(driver, false), Person(driver, true), new ControlParams());
            Assert.True(((ColumnDiff) extra.getColDiffs().get(0)).isExtraCol());
        }

        [Fact]
        public void TableMissingFromTheDatabaseIsCreated()
        {
            MsSqlDriver driver = new MsSqlDriver();
            TableDiff diff = DiffUtil.checkTable(driver, Person(driver, false), null, new ControlParams());
            Assert.True(diff.isMissingTable());
            Assert.StartsWith("CREATE TABLE person (", Fix(driver, diff));
        }

        /// <summary>
        /// Statements end at a ';' at the end of a line or at a "go" line; a ';' inside a quoted
        /// string does not end one, and comment lines are dropped.
        /// </summary>
        [Fact]
        public void ScriptParserSplitsStatements()
        {
            string script = "-- create\nCREATE TABLE t (\n    a VARCHAR(5)\n);\n\nINSERT INTO t VALUES ('x;\ny');\nUPDATE t SET a = 'b'\ngo\nDELETE FROM t";
            java.util.ArrayList parts = new SQLScriptParser().parse(script, true);
            Assert.Equal(4, parts.size());
            Assert.Equal("CREATE TABLE t (\n    a VARCHAR(5)\n)", ((SQLScriptParser.SQLScriptPart) parts.get(0)).getSql());
            Assert.Equal("INSERT INTO t VALUES ('x;\ny')", ((SQLScriptParser.SQLScriptPart) parts.get(1)).getSql());
            Assert.Equal("UPDATE t SET a = 'b'", ((SQLScriptParser.SQLScriptPart) parts.get(2)).getSql());
            Assert.Equal("DELETE FROM t", ((SQLScriptParser.SQLScriptPart) parts.get(3)).getSql());
        }
    }
}
