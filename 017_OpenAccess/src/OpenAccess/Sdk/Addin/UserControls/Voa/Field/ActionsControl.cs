/*
 * Declares two internal enums, each with None as its last value, with warning CS1591 suppressed.
 */
#pragma warning disable 1591
namespace OpenAccess.Sdk.Addin.UserControls.Voa.Field
{
    internal enum Relationship
    {
        OneToMany,
        ManyToMany,
        None
    }

    internal enum ManyToManySide
    {
        Inverse,
        NonInverse,
        None
    }
}
#pragma warning restore 1591
