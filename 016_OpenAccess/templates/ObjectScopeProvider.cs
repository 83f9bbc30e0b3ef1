// $safeitemname$: opens the database of the connection $connectionid$ and hands out its object
// scopes. An ObjectProvider names it in ObjectContextProviderTypeName and calls its static
// ObjectScope() (the shared scope) or GetNewObjectScope() (a scope of its own).
using OpenAccess;

namespace $rootnamespace$
{
	/// <summary>
	/// Gives the object scopes of the database the connection "$connectionid$" of the config file names.
	/// </summary>
	public class $safeitemname$ : OpenAccess.Util.IObjectScopeProvider
	{
		private static Database theDatabase;
		private static IObjectScope theObjectScope;

		/// <summary>The database of the connection.</summary>
		public static Database Database()
		{
			if (theDatabase == null)
				theDatabase = OpenAccess.Database.Get("$connectionid$");
			return theDatabase;
		}

		/// <summary>The object scope the application shares.</summary>
		public static IObjectScope ObjectScope()
		{
			if (theObjectScope == null)
				theObjectScope = GetNewObjectScope();
			return theObjectScope;
		}

		/// <summary>A new object scope of its own.</summary>
		public static IObjectScope GetNewObjectScope()
		{
			return Database().GetObjectScope();
		}
	}
}
