/*
 * Builds DetachSCOLinkedList instances for detached list fields, either from stored collection
 * data or from an existing java.util.Collection. The overloads that take no data or a
 * System.Collections.ICollection throw instead of building a list.
 */
namespace com.valvirel.core.jdo.sco.detached {
    using System;
    using com.ms.vjsharp.cor;
    using OpenAccess.SPI.dataobjects;

    [JavaInterfaces("2;com/valvirel/core/jdo/sco/ValvirelSCOCollectionFactory;java/io/Serializable;")]
    public class DetachSCOLinkedListFactory : com.valvirel.core.jdo.sco.ValvirelSCOCollectionFactory, java.io.Serializable
    {
        public virtual com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOCollection(PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd, com.valvirel.core.jdo.sco.CollectionData collectionData) {
            // Passes the stored values, their count, the field metadata and whether the element
            // type is persistence-capable to Utils.getObjectsById. The resulting array goes to the
            // list constructor, which adds its elements in array order.
            com.valvirel.core.jdo.sco.ValvirelSimpleSCO retValue = new com.valvirel.core.jdo.sco.detached.DetachSCOLinkedList(owner, stateManager, fmd, com.valvirel.core.common.Utils.getObjectsById(collectionData.values, collectionData.valueCount, pm, (com.valvirel.core.metadata.FieldMetaData)fmd, fmd.isElementTypePC()));
            return retValue;
        }

        public virtual com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOCollection(PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd) {
            // Throws the binding layer's not-implemented exception, so a detached list cannot be
            // created without initial data.
            throw com.valvirel.core.common.BindingSupportImpl.getInstance().notImplemented("This method should not be called for \'Detached\' collection/map\'s");
        }

        public virtual com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOCollection(PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd, java.util.Collection collection) {
            // toArray takes a snapshot of the collection, so later changes to it do not reach the
            // new list. An empty collection yields an empty list.
            com.valvirel.core.jdo.sco.ValvirelSimpleSCO retValue = new com.valvirel.core.jdo.sco.detached.DetachSCOLinkedList(owner, stateManager, fmd, ((Object[])collection.toArray()));
            return retValue;
        }

        public virtual com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOCollection(PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd, System.Collections.ICollection collection) {
            // The System.Collections.ICollection overload is not supported and throws an internal
            // error from the binding support.
            throw com.valvirel.core.common.BindingSupportImpl.getInstance().@internal("");
        }

        [JavaFlags(4227076)]
        [JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
        public virtual Object MemberwiseClone()
        {
            // ObjectImpl.clone is called before the shallow MemberwiseClone copy; ToString below
            // likewise goes through ObjectImpl.jloToString.
            com.ms.vjsharp.lang.ObjectImpl.clone(this);
            Object _tmp8 = base.MemberwiseClone();
            return _tmp8;
        }

        [JavaFlags(4227073)]
        public override String ToString()
        {
            String _tmp9 = com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
            return _tmp9;
        }
    }
}
