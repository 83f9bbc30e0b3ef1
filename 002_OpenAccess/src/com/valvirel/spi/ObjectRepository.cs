using System;
namespace com.valvirel.spi
{
	
	using Class = OpenAccess.Reflect.Class;
	using PersistenceCapable = OpenAccess.SPI.dataobjects.PersistenceCapable;
	/// <summary>
	/// Holds the offline copies of objects and builds their offline state managers.
	/// </summary>
	[CLSCompliant(false)]
	public interface ObjectRepository
	{
		/// <summary> Copies a mutable object (currently Arrays, Value Types) </summary>
		System.Object copyMutable(System.Object x, OfflineStateManager osm, int slot);
		
		/// <summary> Create a OfflineStateManager for a FCO or shared SCO (i.e. ValueType array) given an composed  class encoded fully qualified name
		/// that is inside the class set of this object repository and the oid.
		/// The oid must be one of the oid types accepted by the OfflinePM.
		/// If the name is not a component of this object repository, and the
		/// name is accepted by the OfflinePM getClassFor(fullname), then the oid shall
		/// be treated as disconnected oid, created from this PM.
		/// 
		/// The class name string is prefixed with "$" if the object is an FCO or
		/// "&amp;" if the object is an array or string.
		/// </summary>
		OfflineStateManager createSM4FCO(Class clazz, System.Object doid);
		
		/// <summary> Create a OfflineStateManager for a SCO
		/// </summary>
		/// <param name="clazz">the owner of the field slot</param>
		/// <param name="fcoSM">the owning FCO</param>
		/// <param name="slot">the slot of the SCO field inside the FCO</param>
		/// <returns>a ready to use OfflineStateManager with the associated PersistenceCapable instance</returns>
		OfflineStateManager createSM4SCO(Class clazz, OfflineStateManager fcoSM, int slot);
		
		/// <summary>
		/// Finds the offline state manager for the instance, or creates one for the given id.
		/// </summary>
		OfflineStateManager lookupAndCreate(ExtendedPersistenceManager epm, PersistenceCapable pc, Object idObj);
		void  insertObject(PersistenceCapable pc, bool reeval);
		/// <summary>
		/// Tells repository-assigned temporary ids apart from real object ids.
		/// </summary>
		bool isTemporaryId(System.Object x);
		void  setModified();
		void  hello(PersistenceCapable pc);
		
		/// <summary> The helper is used to implement the scanning for referenced
		/// PersistenceCapable instances to be loaded (and eventually copied)
		/// </summary>
		/// <param name="x">the class to scan</param>
		/// <returns>the ReferenceHelper that may be used to find PersistenceCapable references
		/// in instances of this class</returns>
		ReferenceHelper referenceHelper(Class x);
		
		/// <summary> This auxiliary interface is used to call a collector
		/// </summary>
		/// <seealso cref="ReferenceHelper.extractReferences"/>
		/// <seealso cref="ReferenceCollector.Add"/>
		public interface ReferenceCollector
		{
			/// <summary>
			/// slot is the field slot in the owning FCO, and smOfFCO is that FCO's offline state
			/// manager.
			/// </summary>
			void Add(PersistenceCapable pc, int slot, bool isFCO, OfflineStateManager smOfFCO);
		}
		
		
		/// <summary> This helper interface receives instances to scan for referenceable
		/// PersistenceCapable instances. The returned instances must be copied
		/// to the offline persistence manager
		/// </summary>
		public interface ReferenceHelper
		{
			/// <summary>
			/// Lets a scan skip slots that cannot hold PersistenceCapable references.
			/// </summary>
			bool canContainReferences(int slot);
			int[] getReferencingFieldNums();
			void extractReferences(Object x, int field, ObjectRepository.ReferenceCollector coll, OfflineStateManager osmFCO);
		}
	}
}
