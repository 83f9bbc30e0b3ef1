/*
 * Declares a delegate type for methods that take no arguments and return nothing.
 */
namespace OpenAccess.RT.Adonet2Generic.Impl
{
	public delegate void CloseFunction();
}
