/*
 * Turns persistent field values into the forms passed on: collections and maps become
 * CollectionDiff objects, references become OIDs, and dates are returned as given. The doReachable
 * overloads walk a collection, map, array or single instance and hand each non-null element to
 * makeReachablePersistent. For SCO collections and maps, doReachable narrows the walk to the
 * inserted elements first. Embedded references are attached to their owner's state manager, and
 * map keys and values are retrieved with a fetch plan.
 */
using System;
using com.valvirel.core.jdo;
using com.valvirel.core.jdo.sco;
using OpenAccess.SPI.dataobjects;
namespace com.valvirel.core.common
{
	/// <summary> Utility methods for states.</summary>
	public sealed class StateUtil
	{
		/// <summary>
		/// The same Date reference comes back; no copy is made here.
		/// </summary>
		public static java.util.Date getPValueForSCO(java.util.Date date)
		{
			java.util.Date date2 = date;
			return date2;
		}
		
		public static CollectionDiff getPValueForSCO(java.util.Collection col, PersistenceContext pm, ValvirelStateManager sm, com.valvirel.core.metadata.FieldMetaData fmd)
		{
            // Read-only fields give null instead of a diff, so callers must accept a null result.
            if (fmd.isReadOnly)
            {
                return null; // this is not processed
            }
		    CollectionDiff res;
            // SCO collections build their own diff from tracked changes; any other collection is
            // diffed by CollectionDiffUtil against the field metadata.
            if (col is ValvirelSCOCollection)
			    res = ((ValvirelSCOCollection) col).getCollectionDiff(pm);
		    else
			    res = CollectionDiffUtil.getNonSCOCollectionDiff(col, pm, fmd);

            if (fmd.category == 7 && fmd.inverseFieldMetaData != null)
            {  // There might be fake fields to fix
                // Inserted children get this state manager as fake master and deleted children
                // have it removed, which is why the flag goes false and then true.
                if (fmd.inverseFieldMetaData.fake)
                {
                    Object[] values = res.insertedValues;
                    fixFakeFieldsOnChildren(values, pm, fmd.inverseFieldMetaData, sm, false);

                    // The diff is cast to UnorderedCollectionDiff to reach deletedValues; a diff
                    // of another type throws InvalidCastException here.
                    values = ((UnorderedCollectionDiff) res).deletedValues;
                    fixFakeFieldsOnChildren(values, pm, fmd.inverseFieldMetaData, sm, true);
                }
            }

			return res;
		}

        private static void fixFakeFieldsOnChildren(Object[] values, PersistenceContext pm, com.valvirel.core.metadata.FieldMetaData inverseFieldMetaData, ValvirelStateManager sm, bool remove)
        {
            if (values != null)
            {
                // A null entry throws partway through, so children before it have already been
                // updated.
                for (int i = 0; i < values.Length; i++)
                {
                    Object oid = values[i];
                    if (oid == null)
                    {
                        throw BindingSupportImpl.getInstance().invalidOperation("One-to-Many collections may not contain null values.");
                    }
					// The OID is resolved to its instance so that instance's internal state
					// manager can record the master at the inverse field's stateFieldNo.
					PersistenceCapable pc = (PersistenceCapable) pm.getObjectById(oid, false);
					pm.getInternalSM(pc).setFakeMaster(inverseFieldMetaData.stateFieldNo, sm, remove);
                }
            }
        }

        public static CollectionDiff getPValueForSCO(java.util.Map map, PersistenceContext pm, com.valvirel.core.metadata.FieldMetaData fmd)
        {
            if (map is ValvirelSCOMap)
            {
                return ((ValvirelSCOMap)map).getMapDiff(pm);
            }
            else
            {
                // The non-SCO path marks its diff with status 1; the SCO path returns getMapDiff's
                // result unchanged.
                MapDiffUtil mdu = new MapDiffUtil(fmd);
                CollectionDiff res = mdu.getDiff(map, null, pm, false);
                res.status = 1;
                return res;
            }
        }

        public static Object getPValueForRef(PersistenceCapable sc, PersistenceContext pm)
		{     	
			Object oid = pm.getInternalOID(sc);
			return oid;
		}
		
