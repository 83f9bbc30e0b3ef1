using System;
using System.Collections;

namespace OpenAccess.SPI
{
	/// <summary>
	/// The objects reachable from a set of roots along a fetch group; Calculate must run before
	/// the other members.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface IFilteringClosure
	{
		IFilteringClosure Calculate(IEnumerator roots);

		IEnumerator GetEnumerator();

		IEnumerator GetRoots();

		int GetCount();

		bool IsSynchronized();

		object GetSyncRoot();

		void CopyTo(Array arr, int index);
	}
}
