using OpenAccess.Util;

namespace OpenAccess.SPI.Search
{
    /// <summary>
    /// A connection through which an <see cref="OpenAccess.ObjectContainer"/> is filled from and
    /// saved to a remote database.
    /// </summary>
    public interface IDBConnection
    {
        /// <summary>
        /// Runs the fill instruction on the remote side and returns the objects it found.
        /// </summary>
        ObjectContainer.ChangeSet Load(FillInstructionData fillInstruction);

        void Save(ObjectContainer.ChangeSet changes);

        /// <summary>
        /// Saves the changes and returns the remote changes to apply, or null.
        /// </summary>
        ObjectContainer.ChangeSet Sync(ObjectContainer.ChangeSet changes);
    }
}
