namespace com.valvirel.core.jdbc.conn {
    /// <summary>
    /// Wraps a driver connection. Statements it creates are wrapped so their executes are posted
    /// as events to the LogEventStore, and prepared statements are taken from and returned to a
    /// statement pool when pooling is on. With event logging set to all, prepared statements also
    /// keep their parameter values for the log.
    /// </summary>
    [com.ms.vjsharp.cor.JavaInterfaces(@"1;OpenAccess/RT/sql/Connection;")]
    public class LoggingConnection : OpenAccess.RT.sql.Connection {
        [com.ms.vjsharp.cor.JavaFlags(20)]
        public readonly OpenAccess.RT.sql.Connection con;
        [com.ms.vjsharp.cor.JavaFlags(20)]
        public readonly com.valvirel.core.logging.LogEventStore pes;
        private readonly PreparedStatementPool psPool;
        private readonly bool clearBatch;
        /// <summary>
        /// With usePsPool off, or psCacheMax 0, prepared statements are closed for real when the
        /// caller closes them. clearBatch clears the batch of a statement before it goes back to
        /// the pool.
        /// </summary>
        public LoggingConnection(OpenAccess.RT.sql.Connection con, com.valvirel.core.logging.LogEventStore pes, bool usePsPool, int psCacheMax, bool clearBatch) {
            this.con = con;
            this.pes = pes;
            this.clearBatch = clearBatch;
            // Pooling needs both settings. Otherwise psPool stays null, every statement is given a
            // null key, and closing a statement closes the driver statement.
            if (usePsPool && psCacheMax > 0) {
                psPool = new PreparedStatementPool(this, psCacheMax);
            }
        }
        /// <summary>
        /// The wrapped driver connection.
        /// </summary>
        public virtual OpenAccess.RT.sql.Connection getCon() {
            return con;
        }
        /// <summary>
        /// The statement pool or null when pooling is off.
        /// </summary>
        public virtual PreparedStatementPool getPsPool() {
            return psPool;
        }
        /// <summary>
        /// Post a connection event if the store wants events of this level (fine, or finer for
        /// statement creation) and return it, else return null.
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlags(4)]
        public virtual com.valvirel.core.jdbc.logging.JdbcConnectionEvent logEvent(string descr, int type, bool finer) {
            // A null store turns logging off entirely. Statement creation logs only at finer,
            // while commits and similar calls log at fine.
            if (pes == null || !(finer ? pes.isFiner() : pes.isFine())) {
                return null;
            }
            com.valvirel.core.jdbc.logging.JdbcConnectionEvent ev = new com.valvirel.core.jdbc.logging.JdbcConnectionEvent(0, con, descr, type);
            // The event is posted before the driver call. done() in the callers' finally blocks
            // then fixes its total time, even when the call throws.
            pes.log(ev);
            return ev;
        }
        /// <summary>
        /// Accepts null because logEvent returns null whenever the level is off.
        /// </summary>
        private static void done(com.valvirel.core.logging.LogEvent ev) {
            if (ev != null) {
                ev.updateTotalMs();
            }
        }
        /// <summary>
        /// Wrap a driver prepared statement. With event logging set to all the wrapper records
        /// the parameter values.
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlags(4)]
        public virtual PooledPreparedStatement createPooledPS(OpenAccess.RT.sql.PreparedStatement ps, string sql, PreparedStatementPool.Key key) {
            // The level is checked once, when the statement is wrapped. A later level change does
            // not affect statements already created or pooled.
            if (pes != null && pes.isFinest()) {
                return new PooledPSWithParamLogging(this, ps, pes, sql, key);
            }
            return new PooledPreparedStatement(this, ps, pes, sql, key);
        }
        /// <summary>
        /// Take the statement for key from the pool, or prepare a new one.
        /// </summary>
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        private OpenAccess.RT.sql.PreparedStatement prepareStatementImp(PreparedStatementPool.Key key, string sql, int resultSetType, int resultSetConcurrency, bool plain) {
            if (psPool != null) {
                // A pool hit returns at once and posts no prepare event, so only cache misses show
                // up in the log.
                PooledPreparedStatement ps = psPool.borrowPS(key);
                if (ps != null) {
                    return ps;
                }
            }
            com.valvirel.core.jdbc.logging.JdbcConnectionEvent ev = logEvent(sql, com.valvirel.core.jdbc.logging.JdbcLogEvent.CON_PREPARE_STATEMENT, true);
            try {
                // A plain prepare uses the one-argument driver call, so the driver's defaults
                // apply instead of the 0, 0 stored in the key.
                OpenAccess.RT.sql.PreparedStatement raw = plain ? con.prepareStatement(sql) : con.prepareStatement(sql, resultSetType, resultSetConcurrency);
                // A null key marks a statement that no pool owns.
                PooledPreparedStatement ps = createPooledPS(raw, sql, psPool == null ? null : key);
                if (psPool != null) {
                    psPool.registerPS(ps);
                }
                return ps;
            }
            finally {
                done(ev);
            }
        }
        /// <summary>
        /// Give a pooled statement back to the pool, which keeps it open for the next
        /// prepareStatement with the same SQL.
        /// </summary>
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void returnPreparedStatement(PooledPreparedStatement ps) {
            // Clearing before the return keeps a later borrower from running batch entries left by
            // this user.
            if (clearBatch) {
                ps.clearBatch();
            }
            // Only for pooled statements: psPool is null when pooling is off.
            psPool.returnPS(ps);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual OpenAccess.RT.sql.Statement createStatement() {
            com.valvirel.core.jdbc.logging.JdbcConnectionEvent ev = logEvent(null, com.valvirel.core.jdbc.logging.JdbcLogEvent.CON_CREATE_STATEMENT, true);
            try {
                return new LoggingStatement(this, con.createStatement(), pes);
            }
            finally {
                done(ev);
            }
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual OpenAccess.RT.sql.Statement createStatement(int resultSetType, int resultSetConcurrency) {
            // Unlike createStatement(), this overload posts no creation event.
            return new LoggingStatement(this, con.createStatement(resultSetType, resultSetConcurrency), pes);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual OpenAccess.RT.sql.Statement createStatement(int resultSetType, int resultSetConcurrency, int resultSetHoldability) {
            return new LoggingStatement(this, con.createStatement(resultSetType, resultSetConcurrency, resultSetHoldability), pes);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual OpenAccess.RT.sql.PreparedStatement prepareStatement(string sql) {
            // The key for a plain prepare uses 0 for both result set settings.
            return prepareStatementImp(new PreparedStatementPool.Key(sql, 0, 0), sql, 0, 0, true);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual OpenAccess.RT.sql.PreparedStatement prepareStatement(string sql, int resultSetType, int resultSetConcurrency) {
            return prepareStatementImp(new PreparedStatementPool.Key(sql, resultSetType, resultSetConcurrency), sql, resultSetType, resultSetConcurrency, false);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual OpenAccess.RT.sql.PreparedStatement prepareStatement(string sql, int resultSetType, int resultSetConcurrency, int resultSetHoldability) {
            // This overload and the ones below skip the pool entirely. Each call prepares a new
            // driver statement, with a null key and no prepare event.
            return createPooledPS(con.prepareStatement(sql, resultSetType, resultSetConcurrency, resultSetHoldability), sql, null);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual OpenAccess.RT.sql.PreparedStatement prepareStatement(string sql, int autoGeneratedKeys) {
            return createPooledPS(con.prepareStatement(sql, autoGeneratedKeys), sql, null);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual OpenAccess.RT.sql.PreparedStatement prepareStatement(string sql, int[] columnIndexes) {
            return createPooledPS(con.prepareStatement(sql, columnIndexes), sql, null);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual OpenAccess.RT.sql.PreparedStatement prepareStatement(string sql, string[] columnNames) {
            return createPooledPS(con.prepareStatement(sql, columnNames), sql, null);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual OpenAccess.RT.sql.CallableStatement prepareCall(string sql, string[] pNames) {
            com.valvirel.core.jdbc.logging.JdbcConnectionEvent ev = logEvent(sql, com.valvirel.core.jdbc.logging.JdbcLogEvent.CON_PREPARE_CALL, true);
            try {
                return new LoggingCallableStatement(this, con.prepareCall(sql, pNames), pes);
            }
            finally {
                done(ev);
            }
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual OpenAccess.RT.sql.CallableStatement prepareCall(string sql, string[] pNames, int resultSetType, int resultSetConcurrency) {
            // No prepare event here, unlike the two-argument prepareCall.
            return new LoggingCallableStatement(this, con.prepareCall(sql, pNames, resultSetType, resultSetConcurrency), pes);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual OpenAccess.RT.sql.CallableStatement prepareCall(string sql, int resultSetType, int resultSetConcurrency, int resultSetHoldability) {
            return new LoggingCallableStatement(this, con.prepareCall(sql, resultSetType, resultSetConcurrency, resultSetHoldability), pes);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual string nativeSQL(string sql) {
            return con.nativeSQL(sql);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setAutoCommit(bool autoCommit) {
            // Logged at fine rather than finer, so it appears with commits and rollbacks.
            com.valvirel.core.jdbc.logging.JdbcConnectionEvent ev = logEvent(autoCommit ? "true" : "false", com.valvirel.core.jdbc.logging.JdbcLogEvent.CON_AUTOCOMMIT, false);
            try {
                con.setAutoCommit(autoCommit);
            }
            finally {
                done(ev);
            }
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual bool getAutoCommit() {
            return con.getAutoCommit();
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void commit() {
            com.valvirel.core.jdbc.logging.JdbcConnectionEvent ev = logEvent(null, com.valvirel.core.jdbc.logging.JdbcLogEvent.CON_COMMIT, false);
            try {
                con.commit();
            }
            finally {
                done(ev);
            }
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void rollback() {
            com.valvirel.core.jdbc.logging.JdbcConnectionEvent ev = logEvent(null, com.valvirel.core.jdbc.logging.JdbcLogEvent.CON_ROLLBACK, false);
            try {
                con.rollback();
            }
            finally {
                done(ev);
            }
        }
        /// <summary>
        /// Close the pooled statements and then the driver connection.
        /// </summary>
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void close() {
            com.valvirel.core.jdbc.logging.JdbcConnectionEvent ev = logEvent(null, com.valvirel.core.jdbc.logging.JdbcLogEvent.CON_CLOSE, false);
            try {
                if (psPool != null) {
                    // The pool is cleared before the driver connection closes, so its statements
                    // are closed while the connection is still open.
                    psPool.clear();
                }
                con.close();
            }
            finally {
                done(ev);
            }
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual bool isClosed() {
            return con.isClosed();
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual OpenAccess.RT.sql.DatabaseMetaData getMetaData() {
            return con.getMetaData();
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setReadOnly(bool readOnly) {
            con.setReadOnly(readOnly);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual bool isReadOnly() {
            return con.isReadOnly();
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setCatalog(string catalog) {
            con.setCatalog(catalog);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual string getCatalog() {
            return con.getCatalog();
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setTransactionIsolation(int level) {
            // The level is logged as its decimal number.
            com.valvirel.core.jdbc.logging.JdbcConnectionEvent ev = logEvent(java.lang.Integer.toString(level), com.valvirel.core.jdbc.logging.JdbcLogEvent.CON_ISOLATION, false);
            try {
                con.setTransactionIsolation(level);
            }
            finally {
                done(ev);
            }
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual int getTransactionIsolation() {
            return con.getTransactionIsolation();
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual OpenAccess.RT.sql.SQLWarning getWarnings() {
            return con.getWarnings();
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void clearWarnings() {
            con.clearWarnings();
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual java.util.Map getTypeMap() {
            return con.getTypeMap();
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setTypeMap(java.util.Map map) {
            con.setTypeMap(map);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void setHoldability(int holdability) {
            con.setHoldability(holdability);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual int getHoldability() {
            return con.getHoldability();
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual OpenAccess.RT.sql.Savepoint setSavepoint() {
            return con.setSavepoint();
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual OpenAccess.RT.sql.Savepoint setSavepoint(string name) {
            return con.setSavepoint(name);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void rollback(OpenAccess.RT.sql.Savepoint savepoint) {
            con.rollback(savepoint);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void releaseSavepoint(OpenAccess.RT.sql.Savepoint savepoint) {
            con.releaseSavepoint(savepoint);
        }
        public override string ToString() {
            return com.ms.vjsharp.lang.ObjectImpl.jloToString((System.Object) this);
        }
    }
}
