/*
 * Short codes for lifecycle states; ExtendedStateManager.getState returns a short, the same type
 * as these codes. Every value is distinct: 0 through 27 are each used once, then the odd numbers
 * 29 to 39, so 28, 30, 32, 34, 36 and 38 are unused. Declaration order does not follow numeric
 * order, since HOLLOW is 14 and PERSISTENT_CLEAN is 27. Compare states by name, never by range.
 */
using System;
namespace com.valvirel.spi
{
	/// <summary> JDO Lifecycle states.</summary>
	[CLSCompliant(false)]
	public interface JDOPersistenceStates
	{
		const short TRANSIENT = 1;
		
		/// <summary>
		/// Within each family the FRESH, PENDING, FLUSHED and NOTIFY variants step by 2, here 3, 5,
		/// 7 and 9.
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
		
		/// <summary>
		/// The deleted families use even codes: 0 to 6 here, 8 to 12 for new-deleted, and 20 to 24
		/// for new-flushed-deleted.
		/// </summary>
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
		
		const short TRANSIENT_CLEAN = 29;
		const short TRANSIENT_DIRTY = 31;
		
		/// <summary>
		/// This code is even, unlike TRANSIENT_DIRTY at 31.
		/// </summary>
		const short TRANSIENT_DIRTY_NOTIFY = 18;
		
		const short PERSISTENT_NEW_FLUSHED_DELETED_FRESH = 20;
		const short PERSISTENT_NEW_FLUSHED_DELETED_PENDING = 22;
		const short PERSISTENT_NEW_FLUSHED_DELETED_FLUSHED = 24;
		
		/// <summary>
		/// This family continues the odd sequence after TRANSIENT_DIRTY, at 33, 35, 37 and 39.
		/// </summary>
		const short PERSISTENT_NEW_FLUSHED_DIRTY_FRESH = 33;
		const short PERSISTENT_NEW_FLUSHED_DIRTY_PENDING = 35;
		const short PERSISTENT_NEW_FLUSHED_DIRTY_FLUSHED = 37;
		const short PERSISTENT_NEW_FLUSHED_DIRTY_NOTIFY = 39;
		
		const short UNUSABLE = 26;
	}
}
