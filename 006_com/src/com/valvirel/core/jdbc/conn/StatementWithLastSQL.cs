namespace com.valvirel.core.jdbc.conn {
    /// <summary>
    /// A statement that remembers the last SQL sent through it, so an error report can show the
    /// statement that failed.
    /// </summary>
    public class StatementWithLastSQL : LoggingStatement {
        private string lastSQL;

        public StatementWithLastSQL(OpenAccess.RT.sql.Statement statement) : base(null, statement, null) {
        }

        public virtual string getLastSQL() {
            return lastSQL;
        }

        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override bool execute(string sql) {
            lastSQL = sql;
            return base.execute(sql);
        }

        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override OpenAccess.RT.sql.ResultSet executeQuery(string sql) {
            lastSQL = sql;
            return base.executeQuery(sql);
        }

        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override int executeUpdate(string sql) {
            lastSQL = sql;
            return base.executeUpdate(sql);
        }

        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override void addBatch(string sql) {
            lastSQL = sql;
            base.addBatch(sql);
        }

        /// <summary>
        /// The connection of the wrapped statement; this wrapper belongs to no logging
        /// connection.
        /// </summary>
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override OpenAccess.RT.sql.Connection getConnection() {
            return getStatement().getConnection();
        }
    }
}
