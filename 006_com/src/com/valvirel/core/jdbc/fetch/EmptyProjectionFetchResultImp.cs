using com.ms.vjsharp.cor;
using com.ms.vjsharp.lang;

namespace com.valvirel.core.jdbc.fetch
{
	using SqlBuffer = com.valvirel.core.jdbc.sql.SqlBuffer;
	using ClassMetaData = com.valvirel.core.metadata.ClassMetaData;
	using OID = com.valvirel.core.common.OID;
	using State = com.valvirel.core.common.State;
	using StateContainer = com.valvirel.core.server.StateContainer;
	using RuntimeException = java.lang.RuntimeException;
	using BindingSupportImpl = com.valvirel.core.common.BindingSupportImpl;
	using Connection = OpenAccess.RT.sql.Connection;
	using PreparedStatement = OpenAccess.RT.sql.PreparedStatement;
	using ResultSet = OpenAccess.RT.sql.ResultSet;
	using UnsupportedOperationException = java.lang.UnsupportedOperationException;
	using StringBuffer = java.lang.StringBuffer;
	/// <summary>
	/// Turn off the database join when we don't have any properties to join up that must be included in the result set
	/// </summary>
	[JavaInterfaces("1;com/valvirel/core/jdbc/fetch/FetchResult;")]
	public class EmptyProjectionFetchResultImp : FetchResult
	{
		/// <summary>
		/// Has this fetch result returned the single row that
		/// it will return for projection queries that do not
		/// contain any explicit joining directions or persistent
		/// object/embeddable object/persistent collection/persistent
		/// map projection. We need this logic here, so that
		/// the VOL will work correctly for the projections
		/// that don't need the relation supporting join.
		/// 
		/// This variable will get set to false, after the execution
		/// of method next.
		/// @see com.valvirel.core.jdbc.fetch.FetchResultImp#next
		/// </summary>
		private bool haveRow;

		/* per-row data, only present while next() builds the row */
		private object[] opData;

		private FetchSpec spec;

		private JdbcStorageManager sm;

		private Connection con;

		private bool forUpdate;

		private bool forCount;

		private object[] @params;

		private object[] pass2Data;

		public EmptyProjectionFetchResultImp(FetchSpec spec, bool scrollable, JdbcStorageManager sm, Connection con, bool forUpdate, bool forCount, object[] @params) : base()
		{
			// haveRow starts true so hasNext reports exactly one row before next is called.
			// execute does nothing, so that row is built from the spec alone and never read from a
			// result set.
			haveRow = true;
			this.spec = spec;
			this.sm = sm;
			this.con = con;
			this.forUpdate = forUpdate;
			this.forCount = forCount;
			this.@params = @params;
		}

		public virtual void setPass2Data(FetchOp op, object val)
		{
			// pass2Data is allocated on first use and sized to the spec's fetch op count, so each
			// op's getIndex must lie in 0..count-1.
			if (pass2Data == null)
			{
				pass2Data = new object[spec.getFetchOpCount()];
			}
			pass2Data[op.getIndex()] = val;
		}

		public virtual SqlBuffer.Param getParamList()
		{
			SqlBuffer.Param paramList = spec.getParamList();
			return paramList;
		}

		public virtual void setHaveRow(bool haveRow)
		{
			this.haveRow = haveRow;
		}

		public virtual object getDiscriminator(StateContainer stateContainer)
		{
			object discriminator = spec.fetchDiscriminator(this, stateContainer);
			return discriminator;
		}

		public virtual void fetchCachedDiscr(FetchOpDiscriminator fetchOpDiscriminator, StateContainer stateContainer)
		{
			throw new RuntimeException();
		}

		public virtual object getPass2Data(FetchOp op)
		{
			// Null means either no pass-2 data was ever stored or none was stored for this op.
			object data = pass2Data == null ? null : pass2Data[op.getIndex()];
			return data;
		}

		/// <summary>
		/// Always 0.
		/// </summary>
		/// <returns> 0 </returns>
		public virtual int getAbsoluteCount()
		{
			return 0;
		}

		public virtual void fetchPass2(StateContainer stateContainer)
		{
		}

		public virtual void execute()
		{
		}

		public virtual bool skip(int skip)
		{
			throw new RuntimeException("");
		}

		/// <summary>
		/// Empty implementation.
		/// </summary>
		public virtual void cancel()
		{
		}

