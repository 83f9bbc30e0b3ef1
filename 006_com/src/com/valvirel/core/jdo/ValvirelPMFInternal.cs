using System;
using com.ms.vjsharp.cor;

namespace com.valvirel.core.jdo
{
	/// <summary>
	/// The factory as the runtime sees it: it is initialized once, and creates the real
	/// persistence managers.
	/// </summary>
	[JavaInterface]
	public interface ValvirelPMFInternal : ValvirelPersistenceManagerFactory
	{
		/// <summary>Builds the storage manager factory and the model; runs once.</summary>
		void init();

		ValvirelPersistenceManagerImp createValvirelPersistenceManagerImp();
	}
}
