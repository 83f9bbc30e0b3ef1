/*
 * Keeps a fully read query result in memory as a list of row arrays and lets callers move a
 * one-based cursor over it and read column values by index or by name, in the ResultSet style. The
 * builder has to fill it in order: the default constructor creates the row list and name table,
 * SetColumnNamesAndTypes maps each column name to its one-based index, and AddRow appends one
 * object array per row. The single cursor field, position, is shared by every navigation method
 * and getter: 0 means before the first row, 1 to rows.Count means on a row, and anything higher
 * means after the last row. The typed getters read rows[position - 1], so they only work while the
 * cursor is on a row, and most other interface members throw the DBDriver not-implemented
 * exception. EmptyResultSetImp is a subclass with no rows that answers navigation with fixed
 * values, builds metadata from a live data reader and hands that reader back to its owner on
 * close.
 */
using System;
using System.Data;
using System.Collections;
using System.Globalization;
using OpenAccess.RT.sql;

namespace OpenAccess.RT.Adonet2Generic.Impl
{
	/// <summary>ResultSet for an dataReader of a result which was read completely.</summary>
	internal class InMemoryResultSetImp : ResultSet
	{
        /// <summary>
        /// Creates the row list and the name-to-index table that AddRow and SetColumnNamesAndTypes
        /// fill; any instance that will hold rows is built through this constructor.
        /// </summary>
        internal InMemoryResultSetImp ()
        {
            rows = new ArrayList ();
            name2idxTable = new Hashtable ();
        }

        /// <summary>
        /// Only accepts true and throws InvalidOperationException for false; it leaves rows and
        /// name2idxTable unset, and its one shown caller, EmptyResultSetImp, overrides the
        /// navigation members so they never read the row list.
        /// </summary>
        internal InMemoryResultSetImp (bool empty)
        {
            if (!empty)
                throw new InvalidOperationException ();
        }

        /// <summary>
        /// Stores c + 1 for each name so name lookups line up with the one-based indexes the
        /// getters expect; for names {"ID", "NAME"}, ID maps to 1 and NAME to 2, and a name given
        /// twice keeps the index of its last occurrence.
        /// </summary>
        internal void SetColumnNamesAndTypes (string[] cnames, int[] _types)
        {
            for (int c = 0; c < cnames.Length; c++)
                name2idxTable [cnames [c]] = c + 1;

            types = _types;
        }

        /// <summary>
        /// Rows are appended in call order, so the Nth call becomes row N for absolute() and the
        /// getters; the array itself is stored, and nothing checks its length against the column
        /// count.
        /// </summary>
        internal void AddRow (object[] row)
        {
            rows.Add (row);
        }

        /// <summary>
        /// Numeric columns that arrive as strings are parsed with this culture, so a value such as
        /// "1234" reads the same whatever culture the current thread uses.
        /// </summary>
        internal static readonly CultureInfo invariant = CultureInfo.InvariantCulture;

        private readonly ArrayList rows;
        private readonly Hashtable name2idxTable;
        private int[] types;
        /// <summary>
        /// One-based cursor starting at 0 (before the first row) by the field default; every
        /// navigation method and getter reads or writes it.
        /// </summary>
        private int position;

		/// <summary>
		/// Looks the name up with the Hashtable's default case-sensitive string comparison; an
		/// unknown name yields null, and unboxing null to int throws NullReferenceException.
		/// </summary>
		private int name2idx (String columnName)
		{
            return (int) name2idxTable [columnName];
		}
		
		/// <summary>
		/// Accepts only 1 to rows.Count; any other value, including zero and negatives, returns
		/// false and leaves the cursor where it was, e.g. with 3 rows absolute(4) returns false and
		/// the position is unchanged.
		/// </summary>
		public virtual bool absolute (int row)
		{
			if (row > 0 && row <= rows.Count)
			{
				position = (row);
				return true;
			}
			return false;
		}
		
		public void  afterLast ()
		{
			// Sets the cursor one past the last row, so isAfterLast() is true and a following
			// previous() lands on the last row; the null check makes an instance without a row
			// list end at position 1.
			position = (rows == null ? 0 : rows.Count) + 1;
		}
		
		public void  beforeFirst ()
		{
			position = 0;
		}
		
		public void  cancelRowUpdates ()
		{
            // Each unimplemented member throws the exception built by DBDriver.NotImplemented, a
            // DBDriverException whose message is "Not implemented yet: InMemoryResultSet", instead
            // of returning a default value.
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  clearWarnings ()
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
        }
		
