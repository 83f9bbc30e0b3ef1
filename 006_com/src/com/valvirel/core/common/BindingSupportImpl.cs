using System;

namespace com.valvirel.core.common
{
	/// <summary>
	/// The engine's access to the exception factory. It is the same object as
	/// OpenAccess.RT.BindingSupportImpl.Instance of the API assembly, so every exception the
	/// engine throws is one of the API's exception types.
	/// </summary>
	public sealed class BindingSupportImpl
	{
		/// <summary>Name of the persistence manager in messages ("The 'ObjectScope' is already closed").</summary>
		public const String PERSISTENCEMANAGER = "ObjectScope";

		/// <summary>Name of the persistence manager factory in messages.</summary>
		public const String PERSISTENCEMANAGERFACTORY = "Database";

		private BindingSupportImpl()
		{
		}

		public static com.valvirel.spi.BindingSupportIfc getInstance()
		{
			return OpenAccess.RT.BindingSupportImpl.Instance;
		}
	}
}
