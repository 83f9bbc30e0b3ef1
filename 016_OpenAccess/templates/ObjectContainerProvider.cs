// $safeitemname$: opens the database of the connection $connectionid$ and hands out its object
// scopes, and the object containers the objects are copied into for disconnected work. An
// ObjectProvider names it in ObjectContextProviderTypeName.
using OpenAccess;

namespace $rootnamespace$
{
	/// <summary>
	/// Gives the object scopes of the database the connection "$connectionid$" of the config file names.
	/// </summary>
	public class $safeitemname$ : OpenAccess.Util.IObjectScopeProvider, OpenAccess.Util.IObjectContainerProvider
	{
		private static Database theDatabase;
		private static IObjectScope theObjectScope;
		private static OpenAccess.ObjectContainer theObjectContainer;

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

		/// <summary>The object container the application shares.</summary>
		public static OpenAccess.ObjectContainer ObjectContainer()
		{
			if (theObjectContainer == null)
				theObjectContainer = GetNewObjectContainer();
			return theObjectContainer;
		}

		/// <summary>A new, empty object container.</summary>
		public static OpenAccess.ObjectContainer GetNewObjectContainer()
		{
			return new OpenAccess.ObjectContainer();
		}
	}
}
