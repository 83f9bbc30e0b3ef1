/*
 * Extends StateManager with parameterless accessors for the managed instance, its
 * ExtendedPersistenceManager, a short state code and the object id.
 */
using System;
using OpenAccess.SPI.dataobjects;

namespace com.valvirel.spi
{
	using com.ms.vjsharp.cor;
	
	[JavaInterface]    [CLSCompliant(false)]
	[JavaInterfaces("1;OpenAccess/SPI/dataobjects/StateManager;")]
	public interface ExtendedStateManager : StateManager
	{
		PersistenceCapable getPersistenceCapable();

		ExtendedPersistenceManager getPersistenceManager();

		short getState();

		object getObjectId();
	}
}
