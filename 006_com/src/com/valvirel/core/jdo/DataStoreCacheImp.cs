using System;

namespace com.valvirel.core.jdo
{
	/// <summary>
	/// The shared cache of a factory as user code sees it (PersistenceManagerFactory
	/// .getDataStoreCache()).
	/// </summary>
	public class DataStoreCacheImp : OpenAccess.SPI.datastore.DataStoreCache
	{
		private readonly PersistenceManagerFactoryBase pmf;

		public DataStoreCacheImp(PersistenceManagerFactoryBase pmf)
		{
			this.pmf = pmf;
		}
	}
}