		public virtual void close()
		{
			// The spec is told first. Then the per-row data is dropped. Then any nested fetch
			// result held in a ParCollectionFetchResult entry is closed. Other pass2Data entries
			// are left as they are.
			spec.fetchResultClosed(this);
			opData = null;
			if (pass2Data != null)
			{
				for (int i = 0; i < pass2Data.Length; i++)
				{
					object p2d = pass2Data[i];
					if (p2d != null && p2d is ParCollectionFetchResult)
					{
						FetchResult par = ((ParCollectionFetchResult)p2d).getFetchResult();
						if (par != null)
						{
							par.close();
						}
					}
				}
			}
		}

		public virtual bool isClosed()
		{
			return false;
		}

		public virtual bool hasNext()
		{
			bool hasNext = haveRow;
			return hasNext;
		}

		/// <param name="stateContainer">A <CODE>StateContainer</CODE> object if you want the FetchOp to use it for object creation or null.
		///   <br>
		///   The result of this method will use the passed in container if not null and no object with the same oid is found in the container.
		///   </param>
		public virtual object next(StateContainer stateContainer)
		{
			if (!haveRow)
			{
				// Only one row is ever produced, so a second call raises an internal error instead
				// of returning null.
				throw BindingSupportImpl.getInstance().@internal("no more rows: " + this);
			}
			// opData exists only while createRow runs. getData and setData are valid only inside
			// that call, and at any other time opData is null.
			opData = new object[spec.getFetchOpCount()];
			object row;
			try
			{
				row = spec.createRow(this, stateContainer);
			}
			finally
			{
				// Because this is in a finally block, the row is marked consumed even when
				// createRow throws. After a failed attempt hasNext returns false.
				opData = null;
				haveRow = false; // and on the next call to hasNext()
			}
			return row;
		}

		/// <summary>
		/// Not supported.
		/// </summary>
		public virtual void remove()
		{
			throw new UnsupportedOperationException();
		}

		public virtual bool isScrollable()
		{
			return false;
		}

		public virtual int size()
		{
			// This stays 1 whether or not the row has already been returned by next.
			return 1;
		}

		public virtual object get(int index, StateContainer stateContainer)
		{
			throw BindingSupportImpl.getInstance().unsupported("EmptyProjectionFetchResultImp.get");
		}

		public virtual object getData(FetchOp op)
		{
			// This depends on opData being set, which is true only during next.
			object data = opData[op.getIndex()];
			return data;
		}

		public virtual void setData(FetchOp op, object data)
		{
			opData[op.getIndex()] = data;
		}

		private void checkOp(FetchOp op)
		{
			if (op == null)
			{
				throw BindingSupportImpl.getInstance().@internal("op is null: " + this);
			}
			// This is a reference comparison, so the op must belong to this very FetchSpec
			// instance, not just an equal one.
			if ((object)op.getSpec() != (object)spec)
			{
				throw BindingSupportImpl.getInstance().@internal("spec mismatch: " + this + ", op.getSpec() = " + op.getSpec() + ", op " + op);
			}
		}

		public override string ToString()
		{
			// The identity hash tells apart distinct results that share the same spec in log and
			// error messages.
			string s = "FetchResult 0x" + java.lang.Integer.toHexString(java.lang.System.identityHashCode(this)) + (isClosed() ? " CLOSED" : "") + " spec " + spec;
			return s;
		}

		public virtual ResultSet getResultSet()
		{
			// No statement is ever executed here, so there is no result set or prepared statement
			// to hand out.
			return null;
		}

		public virtual FetchSpec getFetchSpec()
		{
			return spec;
		}

		public virtual PreparedStatement getPreparedStatement()
		{
			return null;
		}

		public virtual JdbcStorageManager getStorageManager()
		{
			return sm;
		}

		public virtual Connection getConnection()
		{
			return con;
		}

		public virtual bool isForUpdate()
		{
			return forUpdate;
		}

		public virtual bool isForCount()
		{
			return forCount;
		}

		public virtual object[] getParams()
		{
			return @params; // these are set within the constructor ... not in the class
		}

		public virtual bool absolute(int row)
		{
			throw new RuntimeException("Not Implemented");
		}

		/// <exception cref="CloneNotSupportedException"></exception>
		[JavaFlags(4227076)]
		[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		public virtual object MemberwiseClone()
		{
			ObjectImpl.clone(this);
			object o = base.MemberwiseClone();
			return o;
		}
	}
}
