/*
 * Adapts an ADO.NET IDataReader to the OpenAccess.RT.sql.ResultSet interface, exposing column
 * getters that take a 1-based column and convert whatever CLR type the provider reports into the
 * requested Java-style type. The constructor decides whether reads go straight to the provider's
 * reader or through a ScrollableDataReader wrapper, and only a result set created as scrollable
 * allows absolute, relative, first and last positioning. Each getter records the 0-based column it
 * touched in lastCol so wasNull can answer for the most recent read, and the implemented getters
 * route provider errors through factory.MapException. Name-based overloads resolve the column with
 * findColumn and delegate to the index-based ones, and close hands the underlying reader back to
 * its owner.
 */
namespace OpenAccess.RT.Adonet2Generic.Impl
{
	using System;
    using System.Text;
    using System.Data;
    using System.Globalization;

	using Blob=global::OpenAccess.RT.sql.Blob;
	using Array=global::OpenAccess.RT.sql.Array;
	using Clob=global::OpenAccess.RT.sql.Clob;
	using Ref=global::OpenAccess.RT.sql.Ref;
	using Date=global::OpenAccess.RT.sql.Date;
	using Time=global::OpenAccess.RT.sql.Time;
	using Timestamp=global::OpenAccess.RT.sql.Timestamp;

	using sqlSqlException=OpenAccess.RT.sql.SQLException;

	/// <summary>
	/// Holds the cursor state for one result: the row counter, the row limit, the last column read
	/// and the owner that must get the reader back on close.
	/// </summary>
	internal class ResultSetImp : OpenAccess.RT.sql.ResultSet
    {
        /// <summary>
        /// en-US culture used to parse and format floating-point text, so the decimal separator is
        /// a period whatever the thread's culture is.
        /// </summary>
        internal static CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US");
        /// <summary>
        /// Culture-invariant settings used to parse and format integer text and to compare column
        /// names in findColumn.
        /// </summary>
        internal static CultureInfo invariant = CultureInfo.InvariantCulture;
        /// <summary>
        /// The reader that next() and all getters use: either the provider's reader or
        /// scrollableReader. close() sets it to null.
        /// </summary>
        private IDataReader reader;
        /// <summary>
        /// Non-null only when the constructor wrapped the reader; close() then uses its Reader
        /// property to return the inner reader to the owner.
        /// </summary>
        private ScrollableDataReader scrollableReader;
        /// <summary>
        /// 0-based index of the column most recently passed to a getter; wasNull checks this column
        /// of the current row. It starts at 0, so wasNull before any getter checks the first
        /// column.
        /// </summary>
        private int lastCol = 0;
        /// <summary>
        /// Row limit, where 0 means no limit; next() compares it with count.
        /// </summary>
        private int maxRows = 0;
        /// <summary>
        /// Number of next() calls so far, including calls that returned false; it doubles as the
        /// row number for result sets that are not scrollable.
        /// </summary>
        private int count = 0;
        /// <summary>
        /// The scrollability the caller asked for. It gates absolute, relative, last and where
        /// getRow takes its value, separately from whether the reader was wrapped.
        /// </summary>
        private bool scrollable = false;
        /// <summary>
        /// Supplies exception mapping, decimal reading and the ResolveImmediately switch that also
        /// forces wrapping.
        /// </summary>
        private IADOFactory factory;
        /// <summary>
        /// Gets the reader back on close(); it is null afterwards, so a second close does nothing.
        /// </summary>
        private IReaderOwner owner;

        /// <summary>
        /// Stores the settings and picks the active reader once; the choice between wrapped and
        /// unwrapped reading cannot change later.
        /// </summary>
        public ResultSetImp(IDataReader reader, bool scrollable, int maxRows, IADOFactory factory,
            IReaderOwner owner)
        {
            this.owner = owner;
            this.factory = factory;
            this.scrollable = scrollable;
            this.maxRows = maxRows;
            // Wraps when scrolling is requested or when the factory asks for immediate resolution.
            // In the second case the wrapper exists but scrollable stays false, so the positioning
            // methods still throw.
            if (scrollable || factory.ResolveImmediately)
            {
                this.scrollableReader = new ScrollableDataReader(reader, factory);
                this.reader = scrollableReader;
            }
            else this.reader = reader;
        }

        /// <summary>
        /// Builds but does not throw the exception for unsupported members; callers write throw
        /// NotImplementedYet(...) so every path visibly ends in a throw.
        /// </summary>
        static private System.Exception NotImplementedYet(string s)
        {
            return new sqlSqlException("Not implemented yet: ResultSetImp." + s);
        }

        #region OpenAccess.RT.sql.ResultSet Member

        /// <summary>
        /// Advances one row, honouring maxRows, and returns false when no row is left or the limit
        /// is used up.
        /// </summary>
        public bool next()
        {
            try
            {
                // The counter rises before the limit test. With maxRows = 2, the third call sees
                // count 3 > 2 and returns false without calling Read, which leaves the reader on
                // row 2.
                count++;
                if (maxRows == 0 || count <= maxRows) return this.reader.Read();
                else return false;
            }
            catch (System.Exception e)
            {
                // Provider exceptions are translated by the factory and the result is rethrown;
                // every implemented getter below ends in the same pattern.
                throw factory.MapException(e);
            }
        }

        /// <summary>
        /// Answers for lastCol on the current row, so it must follow the getter it is checking. A
        /// next() in between makes it test that column on the new row instead.
        /// </summary>
        public bool wasNull()
        {
            try
            {
                return this.reader.IsDBNull(lastCol);
            }
            catch (System.Exception e)
            {
                throw factory.MapException(e);
            }
        }

        /// <summary>
        /// Builds new metadata around the active reader on each call, which is the wrapper when one
        /// was made; exceptions here are not mapped.
        /// </summary>
        public OpenAccess.RT.sql.ResultSetMetaData getMetaData()
        {
            return new ResultSetMetaDataImp(this.reader);
        }

