using System.Data;

namespace OpenAccess.RT.Adonet2Generic.Impl
{
    /// <summary> Gets notified when a data reader of a command is opened or closed.
    /// </summary>
    internal interface IReaderOwner
    {
        /// <summary>
        /// Called with the command that opened the reader, so the owner can track which reader
        /// belongs to which command.
        /// </summary>
        void OpenReader(System.Data.IDataReader rdr, CommandImp own);

        void CloseReader(System.Data.IDataReader rdr);
    }
}
