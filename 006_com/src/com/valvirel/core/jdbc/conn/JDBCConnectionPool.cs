namespace com.valvirel.core.jdbc.conn {
    /// <summary>
    /// A pool of connections to one database. getConnection hands out an idle connection or
    /// opens a new one while fewer than maxActive are open; otherwise it waits up to
    /// conTimeout seconds for one to be returned. A high priority request opens a new
    /// connection instead of waiting. Returned connections are rolled back if a transaction is
    /// open and kept idle, at most maxIdle of them. The limits come from the store properties
    /// valvirel.maxActive, valvirel.maxIdle and valvirel.conTimeout.
    /// </summary>
    [com.ms.vjsharp.cor.JavaInterfaces(@"1;com/valvirel/core/jdbc/JdbcConnectionSource;")]
    public class JDBCConnectionPool : com.valvirel.core.jdbc.JdbcConnectionSource {
        private readonly com.valvirel.core.jdbc.sql.SqlDriver sqlDriver;
        private readonly OpenAccess.RT.sql.Driver driver;
        private readonly string url;
        private readonly java.util.Properties props;
        private readonly com.valvirel.core.logging.LogEventStore pes;
        private readonly int maxActive;
        private readonly int maxIdle;
        private readonly int conTimeout;
        private readonly bool clearBatch;
        private readonly bool usePsPool;
        private readonly int psCacheMax;
        private readonly object poolLock = new object();
        // idle connections, most recently returned first
        private PooledConnection idleHead;
        private int idleCount;
        private int activeCount;
        private bool closed;

        /// <summary>
        /// props carries the user and password for the driver.
        /// </summary>
        public JDBCConnectionPool(OpenAccess.RT.sql.Driver driver, string url, java.util.Properties props, com.valvirel.core.jdbc.sql.SqlDriver sqlDriver, com.valvirel.core.logging.LogEventStore pes, com.valvirel.core.jdbc.JdbcConfig jdbcConfig) {
            this.sqlDriver = sqlDriver;
            this.driver = driver;
            this.url = url;
            this.props = props;
            this.pes = pes;
            java.util.Properties p = jdbcConfig.baseConfig.props;
            this.maxActive = com.valvirel.core.common.config.ConfigParser.getInt(p, "valvirel.maxActive", 10);
            this.maxIdle = com.valvirel.core.common.config.ConfigParser.getInt(p, "valvirel.maxIdle", 10);
            this.conTimeout = com.valvirel.core.common.config.ConfigParser.getInt(p, "valvirel.conTimeout", 120);
            this.clearBatch = sqlDriver.isClearBatchRequired();
            this.usePsPool = sqlDriver.isPreparedStatementPoolingOK();
            this.psCacheMax = sqlDriver.getDefaultPsCacheMax();
        }

        /// <summary>
        /// The URL for messages, with the password left out.
        /// </summary>
        public virtual string getURL() {
            return com.valvirel.core.common.Utils.removePassword(url);
        }

        public virtual com.valvirel.core.jdbc.sql.SqlDriver getSqlDriver() {
            return sqlDriver;
        }

        /// <summary>
        /// Should statements have their batch cleared before they go back to the statement pool?
        /// </summary>
        public virtual bool isClearBatch() {
            return clearBatch;
        }

        public virtual int getActiveCount() {
            return activeCount;
        }

        public virtual int getIdleCount() {
            return idleCount;
        }

        private com.valvirel.core.jdbc.logging.JdbcPoolEvent logEvent(int type, bool highPriority) {
            if (pes == null || !pes.isFine()) {
                return null;
            }
            com.valvirel.core.jdbc.logging.JdbcPoolEvent ev = new com.valvirel.core.jdbc.logging.JdbcPoolEvent(0, type, highPriority);
            pes.log(ev);
            return ev;
        }

        /// <summary>
        /// Get a connection with autoCommit set as asked.
        /// </summary>
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual OpenAccess.RT.sql.Connection getConnection(bool highPriority, bool autoCommit) {
            com.valvirel.core.jdbc.logging.JdbcPoolEvent ev = logEvent(com.valvirel.core.jdbc.logging.JdbcLogEvent.POOL_ALLOC, highPriority);
            PooledConnection con = null;
            bool counted = false;
            try {
                lock (poolLock) {
                    long end = java.lang.System.currentTimeMillis() + conTimeout * 1000L;
                    for (;;) {
                        if (closed) {
                            throw com.valvirel.core.common.BindingSupportImpl.getInstance().invalidOperation("The connection pool is closed");
                        }
                        if (idleHead != null) {
                            con = idleHead;
                            idleHead = con.next;
                            con.next = null;
                            con.idle = false;
                            idleCount--;
                            activeCount++;
                            counted = true;
                            break;
                        }
                        if (activeCount < maxActive || highPriority) {
                            activeCount++;
                            counted = true;
                            break;
                        }
                        long wait = end - java.lang.System.currentTimeMillis();
                        if (wait <= 0) {
                            throw com.valvirel.core.common.BindingSupportImpl.getInstance().poolFull(
                                "JDBC connection pool is full: " + activeCount + " of " + maxActive + " connections are in use");
                        }
                        System.Threading.Monitor.Wait(poolLock, (int)System.Math.Min(wait, int.MaxValue));
                    }
                }
                if (con == null) {
                    con = createConnection();
                }
                if (con.getCachedAutoCommit() != autoCommit) {
                    con.setAutoCommit(autoCommit);
                }
                con.updateLastActivityTime();
                return con;
            }
            catch (System.Exception) {
                // A connection that could not be opened or prepared is not in use.
                if (con != null) {
                    con.destroy();
                }
                if (counted) {
                    lock (poolLock) {
                        activeCount--;
                        System.Threading.Monitor.PulseAll(poolLock);
                    }
                }
                throw;
            }
            finally {
                if (ev != null) {
                    ev.update(maxActive, activeCount, maxIdle, idleCount);
                    if (con != null) {
                        ev.setConnectionID(java.lang.System.identityHashCode(con));
                    }
                }
            }
        }

        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        private PooledConnection createConnection() {
            OpenAccess.RT.sql.Connection raw = driver.connect(url, props);
            if (raw == null) {
                throw com.valvirel.core.common.BindingSupportImpl.getInstance().fatalDatastore(
                    "The driver does not accept the URL " + url);
            }
            PooledConnection con = new PooledConnection(this, raw, pes, usePsPool, psCacheMax);
            con.getAutoCommit();
            if (sqlDriver.isCustomizeForServerRequired()) {
                sqlDriver.customizeForServer(con);
            }
            string init = sqlDriver.getConnectionInitSQL();
            if (init != null) {
                OpenAccess.RT.sql.Statement stat = con.createStatement();
                try {
                    stat.execute(init);
                }
                finally {
                    stat.close();
                }
            }
            return con;
        }

        /// <summary>
        /// Take back a connection from getConnection. An open transaction is rolled back first.
        /// </summary>
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public virtual void returnConnection(OpenAccess.RT.sql.Connection c) {
            PooledConnection con = (PooledConnection)c;
            com.valvirel.core.jdbc.logging.JdbcPoolEvent ev = logEvent(com.valvirel.core.jdbc.logging.JdbcLogEvent.POOL_RELEASE, false);
            try {
                bool ok = !con.isDestroyed();
                if (ok && !con.getCachedAutoCommit()) {
                    try {
                        con.rollback();
                    }
                    catch (OpenAccess.RT.sql.SQLException) {
                        ok = false;
                    }
                }
                bool keep = false;
                lock (poolLock) {
                    activeCount--;
                    if (ok && !closed && idleCount < maxIdle) {
                        con.idle = true;
                        con.next = idleHead;
                        idleHead = con;
                        idleCount++;
                        keep = true;
                    }
                    System.Threading.Monitor.PulseAll(poolLock);
                }
                // A connection not kept idle is closed for real.
                if (!keep) {
                    con.destroy();
                }
            }
            finally {
                if (ev != null) {
                    ev.setConnectionID(java.lang.System.identityHashCode(con));
                    ev.update(maxActive, activeCount, maxIdle, idleCount);
                }
            }
        }

        /// <summary>
        /// Close the idle connections; the pool opens new ones when needed.
        /// </summary>
        public virtual void closeIdleConnections() {
            closeIdle(false);
        }

        /// <summary>
        /// Close all idle connections and refuse further requests. Connections still in use are
        /// closed when they are returned.
        /// </summary>
        public virtual void destroy() {
            closeIdle(true);
        }

        private void closeIdle(bool close) {
            PooledConnection list;
            lock (poolLock) {
                if (close) {
                    closed = true;
                }
                list = idleHead;
                idleHead = null;
                idleCount = 0;
                System.Threading.Monitor.PulseAll(poolLock);
            }
            while (list != null) {
                PooledConnection n = list.next;
                list.next = null;
                list.destroy();
                list = n;
            }
        }
    }
}
