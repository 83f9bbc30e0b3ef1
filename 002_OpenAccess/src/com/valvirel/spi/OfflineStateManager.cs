using System;
using com.ms.vjsharp.cor;
using ObjectRepository = com.valvirel.ObjectRepository;

#pragma warning disable 1591

namespace com.valvirel.spi
{
    /// <summary>
    /// The JavaInterfaces attribute must name the same base interface as the declaration,
    /// ExtendedStateManager, or the J# runtime sees a different hierarchy.
    /// </summary>
    [com.ms.vjsharp.cor.JavaInterfaces("1;com/valvirel/spi/ExtendedStateManager;")]
    [com.ms.vjsharp.cor.JavaInterface]
    [System.CLSCompliant(false)]
    public interface OfflineStateManager : ExtendedStateManager
    {
        /// <summary>
        /// This sets the object id of this StateManager. This method should only be used
        /// if the id of this StataManager changes.
        /// </summary>
        void setObjectId(object id);

        /// <summary>
        /// Check if this instance is a proxy.
        /// </summary>
        bool isProxy();

        /**
        * Mark this instance as deleted.
        */
        void markDeleted();

        /**
        * Mark this instance as new.
        */
        void markAdded();

        /**
        * Mark this instance as having persistent deleted.
        */
        void markPersistentDeleted();

        /**
        * Is this instance clean?
        */
        bool isClean();

        /**
        * Set this instance as clean.
        */
        void setClean();

        /**
        * Set this instance as dirty.
        */
        void setDirty();

        /**
        * Is a field loaded for the primary PC?  Always answers true for a
        * normal database cache.
        */
        bool isLoaded(int slot);

        /**
        * Get the opaque obj for the optimistic locking strategy used by this
        * StateManager or null if it has no info relevent to locking.
        *
        * @see com.valvirel.core.LockHandler
        */
        object getOptLockInfo();

        /**
        * Set this opaque obj for the optimistic locking strategy used by this
        * StateManager.
        *
        * @see com.valvirel.core.LockHandler
        */
        void setOptLockInfo(object o);

        /**
        * Add any reference fields of this instance to the supplied list. Do
        * not add the id of this StateManager or any managed SCOs.
        * @param referencedObjs Contains CRefs of the found objects.
        */
        void getReferencedObjects(ObjectRepository.ReferenceCollector referencedObjs, OpenAccess.SPI.dataobjects.PersistenceCapable FCOorItsSCO);

        /**
        * These three methods are called by the repository merger. The
        * mergers asks the org state manager of an instance for a state manager
        * to copy the data from the current PC instance. After that, all
        * fields are copied by calling SM.preSetXXXField... and
        * SM.preSetXXXField for all fields. Finally SM.endFillFields is
        * called on the filler state manager.
        * The filler instance need not implement any StateManager methods
        * except the preSetXXX methods and may be just a thin wrapper around
        * the calling methods from other state managers. This approach is
        * necessary because several mergers can copy fields in parallel and
        * may access shared StateManagers. The use of the filler object
        * prevents any concurrency problems.
        */

        object[] getData();

        /// <summary>
        /// Slot numbers of the fields this state manager holds; read together with getData when a
        /// copy is filled.
        /// </summary>
        int[] getManagedFields();

        /// <summary>
        /// Fills a newly created instance with this copy's data through the merger rather than
        /// through the fill cycle.
        /// </summary>
        void FillNewObject(OpenAccess.SPI.dataobjects.PersistenceCapable pc,
                            ObjectRepositoryMerger mrg,
                            OpenAccess.SPI.dataobjects.StateManager sm);

        /// <summary>
        /// Called on the original state manager; the returned filler takes the preSetXXXField calls
        /// for toPC, so parallel mergers never write into a shared state manager.
        /// </summary>
        OpenAccess.SPI.dataobjects.StateManager BeginFillFields(OpenAccess.SPI.dataobjects.StateManager pcsm,
            OpenAccess.SPI.dataobjects.PersistenceCapable toPC,
            ObjectRepositoryMerger m);

        /// <summary>
        /// Must close every BeginFillFields, given the same filler that call returned.
        /// </summary>
        void EndFillFields(OpenAccess.SPI.dataobjects.StateManager filler);

        /// <summary>
        /// Makes a copy of pc for the given manager; dfg lists the slot numbers to copy.
        /// </summary>
        void CreateCopy(OpenAccess.SPI.dataobjects.PersistenceCapable pc, OpenAccess.SPI.dataobjects.StateManager sm,
            ExtendedPersistenceManager pm, int[] dfg);

        /**
        * Get the PC instance managed by this without passivating it.
        */
        OpenAccess.SPI.dataobjects.PersistenceCapable getPCNoCreate();

        /// <summary>
        /// Ties this copy to the repository it is merged into; getRepository gives back whatever
        /// was set last.
        /// </summary>
        void setRepository(ObjectRepository repos);

        ObjectRepository getRepository();
    }
}
