using System;
using com.valvirel.core.common;
using com.valvirel.core.jdbc.metadata;
using com.valvirel.core.metadata;
using OpenAccess.RT.sql;

namespace com.valvirel.core.jdbc
{
	/// <summary>
	/// The OID of a stored instance of any class of a JDBC store: its class and the values of
	/// the primary key columns of the class's table (one long for datastore identity). The OID
	/// is resolved once the exact class is known; before that cmd is the least derived class
	/// that is known. OIDs of one class hierarchy are equal if their keys are.
	/// </summary>
	[Serializable]
	public sealed class JdbcGenericOID : JdbcOID
	{
		private ClassMetaData cmd;
		private bool resolved;
		private Object[] key;

		public JdbcGenericOID(ClassMetaData cmd, bool resolved)
		{
			this.cmd = cmd;
			this.resolved = resolved;
		}

		public JdbcGenericOID(ClassMetaData cmd, bool resolved, Object[] key) : this(cmd, resolved)
		{
			this.key = plain(key);
		}

		/// <summary>Key values read from the store come as java.lang wrappers; the OID keeps
		/// them as .NET numbers, as the key generator gives them (an int stays an int, as its
		/// column sets it).</summary>
		private static Object[] plain(Object[] values)
		{
			for (int i = 0; values != null && i < values.Length; i++)
			{
				java.lang.Number n = values[i] as java.lang.Number;
				if (n is java.lang.Double || n is java.lang.Float)
					values[i] = n.doubleValue();
				else if (n is java.lang.Integer)
					values[i] = n.intValue();
				else if (n != null)
					values[i] = n.longValue();
			}
			return values;
		}

		private JdbcColumn[] pkColumns()
		{
			return ((JdbcClass) cmd.storeClass).table.pk;
		}

		public bool isNew()
		{
			return false;
		}

		public OID getRealOID()
		{
			return this;
		}

		public OID getAvailableOID()
		{
			return this;
		}

		public bool isResolved()
		{
			return resolved;
		}

		public void resolve(State state)
		{
			if (resolved || state == null || state.isNullState())
				return;
			ClassMetaData c = state.getClassMetaData();
			if (c != null)
			{
				cmd = c;
				resolved = true;
			}
		}

		public ClassMetaData getClassMetaData()
		{
			return cmd;
		}

		public ClassMetaData getAvailableClassMetaData()
		{
			return cmd;
		}

		public long getLongPrimaryKey()
		{
			if (key == null || key.Length == 0 || key[0] == null)
				return 0;
			return Convert.ToInt64(key[0]);
		}

		public void setLongPrimaryKey(long pk)
		{
			key = new Object[] { pk };
		}

		public Object[] getKeyValues()
		{
			return key;
		}

		public void setKeyValues(Object[] values)
		{
			key = plain(values);
		}

		public int setParams(PreparedStatement ps, int firstParam)
		{
			return setParams(ps, firstParam, pkColumns());
		}

		public int setParams(PreparedStatement ps, int firstParam, JdbcColumn[] pkc)
		{
			for (int i = 0; i < pkc.Length; i++)
			{
				Object v = key == null || i >= key.Length ? null : key[i];
				pkc[i].set(ps, firstParam++, v);
			}
			return firstParam;
		}

		public bool copyKeyFields(ResultSet rs, int firstCol)
		{
			JdbcColumn[] pkc = pkColumns();
			Object[] values = new Object[pkc.Length];
			for (int i = 0; i < pkc.Length; i++)
			{
				values[i] = pkc[i].get(rs, firstCol + i);
				if (values[i] == null)
					return false;
			}
			key = plain(values);
			return true;
		}

		public String toPkString()
		{
			if (key == null)
				return "null";
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			for (int i = 0; i < key.Length; i++)
			{
				if (i > 0)
					sb.Append(',');
				sb.Append(key[i]);
			}
			return sb.ToString();
		}

		public String toSString()
		{
			return cmd.qname + "-" + toPkString();
		}

		public String toStringImp()
		{
			return toSString();
		}

		public override String ToString()
		{
			return toSString();
		}

		public override int GetHashCode()
		{
			int h = cmd.top.index;
			for (int i = 0; key != null && i < key.Length; i++)
				h = h * 31 + keyHash(key[i]);
			return h;
		}

		public override bool Equals(Object o)
		{
			if (ReferenceEquals(this, o))
				return true;
			JdbcGenericOID other = o as JdbcGenericOID;
			if (other == null || other.cmd.top != cmd.top)
				return false;
			if (key == null || other.key == null || key.Length != other.key.Length)
				return key == other.key;
			for (int i = 0; i < key.Length; i++)
			{
				if (!keyEquals(key[i], other.key[i]))
					return false;
			}
			return true;
		}

		private static int keyHash(Object v)
		{
			if (v == null)
				return 0;
			if (v is int || v is long || v is short || v is sbyte || v is byte || v is ushort || v is uint || v is ulong || v is decimal)
				return Convert.ToInt64(v).GetHashCode();
			return v.GetHashCode();
		}

		/// <summary>Numbers read from different column types (int, long, decimal) compare by
		/// value.</summary>
		private static bool keyEquals(Object a, Object b)
		{
			if (Object.Equals(a, b))
				return true;
			if (a == null || b == null)
				return false;
			if (a is IConvertible && b is IConvertible && !(a is String) && !(b is String))
			{
				try
				{
					return Convert.ToDecimal(a) == Convert.ToDecimal(b);
				}
				catch (System.Exception)
				{
					return false;
				}
			}
			return false;
		}
	}
}
