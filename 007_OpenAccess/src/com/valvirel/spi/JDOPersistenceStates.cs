/*
 * Defines 34 distinct short state codes from 0 to 39, of the same type that
 * ExtendedStateManager.getState returns. Every name containing DELETED has an even value, as do
 * HOLLOW, PERSISTENT_NON_TRANSACTIONAL, TRANSIENT_DIRTY_NOTIFY and UNUSABLE; every other code is
 * odd.
 */
namespace com.valvirel.spi
{
	using System;
	using com.ms.vjsharp.cor;
	
	[JavaInterface]    [CLSCompliant(false)]
	public interface JDOPersistenceStates
	{
		const short TRANSIENT = 1;
		/// <summary>
		/// The FRESH, PENDING, FLUSHED and NOTIFY variants of one family step by 2, for example 3,
		/// 5, 7 and 9 here, and the DELETED families follow the same step.
		/// </summary>
		const short PERSISTENT_NEW_FRESH = 3;
		const short PERSISTENT_NEW_PENDING = 5;
		const short PERSISTENT_NEW_FLUSHED = 7;
		const short PERSISTENT_NEW_NOTIFY = 9;
		const short PERSISTENT_NEW_PROVISIONAL_FRESH = 11;
		const short PERSISTENT_NEW_PROVISIONAL_PENDING = 13;
		const short PERSISTENT_NEW_PROVISIONAL_FLUSHED = 15;
		const short PERSISTENT_NEW_PROVISIONAL_NOTIFY = 17;
		const short PERSISTENT_DIRTY_FRESH = 19;
		const short PERSISTENT_DIRTY_PENDING = 21;
		const short PERSISTENT_DIRTY_FLUSHED = 23;
		const short PERSISTENT_DIRTY_NOTIFY = 25;
		const short PERSISTENT_HOLLOW_DELETED_FRESH = 0;
		const short PERSISTENT_READ_DELETED_FRESH = 2;
		const short PERSISTENT_DELETED_PENDING = 4;
		const short PERSISTENT_DELETED_FLUSHED = 6;
		const short PERSISTENT_NEW_DELETED_FRESH = 8;
		const short PERSISTENT_NEW_DELETED_PENDING = 10;
		const short PERSISTENT_NEW_DELETED_FLUSHED = 12;
		const short HOLLOW = 14;
		const short PERSISTENT_CLEAN = 27;
		const short PERSISTENT_NON_TRANSACTIONAL = 16;
		/// <summary>
		/// The values 28, 30, 32, 34, 36 and 38 are not assigned to any state.
		/// </summary>
		const short TRANSIENT_CLEAN = 29;
		const short TRANSIENT_DIRTY = 31;
		const short TRANSIENT_DIRTY_NOTIFY = 18;
		const short PERSISTENT_NEW_FLUSHED_DELETED_FRESH = 20;
		const short PERSISTENT_NEW_FLUSHED_DELETED_PENDING = 22;
		const short PERSISTENT_NEW_FLUSHED_DELETED_FLUSHED = 24;
		const short PERSISTENT_NEW_FLUSHED_DIRTY_FRESH = 33;
		const short PERSISTENT_NEW_FLUSHED_DIRTY_PENDING = 35;
		const short PERSISTENT_NEW_FLUSHED_DIRTY_FLUSHED = 37;
		const short PERSISTENT_NEW_FLUSHED_DIRTY_NOTIFY = 39;
		const short UNUSABLE = 26;
	}
}
