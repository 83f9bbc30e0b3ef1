/*
 * Wraps a driver connection so that a connection pool can hand it out and take it back. close()
 * does not close the link; it passes the wrapper to the owning pool's returnConnection. The real
 * close happens only in destroy(), and only once. Most JDBC methods delegate unchanged to the
 * logging base class. A few also stamp an activity time under the instance lock, or cache the
 * auto-commit and isolation settings so they can be read later without calling the driver. The
 * public fields idle, prev, next and age carry no logic in this class, so whatever code links or
 * ages connections writes them directly.
 */
namespace com.valvirel.core.jdbc.conn {
    /// <summary>
    /// Sealed, so the pooling behaviour of close() and destroy() cannot be changed again by a
    /// subclass.
    /// </summary>
    public sealed class PooledConnection : LoggingConnection {
        private readonly JDBCConnectionPool pool;
        /// <summary>
        /// Set once by destroy() and never cleared, so a destroyed wrapper stays destroyed.
        /// </summary>
        private bool destroyed;
        public bool idle;
        /// <summary>
        /// Public reference to another PooledConnection; nothing in this class reads or writes it.
        /// </summary>
        public PooledConnection prev;
        public PooledConnection next;
        public int age;
        /// <summary>
        /// Milliseconds from java.lang.System.currentTimeMillis(). It is only read and written
        /// inside the synchronized accessors below. Only createStatement() with no arguments and
        /// returnPreparedStatement() refresh it; the other statement factories do not.
        /// </summary>
        private long lastActivityTime;
        // cached value of transaction isolation. Negative if not cached already
        private int cachedTransationIsolation;
        /// <summary>
        /// Unlike the isolation cache, this has no "not cached" marker. It reads false until
        /// getAutoCommit() or setAutoCommit() runs, even if the driver is actually in auto-commit
        /// mode.
        /// </summary>
        private bool cachedAutoCommit;
        /// <summary>
        /// pool.isClearBatch() is evaluated for the base constructor before the field is assigned,
        /// so a null pool fails here with a NullReferenceException.
        /// </summary>
        public PooledConnection(JDBCConnectionPool pool, OpenAccess.RT.sql.Connection con, com.valvirel.core.logging.LogEventStore pes, bool usePsPool, int psCacheMax) : base(con, pes, usePsPool, psCacheMax, pool.isClearBatch()) {
            // -1 means "not asked yet", which getCachedTransactionIsolation detects with its >= 0
            // test; any real level, including 0, counts as cached.
            cachedTransationIsolation = -1;
            this.pool = pool;
        }
        public JDBCConnectionPool getPool() {
            JDBCConnectionPool a = pool;
            return a;
        }
        /// <summary>
        /// Both timestamp accessors lock the instance, so a 64-bit value written on one thread is
        /// never read half-updated on another.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public long getLastActivityTime() {
            long a = lastActivityTime;
            return a;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public void updateLastActivityTime() {
            lastActivityTime = java.lang.System.currentTimeMillis();
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override void returnPreparedStatement(PooledPreparedStatement ps) {
            // Stamps activity before the base class takes the statement back for reuse, so
            // returning a statement counts as use of the connection.
            updateLastActivityTime();
            base.returnPreparedStatement(ps);
        }
        public override void close() {
            // Hands the wrapper back to the pool; the driver connection stays open. To really
            // close it, call destroy().
            pool.returnConnection(this);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override void setHoldability(int holdability) {
            base.setHoldability(holdability);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override int getHoldability() {
            int a = base.getHoldability();
            return a;
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override OpenAccess.RT.sql.Savepoint setSavepoint() {
            OpenAccess.RT.sql.Savepoint a = base.setSavepoint();
            return a;
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override OpenAccess.RT.sql.Savepoint setSavepoint(string name) {
            OpenAccess.RT.sql.Savepoint a = base.setSavepoint(name);
            return a;
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override void rollback(OpenAccess.RT.sql.Savepoint savepoint) {
            base.rollback(savepoint);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override void releaseSavepoint(OpenAccess.RT.sql.Savepoint savepoint) {
            base.releaseSavepoint(savepoint);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override OpenAccess.RT.sql.Statement createStatement(int resultSetType, int resultSetConcurrency, int resultSetHoldability) {
            OpenAccess.RT.sql.Statement a = base.createStatement(resultSetType, resultSetConcurrency, resultSetHoldability);
            return a;
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override OpenAccess.RT.sql.PreparedStatement prepareStatement(string sql, int resultSetType, int resultSetConcurrency, int resultSetHoldability) {
            OpenAccess.RT.sql.PreparedStatement a = base.prepareStatement(sql, resultSetType, resultSetConcurrency, resultSetHoldability);
            return a;
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override OpenAccess.RT.sql.CallableStatement prepareCall(string sql, int resultSetType, int resultSetConcurrency, int resultSetHoldability) {
            OpenAccess.RT.sql.CallableStatement a = base.prepareCall(sql, resultSetType, resultSetConcurrency, resultSetHoldability);
            return a;
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override OpenAccess.RT.sql.PreparedStatement prepareStatement(string sql, int autoGeneratedKeys) {
            OpenAccess.RT.sql.PreparedStatement a = base.prepareStatement(sql, autoGeneratedKeys);
            return a;
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override OpenAccess.RT.sql.PreparedStatement prepareStatement(string sql, int[] columnIndexes) {
            OpenAccess.RT.sql.PreparedStatement a = base.prepareStatement(sql, columnIndexes);
            return a;
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override OpenAccess.RT.sql.PreparedStatement prepareStatement(string sql, string[] columnNames) {
            OpenAccess.RT.sql.PreparedStatement a = base.prepareStatement(sql, columnNames);
            return a;
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override string nativeSQL(string sql) {
            string a = base.nativeSQL(sql);
            return a;
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override bool getAutoCommit() {
            bool a;
            // Always asks the driver and refreshes cachedAutoCommit with the answer, so this also
            // resynchronises the cached copy.
            cachedAutoCommit = a = base.getAutoCommit();
            bool b = a;
            return b;
        }
        public bool getCachedAutoCommit() {
            bool a = cachedAutoCommit;
            return a;
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override bool isClosed() {
            bool a = base.isClosed();
            return a;
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override OpenAccess.RT.sql.DatabaseMetaData getMetaData() {
            OpenAccess.RT.sql.DatabaseMetaData a = base.getMetaData();
            return a;
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override void setReadOnly(bool readOnly) {
            base.setReadOnly(readOnly);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override bool isReadOnly() {
            bool a = base.isReadOnly();
            return a;
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override void setCatalog(string catalog) {
            base.setCatalog(catalog);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override string getCatalog() {
            string a = base.getCatalog();
            return a;
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override void setTransactionIsolation(int level) {
            base.setTransactionIsolation(level);
            // The cache is updated only after the driver call returns. If
            // base.setTransactionIsolation throws, the previous cached value is kept.
            cachedTransationIsolation = level;
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override int getTransactionIsolation() {
            int a;
            // Always goes to the driver and overwrites the cache, even when a value is already
            // cached.
            cachedTransationIsolation = a = base.getTransactionIsolation();

            int b = a;
            return b;
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public int getCachedTransactionIsolation() {
            int a;
            // returns transaction isolation
            // if isolation is not cahched yet asks the connection what it is
            if (cachedTransationIsolation >= 0) {
                a = cachedTransationIsolation;
            }
            else {
                // First call with the cache at -1 asks the driver, say 2, and stores it. Later
                // calls return 2 without a round trip until setTransactionIsolation(8) or
                // getTransactionIsolation() replaces it.
                a = (cachedTransationIsolation = base.getTransactionIsolation());
            }

            return a;
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override OpenAccess.RT.sql.SQLWarning getWarnings() {
            OpenAccess.RT.sql.SQLWarning a = base.getWarnings();
            return a;
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override void clearWarnings() {
            base.clearWarnings();
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override OpenAccess.RT.sql.Statement createStatement(int resultSetType, int resultSetConcurrency) {
            OpenAccess.RT.sql.Statement a = base.createStatement(resultSetType, resultSetConcurrency);
            return a;
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override OpenAccess.RT.sql.CallableStatement prepareCall(string sql, string[] pNames, int resultSetType, int resultSetConcurrency) {
            OpenAccess.RT.sql.CallableStatement a = base.prepareCall(sql, pNames, resultSetType, resultSetConcurrency);
            return a;
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override java.util.Map getTypeMap() {
            java.util.Map a = base.getTypeMap();
            return a;
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override void setTypeMap(java.util.Map map) {
            base.setTypeMap(map);
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override OpenAccess.RT.sql.Statement createStatement() {
            // Only this no-argument overload stamps activity. createStatement with result-set
            // arguments and every prepareStatement or prepareCall overload go straight to the base
            // class.
            updateLastActivityTime();
            OpenAccess.RT.sql.Statement a = base.createStatement();
            return a;
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override OpenAccess.RT.sql.PreparedStatement prepareStatement(string sql) {
            OpenAccess.RT.sql.PreparedStatement a = base.prepareStatement(sql);
            return a;
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override OpenAccess.RT.sql.PreparedStatement prepareStatement(string sql, int resultSetType, int resultSetConcurrency) {
            OpenAccess.RT.sql.PreparedStatement a = base.prepareStatement(sql, resultSetType, resultSetConcurrency);
            return a;
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override OpenAccess.RT.sql.CallableStatement prepareCall(string sql, string[] pNames) {
            OpenAccess.RT.sql.CallableStatement a = base.prepareCall(sql, pNames);
            return a;
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override void setAutoCommit(bool autoCommit) {
            base.setAutoCommit(autoCommit);
            // As with isolation, the cache changes only after the driver accepts the new mode.
            cachedAutoCommit = autoCommit;
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override void commit() {
            base.commit();
        }
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public override void rollback() {
            base.rollback();
        }
        public bool isDestroyed() {
            bool a = destroyed;
            return a;
        }
        /// <summary>
        /// Repeat calls return at once, so the driver connection is closed at most once.
        /// </summary>
        public void destroy() {
            if (destroyed) {
                return;
            }
            // The flag is set before the close attempt, so a close that throws is not retried on
            // the next destroy().
            destroyed = true;
            try {
                // base.close() is used because this class's own close() would only return the
                // wrapper to the pool. Any SQLException it raises is discarded.
                base.close();
            }
            catch (OpenAccess.RT.sql.SQLException) {
            }
        }
    }
}