		/// <summary>
		/// Nothing to release because the rows live in memory; EmptyResultSetImp overrides this to
		/// return its reader.
		/// </summary>
		public virtual void  close ()
		{
		}
		
		public void  deleteRow ()
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public int findColumn (System.String columnName)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		/// <summary>
		/// With no rows it returns false and leaves the cursor unchanged.
		/// </summary>
		public virtual bool first ()
		{
			if (rows.Count > 0)
			{
			    position = 1;
				return true;
			}
			return false;
		}
		
		public OpenAccess.RT.sql.Array getArray (System.String colName)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public OpenAccess.RT.sql.Array getArray (int i)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public java.io.InputStream getAsciiStream (System.String columnName)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public java.io.InputStream getAsciiStream (int columnIndex)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public java.math.BigDecimal getBigDecimal (System.String columnName)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public java.math.BigDecimal getBigDecimal (int columnIndex)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public java.math.BigDecimal getBigDecimal (System.String columnName, int scale)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public java.math.BigDecimal getBigDecimal (int columnIndex, int scale)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public java.io.InputStream getBinaryStream (System.String columnName)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public java.io.InputStream getBinaryStream (int columnIndex)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public OpenAccess.RT.sql.Blob getBlob (System.String colName)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public OpenAccess.RT.sql.Blob getBlob (int i)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public bool getBoolean (System.String columnName)
		{
			// Name-based getters translate the name to its one-based index through name2idx and
			// then delegate to the index overload.
			return getBoolean (name2idx (columnName));
		}
		
		public bool getBoolean (int columnIndex)
		{
			// The cursor must be on a row, otherwise the ArrayList index is out of range and
			// throws ArgumentOutOfRangeException; columnIndex is one-based, so column 1 is row[0].
			Object[] row = (Object[]) rows [position - 1];
			Object obj = row [columnIndex - 1];
			
			// A string is parsed with Boolean.Parse, which accepts "True" or "false" in any case;
			// any other value is unboxed as int and counts as true when nonzero, so 2 gives true
			// and 0 gives false.
			if (obj is System.String)
				return Boolean.Parse ((System.String) obj);
			else
				return (int) obj != 0;
		}
		
		public sbyte getByte (System.String columnName)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public sbyte getByte (int columnIndex)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public sbyte[] getBytes (System.String columnName)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public sbyte[] getBytes (int columnIndex)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public java.io.Reader getCharacterStream (System.String columnName)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public java.io.Reader getCharacterStream (int columnIndex)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public OpenAccess.RT.sql.Clob getClob (System.String colName)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public OpenAccess.RT.sql.Clob getClob (int i)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public int getConcurrency ()
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public System.String getCursorName ()
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public OpenAccess.RT.sql.Date getDate (System.String columnName, java.util.Calendar cal)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public OpenAccess.RT.sql.Date getDate (int columnIndex, java.util.Calendar cal)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public OpenAccess.RT.sql.Date getDate (System.String columnName)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public OpenAccess.RT.sql.Date getDate (int columnIndex)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public System.DateTime getDateTime (int columnIndex)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}

		public System.Double getDouble (System.String columnName)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public System.Double getDouble (int columnIndex)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public int getFetchDirection ()
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public int getFetchSize ()
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public float getFloat (System.String columnName)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public float getFloat (int columnIndex)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public int getInt (System.String columnName)
		{
			return getInt (name2idx (columnName));
		}
		
		public int getInt (int columnIndex)
		{
			// Same row access as getBoolean; a string such as "42" is parsed with the invariant
			// culture to 42, and any other value must be a boxed int to unbox.
			Object[] row = (Object[]) rows [position - 1];
			Object obj = row [columnIndex - 1];
			
			if (obj is System.String)
				return Int32.Parse ((System.String) obj, invariant);
			else
				return (int) obj;
		}
		
		public long getLong (System.String columnName)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public long getLong (int columnIndex)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public virtual OpenAccess.RT.sql.ResultSetMetaData getMetaData ()
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public System.Object getObject (System.String colName, java.util.Map map)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public System.Object getObject (int i, java.util.Map map)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public System.Object getObject (System.String columnName)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public System.Object getObject (int columnIndex)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public OpenAccess.RT.sql.Ref getRef (System.String colName)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public OpenAccess.RT.sql.Ref getRef (int i)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		/// <summary>
		/// Returns the raw cursor, so it is 0 before the first row and rows.Count + 1 after
		/// afterLast().
		/// </summary>
		public int getRow ()
		{
			return position;
		}
		
