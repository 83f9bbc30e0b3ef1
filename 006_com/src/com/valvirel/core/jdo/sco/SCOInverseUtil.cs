using System;
using OpenAccess.SPI.dataobjects;

namespace com.valvirel.core.jdo.sco
{
	/// <summary>
	/// Keeps the other side of a managed relationship in step when a collection changes: the
	/// reference of a detail to its master (one-to-many) or the collection on the other side
	/// (many-to-many). inverseFieldNo is the managed field number of the field on the other
	/// side.
	/// </summary>
	public sealed class SCOInverseUtil
	{
		private SCOInverseUtil()
		{
		}

		private static PMProxy pmOf(PersistenceCapable pc)
		{
			return pc.OpenAccessEnhancedGetPersistenceManager() as PMProxy;
		}

		/// <summary>Sets the master reference of detail (taking it from a previous master).</summary>
		public static void addMasterOnDetail(Object detail, PersistenceCapable master, int inverseFieldNo)
		{
			PMProxy pm = pmOf(master);
			if (detail == null || pm == null)
				return;
			pm.setMasterOnDetail((PersistenceCapable) detail, inverseFieldNo, master, true);
		}

		/// <summary>Clears the master reference of detail if it still refers to master.</summary>
		public static void removeMasterOnDetail(Object detail, PersistenceCapable master, int inverseFieldNo)
		{
			PMProxy pm = pmOf(master);
			if (detail == null || pm == null)
				return;
			PersistenceCapable d = (PersistenceCapable) detail;
			if (ReferenceEquals(pm.getObjectField(d, inverseFieldNo), master))
				pm.setMasterOnDetail(d, inverseFieldNo, null, false);
		}

		/// <summary>Adds owner to the collection field inverseFieldNo of other.</summary>
		public static void addToOtherSideOfManyToMany(Object other, int inverseFieldNo, PersistenceCapable owner)
		{
			ValvirelManagedSCOCollection col = otherSide(other, inverseFieldNo, owner);
			if (col != null)
				col.manyToManyAdd(owner);
		}

		/// <summary>Removes owner from the collection field inverseFieldNo of other.</summary>
		public static void removeFromOtherSideOfManyToMany(Object other, int inverseFieldNo, PersistenceCapable owner)
		{
			ValvirelManagedSCOCollection col = otherSide(other, inverseFieldNo, owner);
			if (col != null)
				col.manyToManyRemove(owner);
		}

		private static ValvirelManagedSCOCollection otherSide(Object other, int inverseFieldNo, PersistenceCapable owner)
		{
			PMProxy pm = pmOf(owner);
			if (other == null || pm == null)
				return null;
			PersistenceCapable o = (PersistenceCapable) other;
			if (o.OpenAccessEnhancedGetPersistenceManager() == null)
				pm.makePersistent(o);
			return pm.getObjectField(o, inverseFieldNo) as ValvirelManagedSCOCollection;
		}
	}
}
