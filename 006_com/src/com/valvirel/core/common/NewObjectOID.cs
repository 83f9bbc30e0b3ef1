using System;
using com.valvirel.core.metadata;

namespace com.valvirel.core.common
{
	/// <summary>
	/// The temporary identity of an instance made persistent in this persistence manager and
	/// not yet stored. The store assigns the real OID (realOID) when the instance is inserted, or
	/// earlier for a key generated before the insert. Two new OIDs are equal only if they are the
	/// same object.
	/// </summary>
	public class NewObjectOID : OID
	{
		/// <summary>The stored identity, once assigned.</summary>
		public OID realOID;

		private readonly ClassMetaData cmd;
		private readonly int idNo;

		public NewObjectOID(ClassMetaData cmd, int idNo)
		{
			this.cmd = cmd;
			this.idNo = idNo;
		}

		public bool isNew()
		{
			return true;
		}

		public OID getRealOID()
		{
			return realOID;
		}

		public OID getAvailableOID()
		{
			return realOID != null ? realOID : this;
		}

		public bool isResolved()
		{
			return true;
		}

		public void resolve(State state)
		{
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
			if (realOID != null)
				return realOID.getLongPrimaryKey();
			return idNo;
		}

		public void setLongPrimaryKey(long pk)
		{
			throw BindingSupportImpl.getInstance().@internal("A new object OID has no primary key");
		}

		public String toPkString()
		{
			return realOID != null ? realOID.toPkString() : "new" + idNo;
		}

		public String toSString()
		{
			return (cmd == null ? "?" : cmd.qname) + "-" + toPkString();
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
			return idNo;
		}

		public override bool Equals(Object o)
		{
			return ReferenceEquals(this, o);
		}
	}
}
