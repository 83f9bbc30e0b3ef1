namespace OpenAccess.Util
{
	/// <summary>
	/// Marks a class that hands out object containers through its static ObjectContainer() and
	/// GetNewObjectContainer() methods; an ObjectProvider naming it works on a container instead
	/// of an object scope.
	/// </summary>
	public interface IObjectContainerProvider
	{
	}
}
