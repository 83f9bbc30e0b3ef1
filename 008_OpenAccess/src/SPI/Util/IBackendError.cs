namespace OpenAccess.SPI.Util
{
	/// <summary>
	/// An error reported by the backend, carried by an <see cref="OpenAccess.OpenAccessException"/>.
	/// </summary>
	public interface IBackendError
	{
		string Description { get; }

		/// <summary>
		/// The object the error is about, or null.
		/// </summary>
		IObjectId ObjectId { get; }
	}
}
