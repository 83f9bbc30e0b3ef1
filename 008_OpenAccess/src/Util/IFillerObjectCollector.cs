using OpenAccess.SPI;

namespace OpenAccess.Util
{
    /// <summary>
    /// The part of a <see cref="FillInstruction"/> that names the collector of the objects
    /// copied along with the roots.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IFillerObjectCollector
    {
        IObjectCollector GetCollector();
    }
}
