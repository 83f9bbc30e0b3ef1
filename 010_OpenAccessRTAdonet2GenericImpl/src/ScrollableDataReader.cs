/*
 * Wraps a forward-only IDataReader and copies each row it reads into an object array kept in a
 * growing list, so callers can move to absolute, relative or last positions and reread earlier
 * rows. Rows are fetched on demand by EnsureRead and EnsureLastRowRead, unless the factory's
 * ResolveImmediately is set. In that case the constructor reads all rows, caches the schema and
 * closes the underlying reader. Typed getters read the cached row at curpos. Decimal columns are
 * read through the factory as strings and parsed with a shared culture.
 */
using System;
using System.Data;
using System.Globalization;
using System.Collections;
using OpenAccess.RT.sql;

namespace OpenAccess.RT.Adonet2Generic.Impl
{
	/// <summary>
	///  Caches the rows of an underlying reader so that they can be accessed by position.
	/// </summary>
	internal class ScrollableDataReader : IDataReader
	{
		/// <summary>
		/// In immediate mode this reader is already closed when the constructor returns, so rows
		/// can only come from content.
		/// </summary>
		private IDataReader reader;
		private int fldCnt;
		/// <summary>
		/// Captured up front so that GetFieldType still works after the underlying reader has been
		/// closed.
		/// </summary>
		private Type[] fldTypes;

		/// <summary>
		/// Each element is an object[] of fldCnt values, and its list index is the 0-based row
		/// position.
		/// </summary>
		private ArrayList content = new ArrayList();
		/// <summary>
		/// A value of -1 means the position is before the first row, so the first Read moves to
		/// index 0.
		/// </summary>
		private int curpos = -1;
		/// <summary>
		/// Set once the underlying Read returns false; after that the underlying reader is never
		/// read again.
		/// </summary>
		private bool endReached;
		IADOFactory factory;
	   
		System.Data.DataTable meta;
		internal ScrollableDataReader(IDataReader reader, IADOFactory factory)
		{
			this.reader = reader;
			fldCnt = reader.FieldCount;
			this.factory = factory;
			fldTypes = new Type[fldCnt];
			for(int i=0; i<fldCnt; ++i)
			{
				fldTypes[i] = reader.GetFieldType(i);
			}
			// EnsureLastRowRead is called before GetSchemaTable():
			// the Oracle driver changes the read offset when
			// GetSchemaTable is called.
			if(factory.ResolveImmediately)
			{
				EnsureLastRowRead();
				meta = reader.GetSchemaTable();
				// From here on, the getters and the positioning methods rely on content alone.
				reader.Close();
			}
		}

		// *** IValueAccess extension ***
		internal IDataReader Reader
		{
			get { return reader; }
		}

		//returns true if the requested position is available
		internal bool SetAbsPosition(int row)
		{
			// Converts the 1-based row number to an index: row 1 gives index 0. Row 0 gives -1,
			// which EnsureRead accepts, so the position returns to before the first row.
			int pos = row - 1;
			bool res = this.EnsureRead(pos);
			if (res)
			{
				curpos = pos;
				return true;
			}
			return false;
		}

		internal int AbsPosition
		{
			// Reports the position as 1-based, so the before-first state of -1 reads as 0.
			get { return curpos+1; }
		}

		//returns false  if the row count is not resolvable
		internal bool SetLastPosition()
		{
			bool res = this.EnsureLastRowRead();
			if (res)
			{
				// With an empty result, Count - 1 is -1, which leaves the position before the
				// first row.
				curpos = content.Count-1;
				return true;
			}
			return false;
		}

		//returns false if the  requested position is unavailable
		internal bool SetRelPosition(int rows)
		{
			// rows may be negative: with curpos 3 and rows -2, newpos is 1, which is already
			// cached, so the move succeeds without reading.
			int newpos = curpos + rows;
			bool res = this.EnsureRead(newpos);
			if (res)
			{
				curpos = newpos;
				return true;
			}
			return false;
		}

		private bool EnsureRead(int rdpos)
		{
			// Cached positions, and any negative index, are answered without touching the
			// underlying reader.
			if (content.Count>rdpos)
			{
				return true;
			}
            
			if (this.endReached)
			{
				return false;
			}

			
			// Reads only the missing rows. For example, with Count 2 and rdpos 4 it makes up to
			// three Read calls and fills positions 2, 3 and 4.
			for(int i=content.Count;i<=rdpos;i++)
			{

				this.endReached = !this.reader.Read();
				if (this.endReached)
				{
					break;
				}
				else
				{
					object[] baloon = new object[this.fldCnt];
					GetValuesInternal(baloon);
					this.content.Add(baloon);
				}
			}
			// If the reader runs out early, the rows read so far stay cached, but false is
			// returned and the callers leave curpos unchanged.
			return !this.endReached;
		}
		  
		private bool EnsureLastRowRead()
		{
			if (this.endReached)
			{
				return true;
			}
			else
			{
				int cnt = content.Count;
				while(true)
				{
					this.endReached = !this.reader.Read();
					if (this.endReached)
					{
						break;
					}
					else
					{
						object[] baloon = new object[this.fldCnt];
						GetValuesInternal(baloon);
						this.content.Add(baloon);
						cnt++;
					}
				} //end while
				// The loop exits only when endReached is true, so reaching this line means it
				// returns true.
				return this.endReached;
			}
		}

