using System;

namespace OpenAccess.RT {
	/**
	 * Map implementation for use in OQL queries.
	 */
	sealed class OQLMap : System.Collections.Hashtable {
		//methods required by type asserts
		public void put(Object k, Object v) {
		    //result of void method may not be ignored
			this[k] = v;
		}

		/// <summary>
		/// A missing key gives null, as with Java maps.
		/// </summary>
		public Object get(Object k) {
			return this[k];
		}

		public bool containsKey(Object k) {
			return Contains(k);
		}

		public int size() {
			return Count;
		}

		/// <summary>
		/// Keys and values are copied in the same Hashtable enumeration order.
		/// </summary>
		public Object[] getValues() {
			Object[] x = new Object[Count];
			Values.CopyTo(x, 0);
			return x;
		}

		public Object[] getKeys() {
			Object[] x = new Object[Count];
			Keys.CopyTo(x, 0);
			return x;
		}
	}
}
