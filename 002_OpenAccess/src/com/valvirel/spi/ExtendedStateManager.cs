using System;
namespace com.valvirel.spi
{
	
	using StateManager = OpenAccess.SPI.dataobjects.StateManager;
	using PersistenceCapable = OpenAccess.SPI.dataobjects.PersistenceCapable;
	/// <summary>
	/// State manager that can also return its instance, manager, state and object id.
	/// </summary>
	[CLSCompliant(false)]
	public interface ExtendedStateManager:StateManager
	{
		/// <summary> Get the persistence Capable Object.
		/// </summary>
		PersistenceCapable getPersistenceCapable();
		
		/// <summary> Get the ExtendedPersistenceManager.
		/// </summary>
		ExtendedPersistenceManager getPersistenceManager();
		

		/// <summary>
		/// Get the persistent state.
		/// </summary>
		short getState();


		/// <summary>
		/// Get the persistence capable object id.
		/// </summary>
		System.Object getObjectId();
	}
}
