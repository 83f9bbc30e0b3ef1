using System;
using System.Collections;

namespace OpenAccess {
	/// <summary>
	/// Provides access to all instances of a single type.
	/// An extent is a lightweight read-only collection of persistence capable objects.
	/// </summary>
	public interface IExtent : IEnumerable	{
		/// <summary>
		/// Get a IDBObjectEnumerator to access the objects in the collection.
		/// </summary>
		IDBObjectEnumerator GetEnumerator();
		/// <summary>
		/// Type of objects in this extent.
		/// </summary>
		System.Type Type {
			// Type of the objects this extent returns.
			get;
		}
	}
}
