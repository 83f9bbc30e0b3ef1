using System;
using com.valvirel.core.common;

namespace com.valvirel.core.server
{
	/// <summary>
	/// A growing list of OIDs.
	/// </summary>
	public class OIDArray
	{
		/// <summary>
		/// Starts with room for 20 and doubles when full: 20, 40, 80.
		/// </summary>
		private OID[] a = new OID[20];
		private int size;

		public OIDArray()
		{
		}

		public virtual void add(OID oid)
		{
			if (size == a.Length)
				Array.Resize(ref a, size * 2);
			a[size++] = oid;
		}

		public virtual int getSize()
		{
			return size;
		}

		public virtual OID get(int i)
		{
			// Only the array bounds are checked: an index from size up to the capacity returns
			// null.
			return a[i];
		}
	}
}
