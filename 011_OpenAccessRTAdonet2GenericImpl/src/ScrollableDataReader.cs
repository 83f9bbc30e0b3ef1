using System;
using System.Data;
using System.Collections;
using System.Globalization;

namespace OpenAccess.RT.Adonet2Generic.Impl
{
	/// <summary> A data reader than can be positioned anywhere in the result set.
		/// </summary>
	class ScrollableDataReader:IDataReader
	{
		/// <summary> The underlying adapted reader.</summary>
		private IDataReader reader;

		/// <summary> Number of fields.</summary>
		private int fldCnt;

		/// <summary> Field types from ADO.NET</summary>
		private System.Type[] fldTypes;

		/// <summary> The cached records</summary>
		private readonly System.Collections.ArrayList content = new System.Collections.ArrayList();

		/// <summary> Set when the end of the result set is reached</summary>
		private bool endReached;

		/// <summary> Position of the current record - the record to get values from.</summary>
		private int curpos = - 1;

		/// <summary> ADOFactory to use. May be used to map eceptions, parameters and so forth.
		/// 
		/// </summary>
		private IADOFactory factory;

		/// <summary> SchemaTable information. Null for prepared results.</summary>
		private System.Data.DataTable meta;

		/// <summary>
		/// Shares the culture of ResultSetImp so decimals are written and parsed with the same
		/// number format.
		/// </summary>
		internal static System.Globalization.CultureInfo culture = ResultSetImp.culture;

		/// <summary>
		/// Field types are captured up front so GetFieldType still works after the underlying
		/// reader is closed.
		/// </summary>
		internal ScrollableDataReader(IDataReader reader, IADOFactory factory)
		{
			this.reader = reader;
			this.fldCnt = reader.FieldCount;
			this.factory = factory;
			fldTypes = new System.Type[fldCnt];
			for (int i = 0; i < fldCnt; i++)
				{
					fldTypes[i] = reader.GetFieldType(i);
				}
			// With ResolveImmediately every row is cached and the schema is taken before the
			// reader closes, since neither can be read afterwards.
			if (factory.ResolveImmediately)
				{
					EnsureLastRowRead();
					meta = reader.GetSchemaTable();
					reader.Close();
				}
		}

		#region Assingment
		internal IDataReader Reader
		{
			get
			{
				return reader;
			}
		}
		#endregion

		#region Setting position
		/// <summary> Set the absolut position. It reads the record if it is not yet cached.
		/// 
		/// </summary>
		/// <param name="row">The position where to position ( @see java.sql.ResultSet)
		/// </param>
		/// <returns> True if the position was positioned on a record, false if the 
		/// positinging was outside the result set.
		/// </returns>
		/// <since>3.0 RTM</since>
		internal bool SetAbsPosition(int row)
		{
			// Rows are 1-based as in java.sql.ResultSet while the cache is 0-based; row 1 maps to
			// index 0.
			int rdpos = row - 1;
			bool ok = EnsureRead(rdpos);
			// On failure the current position is left unchanged.
			if (ok) this.curpos = rdpos;
			return ok;
		}

		/// <summary> The current absolute position. It is 1 for the first record.</summary>
		/// <returns> the position in the result set
		/// </returns>
		/// <since>3.0 RTM</since>
		internal int AbsPosition
		{
			get
			{
				return this.curpos + 1;
			}
		}

		/// <summary> Set the position to the last record.
		/// 
		/// </summary>
		/// <returns> Movement succeeded
		/// </returns>
		/// <since>3.0 RTM</since>
		internal bool SetLastPosition()
		{
			bool ok = EnsureLastRowRead();
			// An empty result leaves curpos at -1.
			if (ok) this.curpos = content.Count - 1;
			return ok;
		}

		/// <summary> Set the position relative to the current position.
		/// 
		/// </summary>
		/// <param name="rows">The count of rows to move
		/// </param>
		/// <returns> Success
		/// </returns>
		/// <since>3.0 RTM</since>
		internal bool SetRelPosition(int rows)
		{
			// Example: at curpos 2, rows = -1 moves to index 1, already cached; a negative target
			// index is not checked here.
			int rdpos = this.curpos + rows;
			bool ok = EnsureRead(rdpos);
			if (ok) this.curpos = rdpos;
			return ok;
		}

		#endregion

		#region Content loading
		/// <summary> Ensure that the content is read into memory at least upto a certain
		/// record.
		/// 
		/// </summary>
		/// <param name="rdpos">The record 0-based index read, but at least)
		/// </param>
		/// <returns> True if the rcordcNo exists
		/// </returns>
		/// <since>3.0 RTM</since>
		private bool EnsureRead(int rdpos)
		{
			// Already cached rows are served without touching the reader, which makes backward
			// moves possible.
			if (rdpos < content.Count)
				{
					return true;
				}
			// Once Read returned false it is not called again.
			if (endReached)
				{
					return false;
				}
			// Reads forward from the end of the cache until the requested index is cached or the
			// reader runs out.
			for (int x = content.Count; x <= rdpos; x++)
				{
					endReached = ! reader.Read();
					if (endReached)
						{
							break; // from  reader.Read()
						}
					object[] record = new object[fldCnt];
					GetValuesInternal(record);
					content.Add(record);
				}
			return ! endReached;
		}

