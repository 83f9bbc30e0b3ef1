using System.Collections;

namespace OpenAccess.SPI
{
	/// <summary>
	/// Collects the objects to copy along with one root or a set of roots
	/// (<see cref="OpenAccess.FetchGroupCollector"/>).
	/// </summary>
	public interface IObjectCollector
	{
		IEnumerable Collect(object rootObject);

		IEnumerable Collect(IEnumerator rootObjects);
	}
}
