using System;
using OpenAccess.Config;

namespace OpenAccess.SPI
{
	/// <summary>
	/// A backend implementation, loaded by name from the runtime assembly by
	/// <see cref="Backends"/>.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	[CLSCompliant(false)]
	public interface IBackend
	{
		/// <summary>
		/// connectionId and configManager are null when the database is opened by URL.
		/// </summary>
		Database GetDatabase(string url, string connectionId, ConfigManager configManager);

		ISchemaAdapter GetSchemaAdapter();

		/// <summary>
		/// Parses the string form of an object id of the given persistent type.
		/// </summary>
		IObjectId ObjectId(Type t, string oidString);

		bool IsExtent(object obj);

		string VerifyLicense();

		/// <summary>
		/// Called once when the process exits.
		/// </summary>
		void OnExit();
	}
}
