using System;
using com.ms.vjsharp.cor;

namespace com.valvirel.core.jdo
{
	/// <summary>
	/// The persistence manager's own extensions to the PersistenceManager interface.
	/// </summary>
	[JavaInterface]
	public interface ValvirelPersistenceManager : com.valvirel.spi.ExtendedPersistenceManager
	{
		/// <summary>True if the instance is persistent and none of its fields are loaded.</summary>
		bool isHollow(Object pc);

		/// <summary>Stops a query that is running on this manager's connection.</summary>
		void cancelQueryExecution();

		/// <summary>Checks one-to-many and many-to-many relationships of the managed instances
		/// for consistency and throws on the first fault.</summary>
		void checkModelConsistency();
	}
}
