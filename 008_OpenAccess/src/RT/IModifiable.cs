namespace OpenAccess.RT
{
	/// <summary>
	/// Tells the data-binding wrappers whether the bound objects may be changed now.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface IModifiable
	{
		bool Modifiable { get; }
	}
}