		public static void  doReachable(java.util.Collection col, ValvirelPersistenceManagerImp sm, bool provisional)
		{
			if (col is ValvirelSCOCollection)
			{
				// Only the elements inserted into an SCO collection are walked; a null result ends
				// the call.
				col = ((ValvirelSCOCollection)col).getInserted(sm);
			}
			if (col == null)
				return ;
			java.util.Iterator i = col.iterator();
			while (i.hasNext())
			{
				Object o = i.next();
				if (o != null)
					sm.makeReachablePersistent(o, provisional);
			}
		}
		
        public static void  doReachable(java.util.Map map, ValvirelPersistenceManagerImp sm, com.valvirel.core.metadata.FieldMetaData fmd, bool provisional)
		{
			if (map is ValvirelSCOMap)
            {
                map = ((ValvirelSCOMap) map).getInserted(sm);
            }
            if (map == null)
                return ;
			// These flags choose which side of each entry is passed on; with only valRef true,
			// values become reachable and keys are skipped.
			bool keyRef = fmd.isMapKeyRef();
			bool valRef = fmd.isMapValueRef();
			java.util.Set entrySet = map.entrySet();
            java.util.Iterator i = entrySet.iterator();
            while (i.hasNext())
            {
                java.util.Map.Entry entry = (java.util.Map.Entry) i.next();
                if (keyRef)
                    sm.makeReachablePersistent(entry.getKey(), provisional);
                if (valRef)
                    sm.makeReachablePersistent(entry.getValue(), provisional);
            }
        }
		
		public static void doReachable(Object[] array, ValvirelPersistenceManagerImp sm, bool provisional)
		{
			// The array itself must be non-null; null elements are skipped.
			for (int i = 0; i < array.Length; i++)
			{
				if (array[i] != null)
					sm.makeReachablePersistent(array[i], provisional);
			}
		}
		
		public static void doReachable(PersistenceCapable pc, ValvirelPersistenceManagerImp sm, bool provisional)
		{
			sm.makeReachablePersistent(pc, provisional);
		}

        public static void doReachableEmbeddedReference(PersistenceCapable pc, ValvirelPersistenceManagerImp pm, PCStateMan sm, com.valvirel.core.metadata.FieldMetaData fmd)
		{
			// The instance's own persistence manager is unwrapped from PMProxy and must be either
			// none or this one.
			OpenAccess.RT.PersistenceManager pm1 = pc.OpenAccessEnhancedGetPersistenceManager();
			if (pm1 != null)
				pm1 = ((PMProxy) pm1).getRealPM();
			if (pm1 != null && (!((System.Object) pm1 == (System.Object) pm)))
			{
				// If the embedded instance is not managed by us we must
				// throw an exception because this sharing not supported.
				throw BindingSupportImpl.getInstance().unsupported("Sharing of embedded instances is not supported");
			}

			// If this manager already manages the instance, it must be under the same owning state
			// manager sm, or sharing is rejected. If it is unmanaged, a new embedded state manager
			// is created.
			PCStateMan sm2 = pm.getSMIfManaged(pc);
			if (sm2 != null)
			{
				// If the embedded instance is already managed by us we
				// must make sure that it is managed by us as an
				// embededded instance for this field.
				if (sm2 == sm)
					sm.createEmbeddedSM(pc, fmd);
				else
				// If managed by us but not in the correct place we must
				// throw an exception because this sharing not supported.
					throw BindingSupportImpl.getInstance().unsupported("Sharing of embedded instances is not supported");
			}
			else

				// If it is not managed by us yet create an embedded SM.
				sm.createEmbeddedSM(pc, fmd);
		}
		
		public static void retrieve(java.util.Map map,
                                    ValvirelPersistenceManagerImp sm,
                                    com.valvirel.core.metadata.FieldMetaData fmd,
                                    com.valvirel.core.metadata.FetchPlanIF fPlan)
        {
			// Unlike doReachable, the map must be non-null and SCO maps are not narrowed to
			// inserted entries, so every flagged key or value goes through retrieveImp.
			bool keyRef = fmd.isMapKeyRef();
			bool valRef = fmd.isMapValueRef();
            java.util.Set entrySet = map.entrySet();
            java.util.Iterator mapiter = entrySet.iterator();
            while (mapiter.hasNext())
            {
                java.util.Map.Entry entry = (java.util.Map.Entry) mapiter.next();
                if (keyRef)
                    sm.retrieveImp(entry.getKey(), fPlan);
                if (valRef)
                    sm.retrieveImp(entry.getValue(), fPlan);
            }
		}
	}
}