		/// <summary> Reads all to content. It stopes when the reader has no more records.
		/// 
		/// </summary>
		/// <returns> True if success
		/// </returns>
		/// <since>3.0 RTM</since>
		private bool EnsureLastRowRead()
		{
			// Already drained; the cache holds every row.
			if (endReached)
				{
					return true;
				}
			int i = content.Count;
			while (true)
				{
					endReached = ! reader.Read();
					if (endReached)
						{
							break; // from  reader.Read()
						}
					object[] record = new object[fldCnt];
					GetValuesInternal(record);
					content.Add(record);
					i++;
				}
			// Always true once the loop exits, since it only leaves when Read returns false.
			return endReached;
		}

		private void GetValuesInternal(object[] record)
		{
			int cnt = record.Length;
			for (int i = 0; i < cnt; i++)
				{
					// Decimals go through the factory as text so each provider controls precision
					// and format; a null string stands for a database null.
					if (reader.GetFieldType(i) == typeof(decimal))
						{
							String v = factory.ReadDecimal(reader, i, culture);
							if (v == null)
								{
									record[i] = System.DBNull.Value;
								}
							else
								{
									// Parsed with the same culture the factory was given, so the
									// separators match.
									record[i] = Decimal.Parse(v, culture);
								}
						}
					else
						{
							record[i] = reader.GetValue(i);
						}
				}
		}
		#endregion

		#region IDataReader && IDataRecord
		public int RecordsAffected
		{
			get
			{
				return reader.RecordsAffected;
			}
		}

		public bool IsClosed
		{
			get
			{
				return reader.IsClosed;
			}
		}

		public bool NextResult()
		{
			throw DBDriver.NotSupported("NextResult()");
		}

		public void Close()
		{
			reader.Close();
		}

		/// <summary>
		/// Steps one row forward from the cache; the first call moves from -1 to row index 0.
		/// </summary>
		public bool Read()
		{
			return SetRelPosition(1);
		}

		public int Depth
		{
			get
			{
				return reader.Depth;
			}
		}

		public DataTable GetSchemaTable()
		{
			// Schema is fetched lazily once and cached; after a ResolveImmediately close it was
			// already filled in the constructor.
			if (meta == null)
				{
					meta = reader.GetSchemaTable();
				}
			return meta;
		}

		public void Dispose()
		{
			reader.Dispose();
		}

		/// <summary>
		/// All typed getters read the cached row at curpos, so a getter before the first Read or
		/// past the end fails on the index.
		/// </summary>
		public int GetInt32(int i)
		{
			return (int) ((object[]) content[curpos])[i];
		}

		public object this[System.String name]
		{
			get
			{
				throw DBDriver.NotImplemented("get[]");
			}
			
		}

		object IDataRecord.this[int i]
		{
			get
			{
				throw DBDriver.NotImplemented("set[]");
			}
		}
	
		public System.Object GetValue(int i)
		{
			return ((object[]) content[curpos])[i];
		}

		public bool IsDBNull(int i)
		{
			return ((object[]) content[curpos])[i] == System.DBNull.Value;
		}

		public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
		{
			throw DBDriver.NotImplemented("GetBytes()");
		}

		public byte GetByte(int i)
		{
			object o = ((object[]) content[curpos])[i];
			// Some providers deliver signed bytes; they are reinterpreted as unsigned.
			if (o is System.Byte) return (byte) o;
			return (byte) ((sbyte) o);
		}

		public System.Type GetFieldType(int i)
		{
			return fldTypes[i];
		}

		public decimal GetDecimal(int i)
		{
			return (decimal) ((object[]) content[curpos])[i];
		}

		public int GetValues(object[] values)
		{
			throw DBDriver.NotImplemented("GetValues()");
		}

		public System.String GetName(int i)
		{
			throw DBDriver.NotImplemented("GetName()");
		}

		public int FieldCount
		{
			get
			{
				return fldCnt;
			}
		}

		public long GetInt64(int i)
		{
			return (long) ((object[]) content[curpos])[i];
		}

		public double GetDouble(int i)
		{
			return (double) ((object[]) content[curpos])[i];
		}

		public bool GetBoolean(int i)
		{
			object o = ((object[]) content[curpos])[i];
			// o may be ulong 
			if (o is System.UInt64)
				return ((UInt64) o & 0x1) == 1;
			return (bool) o;
		}

		public System.Guid GetGuid(int i)
		{
			return (System.Guid) ((object[]) content[curpos])[i];
		}

		public System.DateTime GetDateTime(int i)
		{
			return (System.DateTime) ((object[]) content[curpos])[i];
		}

		public int GetOrdinal(System.String name)
		{
			throw DBDriver.NotImplemented("GetOrdinal()");
		}

		public System.String GetDataTypeName(int i)
		{
			throw DBDriver.NotImplemented("GetDataTypeName()");
		}

		public System.Single GetFloat(int i)
		{
			return (float) ((object[]) content[curpos])[i];
		}

		public IDataReader GetData(int i)
		{
			throw DBDriver.NotImplemented("GetData()");
		}
	
		public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
		{
			throw DBDriver.NotImplemented("GetChars()");
		}
		
		public System.String GetString(int i)
		{
			return (System.String) ((object[]) content[curpos])[i];
		}
		
		public char GetChar(int i)
		{
		    return (Char) ((Object[]) content[curpos])[i];
		}
		
		public short GetInt16(int i)
		{
			return (short) ((object[]) content[curpos])[i];
		}
		#endregion
	}
}
