using System;
using com.valvirel.core.util;

namespace com.valvirel.core.jdbc.sql
{
    /// <summary>
    /// The SQL generated for a select together with where its select list and order by list
    /// are in the text and the parameters it takes. From these the same select can be given as
    /// a count query or as a select for update.
    /// </summary>
    public class SqlBuffer
    {
        private const string ORDER_BY = " ORDER BY ";
        private const string DISTINCT = "DISTINCT ";

        private readonly CharBuf sqlbuf = new CharBuf();
        private string firstTableOrAlias;
        private bool distinct;
        private int selectListStartIndex;
        private int selectListFirstColEndIndex;
        private int selectListEndIndex;
        private int orderByStartIndex;
        private int orderByEndIndex;
        private Param paramList;

        public SqlBuffer()
        {
        }

        /// <summary>
        /// The buffer the SQL is generated into.
        /// </summary>
        public CharBuf getSqlbuf()
        {
            return sqlbuf;
        }

        public virtual void setFirstTableOrAlias(string firstTableOrAlias)
        {
            this.firstTableOrAlias = firstTableOrAlias;
        }

        public virtual string getFirstTableOrAlias()
        {
            return firstTableOrAlias;
        }

        /// <summary>
        /// Record where the select list is: it starts at start, its first column ends at
        /// firstColEnd and the list ends at end.
        /// </summary>
        public virtual void setSelectListRange(bool distinct, int start, int firstColEnd, int end)
        {
            this.distinct = distinct;
            this.selectListStartIndex = start;
            this.selectListFirstColEndIndex = firstColEnd;
            this.selectListEndIndex = end;
        }

        /// <summary>
        /// Record where the order by list is; start 0 means there is none.
        /// </summary>
        public virtual void setOrderByRange(int start, int end)
        {
            this.orderByStartIndex = start;
            this.orderByEndIndex = end;
        }

        public virtual void setParamList(Param paramList)
        {
            this.paramList = paramList;
        }

        public virtual Param getParamList()
        {
            return paramList;
        }

        /// <summary>
        /// The SQL as generated, or changed into a count query and/or a select for update.
        /// The count query replaces the select list with COUNT(*), or COUNT(DISTINCT first
        /// column) for a distinct select, and leaves out the order by list.
        /// </summary>
        public virtual string getSql(SqlDriver driver, bool forUpdate, bool forCount)
        {
            string sql = sqlbuf.ToString();
            if (!forUpdate && !forCount)
            {
                return sql;
            }
            CharBuf s = new CharBuf(sql.Length + 32);
            if (forCount)
            {
                int start = distinct ? selectListStartIndex - DISTINCT.Length : selectListStartIndex;
                s.append(sql.Substring(0, start));
                if (distinct)
                {
                    s.append("COUNT(DISTINCT ");
                    s.append(sql.Substring(selectListStartIndex, selectListFirstColEndIndex - selectListStartIndex));
                    s.append(')');
                }
                else
                {
                    s.append("COUNT(*)");
                }
                if (orderByStartIndex > 0)
                {
                    s.append(sql.Substring(selectListEndIndex, orderByStartIndex - ORDER_BY.Length - selectListEndIndex));
                    s.append(sql.Substring(orderByEndIndex));
                }
                else
                {
                    s.append(sql.Substring(selectListEndIndex));
                }
            }
            else
            {
                s.append(sql);
            }
            if (forUpdate)
            {
                char[] fu = driver.getSelectForUpdate();
                if (fu != null)
                {
                    s.append(' ');
                    s.append(fu);
                }
            }
            return s.ToString();
        }

        public override string ToString()
        {
            return sqlbuf.ToString();
        }

        /// <summary>
        /// One parameter of the SQL. The parameters of a select are chained through next in
        /// the order their markers appear.
        /// </summary>
        public class Param
        {
            /// <summary>
            /// The index of the declared query parameter whose value is set here.
            /// </summary>
            public int declaredParamIndex;
            /// <summary>
            /// SQL type of the value (java.sql.Types code).
            /// </summary>
            public int jdbcType;
            /// <summary>
            /// Where the marker is in the SQL.
            /// </summary>
            public int firstCharIndex;
            public Param next;

            /// <summary>
            /// Copy this parameter and the ones after it.
            /// </summary>
            public virtual Param getClone()
            {
                Param c = (Param)MemberwiseClone();
                if (next != null)
                {
                    c.next = next.getClone();
                }
                return c;
            }
        }
    }
}
