/*
 * Creates tracked generic lists for persistent collection fields. Each overload first turns its
 * input into an Object[] of elements. Stored data is resolved with Utils.getObjectsById, either
 * from the given CollectionData or after fetching the field's state. Java and .NET collections are
 * copied as they are. make then builds the closed TrackedJDOGenieGenericIList type for the field's
 * element type and calls its constructor by reflection.
 */
using System;

using java.util;

using com.valvirel.core.common;
using com.valvirel.core.jdo.sco;
using com.valvirel.core.metadata;

using OpenAccess.SPI.dataobjects;

namespace OpenAccess.RT.tracked
{
	public sealed class TrackedJDOGenieGenericIListFactory: ValvirelSCOCollectionFactory, java.io.Serializable
	{
		public ValvirelSimpleSCO createSCOCollection (PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, ValvirelFieldMetaData fmd, CollectionData collectionData)
		{
			int noElements = collectionData.valueCount;
			Object[] elements = new Object[noElements];

			// Only the first valueCount stored values are resolved, according to whether the
			// element type is persistent.
			elements = Utils.getObjectsById (collectionData.values, collectionData.valueCount, pm, (FieldMetaData)fmd, fmd.isElementTypePC ());
			return make (owner, stateManager, fmd, elements);
		}

		public ValvirelSimpleSCO createSCOCollection (PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, ValvirelFieldMetaData fmd)
		{
			StatesReturned sr = stateManager.fetchField ((FieldMetaData)fmd, false);
			// The fetched state holds the field as a plain Object[], and its whole length is
			// resolved.
			Object[] coll = (Object[])(sr.get(sr.getDirectOID ())).getInternalObjectField (((FieldMetaData)fmd).stateFieldNo);
			
			return make (owner, stateManager, fmd, Utils.getObjectsById (coll, coll.Length, pm, (FieldMetaData)fmd, fmd.isElementTypePC ()));
		}

		public ValvirelSimpleSCO createSCOCollection (PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, ValvirelFieldMetaData fmd, java.util.Collection collection)
		{
			return make (owner, stateManager, fmd, (Object[])collection.toArray ());
		}

		public ValvirelSimpleSCO createSCOCollection (PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, ValvirelFieldMetaData fmd, System.Collections.ICollection collection)
		{
			// The array is sized to Count, and CopyTo fills it in the collection's own order
			// starting at index 0.
			Object[] origData = new Object[collection.Count];
			collection.CopyTo (origData, 0);
			return make (owner, stateManager, fmd, origData);
		}

		private ValvirelSimpleSCO make (PersistenceCapable owner, com.valvirel.core.jdo.ValvirelStateManager stateManager, ValvirelFieldMetaData fmd, Object[] origData)
		{
			// The element type comes from the field metadata. The constructor is looked up with
			// exactly these four parameter types, so origData is passed as an object[] argument.
			Type eltype = fmd.getElementType ().ToType ();
			Type listype = typeof (TrackedJDOGenieGenericIList<>);
			Type instListype;
			instListype = (Type)(listype.MakeGenericType (new Type [] {eltype}));
			Type [] tparams = {typeof (PersistenceCapable), typeof (com.valvirel.core.jdo.ValvirelStateManager), typeof (ValvirelFieldMetaData), typeof (object[])}; 
			object [] param = { owner, stateManager, fmd, origData };
			ValvirelSimpleSCO o = (ValvirelSimpleSCO)instListype.GetConstructor (tparams).Invoke (param);
			return o;
		}
	}
}
