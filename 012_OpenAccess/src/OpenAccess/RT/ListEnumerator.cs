/*
 * Wraps a java.util.List as a cursor that can move both ways. pos encodes the state: -1 is before
 * the first element, Int32.MaxValue is past the last, and any other value is the index of current.
 * A backwards enumerator starts past the end and negates every relative move, so MoveNext walks
 * toward index 0. Reads go through setCurrent, which turns the list's out-of-range exceptions into
 * reaching the end.
 */
using System;
using System.Collections;
using java.util;
using OpenAccess.SPI;
using com.valvirel.core.storagemanager;
using com.valvirel.core.metadata;
using OpenAccess;
using com.valvirel.core.jdo.query;

namespace OpenAccess.RT {
	internal class ListEnumerator : OpenAccess.IDBObjectEnumerator, OpenAccess.IMovableEnumerator, System.Collections.IEnumerator, System.IDisposable, OpenAccess.SPI.IExtentEnumerator {
        private bool hasRandomAccess;
		private bool forwards = true;
		protected java.util.List result = null;
		private int pos = -1;
		private object current = null;

		internal ListEnumerator(java.util.List list, bool _forwards, bool _hasRandomAccess) {
			forwards = _forwards;
			initialize(list, _hasRandomAccess);
		}

		protected void initialize(java.util.List list, bool _hasRandomAccess) {
			result = list;
		    hasRandomAccess = _hasRandomAccess;
			internalReset();
		}

		protected virtual void check() {
			if (result == null) {
				throw new System.InvalidOperationException("Enumerator not initialized");
			}
		}

		private void internalReset() {
			if (forwards) {
				pos = -1;
			} else {
				// With no list, a backwards enumerator starts at -1 rather than at the past-end
				// marker.
				pos = result == null ? -1 : Int32.MaxValue;
			}
			current = null;

		}

		/// <summary>
		/// Returns false instead of throwing for an index beyond the list, which Move turns into
		/// the past-end state.
		/// </summary>
		private bool setCurrent(int _pos) {
			try {
				current = result.get(_pos);
				return true;
			} catch (java.util.NoSuchElementException ex) {
				return false;
			} catch (java.lang.IndexOutOfBoundsException ex) { // in query results
				return false;
			}
		}

		#region IEnumerator Members

		public Object Current {
			get {
				check();
				// Both sentinel positions mean there is no current element.
				if (pos < 0 || pos == int.MaxValue) throw new System.InvalidOperationException("Invalid position of Enumerator");
				return current;
			}
		}

		public bool MoveNext() {
			return Move(1);
		}

		public void Reset() {
		    check();
		    if (!hasRandomAccess) {
		        throw new System.InvalidOperationException("Reset is not supported for queries with 'ForwardOnly=true'. Either set 'ForwardOnly' to 'false' on the respective IQuery, or obtain a new IEnumerator from the 'IQueryResult'. The later one will re-execute the query.");
		    }
			internalReset();
		}

		#endregion

		#region IDBObjectEnumerator Members

		public bool MoveToObject(object o) {
			if (o is IObjectId) {
				return MoveToObject((IObjectId)o);
			} else {
				return MoveToObject((IObjectId)Helper.getObjectId(o));					
			}
		}

		/// <summary>
		/// Scans linearly from the start, comparing object ids. On a match, pos and current jump to
		/// that list index whatever the direction; with no match or a null id, the position is left
		/// unchanged.
		/// </summary>
		public bool MoveToObject(IObjectId oid) {
			if (oid == null) { return false; }
			check();
			java.util.Iterator it = result.iterator();
			int i = 0;
			while (it.hasNext()) {
				object next = it.next();
				if (oid.Equals(Helper.getObjectId(next))) {
					pos = i;
					current = next;
					return true;
				}
				++i;
			}
			return false;
		}

		#endregion

		#region IMovableEnumerator Members

		/// <summary>
		/// Steps from the current index by relative, negated when backwards. From past-end, a
		/// non-negative step fails at once and a negative one counts back from size(). Example:
		/// forwards, size 3, past-end, Move(-1) reads index 2. A step below 0 leaves the enumerator
		/// before the first element; an unreadable index leaves it past the end.
		/// </summary>
		public bool Move(int relative) {
			check();
			if (!forwards) relative = -relative;
			if (pos == Int32.MaxValue) {
				if (relative >= 0) return false;
			}
			int _pos = pos == Int32.MaxValue ? result.size() : pos;
			_pos += relative;
			if (_pos < 0) {
				pos = -1;
				current = null;
				return false;
			}
			if (!setCurrent(_pos)) {
				pos = Int32.MaxValue;
				current = null;
				return false;
			}
			pos = _pos;
			return true;
		}

		/// <summary>
		/// For a backwards enumerator the end lies before index 0.
		/// </summary>
		public void MoveToEnd() {
			check();
			if (forwards) {
				pos = Int32.MaxValue;
			} else {
				pos = -1;
			}
			current = null;
		}

		public int Count {
			get {
				check();
				return result.size();
			}
		}

		#endregion

		#region IExtentEnumerator Members


		/// <summary>
		/// After Dispose, every member that calls check() throws InvalidOperationException.
		/// </summary>
		public virtual void Dispose() {
			result = null;
			current = null;
		}

		#endregion
	}
}
