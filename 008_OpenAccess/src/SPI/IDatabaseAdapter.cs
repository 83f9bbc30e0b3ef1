using System;

namespace OpenAccess.SPI
{
	/// <summary>
	/// The backend side of a <see cref="OpenAccess.Database"/>: opens object scopes on the
	/// connection the database was created for.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	[CLSCompliant(false)]
	public interface IDatabaseAdapter
	{
		IObjectScope GetObjectScope();

		IObjectScope GetObjectScope(string username, string password);

		string ConnectionURL { get; }

		/// <summary>
		/// Null when the database was opened by URL.
		/// </summary>
		string ConnectionId { get; }

		/// <summary>
		/// Closes the open object scopes, rolling back their transactions when asked to, and
		/// releases the connection.
		/// </summary>
		void Close(bool rollbackTransactions);

		int GetClassId(Type t);

		/// <summary>
		/// In milliseconds; see <see cref="OpenAccess.IDatabaseProperties.ConnectionTimeout"/>.
		/// </summary>
		long ConnectionTimeout { get; set; }

		ITransactionProperties DefaultTransactionProperties { get; }

		com.valvirel.spi.BlobAdapter MakeBlob(IObjectScope os, short flags);
	}
}
