/*
 * Builds tracked stack field values for a persistent owner and hands each one an object array of
 * elements. Stored collection data and the state-manager fetch both resolve their elements through
 * Utils.getObjectsById, with isElementTypePC telling it whether the elements are persistent types.
 * The Java collection and .NET collection overloads only put the elements into an array and leave
 * pm unused.
 */
using System;
using com.valvirel.core.common;
using com.valvirel.core.jdo.sco;
using com.valvirel.core.metadata;
using java.util;
using OpenAccess.SPI.dataobjects;
using System.Collections;
namespace OpenAccess.RT.tracked
{

    [com.ms.vjsharp.cor.JavaInterfaces("2;com/valvirel/core/jdo/sco/ValvirelSCOCollectionFactory;java/io/Serializable;")]
    public sealed class TrackedJDOGenieStackFactory : ValvirelSCOCollectionFactory, java.io.Serializable
    {

        public  ValvirelSimpleSCO createSCOCollection(PersistenceCapable owner,
                                            com.valvirel.core.jdo.ValvirelPMInternal     pm,
                                            com.valvirel.core.jdo.ValvirelStateManager   stateManager,
                                            ValvirelFieldMetaData             fmd,
                                            CollectionData                   collectionData)
        {
            int      count  = collectionData.valueCount;
            object[]   values;
            {
                int length = count;
                if (length < 0) throw new java.lang.NegativeArraySizeException();
                values = new object[length];
            }
            // Resolves only the first valueCount slots of collectionData.values. Unlike the
            // sorted-map factory, this passes the resolved array directly and leaves
            // collectionData unchanged.
            values = com.valvirel.core.common.Utils.getObjectsById(
                collectionData.values, collectionData.valueCount, pm, (FieldMetaData)fmd, 
                fmd.isElementTypePC());
            return (ValvirelSimpleSCO)new TrackedJDOGenieStack(owner, 
                stateManager, fmd, values);
        }

        public ValvirelSimpleSCO createSCOCollection(PersistenceCapable owner, 
                                         com.valvirel.core.jdo.ValvirelPMInternal pm, 
                                         com.valvirel.core.jdo.ValvirelStateManager stateManager,
                                         ValvirelFieldMetaData fmd)
        {
            // Fetches the field and takes the state for the direct OID. The slot at stateFieldNo
            // must hold an object array, and its full length is used as the element count.
            StatesReturned    states = stateManager.fetchField((FieldMetaData)fmd, false);
            object[]    field  = (object[])states.get(states.getDirectOID()).
                getInternalObjectField(((FieldMetaData)fmd).stateFieldNo);
            return new TrackedJDOGenieStack(owner, stateManager, fmd, 
                com.valvirel.core.common.Utils.getObjectsById(field, field.Length, pm, (FieldMetaData)fmd, 
                fmd.isElementTypePC()));
        }

        public ValvirelSimpleSCO createSCOCollection(PersistenceCapable owner, 
                                         com.valvirel.core.jdo.ValvirelPMInternal pm, 
                                         com.valvirel.core.jdo.ValvirelStateManager stateManager,
                                         ValvirelFieldMetaData fmd, java.util.Collection collection)
        {
            // The toArray result is handed to the stack without a further copy and without
            // resolving elements by id.
            return new TrackedJDOGenieStack(owner, stateManager, fmd, 
                                          (object[]) collection.toArray());
        }

        public ValvirelSimpleSCO createSCOCollection(PersistenceCapable owner, 
                                         com.valvirel.core.jdo.ValvirelPMInternal pm, 
                                         com.valvirel.core.jdo.ValvirelStateManager stateManager,
                                         ValvirelFieldMetaData fmd,
                                         ICollection collection)
        {
            object[] arr;
            {
                // Copies the elements into a new array of exactly Count slots, in the order CopyTo
                // writes them, so later changes to the source collection do not reach the stack.
                int length = collection.Count;
                if (length < 0) throw new java.lang.NegativeArraySizeException();
                arr = new object[length];
            }
            collection.CopyTo(arr, 0);
            return new TrackedJDOGenieStack(owner, stateManager, fmd, arr);
        }

        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
        [com.ms.vjsharp.cor.JavaFlags(4227076)]
        public object MemberwiseClone()
        {
            com.ms.vjsharp.lang.ObjectImpl.clone(this);
            return base.MemberwiseClone();
        }

        [com.ms.vjsharp.cor.JavaFlags(4227073)]
        public override String ToString()
        {
            return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
        }
    }
}