        /// <summary>
        /// Warnings and cursor names are not supported, so these calls throw.
        /// </summary>
        public OpenAccess.RT.sql.SQLWarning getWarnings()
        {
            throw NotImplementedYet("getWarnings");
        }

        public string getCursorName()
        {
            throw NotImplementedYet("getCursorName");
        }

        /// <summary>
        /// Returns the reader to the owner once, then clears owner and reader, so the getters have
        /// no reader to read from after closing.
        /// </summary>
        public void close()
        {
            if (owner != null)
            {
                // When wrapped, the reader exposed by the wrapper's Reader property is passed to
                // the owner instead of the wrapper itself.
                if (scrollableReader != null) owner.CloseReader(scrollableReader.Reader);
                else owner.CloseReader(reader);
                owner = null;
                reader = null;
            }
        }

        public void clearWarnings()
        {
            throw NotImplementedYet("clearWarnings");
        }

        /// <summary>
        /// Passes the row number unchanged to the wrapper's SetAbsPosition. A result set that is
        /// not scrollable gets a SQLException without the reader being touched.
        /// </summary>
        public bool absolute(int row)
        {
            if (scrollable)
            {
                try
                {
                    return scrollableReader.SetAbsPosition(row);
                }
                catch (System.Exception e)
                {
                    throw factory.MapException(e);
                }
            }
            else throw new sqlSqlException("only supported in scrollable ResultSets");
        }

        /// <summary>
        /// Moving before the first row or after the last row is not supported; both calls throw.
        /// </summary>
        public void afterLast()
        {
            throw NotImplementedYet("afterLast");
        }

        public void beforeFirst()
        {
            throw NotImplementedYet("beforeLast");
        }

        /// <summary>
        /// Row editing (cancel, delete, insert, refresh) is not supported on this read-only
        /// adapter; all of these throw.
        /// </summary>
        public void cancelRowUpdates()
        {
            throw NotImplementedYet("cancelRowUpdates");
        }

        public void deleteRow()
        {
            throw NotImplementedYet("deleteRow");
        }

        /// <summary>
        /// Same as absolute(1), so it has the same scrollable-only restriction.
        /// </summary>
        public bool first()
        {
            return absolute(1);
        }

        /// <summary>
        /// Concurrency, fetch settings, statement and type are not reported; these getters throw.
        /// </summary>
        public int getConcurrency()
        {
            throw NotImplementedYet("getConcurrency");
        }

        public int getFetchDirection()
        {
            throw NotImplementedYet("getFetchDirection");
        }

        public int getFetchSize()
        {
            throw NotImplementedYet("getFetchSize");
        }

        /// <summary>
        /// Scrollable sets report the wrapper's AbsPosition. Others report the next() counter,
        /// which after reading 3 rows and a fourth call that returns false stands at 4.
        /// </summary>
        public int getRow()
        {
            if (scrollable)
            {
                try
                {
                    return scrollableReader.AbsPosition;
                }
                catch (System.Exception e)
                {
                    throw factory.MapException(e);
                }
            }
            else return count;
        }

        public OpenAccess.RT.sql.Statement getStatement()
        {
            throw NotImplementedYet("getStatement");
        }

        public int getType()
        {
            throw NotImplementedYet("getType");
        }

        public void insertRow()
        {
            throw NotImplementedYet("insertRow");
        }

        /// <summary>
        /// Position tests such as isAfterLast, isFirst and isLast throw even for scrollable sets;
        /// getRow is the only position query that answers.
        /// </summary>
        public bool isAfterLast()
        {
            throw NotImplementedYet("isAfterLast");
        }

        public bool isBeforeFirst()
        {
            throw NotImplementedYet("isBeforeFirst");
        }

        public bool isFirst()
        {
            throw NotImplementedYet("isFirst");
        }

        public bool isLast()
        {
            throw NotImplementedYet("isLast");
        }

        /// <summary>
        /// Moves to the last row through the wrapper's SetLastPosition; scrollable only, like
        /// absolute.
        /// </summary>
        public bool last()
        {
            if (scrollable)
            {
                try
                {
                    return scrollableReader.SetLastPosition();
                }
                catch (System.Exception e)
                {
                    throw factory.MapException(e);
                }
            }
            else throw new sqlSqlException("only supported in scrollable ResultSets");
        }

        public void moveToCurrentRow()
        {
            throw NotImplementedYet("moveToCurrentRow");
        }

        public void moveToInsertRow()
        {
            throw NotImplementedYet("moveToInsertRow");
        }

        /// <summary>
        /// previous() is not supported even when scrollable; absolute, relative and last are the
        /// only repositioning calls that reach the wrapper.
        /// </summary>
        public bool previous()
        {
            throw NotImplementedYet("previous");
        }

        public void refreshRow()
        {
            throw NotImplementedYet("refreshRow");
        }

        /// <summary>
        /// Moves by the given offset through the wrapper's SetRelPosition; scrollable only.
        /// </summary>
        public bool relative(int rows)
        {
            if (scrollable)
            {
                try
                {
                    return scrollableReader.SetRelPosition(rows);
                }
                catch (System.Exception e)
                {
                    throw factory.MapException(e);
                }
            }
            else throw new sqlSqlException("only supported in scrollable ResultSets");
        }

        public bool rowDeleted()
        {
            throw NotImplementedYet("rowDeleted");
        }

        public bool rowInserted()
        {
            throw NotImplementedYet("rowInserted");
        }

        public bool rowUpdated()
        {
            throw NotImplementedYet("rowUpdated");
        }

        /// <summary>
        /// Fetch tuning cannot be set; both setters throw.
        /// </summary>
        public void setFetchDirection(int direction)
        {
            throw NotImplementedYet("setFetchDirection");
        }

        public void setFetchSize(int rows)
        {
            throw NotImplementedYet("setFetchSize");
        }

