/*
 * Declares CloseFunction, a delegate type that takes no arguments and returns nothing.
 */
namespace OpenAccess.RT.Adonet2Generic.Impl
{
	public delegate void CloseFunction();
}
