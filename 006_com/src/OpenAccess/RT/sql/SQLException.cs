using System;
using System.Runtime.Serialization;

namespace OpenAccess.RT.sql
{
	/// <summary>
	/// Error raised by a driver or by the database: a reason text, an SQLState code (for example
	/// "08001" when no connection can be made) and the vendor's own error number. Further errors of
	/// the same call can be chained behind it.
	/// </summary>
	[Serializable]
	public class SQLException : java.lang.Exception
	{
		private string SQLState;
		private int vendorCode;
		private SQLException next;

		public SQLException(string reason, string SQLState, int vendorCode)
			: base(reason)
		{
			this.SQLState = SQLState;
			this.vendorCode = vendorCode;
		}

		public SQLException(string reason, string SQLState)
			: this(reason, SQLState, 0)
		{
		}

		public SQLException(string reason)
			: this(reason, null, 0)
		{
		}

		public SQLException()
			: base()
		{
		}

		/// <summary>
		/// Wraps a provider exception: its message becomes the reason and it stays reachable as the
		/// inner exception.
		/// </summary>
		public SQLException(System.Exception cause)
			: base(cause.Message, cause)
		{
		}

		protected SQLException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public virtual string getSQLState()
		{
			return SQLState;
		}

		/// <summary>
		/// The vendor's error number, for example MySQL's 1045 for a refused login; 0 when none is
		/// known.
		/// </summary>
		public virtual int getErrorCode()
		{
			return vendorCode;
		}

		public virtual SQLException getNextException()
		{
			return next;
		}

		/// <summary>
		/// Appends ex at the end of the chain.
		/// </summary>
		public virtual void setNextException(SQLException ex)
		{
			SQLException theEnd = this;
			while (theEnd.next != null)
			{
				theEnd = theEnd.next;
			}
			theEnd.next = ex;
		}
	}
}
