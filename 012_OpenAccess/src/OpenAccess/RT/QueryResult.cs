/*
 * Wraps a query and its arguments, runs the query lazily on first use and exposes the result as a
 * list and as enumerators. Every list member calls check() first, so the first access runs the
 * query and later ones reuse the stored result. A result that is not a java List is wrapped in a
 * one-element list. After Dispose, check(), Prefetch and GetPrefetch throw
 * ObjectDisposedException.
 */
using System;
using OpenAccess;
using com.valvirel.core.jdo;
using java.util;

namespace OpenAccess.RT {
/// <description>
/// This is the internal implementation of IQueryResult. It pairs an underlying
/// JDO Query with a resulting java.util.List.
/// </description>
internal class QueryResult : ListEnumerator, IQueryResult 
{
	private ValvirelQuery query;
	/// <summary>
	/// When null, check() calls execute() with no parameters; otherwise it passes these values to
	/// executeWithArray.
	/// </summary>
	private Object[] args = null;
	
	/// <summary>Track usage so the query can become forward-only once a forward enumerator is exposed</summary>
	private bool useListEnumerator = true;

	/// <summary>
	/// The base receives a null list, so nothing runs here; check() later supplies the real list
	/// through initialize.
	/// </summary>
	internal QueryResult(ValvirelQuery _query, bool forwards, params Object[] _args)
		: base(null, forwards, _query.isRandomAccess())
	{
		query = _query;
		args = _args;
	}

	internal ValvirelQuery Query {
		get {
			return query;
		}
	}

	/// <summary>
	/// A null result means the query has not run yet. Once initialize stores a list, later calls
	/// skip execution entirely.
	/// </summary>
	override protected void check() {
		if (query == null) {
			throw new ObjectDisposedException ("ExtentEnumerator");
		}
		if (result == null) {
			Object _result = null;
			if (args == null) {
				_result = query.execute();
			} else {
				_result = query.executeWithArray(args);
			}
			if (_result is List) {
				initialize((List)_result, query.isRandomAccess());
			} else {
				// A single value, such as one aggregate object, becomes a list of size 1 that is
				// marked as not random access.
				List dummy = new ArrayList((int)1);
				dummy.add(_result);
				initialize(dummy, false);
			}
		}
	}

	/// <summary>
	/// Only a result of the valvirel QueryResult type is closed through the query. A second call
	/// does nothing, because query is already null.
	/// </summary>
	public override void Dispose() {
		if (query != null) {
			if (result is com.valvirel.core.jdo.QueryResult) {
				query.close(result);
			}
			query = null;
			result = null;
		}
	}

	/// <summary>
	/// The count is not used here. The method only checks for disposal and returns this same
	/// instance, so calls can be chained.
	/// </summary>
	public IQueryResult Prefetch(int count) {
		if (query == null) {
			throw new ObjectDisposedException ("ExtentEnumerator");
		}
		return this;
	}

	internal int GetPrefetch() {
		if (query == null) {
			throw new ObjectDisposedException ("ExtentEnumerator");
		}
		return query.getFetchSize();
	}

	#region Collection: IList, ICollection, IEnumerable

	public bool IsSynchronized {
		get {
			return false;
		}
	}

	public object SyncRoot {
		get {
			return null;
		}
	}

	public void CopyTo(Array arr, int index) {
		check();
		// Copies Count elements, starting from index 0 of the result, into arr beginning at index.
		Array.Copy((Array)result.toArray(), 0, arr, index, Count);
	}

	public bool IsReadOnly {
		get {
			return true;
		}
	}

	public object this[int index] {
		get {
			check();
			return result.get(index);
		}
		set {
			check();
			result.set(index, value);
		}
	}

	public void RemoveAt(int index) {
		check();
		result.remove(index);
	}

	public void Insert(int index, object value) {
		check();
		result.add(index, value);
	}

	public void Remove(object value) {
		check();
		result.remove(value);
	}

	public bool Contains(object value) {
		check();
		return result.contains(value);
	}

	public void Clear() {
		check();
		result.clear();
	}

	public int IndexOf(object value) {
		check();
		return result.indexOf(value);
	}

	/// <summary>
	/// Returns the new element's position: with 3 items, size becomes 4 after add, so the method
	/// returns 3.
	/// </summary>
	public int Add(object value) {
		check();
		result.add(value);
		return result.size() - 1;
	}

	public bool IsFixedSize {
		get { return false; }
	}
	
	/// <summary>
	/// The first call always returns a ListEnumerator. For a query without random access, the flag
	/// is then cleared, so every later call returns a forward-only OAIteratorWrapper over the same
	/// list.
	/// </summary>
	public IMovableEnumerator GetEnumerator() {
		check();
		if (useListEnumerator) {
			if (!query.isRandomAccess()) {
				useListEnumerator = false;
			}
			return new ListEnumerator(result, true, query.isRandomAccess());
		} else {
			return new OAIteratorWrapper(result);
		}
	}
	
	/// <summary>
	/// Uses the same flag as the typed GetEnumerator, so calls through either interface share one
	/// switch to forward-only.
	/// </summary>
	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
		check();
		if (useListEnumerator) {
			if (!query.isRandomAccess()) {
				useListEnumerator = false;
			}
			return new ListEnumerator(result, true, query.isRandomAccess());
		} else {
			return new OAIteratorWrapper(result);
		}
	}

	#endregion

}
}