        /// <summary>
        /// Converts the column to a signed byte by branching on the type the provider reports. A
        /// NULL column yields 0, so callers tell NULL apart with wasNull.
        /// </summary>
        public sbyte getByte(int columnIndex)
        {
            try
            {
                // Public indices are 1-based and IDataReader's are 0-based. The 0 that findColumn
                // returns for an unknown name becomes -1 here and fails inside the reader, and the
                // catch maps that failure.
                int index = columnIndex - 1;
                // Recorded before the NULL test so wasNull sees this column even when the value is
                // NULL.
                lastCol = index;
                if (reader.IsDBNull(index))
                    return 0;

                // The CLR field type, not the SQL type, picks the branch. Each GetValue result is
                // unboxed to exactly that type before the narrowing cast, strings are parsed with
                // the invariant culture, and any other type falls back to the reader's GetByte.
                Type t = reader.GetFieldType(index);
                if (t == typeof(Decimal))
                {
                    // Decimal.ToSByte drops the fraction and throws OverflowException outside
                    // -128..127, e.g. 12.9 gives 12 and 200 throws, which the catch maps.
                    Decimal d = reader.GetDecimal(index);
                    return Decimal.ToSByte(d);
                }
                else if (t == typeof(byte))
                    return (sbyte)reader.GetByte(index);
                else if (t == typeof(Int16))
                    return (sbyte)((Int16)reader.GetValue(index));
                else if (t == typeof(Int32))
                    return (sbyte)((Int32)reader.GetValue(index));
                else if (t == typeof(Int64))
                    return (sbyte)((Int64)reader.GetValue(index));
                else if (t == typeof(Single))
                    return (sbyte)((Single)reader.GetValue(index));
                else if (t == typeof(Double))
                    return (sbyte)((Double)reader.GetValue(index));
                else if (t == typeof(String))
                    return SByte.Parse((String)reader.GetValue(index), invariant);
                else return (sbyte)reader.GetByte(index);
            }
            catch (System.Exception e)
            {
                throw factory.MapException(e);
            }
        }

        /// <summary>
        /// Same dispatch as getByte with an Int16 target; a NULL column gives 0 and an unlisted
        /// type falls back to GetInt16.
        /// </summary>
        public short getShort(int columnIndex)
        {
            try
            {
                int index = columnIndex - 1;
                lastCol = index;
                if (reader.IsDBNull(index))
                    return 0;

                Type t = reader.GetFieldType(index);
                if (t == typeof(Decimal))
                {
                    // Decimal.ToInt16 drops the fraction and throws OverflowException outside
                    // -32768..32767.
                    Decimal d = reader.GetDecimal(index);
                    return Decimal.ToInt16(d);
                }
                else if (t == typeof(Int16))
                    return (Int16)reader.GetValue(index);
                else if (t == typeof(Int32))
                    return (Int16)((Int32)reader.GetValue(index));
                else if (t == typeof(Int64))
                    return (Int16)((Int64)reader.GetValue(index));
                else if (t == typeof(Single))
                    return (Int16)((Single)reader.GetValue(index));
                else if (t == typeof(Double))
                    return (Int16)((Double)reader.GetValue(index));
                else if (t == typeof(byte))
                    return (Int16)((byte)reader.GetValue(index));
                else if (t == typeof(String))
                    return Int16.Parse((String)reader.GetValue(index), invariant);
                else return reader.GetInt16(index);
            }
            catch (System.Exception e)
            {
                throw factory.MapException(e);
            }
        }

        /// <summary>
        /// Same dispatch with an Int32 target; this is the only integer getter that also accepts
        /// Boolean columns.
        /// </summary>
        public int getInt(int columnIndex)
        {
            try
            {
                int index = columnIndex - 1;
                lastCol = index;
                if (reader.IsDBNull(index))
                    return 0;
                Type t = reader.GetFieldType(index);
                if (t == typeof(Decimal))
                {
                    // Decimal.ToInt32 drops the fraction, so 7.99 gives 7; values outside the
                    // Int32 range throw OverflowException.
                    Decimal d = reader.GetDecimal(index);
                    return Decimal.ToInt32(d);
                }
                else if (t == typeof(Int16))
                    return (int)((Int16)reader.GetValue(index));
                else if (t == typeof(Int32))
                    return (int)reader.GetValue(index);
                else if (t == typeof(Int64))
                    return (int)((Int64)reader.GetValue(index));
                else if (t == typeof(Single))
                    return (int)((Single)reader.GetValue(index));
                else if (t == typeof(Double))
                    return (int)((Double)reader.GetValue(index));
                else if (t == typeof(byte))
                    return (int)((byte)reader.GetValue(index));
                else if (t == typeof(String))
                    return Int32.Parse((String)reader.GetValue(index), invariant);
                else if (t == typeof(Boolean))
                {
                    // true maps to 1 and false to 0.
                    return reader.GetBoolean(index) ? (int)1 : (int)0;
                }
                // Any other type goes to the provider's GetInt32, which decides whether it can
                // convert.
                return reader.GetInt32(index);
            }
            catch (System.Exception e)
            {
                throw factory.MapException(e);
            }
        }

        /// <summary>
        /// Same dispatch with an Int64 target; integer sources widen without loss, and an unlisted
        /// type falls back to GetInt64.
        /// </summary>
        public long getLong(int columnIndex)
        {
            try
            {
                int index = columnIndex - 1;
                lastCol = index;
                if (reader.IsDBNull(index))
                    return 0;

                Type t = reader.GetFieldType(index);
                if (t == typeof(Decimal))
                {
                    // Decimal.ToInt64 drops the fraction and throws OverflowException beyond the
                    // Int64 range.
                    Decimal d = reader.GetDecimal(index);
                    return Decimal.ToInt64(d);
                }
                else if (t == typeof(Int16))
                    return (long)((Int16)reader.GetValue(index));
                else if (t == typeof(Int32))
                    return (long)((Int32)reader.GetValue(index));
                else if (t == typeof(Int64))
                    return (long)reader.GetValue(index);
                else if (t == typeof(Single))
                    return (long)((Single)reader.GetValue(index));
                else if (t == typeof(Double))
                    return (long)((Double)reader.GetValue(index));
                else if (t == typeof(byte))
                    return (long)((byte)reader.GetValue(index));
                else if (t == typeof(String))
                    return Int64.Parse((String)reader.GetValue(index), invariant);
                else return reader.GetInt64(index);
            }
            catch (System.Exception e)
            {
                throw factory.MapException(e);
            }
        }

