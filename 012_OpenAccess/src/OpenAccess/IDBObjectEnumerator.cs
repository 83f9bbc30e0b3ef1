using System;

namespace OpenAccess {
	/// <summary>
	/// Enumerates persistent objects, such as those of an extent or a query result, and can go
	/// straight to a given object.
	/// </summary>
	public interface IDBObjectEnumerator : IMovableEnumerator {
		/// <summary>
		/// Moves to the persistent object o, or to the object with the id o; false when it is not
		/// among the objects enumerated.
		/// </summary>
		bool MoveToObject(object o);

		/// <summary>
		/// Moves to the object with the id oid; false when it is not among the objects enumerated.
		/// </summary>
		bool MoveToObject(IObjectId oid);
	}
}
