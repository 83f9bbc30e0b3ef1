namespace OpenAccess.SPI
{
	/// <summary>
	/// Receives the messages of a schema task; may be null where no output is wanted.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface IOutputAdapter
	{
		void LogInfo(string msg);

		void LogWarning(string msg);

		void LogError(string msg);
	}
}
