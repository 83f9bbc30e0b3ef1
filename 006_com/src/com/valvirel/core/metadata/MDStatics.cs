namespace com.valvirel.core.metadata
{
	/// <summary>
	/// Marks the classes that work with the metadata codes: identity types, persistence
	/// modifiers, null value handling, field categories and type codes. The codes themselves
	/// are listed with their names in MDStaticUtils and OpenAccess.RT.Metadata.MDStaticsClass.
	/// </summary>
	public interface MDStatics
	{
	}
}
