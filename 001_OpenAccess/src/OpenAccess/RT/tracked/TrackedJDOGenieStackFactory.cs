namespace OpenAccess.RT.tracked
{
    /// <summary>
    /// Factory for stack fields, building each from loaded data, the field state or a caller's
    /// collection.
    /// </summary>
    [com.ms.vjsharp.cor.JavaInterfaces("2;com/valvirel/core/jdo/sco/ValvirelSCOCollectionFactory;java/io/Serializable;")]
    public sealed class TrackedJDOGenieStackFactory : com.valvirel.core.jdo.sco.ValvirelSCOCollectionFactory, java.io.Serializable
    {
        /// <summary>
        /// Creates and returns a new TrackedJDOGenieStack
        /// </summary>
        /// <param name="owner">
        /// the persistent object our SCO belongs
        /// to.
        /// </param>
        /// <param name="pm">
        /// the PersistenceManager used.
        /// </param>
        /// <param name="collectionData">
        /// SCO fields to be loaded.
        /// </param>
        /// <returns>a SCO instance.</returns>
        public com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOCollection(OpenAccess.SPI.dataobjects.PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd, com.valvirel.core.jdo.sco.CollectionData collectionData)
        {
            int size = collectionData.valueCount;
            object[] values;
            {
                int length = size;
                if (length >= 0)
                {
                }
                else
                {
                    throw new java.lang.NegativeArraySizeException();
                }
                values = new object[length];
            }
            // Replaces the array just allocated; that allocation only serves as the negative-count
            // check, so a negative valueCount throws before lookup.
            values = com.valvirel.core.common.Utils.getObjectsById(collectionData.values, collectionData.valueCount, pm, (com.valvirel.core.metadata.FieldMetaData)fmd, fmd.isElementTypePC());
            // The resolved array is passed straight to the stack without copying it.
            com.valvirel.core.jdo.sco.ValvirelSimpleSCO res = new TrackedJDOGenieStack(owner, stateManager, fmd, values);
            return res;
        }
        
        /// <summary>
        /// Creates and returns a new TrackedJDOGenieStack
        /// </summary>
        /// <param name="owner">
        /// the persistent object our SCO belongs
        /// to.
        /// </param>
        /// <param name="pm">
        /// the PersistenceManager used.
        /// </param>
        /// <param name="stateManager">
        /// the StateManager used for this SCO
        /// </param>
        /// <param name="fmd">
        /// the FieldMetaData for this SCO
        /// </param>
        /// <returns>a SCO instance.</returns>
        public com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOCollection(OpenAccess.SPI.dataobjects.PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd)
        {
            com.valvirel.core.common.StatesReturned states = stateManager.fetchField((com.valvirel.core.metadata.FieldMetaData)fmd, false);
            // The fetched field state is expected to be an object array; any other type fails the
            // cast with InvalidCastException.
            object[] dataArray = (object[])states.get(states.getDirectOID()).getInternalObjectField(((com.valvirel.core.metadata.FieldMetaData)fmd).stateFieldNo);
            // Uses the full array length as the count, unlike the collectionData overload, which
            // uses valueCount.
            com.valvirel.core.jdo.sco.ValvirelSimpleSCO res = new TrackedJDOGenieStack(owner, stateManager, fmd, com.valvirel.core.common.Utils.getObjectsById(dataArray, dataArray.Length, pm, (com.valvirel.core.metadata.FieldMetaData)fmd, fmd.isElementTypePC()));
            return res;
        }
        
        /// <summary>
        /// Creates and returns a new TrackedJDOGenieStack
        /// </summary>
        /// <param name="owner">
        /// the persistent object our SCO belongs
        /// to.
        /// </param>
        /// <param name="pm">
        /// the PersistenceManager used.
        /// </param>
        /// <param name="stateManager">
        /// the StateManager used for this SCO
        /// </param>
        /// <param name="fmd">
        /// field meta-data
        /// </param>
        /// <param name="collection">
        /// data to populate the SCO
        /// </param>
        /// <returns>a SCO instance.</returns>
        public com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOCollection(OpenAccess.SPI.dataobjects.PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd, java.util.Collection collection)
        {
            // The array cast expects toArray to give an object array; any other array type fails
            // the cast.
            com.valvirel.core.jdo.sco.ValvirelSimpleSCO res = new TrackedJDOGenieStack(owner, stateManager, fmd, (object[]) collection.toArray());
            return res;
        }
        
        /// <summary>
        /// Creates and returns a new TrackedJDOGenieStack
        /// </summary>
        /// <param name="owner">
        /// the persistent object our SCO belongs
        /// to.
        /// </param>
        /// <param name="pm">
        /// the PersistenceManager used.
        /// </param>
        /// <param name="stateManager">
        /// the StateManager used for this SCO
        /// </param>
        /// <param name="fmd">
        /// field meta-data
        /// </param>
        /// <param name="collection">
        /// data to populate the SCO
        /// </param>
        /// <returns>a SCO instance.</returns>
        public com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOCollection(OpenAccess.SPI.dataobjects.PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd, System.Collections.ICollection collection)
        {
            object[] a;
            {
                int length = collection.Count;
                if (length >= 0)
                {
                }
                else
                {
                    throw new java.lang.NegativeArraySizeException();
                }
                a = new object[length];
            }
            // CopyTo fills the array in the collection's own enumeration order, which sets the
            // stack's initial order.
            collection.CopyTo(a, 0);
            com.valvirel.core.jdo.sco.ValvirelSimpleSCO res = new TrackedJDOGenieStack(owner, stateManager, fmd, a);
            return res;
        }
        
        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
        [com.ms.vjsharp.cor.JavaFlags(4227077)]
        public object MemberwiseClone()
        {
            object copy = com.ms.vjsharp.lang.ObjectImpl.clone(this);
            object result = base.MemberwiseClone();
            return result;
        }
        
        [com.ms.vjsharp.cor.JavaFlags(4227073)]
        public override string ToString()
        {
            string result = com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
            return result;
        }
    }
}
