/*
 * Builds DetachSCOTreeSet instances for detached set fields, from stored collection data or from
 * an existing java.util.Collection. The overloads without data or with a
 * System.Collections.ICollection throw.
 */
namespace com.valvirel.core.jdo.sco.detached {
    using System;
    using com.ms.vjsharp.cor;
    using OpenAccess.SPI.dataobjects;

    [JavaInterfaces("2;com/valvirel/core/jdo/sco/ValvirelSCOCollectionFactory;java/io/Serializable;")]
    public class DetachSCOTreeSetFactory : com.valvirel.core.jdo.sco.ValvirelSCOCollectionFactory, java.io.Serializable
    {
        public virtual com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOCollection(PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd, com.valvirel.core.jdo.sco.CollectionData collectionData) {
            // Elements come from Utils.getObjectsById over the stored values and their count. The
            // set constructor then applies its null rule: a null in the resulting array cuts
            // loading short for an existing owner and throws for a new one.
            com.valvirel.core.jdo.sco.ValvirelSimpleSCO retValue = new com.valvirel.core.jdo.sco.detached.DetachSCOTreeSet(owner, stateManager, fmd, com.valvirel.core.common.Utils.getObjectsById(collectionData.values, collectionData.valueCount, pm, (com.valvirel.core.metadata.FieldMetaData)fmd, fmd.isElementTypePC()));
            return retValue;
        }

        public virtual com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOCollection(PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd) {
            // Throws not-implemented, so a detached set is only ever created with initial data.
            throw com.valvirel.core.common.BindingSupportImpl.getInstance().notImplemented("This method should not be called for \'Detached\' collection/map\'s");
        }

        public virtual com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOCollection(PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd, java.util.Collection collection) {
            // toArray snapshots the collection. Elements that compare equal under the field
            // comparator collapse into one element of the set.
            com.valvirel.core.jdo.sco.ValvirelSimpleSCO retValue = new com.valvirel.core.jdo.sco.detached.DetachSCOTreeSet(owner, stateManager, fmd, ((Object[])collection.toArray()));
            return retValue;
        }

        public virtual com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOCollection(PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd, System.Collections.ICollection collection) {
            // This input type is not supported and throws an internal error from the binding
            // support.
            throw com.valvirel.core.common.BindingSupportImpl.getInstance().@internal("");
        }

        [JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
        [JavaFlags(4227076)]
        public virtual Object MemberwiseClone()
        {
            // ObjectImpl.clone is called before the shallow MemberwiseClone copy; ToString below
            // likewise goes through ObjectImpl.jloToString.
            com.ms.vjsharp.lang.ObjectImpl.clone(this);
            Object _tmp16 = base.MemberwiseClone();
            return _tmp16;
        }

        [JavaFlags(4227073)]
        public override String ToString()
        {
            String _tmp17 = com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
            return _tmp17;
        }
    }
}