        /// <summary>
        /// Same dispatch with a float target. Strings are parsed with the en-US culture here,
        /// unlike the integer getters, so "1.5" gives 1.5f.
        /// </summary>
        public float getFloat(int columnIndex)
        {
            try
            {
                int index = columnIndex - 1;
                lastCol = index;
                if (reader.IsDBNull(index))
                    return 0;

                // An unlisted type falls back to the provider's GetFloat.
                Type t = reader.GetFieldType(index);
                if (t == typeof(Decimal))
                {
                    Decimal d = reader.GetDecimal(index);
                    // Decimal.ToSingle rounds to the nearest float, so precision beyond about 7
                    // significant digits is not kept.
                    return Decimal.ToSingle(d);
                }
                else if (t == typeof(Int16))
                    return (float)((Int16)reader.GetValue(index));
                else if (t == typeof(Int32))
                    return (float)((Int32)reader.GetValue(index));
                else if (t == typeof(Int64))
                    return (long)((Int64)reader.GetValue(index));
                else if (t == typeof(Single))
                    return (float)reader.GetValue(index);
                else if (t == typeof(Double))
                    return (float)((Double)reader.GetValue(index));
                else if (t == typeof(byte))
                    return (float)((byte)reader.GetValue(index));
                else if (t == typeof(String))
                    return (float)Single.Parse((String)reader.GetValue(index), culture);
                else return reader.GetFloat(index);
            }
            catch (System.Exception e)
            {
                throw factory.MapException(e);
            }
        }

        /// <summary>
        /// Same dispatch with a double target; strings are parsed with the en-US culture and an
        /// unlisted type falls back to GetDouble.
        /// </summary>
        public double getDouble(int columnIndex)
        {
            try
            {
                int index = columnIndex - 1;
                lastCol = index;
                if (reader.IsDBNull(index))
                    return 0;
                
                Type t = reader.GetFieldType(index);
                if (t == typeof(Decimal))
                {
                    Decimal d = reader.GetDecimal(index);
                    return Decimal.ToDouble(d);
                }
                else if (t == typeof(Int16))
                    return (double)((Int16)reader.GetValue(index));
                else if (t == typeof(Int32))
                    return (double)((Int32)reader.GetValue(index));
                else if (t == typeof(Int64))
                    return (long)((Int64)reader.GetValue(index));
                else if (t == typeof(Single))
                    return (double)((Single)reader.GetValue(index));
                else if (t == typeof(Double))
                    return (double)reader.GetValue(index);
                else if (t == typeof(byte))
                    return (double)((byte)reader.GetValue(index));
                else if (t == typeof(String))
                    return (double)Double.Parse((String)reader.GetValue(index), culture);
                else return reader.GetDouble(index);
            }
            catch (System.Exception e)
            {
                throw factory.MapException(e);
            }
        }

        /// <summary>
        /// Builds a BigDecimal. Decimal columns keep their decimal value, while every other numeric
        /// type is first converted to double, so the result has double precision.
        /// </summary>
        public java.math.BigDecimal getBigDecimal(int columnIndex)
        {
            try
            {
                int index = columnIndex - 1;
                lastCol = index;
                // NULL gives null rather than zero, because the result is a reference type.
                if (reader.IsDBNull(index))
                    return null;
                Type t = reader.GetFieldType(index);
                // NaN is only a starting value; each remaining branch assigns d before it is used.
                double d = Double.NaN;


                if (t == typeof(Decimal))
                {
                    // Decimal columns are read through the factory's ReadDecimal with the en-US
                    // culture instead of the reader's GetDecimal, so the factory controls how the
                    // provider value is obtained.
                    Decimal dd = factory.ReadDecimal(reader, index, culture);
                    return new java.math.BigDecimal(dd);
                }
                else if (t == typeof(Int16))
                    d = (double)((Int16)reader.GetValue(index));
                else if (t == typeof(Int32))
                    d = (double)((Int32)reader.GetValue(index));
                else if (t == typeof(Int64))
                    d = (double)((Int64)reader.GetValue(index));
                else if (t == typeof(Single))
                    d = (double)((Single)reader.GetValue(index));
                else if (t == typeof(Double))
                    d = (double)reader.GetValue(index);
                else if (t == typeof(byte))
                    d = (double)((byte)reader.GetValue(index));
                else if (t == typeof(String))
                    d = Double.Parse((String)reader.GetValue(index), culture);
                else d = reader.GetDouble(index);
                // Strings reach this point through Double.Parse with en-US, and unlisted types
                // through GetDouble.
                return new java.math.BigDecimal(d);
            }
            catch (System.Exception e)
            {
                throw factory.MapException(e);
            }
        }

        /// <summary>
        /// Returns null for a NULL column and otherwise throws the not-implemented exception. This
        /// body has no try, so reader errors pass through unmapped.
        /// </summary>
        public java.math.BigDecimal getBigDecimal(int columnIndex,
            int scale)
        {
            int index = columnIndex - 1;
            lastCol = index;
            if (reader.IsDBNull(index))
                return null;
            Type t = reader.GetFieldType(index);
            throw NotImplementedYet("getBigDecimal");
        }

