namespace com.valvirel.core.jdbc.conn {
    /// <summary>
    /// Keeps the prepared statements of one connection open for reuse. Statements are kept per
    /// Key (SQL text, result set type and concurrency) in a list linked through
    /// PooledPreparedStatement.next. At most max idle statements are kept; a statement returned
    /// beyond that is closed for real.
    /// </summary>
    public sealed class PreparedStatementPool {
        private readonly LoggingConnection con;
        private readonly int max;
        private readonly java.util.HashMap idle = new java.util.HashMap();
        private int numIdle;
        private int numActive;

        public PreparedStatementPool(LoggingConnection con, int max) {
            this.con = con;
            this.max = max;
        }

        public int getMax() {
            return max;
        }

        public int getNumIdle() {
            return numIdle;
        }

        public int getNumActive() {
            return numActive;
        }

        /// <summary>
        /// Take an idle statement for key, or null if there is none.
        /// </summary>
        public PooledPreparedStatement borrowPS(Key key) {
            PooledPreparedStatement ps = (PooledPreparedStatement)idle.get(key);
            if (ps == null) {
                return null;
            }
            if (ps.next == null) {
                idle.remove(key);
            } else {
                idle.put(key, ps.next);
            }
            ps.next = null;
            numIdle--;
            numActive++;
            logEvent(com.valvirel.core.jdbc.logging.JdbcLogEvent.PSPOOL_ALLOC, ps);
            return ps;
        }

        /// <summary>
        /// Count a newly prepared statement as in use.
        /// </summary>
        public void registerPS(PooledPreparedStatement ps) {
            numActive++;
        }

        /// <summary>
        /// Take back a statement the caller closed. When the pool is full it is closed for real.
        /// </summary>
        [com.ms.vjsharp.cor.JavaThrownExceptions(@"1;OpenAccess/RT/sql/SQLException;")]
        public void returnPS(PooledPreparedStatement ps) {
            numActive--;
            if (numIdle >= max) {
                ps.closeRealStatement();
                return;
            }
            PreparedStatementPool.Key key = ps.getKey();
            ps.next = (PooledPreparedStatement)idle.get(key);
            idle.put(key, ps);
            numIdle++;
            logEvent(com.valvirel.core.jdbc.logging.JdbcLogEvent.PSPOOL_RELEASE, ps);
        }

        /// <summary>
        /// Forget a statement that will not come back: it is being closed for real.
        /// </summary>
        public void unregisterPS(Key key) {
            numActive--;
        }

        /// <summary>
        /// Close all idle statements for real.
        /// </summary>
        public void clear() {
            java.util.Iterator i = idle.values().iterator();
            while (i.hasNext()) {
                for (PooledPreparedStatement ps = (PooledPreparedStatement)i.next(); ps != null; ps = ps.next) {
                    try {
                        ps.closeRealStatement();
                    }
                    catch (OpenAccess.RT.sql.SQLException) {
                    }
                }
            }
            idle.clear();
            numIdle = 0;
        }

        private void logEvent(int type, PooledPreparedStatement ps) {
            com.valvirel.core.logging.LogEventStore pes = con.pes;
            if (pes != null && pes.isFiner()) {
                com.valvirel.core.jdbc.logging.JdbcPsPoolEvent ev = new com.valvirel.core.jdbc.logging.JdbcPsPoolEvent(0, con, ps.getSql(), type, numActive, numIdle);
                ev.setStatementID(java.lang.System.identityHashCode(ps));
                pes.log(ev);
            }
        }

        /// <summary>
        /// Identifies the statements that can be shared: same SQL, result set type and
        /// concurrency.
        /// </summary>
        public sealed class Key {
            private readonly string sql;
            private readonly int resultSetType;
            private readonly int resultSetConcurrency;
            private readonly int hash;

            public Key(string sql, int resultSetType, int resultSetConcurrency) {
                this.sql = sql;
                this.resultSetType = resultSetType;
                this.resultSetConcurrency = resultSetConcurrency;
                hash = sql.GetHashCode() * 31 + resultSetType * 7 + resultSetConcurrency;
            }

            public string getSql() {
                return sql;
            }

            public override bool Equals(object o) {
                Key k = o as Key;
                return k != null && k.hash == hash && k.resultSetType == resultSetType &&
                    k.resultSetConcurrency == resultSetConcurrency && k.sql.Equals(sql);
            }

            public override int GetHashCode() {
                return hash;
            }

            public override string ToString() {
                return sql;
            }
        }
    }
}
