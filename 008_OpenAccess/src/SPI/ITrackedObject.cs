namespace OpenAccess.SPI
{
	/// <summary>
	/// Marks a collection that tracks its own changes, so it is not copied like a persistent
	/// object.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface ITrackedObject
	{
	}
}