        /// <summary>
        /// Numeric columns are true when not zero, so 2 or -0.5 give true. Strings go through
        /// Boolean.Parse, which accepts "true" or "false" in any letter case and throws for other
        /// text such as "1"; the catch maps that exception.
        /// </summary>
        public bool getBoolean(int columnIndex)
        {
            try
            {
                int index = columnIndex - 1;
                lastCol = index;
                // NULL gives false, so wasNull is the way to tell it from a stored false.
                if (reader.IsDBNull(index))
                    return false;
                Type t = reader.GetFieldType(index);
                // An unlisted type falls back to the provider's GetBoolean.
                if (t == typeof(decimal))
                    return reader.GetDecimal(index) != 0;
                else if (t == typeof(Byte))
                    return !(((Byte)reader.GetValue(index)) == 0);
                else if (t == typeof(Int16))
                    return !(((Int16)reader.GetValue(index)) == 0);
                else if (t == typeof(Int32))
                    return !(((Int32)reader.GetValue(index)) == 0);
                else if (t == typeof(Int64))
                    return !(((Int64)reader.GetValue(index)) == 0);
                else if (t == typeof(Single))
                    return !(((Single)reader.GetValue(index)) == 0);
                else if (t == typeof(Double))
                    return !(((Double)reader.GetValue(index)) == 0);
                else if (t == typeof(String))
                    return Boolean.Parse((String)reader.GetValue(index));
                else return reader.GetBoolean(index);
            }
            catch (System.Exception e)
            {
                throw factory.MapException(e);
            }
        }

        /// <summary>
        /// Returns text for the column and null for NULL. Integers are formatted with the invariant
        /// culture and floating values with en-US, so the text always uses a period as the decimal
        /// separator.
        /// </summary>
        public String getString(int columnIndex)
        {
            try
            {
                int index = columnIndex - 1;
                lastCol = index;
                if (reader.IsDBNull(index))
                    return null;
                // Decimal values are converted to double before formatting, so the text shows at
                // most double precision; an unlisted type falls back to GetString.
                Type t = reader.GetFieldType(index);
                if (t == typeof(String))
                    return (String)reader.GetValue(index);
                else if (t == typeof(Decimal))
                    return Decimal.ToDouble((Decimal)reader.GetValue(index)).ToString(culture);
                else if (t == typeof(Int16))
                    return ((Int16)reader.GetValue(index)).ToString(invariant);
                else if (t == typeof(Int32))
                    return ((Int32)reader.GetValue(index)).ToString(invariant);
                else if (t == typeof(Int64))
                    return ((Int64)reader.GetValue(index)).ToString(invariant);
                else if (t == typeof(Single))
                    return ((Single)reader.GetValue(index)).ToString(culture);
                else if (t == typeof(Double))
                    return ((Double)reader.GetValue(index)).ToString(culture);
                else if (t == typeof(byte))
                    return ((byte)reader.GetValue(index)).ToString(invariant);
                else return reader.GetString(index);
            }
            catch (System.Exception e)
            {
                throw factory.MapException(e);
            }
        }

        /// <summary>
        /// Returns the column's bytes as the signed array the Java-style API uses, or null for
        /// NULL.
        /// </summary>
        public sbyte[] getBytes(int columnIndex)
        {
            try
            {
                int index = columnIndex - 1;
                lastCol = index;
                if (reader.IsDBNull(index))
                    return null;
                // The cast to byte[] makes a non-binary column fail with InvalidCastException,
                // which is mapped. BlobImp.CopyToSByteArray produces the sbyte[] result.
                return BlobImp.CopyToSByteArray((byte[])reader.GetValue(index));
            }
            catch (System.Exception e)
            {
                throw factory.MapException(e);
            }
        }

        /// <summary>
        /// Builds a date-only value from DateTime columns or from text. Any other field type gets a
        /// SQLException naming the type, and that exception also passes through the mapper.
        /// </summary>
        public Date getDate(int columnIndex)
        {
            try
            {
                int index = columnIndex - 1;
                lastCol = index;
                if (reader.IsDBNull(index))
                    return null;
                Type t = reader.GetFieldType(index);
                DateTime dt;
                if (t == typeof(System.DateTime))
                {
                    dt = reader.GetDateTime(index);
                }
                else if (t == typeof(String))
                {
                    String s = (String)reader.GetValue(index);
                    // Text columns are turned into a DateTime by Utilities.Convert.
                    dt = Utilities.Convert(s);
                }
                else
                    throw new sqlSqlException("conversion from " + t.FullName + " to Date not supported.");
                // Date takes years since 1900 and a zero-based month, so Year Y becomes Y - 1900
                // and Month 12 becomes 11. The time of day is dropped.
                return new Date(dt.Year - 1900, dt.Month - 1, dt.Day);
            }
            catch (System.Exception e)
            {
                throw factory.MapException(e);
            }
        }

        /// <summary>
        /// Calendar-aware date reading returns null for NULL and otherwise throws, outside the
        /// mapping try.
        /// </summary>
        public Date getDate(int columnIndex, java.util.Calendar cal)
        {
            int index = columnIndex - 1;
            lastCol = index;
            if (reader.IsDBNull(index))
                return null;
            Type t = reader.GetFieldType(index);
            throw NotImplementedYet("getDate");
        }

        /// <summary>
        /// Same sources as getDate, but only the time of day is kept.
        /// </summary>
        public Time getTime(int columnIndex)
        {
            try
            {
                int index = columnIndex - 1;
                lastCol = index;
                if (reader.IsDBNull(index))
                    return null;
                Type t = reader.GetFieldType(index);
                DateTime dt;
                if (t == typeof(System.DateTime))
                {
                    dt = reader.GetDateTime(index);
                }
                else if (t == typeof(String))
                {
                    String s = (String)reader.GetValue(index);
                    dt = Utilities.Convert(s);
                }
                else
                    throw new sqlSqlException("conversion from " + t.FullName + " to Time not supported.");
                // Only hour, minute and second survive; the date part and the milliseconds are
                // dropped.
                return new Time(dt.Hour, dt.Minute, dt.Second);
            }
            catch (System.Exception e)
            {
                throw factory.MapException(e);
            }
        }

        /// <summary>
        /// Calendar-aware time reading returns null for NULL and otherwise throws, outside the
        /// mapping try.
        /// </summary>
        public Time getTime(int columnIndex, java.util.Calendar cal)
        {
            int index = columnIndex - 1;
            lastCol = index;
            if (reader.IsDBNull(index))
                return null;
            Type t = reader.GetFieldType(index);
            throw NotImplementedYet("getTime");
        }

