using System.Collections;

namespace OpenAccess.Util
{
    /// <summary>
    /// The part of a <see cref="FillInstruction"/> that finds the root objects in the scope.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IFillerMethod
    {
        IEnumerable Execute(IObjectScope os);
    }
}