		public short getShort (System.String columnName)
		{
			return getShort (name2idx (columnName));
		}
		
		public short getShort (int columnIndex)
		{
			Object[] row = (Object[]) rows [position - 1];
			Object obj = row [columnIndex - 1];
			
			// A string is parsed as Int16 with the invariant culture; any other value is first
			// unboxed as int and then narrowed to short, so it must be a boxed int rather than a
			// boxed short.
			if (obj is System.String)
				return Int16.Parse ((System.String) obj, invariant);
			else
				return (short) (int) obj;
		}
		
		public OpenAccess.RT.sql.Statement getStatement ()
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public System.String getString (System.String columnName)
		{
			return getString (name2idx (columnName));
		}
		
		public System.String getString (int columnIndex)
		{
			// Returns the stored object cast to string; a null cell comes back as null, and a
			// non-string cell throws InvalidCastException.
			Object[] row = (Object[]) rows [position - 1];
			return (System.String) row [columnIndex - 1];
		}
		
		public OpenAccess.RT.sql.Time getTime (System.String columnName, java.util.Calendar cal)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public OpenAccess.RT.sql.Time getTime (int columnIndex, java.util.Calendar cal)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public OpenAccess.RT.sql.Time getTime (System.String columnName)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public OpenAccess.RT.sql.Time getTime (int columnIndex)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public OpenAccess.RT.sql.Timestamp getTimestamp (System.String columnName, java.util.Calendar cal)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public OpenAccess.RT.sql.Timestamp getTimestamp (int columnIndex, java.util.Calendar cal)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public OpenAccess.RT.sql.Timestamp getTimestamp (System.String columnName)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public OpenAccess.RT.sql.Timestamp getTimestamp (int columnIndex)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
        }
		
		public int getType ()
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public ulong getUInt64 (int columnIndex)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public java.io.InputStream getUnicodeStream (System.String columnName)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public java.io.InputStream getUnicodeStream (int columnIndex)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public OpenAccess.RT.sql.SQLWarning getWarnings ()
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  insertRow ()
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		/// <summary>
		/// True whenever the cursor is past the last row; with no rows, one next() call moves
		/// position to 1, which is greater than 0, so this becomes true.
		/// </summary>
		public virtual bool isAfterLast ()
		{
			return position > rows.Count;
		}
		
		public virtual bool isBeforeFirst ()
		{
			return position == 0;
		}
		
		public virtual bool isFirst ()
		{
			return position == 1;
		}
		
		/// <summary>
		/// With no rows this is true while the cursor sits before the first row, since position and
		/// rows.Count are both 0.
		/// </summary>
		public virtual bool isLast ()
		{
			return position == rows.Count;
		}
		
		/// <summary>
		/// Jumps to the last row, or returns false and leaves the cursor alone when there are no
		/// rows.
		/// </summary>
		public virtual bool last ()
		{
			if (rows.Count > 0)
			{
			    position = rows.Count;
				return true;
			}
			return false;
	    }
		
		public void  moveToCurrentRow ()
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  moveToInsertRow ()
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public virtual bool next ()
		{
			// Increments even past the end, so with 2 rows the calls return true, true, false,
			// leaving position 3; further calls keep increasing it and keep returning false.
			position++;
            return position <= rows.Count;
		}
		
		public virtual bool previous ()
		{
            // Refuses to move from before the first row; from position 1 it steps to 0 and returns
            // false, and from rows.Count + 1 it steps onto the last row and returns true.
            if (position == 0)
                return false;

            position--;
            return position != 0;
		}

		public void  refreshRow ()
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public virtual bool relative (int rowCnt)
		{
            // Moves the cursor without clamping and reports whether it landed on a row; with 3
            // rows at position 2, relative(5) gives 7 and false, and a following relative(-5)
            // returns to 2 and true.
            position += rowCnt;
			return (position > 0 && position <= rows.Count);
		}

		public bool rowDeleted ()
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public bool rowInserted ()
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public bool rowUpdated ()
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  setFetchDirection (int direction)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  setFetchSize (int rows)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateAsciiStream (System.String columnName, java.io.InputStream x, int length)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateAsciiStream (int columnIndex, java.io.InputStream x, int length)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateBigDecimal (System.String columnName, java.math.BigDecimal x)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateBigDecimal (int columnIndex, java.math.BigDecimal x)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateBinaryStream (System.String columnName, java.io.InputStream x, int length)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateBinaryStream (int columnIndex, java.io.InputStream x, int length)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateBoolean (System.String columnName, bool x)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateBoolean (int columnIndex, bool x)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateByte (System.String columnName, sbyte x)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateByte (int columnIndex, sbyte x)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateBytes (System.String columnName, sbyte[] x)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateBytes (int columnIndex, sbyte[] x)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateCharacterStream (System.String columnName, java.io.Reader reader, int length)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateCharacterStream (int columnIndex, java.io.Reader x, int length)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateDate (System.String columnName, OpenAccess.RT.sql.Date x)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateDate (int columnIndex, OpenAccess.RT.sql.Date x)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateDouble (System.String columnName, double x)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateDouble (int columnIndex, double x)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateFloat (System.String columnName, float x)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateFloat (int columnIndex, float x)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateInt (System.String columnName, int x)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateInt (int columnIndex, int x)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateLong (System.String columnName, long x)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateLong (int columnIndex, long x)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateNull (System.String columnName)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateNull (int columnIndex)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateObject (System.String columnName, System.Object x)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateObject (System.String columnName, System.Object x, int scale)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateObject (int columnIndex, System.Object x)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateObject (int columnIndex, System.Object x, int scale)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateRow ()
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateShort (System.String columnName, short x)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateShort (int columnIndex, short x)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateString (System.String columnName, System.String x)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateString (int columnIndex, System.String x)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateTime (System.String columnName, OpenAccess.RT.sql.Time x)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateTime (int columnIndex, OpenAccess.RT.sql.Time x)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateTimestamp (System.String columnName, OpenAccess.RT.sql.Timestamp x)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public void  updateTimestamp (int columnIndex, OpenAccess.RT.sql.Timestamp x)
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
		
		public bool wasNull ()
		{
            throw DBDriver.NotImplemented ("InMemoryResultSet");
		}
	}


    /// <summary>
    /// Result with no rows that stays tied to an open data reader and the owner that must close it;
    /// the cursor reports a fixed state before the first row, and column metadata comes from the
    /// reader.
    /// </summary>
    internal sealed class EmptyResultSetImp : InMemoryResultSetImp
    {
        /// <summary>
        /// Metadata cached by getMetaData on first use and cleared by close.
        /// </summary>
        private ResultSetMetaData meta;
        /// <summary>
        /// Reader and owner are kept only until close hands the reader back; both are then set to
        /// null.
        /// </summary>
        private IDataReader reader;
        private IReaderOwner owner;


        /// <summary>
        /// Uses the base constructor that creates no row list, which is why every navigation member
        /// below is overridden to return fixed answers.
        /// </summary>
        internal EmptyResultSetImp (IDataReader rdr, IReaderOwner own)
            : base (true)
        {
            reader = rdr;
            owner = own;
        }

        public override bool first ()
        {
            return false;
        }

        public override bool last ()
        {
            return false;
        }


        public override bool next ()
        {
            return false;
        }


        public override bool previous ()
        {
            return false;
        }


        public override bool absolute (int row)
        {
            return false;
        }


        public override bool isAfterLast ()
        {
            return false;
        }


        /// <summary>
        /// Together with isLast returning true and isAfterLast returning false, this reports the
        /// cursor as resting before the first row of an empty result.
        /// </summary>
        public override bool isBeforeFirst ()
        {
            return true;
        }


        public override bool isFirst ()
        {
            return false;
        }

        public override bool isLast ()
        {
            return true;
        }


        public override bool relative (int rowCnt)
        {
            return false;
        }

        public override void close ()
        {
            // The reader goes back to its owner only when both are present, and both fields are
            // cleared afterwards, so a second close only resets the cached metadata.
            if (null != reader && null != owner)
            {
                owner.CloseReader (reader);
                reader 	= null;
                owner	= null;
            }
            meta	= null;
        }

        public override ResultSetMetaData getMetaData ()
        {
            // Built from the reader on the first call and reused after that, until close clears
            // the cache.
            if (null == meta)
            {
                meta = new ResultSetMetaDataImp (reader);
            }

            return meta;
        }
    }
}