        /// <summary>
        /// Same sources as getDate, keeping both the date and the time down to milliseconds.
        /// </summary>
        public Timestamp getTimestamp(int columnIndex)
        {
            try
            {
                int index = columnIndex - 1;
                lastCol = index;
                if (reader.IsDBNull(index))
                    return null;
                Type t = reader.GetFieldType(index);
                DateTime dt;
                if (t == typeof(System.DateTime))
                {
                    dt = reader.GetDateTime(index);
                }
                else if (t == typeof(String))
                {
                    String s = (String)reader.GetValue(index);
                    dt = Utilities.Convert(s);
                }
                else
                    throw new sqlSqlException("conversion from " + t.FullName + " to Timestamp not supported.");
                // Milliseconds become nanoseconds by multiplying by 1,000,000, so 250 ms gives
                // 250000000. Ticks finer than a millisecond are not carried over.
                int nanos = dt.Millisecond == 0 ? 0 : dt.Millisecond * 1000000;
                // Uses the same year-minus-1900 and zero-based-month offsets as getDate.
                return new Timestamp(dt.Year - 1900, dt.Month - 1, dt.Day, dt.Hour, dt.Minute, dt.Second, nanos);
            }
            catch (System.Exception e)
            {
                throw factory.MapException(e);
            }
        }

        /// <summary>
        /// Calendar-aware timestamp reading returns null for NULL and otherwise throws, outside the
        /// mapping try.
        /// </summary>
        public Timestamp getTimestamp(int columnIndex, java.util.Calendar cal)
        {
            int index = columnIndex - 1;
            lastCol = index;
            if (reader.IsDBNull(index))
                return null;
            Type t = reader.GetFieldType(index);
            throw NotImplementedYet("getTimestamp");
        }

        /// <summary>
        /// Returns the .NET DateTime as is. NULL yields DateTime.MinValue, so wasNull is needed to
        /// tell NULL from a stored minimum value.
        /// </summary>
        public System.DateTime getDateTime(int columnIndex)
        {
            try
            {
                // Decrements the parameter itself instead of using a separate index variable; the
                // resulting 0-based index is the same as in the other getters.
                columnIndex--;
                this.lastCol = columnIndex;
                if (reader.IsDBNull(columnIndex))
                    return DateTime.MinValue;
                Type t = reader.GetFieldType(columnIndex);
                DateTime rs;
                if (t == typeof(System.DateTime))
                    rs = reader.GetDateTime(columnIndex);
                else if (t == typeof(String))
                {
                    String s = (String)reader.GetValue(columnIndex);
                    rs = Utilities.Convert(s);
                }
                else
                {
                    throw new sqlSqlException("conversion from " + t.FullName + " to DateTime not supported.");
                }
                return rs;
            }
            catch (System.Exception e)
            {
                throw factory.MapException(e);
            }
        }

        /// <summary>
        /// Same dispatch with a ulong target; an unlisted type is read with GetInt64 and then cast.
        /// </summary>
        public ulong getUInt64(int columnIndex)
        {
            try
            {
                int index = columnIndex - 1;
                lastCol = index;
                if (reader.IsDBNull(index))
                    return 0;
                Type t = reader.GetFieldType(index);
                if (t == typeof(Decimal))
                {
                    // Decimal.ToUInt64 drops the fraction and throws OverflowException for
                    // negative values or values above UInt64.MaxValue.
                    Decimal d = reader.GetDecimal(index);
                    return Decimal.ToUInt64(d);
                }
                else if (t == typeof(Int16))
                    return (ulong)(Int16)reader.GetValue(index);
                else if (t == typeof(Int32))
                    return (ulong)(Int32)reader.GetValue(index);
                else if (t == typeof(Int64))
                    return (ulong)(Int64)reader.GetValue(index);
                else if (t == typeof(Single))
                    return (ulong)(Single)reader.GetValue(index);
                else if (t == typeof(Double))
                    return (ulong)(Double)reader.GetValue(index);
                else if (t == typeof(byte))
                    return (ulong)(byte)reader.GetValue(index);
                else if (t == typeof(String))
                    return UInt64.Parse((String)reader.GetValue(index), invariant);
                else return (ulong)reader.GetInt64(index);
            }
            catch (System.Exception e)
            {
                throw factory.MapException(e);
            }
        }

        /// <summary>
        /// Like the other stream getters below, returns null for NULL and otherwise throws the
        /// not-implemented exception, outside the mapping try.
        /// </summary>
        public java.io.InputStream getAsciiStream(int columnIndex)
        {
            int index = columnIndex - 1;
            lastCol = index;
            if (reader.IsDBNull(index))
                return null;
            Type t = reader.GetFieldType(index);
            throw NotImplementedYet("getAsciiStream");
        }

        public java.io.InputStream getUnicodeStream(int columnIndex)
        {
            int index = columnIndex - 1;
            lastCol = index;
            if (reader.IsDBNull(index))
                return null;
            Type t = reader.GetFieldType(index);
            throw NotImplementedYet("getUnicodeStream");
        }

        public java.io.InputStream getBinaryStream(int columnIndex)
        {
            int index = columnIndex - 1;
            lastCol = index;
            if (reader.IsDBNull(index))
                return null;
            Type t = reader.GetFieldType(index);
            throw NotImplementedYet("getBinaryStream");
        }

        /// <summary>
        /// Returns the provider's boxed value. DateTime columns are fetched through GetDateTime,
        /// and NULL comes back as null, never as DBNull.Value.
        /// </summary>
        public Object getObject(int columnIndex)
        {
            try
            {
                int index = columnIndex - 1;
                lastCol = index;
                if (reader.IsDBNull(index))
                    return null;
                Type t = reader.GetFieldType(index);
                if (t == typeof(System.DateTime))
                {
                    return reader.GetDateTime(index);
                }
                else
                    return reader.GetValue(index);
            }
            catch (System.Exception e)
            {
                throw factory.MapException(e);
            }
        }

