using System;

namespace OpenAccess.RT {
	/**
	 * List implementation for use in OQL queries.
	 */
	sealed class OQLList : System.Collections.ArrayList {
		//methods required by type asserts
		public void add(Object o) {
		    //result of void method may not be ignored
			Add(o);
		}

		/// <summary>
		/// Java-style names let OQL code call this list like a java.util.List.
		/// </summary>
		public void add(int i, Object o) {
		    //result of void method may not be ignored
			Insert(i, o);
		}

		public int size() {
			return Count;
		}

		/// <summary>
		/// Copies at most x.Length elements; a null array yields a new array of full size.
		/// </summary>
		public Object[] toArray(Object[] x) {
			int n = Count;
			if (x == null) {
				x = new Object[n];
			}
			if (n > x.Length) n = x.Length;
			for (int i = 0; i < n; i++) {
				x[i] = this[i];
			}
			return x;
		}
	}
}
