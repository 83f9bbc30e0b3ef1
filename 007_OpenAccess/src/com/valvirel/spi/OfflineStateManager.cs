/*
 * Declares an interface that adds to ExtendedStateManager a set of operations on managed object
 * state: setting lifecycle flags, checking load status per slot, reading and writing
 * optimistic-lock info, exposing raw data and managed field numbers, binding to an
 * ObjectRepository, and filling or copying PersistenceCapable instances with an
 * ObjectRepositoryMerger or ExtendedPersistenceManager.
 */
namespace com.valvirel.spi {
    using System;
    
    
    /// <summary>
    /// Marked not CLS-compliant; the JavaInterfaces attribute lists ExtendedStateManager as the
    /// interface this one extends.
    /// </summary>
    [System.CLSCompliant(false)]
    [com.ms.vjsharp.cor.JavaInterfaces("1;com/valvirel/spi/ExtendedStateManager;")]
    [com.ms.vjsharp.cor.JavaInterface()]
    public interface OfflineStateManager : ExtendedStateManager {
        
        void setObjectId(object id);
        
        bool isProxy();
        
        void markDeleted();
        
        void markAdded();
        
        void markPersistentDeleted();
        
        bool isClean();
        
        void setClean();
        
        void setDirty();
        
        bool isLoaded(int slot);
        
        object getOptLockInfo();
        
        void setOptLockInfo(object o);
        
        void getReferencedObjects(ObjectRepository.ReferenceCollector referencedObjs, OpenAccess.SPI.dataobjects.PersistenceCapable FCOorItsSCO);
        
        object[] getData();
        
        int[] getManagedFields();
        
        void FillNewObject(OpenAccess.SPI.dataobjects.PersistenceCapable pc, ObjectRepositoryMerger mrg, OpenAccess.SPI.dataobjects.StateManager sm);
        
        /// <summary>
        /// Returns a StateManager, the same type EndFillFields accepts, so a caller can pass the
        /// result on to close the fill.
        /// </summary>
        OpenAccess.SPI.dataobjects.StateManager BeginFillFields(OpenAccess.SPI.dataobjects.StateManager pcsm, OpenAccess.SPI.dataobjects.PersistenceCapable toPC, ObjectRepositoryMerger m);
        
        void EndFillFields(OpenAccess.SPI.dataobjects.StateManager filler);
        
        void CreateCopy(OpenAccess.SPI.dataobjects.PersistenceCapable pc, OpenAccess.SPI.dataobjects.StateManager sm, ExtendedPersistenceManager pm, int[] dfg);
        
        OpenAccess.SPI.dataobjects.PersistenceCapable getPCNoCreate();
        
        void setRepository(ObjectRepository repos);
        
        ObjectRepository getRepository();
    }
}
