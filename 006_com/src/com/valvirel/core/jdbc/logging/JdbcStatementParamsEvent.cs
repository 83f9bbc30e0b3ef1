/*
 * Adds bound parameter rows to a statement event, with one Row per set of parameters. A Row grows
 * its parallel value and SQL type arrays as set is called with 1-based indexes. It records the
 * highest index used in size, and trim cuts the arrays down to that size. ToString appends either
 * the single row's text or the number of rows.
 */
using System;
using com.ms.vjsharp.cor;
using com.valvirel.core.logging;
using OpenAccess.RT.sql;

namespace com.valvirel.core.jdbc.logging
{
	/// <summary>Event to log parameters as well as other info for setSQL, executeQuery and executeUpdate.</summary>
	public partial class JdbcStatementParamsEvent:JdbcStatementEvent
	{
		private Row[] @params;

		
		public JdbcStatementParamsEvent(long txId, Statement stat, String descr, int type):base(txId, stat, descr, type)
		{
		}

		public virtual Row[] getParams()
		{
			return @params;
		}

		public virtual java.util.List getParamsList()
		{
			return java.util.Arrays.asList((Object[])@params);
		}

		public virtual void  setParams(Row[] @params)
		{
			this.@params = @params;
		}

		public override String ToString()
		{
			if (@params.Length == 1)
				return base.ToString() + " " + @params[0];
			else
				return base.ToString() + " " + @params.Length + " param rows";
		}

		
		[JavaInterfaces("1;java/io/Serializable;")]
		[JavaFlags(41)]
		public partial class Row:java.io.Serializable
		{
			/// <summary>
			/// values and sqlTypes are parallel arrays: the slot at each index holds one
			/// parameter's value and its SQL type, and the two arrays always keep the same length.
			/// </summary>
			public Object[] values;
			public int[] sqlTypes;
			/// <summary>
			/// Counts up to the highest position set so far. Positions below it that were never set
			/// keep null and 0.
			/// </summary>
			public int size;

			public Row(int sz)
			{
				values = new Object[sz];
				sqlTypes = new int[sz];
			}

			public virtual void  set(int index, Object value, int sqlType)
			{
				// Converts the 1-based JDBC parameter index to an array position.
				index = index - 1;
				// Grows both arrays by doubling once. For example, Row(4) followed by set(6, ...)
				// gives position 5 and a new length of 8.
				if (index >= values.Length)
				{
					int len = values.Length;
					Object[] t = new Object[len * 2];
					System.Array.Copy(values, 0, t, 0, len);
					int[] t2 = new int[len * 2];
					System.Array.Copy(sqlTypes, 0, t2, 0, len);
					values = t;
					sqlTypes = t2;
				}
				// Setting a lower index later never shrinks size.
				if (index >= size) size = index + 1;
				values[index] = value;
				sqlTypes[index] = sqlType;
			}


			public virtual void  trim()
			{
				// After trimming, both arrays hold exactly size entries, so getValueList returns
				// no unused trailing slots.
				if (size == values.Length) return ;
				Object[] t = new Object[size];
				System.Array.Copy(values, 0, t, 0, size);
				int[] t2 = new int[size];
				System.Array.Copy(sqlTypes, 0, t2, 0, size);
				values = t;
				sqlTypes = t2;
			}

			public override String ToString()
			{
				return getStringValue();
			}

			public virtual java.util.List getValueList()
			{
				return java.util.Arrays.asList(values);
			}

			public virtual void setStringValue(String s)
			{
			}

			[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
			[JavaFlags(0x408004)]
			public virtual Object MemberwiseClone()
			{
				com.ms.vjsharp.lang.ObjectImpl.clone(this);
				return base.MemberwiseClone();
			}
		}
	}
}
