/*
 * Wraps a driver prepared statement so that execution is logged and, when the statement was
 * created with a pool key, recycled instead of closed. close() picks one of three paths. If the
 * statement is keyed and still poolable, it goes back to its connection for reuse. If it is keyed
 * but was marked non-poolable, it is unregistered from the connection's statement pool and really
 * closed. If it has no key, it is simply really closed. closeRealStatement() skips that choice
 * altogether. The three execute methods open a log event through logEvent, record the outcome on
 * it, and time it in a finally block. Parameter setters and metadata calls forward straight to the
 * wrapped statement without logging.
 */
namespace com.valvirel.core.jdbc.conn {
    [com.ms.vjsharp.cor.JavaInterfaces(@"1;OpenAccess/RT/sql/PreparedStatement;")]
    public class PooledPreparedStatement : LoggingStatement, OpenAccess.RT.sql.PreparedStatement {
        [com.ms.vjsharp.cor.JavaFlags(20)]
        public readonly OpenAccess.RT.sql.PreparedStatement statement;
        [com.ms.vjsharp.cor.JavaFlags(20)]
        public readonly string sql;
        /// <summary>
        /// Null means the statement was not registered with a pool, which sends close() straight to
        /// a real close.
        /// </summary>
        private readonly PreparedStatementPool.Key key;
        /// <summary>
        /// Starts true; makeNonPoolable() is the only writer and nothing sets it back, so the
        /// change is one-way.
        /// </summary>
        private bool isPoolable;
        /// <summary>
        /// Public reference to another PooledPreparedStatement; this class never reads or writes
        /// it.
        /// </summary>
        public PooledPreparedStatement next;
        public virtual void makeNonPoolable() {
            // Affects only the next close(): a keyed statement is then unregistered and really
            // closed instead of being returned.
            isPoolable = false;
        }
        public PooledPreparedStatement(LoggingConnection con, OpenAccess.RT.sql.PreparedStatement statement, com.valvirel.core.logging.LogEventStore pes, string sql, PreparedStatementPool.Key key) : base(con, statement, pes) {
            isPoolable = true;
            this.statement = statement;
            this.sql = sql;
            this.key = key;
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void closeRealStatement() {
            // Goes to the base close directly, bypassing the override below, so the statement is
            // closed whatever its key or isPoolable value.
            base.close();
        }
        public virtual PreparedStatementPool.Key getKey() {
            PreparedStatementPool.Key a = key;
            return a;
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override void close() {
            if (key != null) {
                // Keyed and poolable: the connection takes the statement back, and the driver
                // statement stays open for reuse.
                if (isPoolable) {
                    con.returnPreparedStatement(this);
                }
                else {
                    // Unregistering comes before the real close, so the pool has dropped the key
                    // even if the close then throws.
                    con.getPsPool().unregisterPS(key);
                    base.close();
                }
            }
            else {
                // Unkeyed statements were never pooled, so closing them means closing the driver
                // statement.
                base.close();
            }
        }
        [com.ms.vjsharp.cor.JavaFlags(4)]
        public override string getSql() {
            string a = this.sql;
            return a;
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual OpenAccess.RT.sql.ResultSet executeQuery() {
            // logEvent may return null, which every use below checks. The false third argument
            // differs from addBatch, which passes true.
            com.valvirel.core.jdbc.logging.JdbcStatementEvent ev = logEvent(sql, com.valvirel.core.jdbc.logging.JdbcLogEvent.STAT_EXEC_QUERY, false);
            try {
                OpenAccess.RT.sql.ResultSet rs = statement.executeQuery();
                if (ev != null) {
                    // Attaches the returned result set to the event before it reaches the caller;
                    // if the driver throws, nothing is attached.
                    ev.updateResultSetID(rs);
                }
                return rs;
            }
            finally {
                // Runs on both success and failure, so a failed query still gets its elapsed time
                // recorded.
                if (ev != null) {
                    ev.updateTotalMs();
                }
            }
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual int executeUpdate() {
            com.valvirel.core.jdbc.logging.JdbcStatementEvent ev = logEvent(sql, com.valvirel.core.jdbc.logging.JdbcLogEvent.STAT_EXEC_UPDATE, false);
            try {
                int a = statement.executeUpdate();
                if (ev != null) {
                    // Records the driver's row count, for example 3 after an UPDATE touching three
                    // rows, then returns that same value.
                    ev.setUpdateCount(a);
                }
                return a;
            }
            finally {
                if (ev != null) {
                    ev.updateTotalMs();
                }
            }
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual bool execute() {
            com.valvirel.core.jdbc.logging.JdbcStatementEvent ev = logEvent(sql, com.valvirel.core.jdbc.logging.JdbcLogEvent.STAT_EXEC, false);
            try {
                bool a = statement.execute();
                if (ev != null) {
                    // Stores whether the driver reported a result set (true) or an update count
                    // (false).
                    ev.setHasResultSet(a);
                }
                return a;
            }
            finally {
                if (ev != null) {
                    ev.updateTotalMs();
                }
            }
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void addBatch() {
            // The returned event is ignored and there is no try/finally, so a batch add is logged
            // but never timed.
            logEvent(sql, com.valvirel.core.jdbc.logging.JdbcLogEvent.STAT_ADD_BATCH, true);
            statement.addBatch();
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setURL(int parameterIndex, java.net.URL x) {
            // From here on, each setter passes its arguments unchanged to the wrapped statement.
            // No event is logged, so bound values do not appear in the statement log.
            statement.setURL(parameterIndex, x);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual OpenAccess.RT.sql.ParameterMetaData getParameterMetaData() {
            OpenAccess.RT.sql.ParameterMetaData a = statement.getParameterMetaData();
            return a;
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setNull(int parameterIndex, int sqlType, int length, int scale, bool isUnicode) {
            // The extra length, scale and isUnicode arguments are passed through untouched; no
            // defaults are applied here.
            statement.setNull(parameterIndex, sqlType, length, scale, isUnicode);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setBoolean(int parameterIndex, bool x) {
            statement.setBoolean(parameterIndex, x);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setByte(int parameterIndex, sbyte x) {
            statement.setByte(parameterIndex, x);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setShort(int parameterIndex, short x) {
            statement.setShort(parameterIndex, x);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setInt(int parameterIndex, int x) {
            statement.setInt(parameterIndex, x);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setLong(int parameterIndex, long x) {
            statement.setLong(parameterIndex, x);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setFloat(int parameterIndex, float x) {
            statement.setFloat(parameterIndex, x);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setDouble(int parameterIndex, double x) {
            statement.setDouble(parameterIndex, x);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setBigDecimal(int parameterIndex, java.math.BigDecimal x, int length, int scale) {
            statement.setBigDecimal(parameterIndex, x, length, scale);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setString(int parameterIndex, string x, bool isUnicode, int length) {
            // isUnicode and length travel to the driver as given; no check against the string's
            // real length happens in this class.
            statement.setString(parameterIndex, x, isUnicode, length);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setChar(int parameterIndex, char x, bool isUnicode) {
            statement.setChar(parameterIndex, x, isUnicode);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setBytes(int parameterIndex, sbyte[] x, int length) {
            statement.setBytes(parameterIndex, x, length);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setDate(int parameterIndex, OpenAccess.RT.sql.Date x) {
            statement.setDate(parameterIndex, x);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setTime(int parameterIndex, OpenAccess.RT.sql.Time x) {
            statement.setTime(parameterIndex, x);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setTimestamp(int parameterIndex, OpenAccess.RT.sql.Timestamp x) {
            statement.setTimestamp(parameterIndex, x);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setDateTime(int parameterIndex, System.DateTime x) {
            statement.setDateTime(parameterIndex, x);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setUInt64(int parameterIndex, ulong x) {
            statement.setUInt64(parameterIndex, x);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setAsciiStream(int parameterIndex, java.io.InputStream x, int length) {
            statement.setAsciiStream(parameterIndex, x, length);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setUnicodeStream(int parameterIndex, java.io.InputStream x, int length) {
            statement.setUnicodeStream(parameterIndex, x, length);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setBinaryStream(int parameterIndex, java.io.InputStream x, int length) {
            statement.setBinaryStream(parameterIndex, x, length);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void clearParameters() {
            // close() in this class does not call this, so a statement taken back from the pool
            // keeps any parameters the driver retains unless the caller clears them.
            statement.clearParameters();
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setObject(int parameterIndex, object x, int targetSqlType, int scale) {
            statement.setObject(parameterIndex, x, targetSqlType, scale);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setObject(int parameterIndex, object x, int targetSqlType) {
            statement.setObject(parameterIndex, x, targetSqlType);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setObject(int parameterIndex, object x) {
            statement.setObject(parameterIndex, x);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setCharacterStream(int parameterIndex, java.io.Reader reader, int length) {
            statement.setCharacterStream(parameterIndex, reader, length);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setRef(int i, OpenAccess.RT.sql.Ref x) {
            statement.setRef(i, x);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setBlob(int i, OpenAccess.RT.sql.Blob x) {
            statement.setBlob(i, x);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setClob(int i, OpenAccess.RT.sql.Clob x) {
            statement.setClob(i, x);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setArray(int i, OpenAccess.RT.sql.Array x) {
            statement.setArray(i, x);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual OpenAccess.RT.sql.ResultSetMetaData getMetaData() {
            // Describes the result columns of the wrapped driver statement, not the connection's
            // database metadata.
            OpenAccess.RT.sql.ResultSetMetaData a = statement.getMetaData();
            return a;
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setDate(int parameterIndex, OpenAccess.RT.sql.Date x, java.util.Calendar cal) {
            statement.setDate(parameterIndex, x, cal);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setTime(int parameterIndex, OpenAccess.RT.sql.Time x, java.util.Calendar cal) {
            statement.setTime(parameterIndex, x, cal);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setTimestamp(int parameterIndex, OpenAccess.RT.sql.Timestamp x, java.util.Calendar cal) {
            statement.setTimestamp(parameterIndex, x, cal);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setNull(int paramIndex, int sqlType, string typeName) {
            // Named-type variant of setNull; the type name goes to the driver as given, including
            // null.
            statement.setNull(paramIndex, sqlType, typeName);
        }
    }
}
