namespace OpenAccess.Util
{
	/// <summary>
	/// Marks a class that hands out object scopes through its static ObjectScope() and
	/// GetNewObjectScope() methods (the ObjectScopeProvider the add-in generates). The forms
	/// designer lists such classes as the ObjectContextProviderTypeName of an ObjectProvider.
	/// </summary>
	public interface IObjectScopeProvider
	{
	}
}
