using System.Data;

namespace OpenAccess.RT.Adonet2Generic.Impl
{
	/// <summary>
	/// Interface for objects that can own <code>IDataReader</code>s.
	/// They do so implicitly by calling OpenReader() and
	/// CloseReader().  In ADO, a base command is typically
	/// the reader owner.
	/// <p>Note: this interface cannot be used by traced
	/// commands.</p>
	/// </summary>
	internal interface IReaderOwner
	{
		/// <summary>
		/// Signal that a reader has been opened for this
		/// command object.
		/// </summary>
		/// <param name="rdr">the reader that was opened</param>
		/// <param name="own">the command that owns the reader</param>
		void OpenReader(IDataReader rdr, CommandImp own);
      
		/// <summary>
		/// Signal that the reader has been closed for
		/// this command object.
		/// </summary>
		/// <param name="rdr">the reader that was closed</param>
		void CloseReader(IDataReader rdr);
	} // end interface IReaderOwner
}
