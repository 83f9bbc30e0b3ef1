/*
 * Builds TrackedJDOGenieQueue instances for a collection field from four sources: stored
 * CollectionData, the owner's freshly fetched state, a java.util.Collection or a .NET ICollection.
 * The first two pass the stored values through Utils.getObjectsById before construction, and the
 * last two copy the given elements into an array as they are. Each overload hands its array to the
 * queue constructor, which keeps it as the baseline and loads it.
 */
namespace OpenAccess.RT.tracked {
using System;
using java.io;
using System.Collections;

using java.util;
using com.valvirel.core.common;
using com.valvirel.core.jdo.sco;
using com.valvirel.core.jdo;
using com.valvirel.core.common.query;
using com.valvirel.core.metadata;
using OpenAccess.SPI.dataobjects;
using com.ms.vjsharp.lang;
using com.ms.vjsharp.cor;


[JavaInterfaces("2;com/valvirel/core/jdo/sco/ValvirelSCOCollectionFactory;java/io/Serializable;")]
public sealed class TrackedJDOGenieQueueFactory : com.valvirel.core.jdo.sco.ValvirelSCOCollectionFactory, java.io.Serializable
{
    public com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOCollection(OpenAccess.SPI.dataobjects.PersistenceCapable  owner, com.valvirel.core.jdo.ValvirelPMInternal  pm, com.valvirel.core.jdo.ValvirelStateManager  stateManager, com.valvirel.core.common.ValvirelFieldMetaData  fmd, com.valvirel.core.jdo.sco.CollectionData  collectionData) {
      int size = collectionData.valueCount;
      object[]  validatedObjects;
      int i0 = size;
      if(i0 < 0)
        throw new java.lang.NegativeArraySizeException();
      validatedObjects = new object[i0];
      // Only valueCount entries of values are passed, with fmd.isElementTypePC() as the last
      // argument, and the returned array becomes the queue's content.
      validatedObjects = Utils.getObjectsById(collectionData.values, collectionData.valueCount, pm, (com.valvirel.core.metadata.FieldMetaData)fmd, fmd.isElementTypePC());
      com.valvirel.core.jdo.sco.ValvirelSimpleSCO trackedQ = new TrackedJDOGenieQueue(owner, stateManager, fmd, validatedObjects);
      return trackedQ;


    }

    public com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOCollection(OpenAccess.SPI.dataobjects.PersistenceCapable  owner, com.valvirel.core.jdo.ValvirelPMInternal  pm, com.valvirel.core.jdo.ValvirelStateManager  stateManager, com.valvirel.core.common.ValvirelFieldMetaData  fmd) 
    
 {
      com.valvirel.core.common.StatesReturned  stateFetched;
      // Fetches the field with the flag false, then reads the stored array from the state returned
      // for the direct OID, using the metadata's stateFieldNo as the slot. The whole array length
      // is used as the count.
      stateFetched = stateManager.fetchField((com.valvirel.core.metadata.FieldMetaData)fmd, false);
      com.valvirel.core.common.State  sm;
      sm = stateFetched.@get(stateFetched.getDirectOID());
      object[]  valueArray;
      valueArray = (object[])sm.getInternalObjectField(((com.valvirel.core.metadata.FieldMetaData)fmd).stateFieldNo);
      com.valvirel.core.jdo.sco.ValvirelSimpleSCO trackedQ = new TrackedJDOGenieQueue(owner, stateManager, fmd, Utils.getObjectsById(valueArray, valueArray.Length, pm, (com.valvirel.core.metadata.FieldMetaData)fmd, fmd.isElementTypePC()));
      return trackedQ;


    }

    public com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOCollection(OpenAccess.SPI.dataobjects.PersistenceCapable  owner, com.valvirel.core.jdo.ValvirelPMInternal  pm, com.valvirel.core.jdo.ValvirelStateManager  stateManager, com.valvirel.core.common.ValvirelFieldMetaData  fmd, java.util.Collection  collection) 
    
{
      // Elements come from toArray, in the collection's own order.
      com.valvirel.core.jdo.sco.ValvirelSimpleSCO trackedQ = new TrackedJDOGenieQueue(owner, stateManager, fmd, (object[])collection.toArray());
      return trackedQ;


    }

    public com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOCollection(OpenAccess.SPI.dataobjects.PersistenceCapable  owner, com.valvirel.core.jdo.ValvirelPMInternal  pm, com.valvirel.core.jdo.ValvirelStateManager  stateManager, com.valvirel.core.common.ValvirelFieldMetaData  fmd, System.Collections.ICollection  collection) 
    
 {
      int i0 = collection.Count;
      if(i0 < 0)
        throw new java.lang.NegativeArraySizeException();
      object[] objects = new object[i0];
      // CopyTo fills the array in enumeration order, starting at index 0.
      collection.CopyTo((System.Array)objects, 0);
      com.valvirel.core.jdo.sco.ValvirelSimpleSCO trackedQ = new TrackedJDOGenieQueue(owner, stateManager, fmd, objects);
      return trackedQ;


    }
    
    public TrackedJDOGenieQueueFactory() {
    }
    
    [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;"), com.ms.vjsharp.cor.JavaFlags(4227077)]
    public object MemberwiseClone()
    {
    ObjectImpl.clone(this);
    object @object = base.MemberwiseClone();
        return @object;
}
    
    [com.ms.vjsharp.cor.JavaFlags(4227073)]
    public override string ToString()
    {
    string @string = ObjectImpl.jloToString(this);
        return @string;
    }
}
}//end of namespace OpenAccess.RT.tracked
