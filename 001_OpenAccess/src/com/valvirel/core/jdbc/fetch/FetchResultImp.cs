namespace com.valvirel.core.jdbc.fetch
{
    using System;
    using System.Runtime.CompilerServices;
    using com.valvirel.core.common;
    using com.valvirel.core.jdbc.sql;
    using com.valvirel.core.jdbc.sql.exp;
    using com.valvirel.core.server;
    using OpenAccess.RT.sql;

    /// <summary>
    /// The connection between the ResultSet and the objects being
    /// materialized. The client uses this class to fetch result info
    /// which could be either normal columns or references to other objects.
    /// 
    /// This implements a little abstraction layer on top of the
    /// ResultSet.
    /// </summary>
    public sealed partial class FetchResultImp : FetchResult
    {
        /// <summary>
        /// The FetchSpec used to create this FetchResultImp.
        /// </summary>
        public FetchSpec spec;
        /// <summary>
        /// The SQL string used to open the ResultSet.
        /// </summary>
        public string sql;
        /// <summary>
        /// The PreparedStatement used to open the ResultSet.
        /// </summary>
        private PreparedStatement ps;
        /// <summary>
        /// The open ResultSet for this result.
        /// </summary>
        private ResultSet rs;
        /// <summary>
        /// True if this FetchResult was created by a JDBC3+ driver
        /// and executed as a scrollable ResultSet.
        /// </summary>
        public bool scrollable;
        /// <summary>
        /// True if this FetchResult is on a row from the ResultSet.
        /// </summary>
        public bool onRow;
        /// <summary>
        /// True after rsNext() was last called and it returned false.
        /// Once this is set to true calls to rsNext() are bypassed
        /// and return false.
        /// </summary>
        public bool rsNextReturnedFalse;
        /// <summary>
        /// Cached values returned by FetchOp's. Cleared before each ResultSet record is read.
        /// </summary>
        public object[] opData;
        /// <summary>
        /// Extra data for PASS2 fetchPlans.
        /// </summary>
        public object[] pass2Data;
        /// <summary>
        /// The connection used to open the ResultSet.
        /// </summary>
        public JdbcStorageManager sm;
        /// <summary>
        /// The connection to use to materialize instances.
        /// </summary>
        public OpenAccess.RT.sql.Connection con;
        /// <summary>
        /// True if for UPDATE by sql.
        /// </summary>
        public bool forUpdate;
        /// <summary>
        /// True if for count(id).
        /// </summary>
        public bool forCount;
        /// <summary>
        /// Parameter values the statement was executed with; handed to the FetchSpec for the second
        /// fetch pass.
        /// </summary>
        public object[] @params;
        /// <summary>
        /// When true, skip() counts groups of rows sharing one discriminator value instead of
        /// single rows.
        /// </summary>
        private bool oneToMany;
        /// <summary>
        /// Row number at which the discriminator was last read; -1 means none has been read yet, so
        /// the first fetchDiscr call always reads it.
        /// </summary>
        private int lastRowNo = -1;
        /// <summary>
        /// Discriminator value read at lastRowNo, reused while the ResultSet stays on that row.
        /// </summary>
        private object lastVal;
        /// <summary>
        /// Create a FetchResult with a row number -1.
        /// </summary>
        /// <param name="spec"></param>
        /// <param name="ps"></param>
        /// <param name="sql"></param>
        /// <param name="scrollable"></param>
        /// <param name="sm"></param>
        /// <param name="con"></param>
        /// <param name="forUpdate"></param>
        /// <param name="forCount"></param>
        /// <param name="params"></param>
        public FetchResultImp(FetchSpec spec, PreparedStatement ps, string sql, bool scrollable, JdbcStorageManager sm, OpenAccess.RT.sql.Connection con, bool forUpdate, bool forCount, object[] @params)
        {
            this.spec = spec;
            this.ps = ps;
            this.sql = sql;
            this.scrollable = scrollable;
            // Sized to the spec's current op count, so the spec must already hold all its FetchOps
            // when this result is created.
            this.opData = new object[spec.getFetchOpCount()];
            this.sm = sm;
            this.con = con;
            this.forUpdate = forUpdate;
            this.forCount = forCount;
            this.@params = @params;
        }

        /// <summary>
        /// Create a FetchResult with a ResultSet. The row number is 0 (before the start of the rs).
        /// </summary>
        /// <param name="spec"></param>
        /// <param name="ps"></param>
        /// <param name="rs"></param>
        /// <param name="sql"></param>
        /// <param name="scrollable"></param>
        /// <param name="sm"></param>
        /// <param name="con"></param>
        /// <param name="forUpdate"></param>
        /// <param name="forCount"></param>
        /// <param name="params"></param>
        public FetchResultImp(FetchSpec spec, PreparedStatement ps, ResultSet rs, string sql, bool scrollable, JdbcStorageManager sm, OpenAccess.RT.sql.Connection con, bool forUpdate, bool forCount, object[] @params) : this(spec, ps, sql, scrollable, sm, con, forUpdate, forCount, @params)
        {
            this.rs = rs;
        }

        /// <summary>
        /// Return the parameter list of the FetchSpec.
        /// </summary>
        /// <returns></returns>
        public SqlBuffer.Param getParamList()
        {
            return spec.getParamList();
        }

        /// <summary>
        /// Create a FetchResult with a row number -1 for a oneToMany fetch.
        /// </summary>
        /// <param name="spec"></param>
        /// <param name="ps"></param>
        /// <param name="sql"></param>
        /// <param name="scrollable"></param>
        /// <param name="sm"></param>
        /// <param name="con"></param>
        /// <param name="forUpdate"></param>
        /// <param name="forCount"></param>
        /// <param name="params"></param>
        /// <param name="oneToMany"></param>
        public FetchResultImp(FetchSpec spec, PreparedStatement ps, string sql, bool scrollable, JdbcStorageManager sm, OpenAccess.RT.sql.Connection con, bool forUpdate, bool forCount, object[] @params, bool oneToMany) : this(spec, ps, sql, scrollable, sm, con, forUpdate, forCount, @params)
        {
            this.oneToMany = oneToMany;
        }

        /// <summary>
        /// Version of next for the SQL driver. Prevents PM from fetching more rows
        /// once this has returned false.
        /// </summary>
        /// <returns></returns>
        private bool rsNext()
        {
            // Once the ResultSet has reported its end, it is not asked again; later calls return
            // false without touching it.
            if (rsNextReturnedFalse)
            {
                return false;
            }
            bool next = rs.next();
            if (!next)
            {
                rsNextReturnedFalse = true;
                // Past the end there is no current row, so the onRow flag must not stay set.
                onRow = false;
            }
            return next;
        }

        //--- Required by the FetchResult interface ----------------------------

        public void cancel()
        {
            if (rs != null)
            {
                try
                {
                    // Cancels the statement, not the ResultSet, which also stops a query still
                    // running on the driver.
                    ps.cancel();
                }
                catch (OpenAccess.RT.sql.SQLException sqlx)
                {
                    throw spec.getSqlDriver().mapException(sqlx, sqlx + "\nSQL:\n" + this.sql, true);
                }
            }
        }

        public bool isClosed()
        {
            // A result is closed only when both statement and ResultSet are gone; a result built
            // without a ResultSet is still open.
            return ps == null && rs == null;
        }

        public bool skip(int skip)
        {
            // Values cached for the current row are discarded because the position is about to
            // move.
            opData = null;
            if (!hasNext())
            {
                opData = null;
                return false;
            }
            if (onRow)
            {
                // Being on a row already counts as one step, so skip(1) on a row moves to the next
                // row rather than two rows on.
                skip--;
            }
            try
            {
                if (oneToMany)
                {
                    // In a oneToMany fetch the first row must already be current so its
                    // discriminator can be read as the starting group.
                    if (!onRow)
                    {
                        if (!rsNext())
                        {
                            return false;
                        }
                        skip--;
                    }
                    object discr = getDiscriminator(null);
                    // Each pass reads rows until the discriminator changes, so one pass skips one
                    // whole group. With skip = 2 and groups A,A,B,C,C it stops on the first C row.
                    for (int i = 0; i <= skip; i++)
                    {
                        for (; ; )
                        {
                            if (!rsNext())
                            {
                                return false;
                            }
                            object current = getDiscriminator(null);
                            // Rows of one group carry equal discriminators; the first differing
                            // value marks the start of the next group and becomes the value to
                            // compare against.
                            if (!discr.Equals(current))
                            {
                                discr = current;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // The loop runs skip + 1 times because the row reached last must be the one
                    // left current.
                    for (int i = 0; i <= skip; i++)
                    {
                        if (!rsNext())
                        {
                            return false;
                        }
                    }
                }
                // The result reports whether a row is available after the move, not whether the
                // full count could be skipped.
                return hasNext();
            }
            catch (OpenAccess.RT.sql.SQLException sqlx)
            {
                throw spec.getSqlDriver().mapException(sqlx, sqlx + "", true);
            }
        }

        public bool absolute(int row)
        {
            checkScrollable();
            try
            {
                opData = null;
                // onRow follows the driver's answer, so a row out of range leaves the result off
                // any row.
                return onRow = rs.absolute(row);
            }
            catch (OpenAccess.RT.sql.SQLException sqlx)
            {
                throw spec.getSqlDriver().mapException(sqlx, sqlx + "", true);
            }
        }

        public int getAbsoluteCount()
        {
            checkScrollable();
            try
            {
                checkClosed();
                opData = null;
                if (rs == null)
                {
                    // A result created without a ResultSet runs its query here before the last row
                    // can be located.
                    execute();
                }
                // Moving to the last row makes its row number equal to the total row count; the
                // cursor stays there afterwards.
                rs.last();
                return rs.getRow();
            }
            catch (OpenAccess.RT.sql.SQLException sqlx)
            {
                throw spec.getSqlDriver().mapException(sqlx, sqlx + "", true);
            }
        }

        public static string getRsRowNo(ResultSet rs)
        {
            if (rs == null)
            {
                return "rs.isNull";
            }
            try
            {
                // A string is returned so a missing ResultSet can be reported as text in place of
                // a number.
                return "" + rs.getRow();
            }
            catch (OpenAccess.RT.sql.SQLException sqlx)
            {
                throw new System.Exception(sqlx.Message, sqlx);
            }
        }

        public void setHaveRow(bool haveRow)
        {
            onRow = haveRow;
        }

        public object getDiscriminator(StateContainer stateContainer)
        {
            fetchDiscr(spec.getDiscriminator(), stateContainer);
            return lastVal;
        }

        public object next(StateContainer stateContainer)
        {
            int curRow;
            // Fetching is allowed if a row is already current or one can still be reached;
            // otherwise this is an internal error.
            if (!onRow && !hasNext())
            {
                throw BindingSupportImpl.getInstance().@internal("no more rows: " + this);
            }
            // The row number before loading is kept so the finally block can tell whether the
            // loading steps advanced the cursor.
            curRow = getRsRow();
            try
            {
                if (opData == null)
                {
                    opData = new object[spec.getFetchOpCount()];
                }
                // Each call builds one result entry; for oneToMany specs the steps may read
                // further rows while building it.
                return spec.createRow(this, stateContainer);
            }
            finally
            {
                // Cached op values belong to the row just read and must not be reused for the next
                // one.
                opData = null;
                // onRow stays true only if the loading steps moved to a new row and the ResultSet
                // has not ended, so the next call starts from a row already read.
                onRow = curRow != getRsRow() && !rsNextReturnedFalse;
            }
        }

        public void fetchCachedDiscr(FetchOpDiscriminator fetchOpDiscriminator, StateContainer stateContainer)
        {
            fetchDiscr(fetchOpDiscriminator, stateContainer);
        }

        private void fetchDiscr(FetchOpDiscriminator discr, StateContainer stateContainer)
        {
            int newRowNo = getRsRow();
            // The discriminator is read from the database at most once per row; later requests on
            // the same row reuse lastVal.
            if (newRowNo != lastRowNo)
            {
                try
                {
                    if (opData == null)
                    {
                        // opData may have been cleared by a move or a finished next(), so the
                        // array is recreated before the op writes its value.
                        opData = new object[spec.getFetchOpCount()];
                    }
                    discr.fetchImp(this, stateContainer);
                }
                catch (OpenAccess.RT.sql.SQLException sqlx)
                {
                    throw spec.getSqlDriver().mapException(sqlx, sqlx + "\nProcessing " + discr.getDescription(), true);
                }
                // A discriminator read means the ResultSet is on a row.
                onRow = true;
                lastRowNo = newRowNo;
                lastVal = getData(discr);
                return;
            }
            if (opData == null)
            {
                opData = new object[spec.getFetchOpCount()];
            }
            // On an unchanged row the cached value is written back, because opData may have been
            // cleared since it was first read.
            setData(discr, lastVal);
        }

        private int getRsRow()
        {
            try
            {
                return rs.getRow();
            }
            catch (OpenAccess.RT.sql.SQLException sqlx)
            {
                throw spec.getSqlDriver().mapException(sqlx, sqlx + "", true);
            }
        }

        public void setPass2Data(FetchOp op, object val)
        {
            if (pass2Data == null)
            {
                // Created on first use, sized to the spec's op count and indexed by each op's
                // index.
                pass2Data = new object[spec.getFetchOpCount()];
            }
            pass2Data[op.getIndex()] = val;
        }

        public object getPass2Data(FetchOp op)
        {
            if (pass2Data == null)
            {
                // No second-pass data has been stored yet, so every op gets null.
                return null;
            }
            else
            {
                return pass2Data[op.getIndex()];
            }
        }

        public void fetchPass2(StateContainer stateContainer)
        {
            spec.fetchPass2(this, @params, stateContainer);
        }

        public void remove()
        {
            throw new System.NotSupportedException();
        }

        public bool isScrollable()
        {
            return scrollable;
        }

        private void checkClosed()
        {
            if (ps == null)
            {
                throw BindingSupportImpl.getInstance().@internal("FetchResult '" + this + "' has been closed");
            }
        }

        private void checkScrollable()
        {
            if (!scrollable)
            {
                throw BindingSupportImpl.getInstance().@internal("not scrollable: " + this);
            }
        }

        /// <summary>
        /// Return a value cached in opData for a FetchOp.
        /// </summary>
        /// <param name="op"></param>
        /// <returns></returns>
        public object getData(FetchOp op)
        {
            if (op == null)
            {
                throw new System.NullReferenceException("The FetchOp is null");
            }
            // Op indexes are set by the FetchSpec, so the op must belong to this result's spec or
            // it can read another op's slot.
            return opData[op.getIndex()];
        }

        public void dumpOpData()
        {
            System.Console.Out.WriteLine("\nFetchResultImp.dumpOpData");
            spec.printPlan(java.lang.System.@out, "");
            System.Console.Out.WriteLine("\n");
            for (int i = 0; i < opData.Length; i++)
            {
                object o = opData[i];
                if (o is OID)
                {
                    System.Console.Out.WriteLine("o = " + ((OID)o).toStringImp());
                }
                else
                {
                    System.Console.Out.WriteLine("o = " + o);
                }
            }
        }

        /// <summary>
        /// Cache value for a FetchOp.
        /// </summary>
        /// <param name="op"></param>
        /// <param name="data"></param>
        public void setData(FetchOp op, object data)
        {
            // Throws if opData is null; callers create the array first, as next() and fetchDiscr
            // do.
            opData[op.getIndex()] = data;
        }

        private void checkOp(FetchOp op)
        {
            if (op == null)
            {
                throw BindingSupportImpl.getInstance().@internal("op is null: " + this);
            }
            if (op.getSpec() != spec)
            {
                throw BindingSupportImpl.getInstance().@internal("spec mismatch: " + this + ", op.getSpec() = " + op.getSpec() + ", op " + op);
            }
        }

        public override string ToString()
        {
            // An identity hash is used so the text stays stable even if GetHashCode is overridden.
            return "FetchResult 0x" + System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this).ToString("x") + (isClosed() ? " CLOSED" : "") + " spec " + spec + " onRow " + (onRow ? "true" : "false");
        }

        public ResultSet getResultSet()
        {
            return rs;
        }

        public FetchSpec getFetchSpec()
        {
            return spec;
        }

        public PreparedStatement getPreparedStatement()
        {
            return ps;
        }

        public JdbcStorageManager getStorageManager()
        {
            return sm;
        }

        public OpenAccess.RT.sql.Connection getConnection()
        {
            return con;
        }

        public bool isForUpdate()
        {
            return forUpdate;
        }

        public bool isForCount()
        {
            return forCount;
        }

        public object[] getParams()
        {
            return @params;
        }
    }
}
