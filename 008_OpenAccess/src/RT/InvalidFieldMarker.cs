/*
 * A single shared instance of an empty class, usable as a marker.
 */
namespace OpenAccess.RT
{
    internal class InvalidFieldMarker
    {
        internal static InvalidFieldMarker instance = new InvalidFieldMarker();
    }
}
