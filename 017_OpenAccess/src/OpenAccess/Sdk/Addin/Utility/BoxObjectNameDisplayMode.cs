/*
 * Declares an internal three-value enum whose last value is NotApplicable.
 */
namespace OpenAccess.Sdk.Addin.Utility
{
    internal enum BoxObjectNameDisplayMode
    {
        ShortName,
        FullName,
        NotApplicable
    }
}
