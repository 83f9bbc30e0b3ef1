namespace com.valvirel.core.jdbc.fetch
{
    using com.valvirel.core.common;

    public sealed partial class FetchResultImp
    {
        /// <summary>
        /// Runs the prepared statement if the result has no ResultSet yet.
        /// </summary>
        public void execute()
        {
            checkClosed();
            if (rs != null)
            {
                return;
            }
            try
            {
                rs = ps.executeQuery();
            }
            catch (OpenAccess.RT.sql.SQLException sqlx)
            {
                throw spec.getSqlDriver().mapException(sqlx, sqlx + "\nSQL:\n" + sql, false);
            }
        }

        /// <summary>
        /// True if a row can be read: the current one if the result is on a row, else the next
        /// one, which becomes the current row. The query runs on the first call.
        /// </summary>
        public bool hasNext()
        {
            if (onRow)
            {
                return true;
            }
            if (ps == null)
            {
                return false;
            }
            if (rs == null)
            {
                execute();
            }
            try
            {
                onRow = rsNext();
            }
            catch (OpenAccess.RT.sql.SQLException sqlx)
            {
                throw spec.getSqlDriver().mapException(sqlx, sqlx + "\nSQL:\n" + sql, false);
            }
            return onRow;
        }

        /// <summary>
        /// Closes the ResultSet and statement; the ops are told, and the results of collections
        /// fetched by queries of their own are closed too. Closing twice does nothing.
        /// </summary>
        public void close()
        {
            if (isClosed())
            {
                return;
            }
            spec.fetchResultClosed(this);
            try
            {
                if (rs != null)
                {
                    rs.close();
                }
                if (ps != null)
                {
                    ps.close();
                }
            }
            catch (OpenAccess.RT.sql.SQLException sqlx)
            {
                throw spec.getSqlDriver().mapException(sqlx, sqlx + "", false);
            }
            finally
            {
                rs = null;
                ps = null;
                opData = null;
                onRow = false;
            }
            if (pass2Data != null)
            {
                for (int i = 0; i < pass2Data.Length; i++)
                {
                    ParCollectionFetchResult par = pass2Data[i] as ParCollectionFetchResult;
                    if (par != null && par.getFetchResult() != null)
                    {
                        par.getFetchResult().close();
                    }
                }
            }
        }
    }
}
