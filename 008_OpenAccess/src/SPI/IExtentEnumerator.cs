namespace OpenAccess.SPI
{
	/// <summary>
	/// An enumerator that knows the number of its results.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface IExtentEnumerator
	{
		int Count { get; }
	}
}
