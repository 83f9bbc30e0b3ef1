using java.util;
using OpenAccess;

namespace OpenAccess.RT {
/// <description>
/// This implements a forward-only movable enumerator over a list using an iterator (db cursor).
/// </description>
internal class OAIteratorWrapper : IteratorWrapper, IMovableEnumerator {

	private List source;

	internal OAIteratorWrapper(List _source)
		: base(_source.iterator())
	{
		source = _source;
	}

	/// <summary>
	/// Advances pos steps forward and returns false if the cursor ends first; a negative pos is
	/// rejected because the cursor cannot go back.
	/// </summary>
	public bool Move(int pos) {
		if (pos < 0) {
			throw BindingSupportImpl.Instance.unsupportedOperation("Moving backwards on forwards-only query result");
		}
		for (int i=0;i<pos;i++) {
			if (!MoveNext()) {
				return false;
			}
		}
		return true;
	}

	public void MoveToEnd() {
		while (MoveNext()) {} 
	}
	
	/// <summary>
	/// Comes from the list size, not from the position of the iterator.
	/// </summary>
	public int Count {
		get {
			return source.size();
		}
	}
	
	public override void Dispose()
	{
		base.Dispose();
	}


}
}