		/// <summary>
		/// Shared with ResultSetImp and passed to both ReadDecimal and decimal.Parse, so a value is
		/// formatted and parsed with the same culture.
		/// </summary>
		internal static CultureInfo culture = ResultSetImp.culture;

		private void GetValuesInternal(object[] record)
		{
			int cnt = record.Length;
			for(int i=0;i<cnt;i++)
			{
				// Decimal columns go through the factory's ReadDecimal; a null string from it is
				// stored as DBNull.Value, and any other string is parsed back into a decimal.
				if (reader.GetFieldType(i)== typeof(decimal))
				{
					string x = this.factory.ReadDecimal(reader,i,culture);
					if (x==null)
					{
						record[i] = DBNull.Value;
					}
					else
					{
						record[i] = decimal.Parse(x,culture);
					}
				}
				else
				{
					record[i] = reader.GetValue(i);
				}
			}//for
		}//GetValuesInternal


		/*------------------start of IDataReader -------------*/
		public int RecordsAffected 
		{
			get { return reader.RecordsAffected; }
		}

		public bool IsClosed 
		{
			get { return reader.IsClosed; }
		}

		/// <summary>
		/// Only the first result set is exposed.
		/// </summary>
		public bool NextResult() 
		{
			throw DBDriver.NotSupported("NextResult()");
		}

		public void Close() 
		{
			reader.Close();
		}

		public bool Read() 
		{
			// Moves forward by one row: from -1 the first call moves to row 0. At the end it
			// returns false and stays on the last row.
			return SetRelPosition(1);
		}

		public int Depth
		{
			get { return reader.Depth; }
		}

		public DataTable GetSchemaTable() 
		{
			// Fetched here only when the constructor did not already cache it.
			if(meta==null)
			{
				meta = reader.GetSchemaTable();
			}
			return meta;
		}

		public void Dispose() 
		{
			reader.Dispose();
		}

		// *** IDataRecord methods ***
		public int GetInt32(int i) 
		{
			// The typed getters unbox the cached value directly, so the stored type must match
			// exactly; a boxed long read through GetInt32 throws InvalidCastException.
			return (int)((object[])content[curpos])[i];
		}
		
		public object this[string name] 
		{
			get { throw DBDriver.NotImplemented("get[]"); }
		}
		
		object IDataRecord.this[int i] 
		{
			get { throw DBDriver.NotImplemented("set[]"); }
		}
		
		public object GetValue(int i)
		{
			return ((object[])content[curpos])[i]; 
		}

		public bool IsDBNull(int i) 
		{
			// Compares against DBNull.Value, which is what GetValuesInternal stores for null
			// decimals.
			return ((object[])content[curpos])[i] == DBNull.Value; 
		}
		
		public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
		{
			throw DBDriver.NotImplemented("GetBytes()");
		}

		public byte GetByte(int i) 
		{
			object x = ((object[])content[curpos])[i];
			if (x is byte)
			{
				return (byte) x;
			}
			else
			{
				// Any value that is not a byte is treated as sbyte and reinterpreted; in the
				// default unchecked context, -1 becomes 255.
				return (byte) ((sbyte)x);
			}
			
		}

		public Type GetFieldType(int i) 
		{
			return fldTypes[i];
		}

		public decimal GetDecimal(int i)
		{
			return (decimal) ((object[])content[curpos])[i];
		}

		public int GetValues(object[] values) 
		{
			throw DBDriver.NotImplemented("GetValues()");
		}

		public string GetName(int i) 
		{
			throw DBDriver.NotImplemented("GetName()");
		}

		public int FieldCount 
		{
			get { return fldCnt; }
		}

		public long GetInt64(int i) 
		{
			return (long)((object[])content[curpos])[i];
		}

		public double GetDouble(int i) 
		{
			return (double)((object[])content[curpos])[i];
		}

		public bool GetBoolean(int i) 
		{
			object x=((object[])content[curpos])[i];

			//pga returns object of type ulong
			if (x is ulong)
			{
				// Only a ulong value of 1 is true; 0 and 2 both give false.
				return ((ulong) x)==1;
			}
			else
			{
				return (bool) x;
			}
		}

		public Guid GetGuid(int i) 
		{
			return (Guid)((object[])content[curpos])[i];
		}
		
		public DateTime GetDateTime(int i) 
		{
			return (DateTime)((object[])content[curpos])[i];
		}

		public int GetOrdinal(string name) 
		{
			throw DBDriver.NotImplemented("GetOrdinal()");
		}

		public string GetDataTypeName(int i) 
		{
			throw DBDriver.NotImplemented("GetDataTypeName()");
		}

		public float GetFloat(int i) 
		{
			return (float)((object[])content[curpos])[i];
		}

		public IDataReader GetData(int i) 
		{
			throw DBDriver.NotImplemented("GetData()");
		}

		public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length) 
		{
			throw DBDriver.NotImplemented("GetChars()");
		}

		public string GetString(int i) 
		{
			return (string)((object[])content[curpos])[i];
		}

		public char GetChar(int i) 
		{
			return (char)((object[])content[curpos])[i];
		}

		public Int16 GetInt16(int i) 
		{
			return (Int16)((object[])content[curpos])[i];
		}

	}  // end of class ScrollableDataReader
} // end of namespace OpenAccess.RT.Adonet2Generic.Impl
