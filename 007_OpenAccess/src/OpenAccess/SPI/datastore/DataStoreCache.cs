namespace OpenAccess.SPI.datastore
{
	using System;
	using com.ms.vjsharp.cor;

	/// <summary>
	/// The second-level cache of a persistence manager factory
	/// (<see cref="OpenAccess.RT.PersistenceManagerFactory.getDataStoreCache"/>).
	/// </summary>
	[JavaInterface]    [CLSCompliant(false)]
	public interface DataStoreCache
	{
	}
}
