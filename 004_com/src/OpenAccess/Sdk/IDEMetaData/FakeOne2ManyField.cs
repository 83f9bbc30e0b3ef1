namespace OpenAccess.Sdk.IDEMetaData
{
	/// <summary>
	/// Marks the field standing in for the unnamed foreign-key column on the inverse side of a
	/// one-to-many collection, so that the add-in can tell it from a real field.
	/// </summary>
	[com.ms.vjsharp.cor.JavaInterface]
	public interface FakeOne2ManyField
	{
	}
}