        /// <summary>
        /// Reads every non-NULL column through the provider's GetInt32 and casts the result to
        /// uint; NULL gives 0.
        /// </summary>
        public uint getUInt(int columnIndex)
        {
            try
            {
                int index = columnIndex - 1;
                lastCol = index;
                if (reader.IsDBNull(index))
                    return 0;
                Type t = reader.GetFieldType(index);
                return (uint)reader.GetInt32(index);
            }
            catch (System.Exception e)
            {
                throw factory.MapException(e);
            }
        }

        /// <summary>
        /// Array columns are not supported: null for NULL, otherwise a not-implemented exception
        /// that is not mapped.
        /// </summary>
        public Array getArray(int columnIndex)
        {
            int index = columnIndex - 1;
            lastCol = index;
            if (reader.IsDBNull(index))
                return null;
            Type t = reader.GetFieldType(index);
            throw NotImplementedYet("getArray");
        }

        /// <summary>
        /// Wraps the column's byte[] in a new BlobImp. Non-binary columns fail on the cast, and the
        /// catch maps that failure.
        /// </summary>
        public Blob getBlob(int columnIndex)
        {
            try
            {
                int index = columnIndex - 1;
                lastCol = index;
                if (reader.IsDBNull(index))
                    return null;
                byte[] b = (byte[])reader.GetValue(index);
                return new BlobImp(b);
            }
            catch (System.Exception e)
            {
                throw factory.MapException(e);
            }
        }

        /// <summary>
        /// Character streams, CLOBs, typed-map objects and refs share the stub pattern: null for
        /// NULL, otherwise a not-implemented exception that is not mapped.
        /// </summary>
        public java.io.Reader getCharacterStream(int columnIndex)
        {
            int index = columnIndex - 1;
            lastCol = index;
            if (reader.IsDBNull(index))
                return null;
            Type t = reader.GetFieldType(index);
            throw NotImplementedYet("getCharacterStream");
        }

        public Clob getClob(int columnIndex)
        {
            int index = columnIndex - 1;
            lastCol = index;
            if (reader.IsDBNull(index))
                return null;
            Type t = reader.GetFieldType(index);
            throw NotImplementedYet("getClob");
        }

        public Object getObject(int columnIndex, java.util.Map map)
        {
            int index = columnIndex - 1;
            lastCol = index;
            if (reader.IsDBNull(index))
                return null;
            Type t = reader.GetFieldType(index);
            throw NotImplementedYet("getObject");
        }

        public Ref getRef(int columnIndex)
        {
            int index = columnIndex - 1;
            lastCol = index;
            if (reader.IsDBNull(index))
                return null;
            Type t = reader.GetFieldType(index);
            throw NotImplementedYet("getRef");
        }

        /// <summary>
        /// Scans the reader's field names in order, ignoring case under the invariant culture. The
        /// first match wins when names repeat, and the result is 1-based, so the field at reader
        /// position 0 returns 1.
        /// </summary>
        public int findColumn(String columnName)
        {
            for (int i = 0; i < reader.FieldCount; i++)
            {
                if (String.Compare(reader.GetName(i), columnName, true, invariant) == 0)
                    return i + 1;
            }
            // An unknown name returns 0, which the getters turn into index -1, so the failure
            // shows up as a reader error rather than a column-not-found message.
            return 0;
        }

        /// <summary>
        /// Each name-based overload calls findColumn on every use, so repeated reads by name rescan
        /// the field list each time.
        /// </summary>
        public java.io.InputStream getBinaryStream(String columnName)
        {
            return getBinaryStream(findColumn(columnName));
        }

        public java.io.InputStream getUnicodeStream(String columnName)
        {
            return getUnicodeStream(findColumn(columnName));
        }

        public int getInt(String columnName)
        {
            return getInt(findColumn(columnName));
        }

        public uint getUInt(String columnName)
        {
            return getUInt(findColumn(columnName));
        }

        public long getLong(String columnName)
        {
            return getLong(findColumn(columnName));
        }

        public Object getObject(String columnName)
        {
            return getObject(findColumn(columnName));
        }

        public sbyte[] getBytes(String columnName)
        {
            return getBytes(findColumn(columnName));
        }

        public sbyte getByte(String columnName)
        {
            return getByte(findColumn(columnName));
        }

        public double getDouble(String columnName)
        {
            return getDouble(findColumn(columnName));
        }

        public float getFloat(String columnName)
        {
            return getFloat(findColumn(columnName));
        }

        public java.io.InputStream getAsciiStream(String columnName)
        {
            return getAsciiStream(findColumn(columnName));
        }

        public Timestamp getTimestamp(String columnName)
        {
            return getTimestamp(findColumn(columnName));
        }

        public short getShort(String columnName)
        {
            return getShort(findColumn(columnName));
        }

        public bool getBoolean(String columnName)
        {
            return getBoolean(findColumn(columnName));
        }

        /// <summary>
        /// The name-based overloads also delegate to the stubs, so they behave the same for NULL
        /// values and unsupported types.
        /// </summary>
        public java.math.BigDecimal getBigDecimal(String columnName, int scale)
        {
            return getBigDecimal(findColumn(columnName), scale);
        }

        public String getString(String columnName)
        {
            return getString(findColumn(columnName));
        }

        public Time getTime(String columnName)
        {
            return getTime(findColumn(columnName));
        }

        public Date getDate(String columnName)
        {
            return getDate(findColumn(columnName));
        }

        public Array getArray(String columnName)
        {
            return getArray(findColumn(columnName));
        }

        public java.math.BigDecimal getBigDecimal(String columnName)
        {
            return getBigDecimal(findColumn(columnName));
        }

        public Blob getBlob(String columnName)
        {
            return getBlob(findColumn(columnName));
        }

        public java.io.Reader getCharacterStream(String columnName)
        {
            return getCharacterStream(findColumn(columnName));
        }

