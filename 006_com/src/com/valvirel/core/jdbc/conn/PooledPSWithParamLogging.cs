namespace com.valvirel.core.jdbc.conn {
    /// <summary>
    /// A pooled prepared statement that keeps the parameter values set on it, used when event
    /// logging is set to all. The values go into the execute events and stay available after
    /// the execute (and for each entry of a batch) for error messages.
    /// </summary>
    public sealed class PooledPSWithParamLogging : PooledPreparedStatement {
        private com.valvirel.core.jdbc.logging.JdbcStatementParamsEvent.Row current;
        private java.util.ArrayList batch = new java.util.ArrayList();
        private com.valvirel.core.jdbc.logging.JdbcStatementParamsEvent.Row lastExec;
        private com.valvirel.core.jdbc.logging.JdbcStatementParamsEvent.Row[] lastBatch;

        public PooledPSWithParamLogging(LoggingConnection con, OpenAccess.RT.sql.PreparedStatement statement, com.valvirel.core.logging.LogEventStore pes, string sql, PreparedStatementPool.Key key) : base(con, statement, pes, sql, key) {
            // Each statement starts with its own row of values. clearParameters replaces it the
            // same way, so values set before that are gone from later events.
            current = new com.valvirel.core.jdbc.logging.JdbcStatementParamsEvent.Row(8);
        }

        private void set(int index, object value, int sqlType) {
            current.set(index, value, sqlType);
        }

        /// <summary>
        /// Executes get an event that carries the parameter rows: the batch for executeBatch,
        /// the current values otherwise.
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlags(4)]
        public override com.valvirel.core.jdbc.logging.JdbcStatementEvent createEvent(string sql, int type) {
            com.valvirel.core.jdbc.logging.JdbcStatementParamsEvent ev = new com.valvirel.core.jdbc.logging.JdbcStatementParamsEvent(0, this, sql, type);
            // Only executeBatch events carry the queued entries, one row per addBatch. Every other
            // event type gets a single row of the current values.
            if (type == com.valvirel.core.jdbc.logging.JdbcLogEvent.STAT_EXEC_BATCH) {
                com.valvirel.core.jdbc.logging.JdbcStatementParamsEvent.Row[] rows = new com.valvirel.core.jdbc.logging.JdbcStatementParamsEvent.Row[batch.size()];
                // The rows in batch are already copies made by addBatch, so they go in without
                // another copy.
                batch.toArray(rows);
                ev.setParams(rows);
            } else {
                // Copied so that setters called after the execute do not change what the event
                // shows.
                ev.setParams(new com.valvirel.core.jdbc.logging.JdbcStatementParamsEvent.Row[] { copy(current) });
            }
            return ev;
        }

        private static com.valvirel.core.jdbc.logging.JdbcStatementParamsEvent.Row copy(com.valvirel.core.jdbc.logging.JdbcStatementParamsEvent.Row r) {
            // MemberwiseClone is shallow. Without the two array clones the copy would share values
            // and sqlTypes with the live row and follow later setters. The elements themselves are
            // still shared.
            com.valvirel.core.jdbc.logging.JdbcStatementParamsEvent.Row c = (com.valvirel.core.jdbc.logging.JdbcStatementParamsEvent.Row)r.MemberwiseClone();
            c.values = (object[])r.values.Clone();
            c.sqlTypes = (int[])r.sqlTypes.Clone();
            // Only the copy is trimmed; the live row is left as it is.
            c.trim();
            return c;
        }

        /// <summary>
        /// Number of parameter sets of the last execute if it was a batch, else 0.
        /// </summary>
        public int getLastBatchCount() {
            // This is also 0 after an executeBatch with no entries, since the array then has
            // length 0.
            return lastBatch == null ? 0 : lastBatch.Length;
        }

        /// <summary>
        /// The parameter values of the last execute.
        /// </summary>
        public string getLastExecParamsString() {
            return lastExec == null ? "(none)" : lastExec.ToString();
        }

        /// <summary>
        /// The parameter values of one entry of the last batch.
        /// </summary>
        public string getLastExecParamsString(int batchEntry) {
            // An index outside the last batch, or no batch at all, gives "(none)" rather than an
            // exception. With 3 entries, entry 3 gives "(none)".
            if (lastBatch == null || batchEntry < 0 || batchEntry >= lastBatch.Length) {
                return "(none)";
            }
            return lastBatch[batchEntry].ToString();
        }

        private void executing() {
            // Taken before the base call, so the values are there for error messages when the
            // execute throws.
            lastExec = copy(current);
            // Drops the previous batch, so after a plain execute getLastBatchCount returns 0.
            lastBatch = null;
        }

        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override OpenAccess.RT.sql.ResultSet executeQuery() {
            executing();
            return base.executeQuery();
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override int executeUpdate() {
            executing();
            return base.executeUpdate();
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override bool execute() {
            executing();
            return base.execute();
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override void addBatch() {
            // A copy, so setters for the next entry leave this one unchanged. current itself is
            // kept, so values not set again carry over to the next entry.
            batch.add(copy(current));
            base.addBatch();
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override int[] executeBatch() {
            // The entries are kept before the base call, so a failing batch can still be reported
            // entry by entry.
            lastBatch = new com.valvirel.core.jdbc.logging.JdbcStatementParamsEvent.Row[batch.size()];
            batch.toArray(lastBatch);
            // A batch has no single parameter row, so getLastExecParamsString() gives "(none)"
            // after it.
            lastExec = null;
            try {
                return base.executeBatch();
            }
            finally {
                // Cleared whether the batch succeeds or throws, and only after the base call, so
                // anything reading batch during that call still sees the entries.
                batch.clear();
            }
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override void clearBatch() {
            // Kept in step with the driver's batch, so a later executeBatch logs only entries that
            // are still queued.
            batch.clear();
            base.clearBatch();
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override void clearParameters() {
            current = new com.valvirel.core.jdbc.logging.JdbcStatementParamsEvent.Row(8);
            base.clearParameters();
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override void setNull(int parameterIndex, int sqlType, int length, int scale, bool isUnicode) {
            set(parameterIndex, null, sqlType);
            // The value is recorded before the base call, in this and every setter below, so it
            // shows in the log even if the base call throws.
            base.setNull(parameterIndex, sqlType, length, scale, isUnicode);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override void setNull(int paramIndex, int sqlType, string typeName) {
            set(paramIndex, null, sqlType);
            base.setNull(paramIndex, sqlType, typeName);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override void setBoolean(int parameterIndex, bool x) {
            set(parameterIndex, x, -7);
            base.setBoolean(parameterIndex, x);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override void setByte(int parameterIndex, sbyte x) {
            set(parameterIndex, x, -6);
            base.setByte(parameterIndex, x);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override void setShort(int parameterIndex, short x) {
            set(parameterIndex, x, 5);
            base.setShort(parameterIndex, x);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override void setInt(int parameterIndex, int x) {
            set(parameterIndex, x, 4);
            base.setInt(parameterIndex, x);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override void setLong(int parameterIndex, long x) {
            set(parameterIndex, x, -5);
            base.setLong(parameterIndex, x);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override void setUInt64(int parameterIndex, ulong x) {
            set(parameterIndex, x, 2009);
            base.setUInt64(parameterIndex, x);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override void setFloat(int parameterIndex, float x) {
            set(parameterIndex, x, 7);
            base.setFloat(parameterIndex, x);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override void setDouble(int parameterIndex, double x) {
            set(parameterIndex, x, 8);
            base.setDouble(parameterIndex, x);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override void setBigDecimal(int parameterIndex, java.math.BigDecimal x, int length, int scale) {
            set(parameterIndex, x, 3);
            base.setBigDecimal(parameterIndex, x, length, scale);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override void setString(int parameterIndex, string x, bool isUnicode, int length) {
            set(parameterIndex, x, 12);
            base.setString(parameterIndex, x, isUnicode, length);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override void setChar(int parameterIndex, char x, bool isUnicode) {
            set(parameterIndex, x, 1);
            base.setChar(parameterIndex, x, isUnicode);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override void setBytes(int parameterIndex, sbyte[] x, int length) {
            set(parameterIndex, x == null ? null : "byte[" + x.Length + "]", -3);
            // Only the length is logged, as a string: a 4-byte array shows as "byte[4]". The array
            // itself is not held.
            base.setBytes(parameterIndex, x, length);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override void setDate(int parameterIndex, OpenAccess.RT.sql.Date x) {
            set(parameterIndex, x, 91);
            base.setDate(parameterIndex, x);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override void setTime(int parameterIndex, OpenAccess.RT.sql.Time x) {
            set(parameterIndex, x, 92);
            base.setTime(parameterIndex, x);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override void setTimestamp(int parameterIndex, OpenAccess.RT.sql.Timestamp x) {
            set(parameterIndex, x, 93);
            base.setTimestamp(parameterIndex, x);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override void setDateTime(int parameterIndex, System.DateTime x) {
            set(parameterIndex, x, 93);
            base.setDateTime(parameterIndex, x);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override void setObject(int parameterIndex, object x, int targetSqlType, int scale) {
            set(parameterIndex, x, targetSqlType);
            base.setObject(parameterIndex, x, targetSqlType, scale);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override void setObject(int parameterIndex, object x, int targetSqlType) {
            set(parameterIndex, x, targetSqlType);
            base.setObject(parameterIndex, x, targetSqlType);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override void setObject(int parameterIndex, object x) {
            set(parameterIndex, x, 1111);
            // The caller gives no type here, so a fixed code goes into the log only.
            base.setObject(parameterIndex, x);
        }
    }
}