        public Clob getClob(String columnName)
        {
            return getClob(findColumn(columnName));
        }

        public Date getDate(String columnName, java.util.Calendar cal)
        {
            return getDate(findColumn(columnName), cal);
        }

        public Object getObject(String columnName, java.util.Map map)
        {
            return getObject(findColumn(columnName), map);
        }

        public Ref getRef(String columnName)
        {
            return getRef(findColumn(columnName));
        }

        public Time getTime(String columnName, java.util.Calendar cal)
        {
            return getTime(findColumn(columnName), cal);
        }

        public Timestamp getTimestamp(String columnName, java.util.Calendar cal)
        {
            return getTimestamp(findColumn(columnName), cal);
        }

        /// <summary>
        /// Every update method, by name or by index, ends in the not-implemented exception; the
        /// name-based ones still run findColumn first.
        /// </summary>
        public void updateAsciiStream(String columnName, java.io.InputStream x, int length)
        {
            updateAsciiStream(findColumn(columnName), x, length);
        }

        public void updateAsciiStream(int columnIndex, java.io.InputStream x, int length)
        {
            throw NotImplementedYet("updateAsciiStream");
        }

        public void updateBigDecimal(String columnName, java.math.BigDecimal x)
        {
            updateBigDecimal(findColumn(columnName), x);
        }

        public void updateBigDecimal(int columnIndex, java.math.BigDecimal x)
        {
            throw NotImplementedYet("updateBigDecimal");
        }

        public void updateBinaryStream(String columnName, java.io.InputStream x, int length)
        {
            updateBinaryStream(findColumn(columnName), x, length);
        }

        public void updateBinaryStream(int columnIndex, java.io.InputStream x, int length)
        {
            throw NotImplementedYet("updateBinaryStream");
        }

        public void updateBoolean(String columnName, bool x)
        {
            updateBoolean(findColumn(columnName), x);
        }

        public void updateBoolean(int columnIndex, bool x)
        {
            throw NotImplementedYet("updateBoolean");
        }

        public void updateByte(String columnName, sbyte x)
        {
            updateByte(findColumn(columnName), x);
        }

        public void updateByte(int columnIndex, sbyte x)
        {
            throw NotImplementedYet("updateByte");
        }

        public void updateBytes(String columnName, sbyte[] x)
        {
            updateBytes(findColumn(columnName), x);
        }

        public void updateBytes(int columnIndex, sbyte[] x)
        {
            throw NotImplementedYet("updateBytes");
        }

        /// <summary>
        /// Inside this method the parameter named reader hides the field of the same name, and it
        /// is passed on as the stream argument.
        /// </summary>
        public void updateCharacterStream(String columnName, java.io.Reader reader, int length)
        {
            updateCharacterStream(findColumn(columnName), reader, length);
        }

        public void updateCharacterStream(int columnIndex, java.io.Reader x, int length)
        {
            throw NotImplementedYet("updateCharacterStream");
        }

        public void updateDate(String columnName, Date x)
        {
            updateDate(findColumn(columnName), x);
        }

        public void updateDate(int columnIndex, Date x)
        {
            throw NotImplementedYet("updateDate");
        }

        public void updateDouble(String columnName, double x)
        {
            updateDouble(findColumn(columnName), x);
        }

        public void updateDouble(int columnIndex, double x)
        {
            throw NotImplementedYet("updateDouble");
        }

        public void updateFloat(String columnName, float x)
        {
            updateFloat(findColumn(columnName), x);
        }

        public void updateFloat(int columnIndex, float x)
        {
            throw NotImplementedYet("updateFloat");
        }

        public void updateInt(String columnName, int x)
        {
            updateInt(findColumn(columnName), x);
        }

        public void updateInt(int columnIndex, int x)
        {
            throw NotImplementedYet("updateInt");
        }

        public void updateLong(String columnName, long x)
        {
            updateLong(findColumn(columnName), x);
        }

        public void updateLong(int columnIndex, long x)
        {
            throw NotImplementedYet("updateLong");
        }

        public void updateNull(String columnName)
        {
            updateNull(findColumn(columnName));
        }

        public void updateNull(int columnIndex)
        {
            throw NotImplementedYet("updateNull");
        }

        public void updateObject(String columnName, Object x)
        {
            updateObject(findColumn(columnName), x);
        }

        /// <summary>
        /// Delegates with the scale to the index overload, whose exception message marks the scale
        /// variant.
        /// </summary>
        public void updateObject(String columnName, Object x, int scale)
        {
            updateObject(findColumn(columnName), x, scale);
        }

        public void updateObject(int columnIndex, Object x)
        {
            throw NotImplementedYet("updateObject");
        }

        public void updateObject(int columnIndex, Object x, int scale)
        {
            throw NotImplementedYet("updateObject(scale)");
        }

        /// <summary>
        /// Committing row changes is not supported, matching the update setters around it.
        /// </summary>
        public void updateRow()
        {
            throw NotImplementedYet("updateRow");
        }

        public void updateShort(String columnName, short x)
        {
            updateShort(findColumn(columnName), x);
        }

        public void updateShort(int columnIndex, short x)
        {
            throw NotImplementedYet("updateShort");
        }

        public void updateString(String columnName, String x)
        {
            updateString(findColumn(columnName), x);
        }

        public void updateString(int columnIndex, String x)
        {
            throw NotImplementedYet("updateString");
        }

        public void updateTime(String columnName, Time x)
        {
            updateTime(findColumn(columnName), x);
        }

        public void updateTime(int columnIndex, Time x)
        {
            throw NotImplementedYet("updateTime");
        }

        public void updateTimestamp(String columnName, Timestamp x)
        {
            updateTimestamp(findColumn(columnName), x);
        }

        /// <summary>
        /// The last of the update stubs; like the others it only throws.
        /// </summary>
        public void updateTimestamp(int columnIndex, Timestamp x)
        {
            throw NotImplementedYet("updateTimestamp");
        }

        #endregion
    }
}
