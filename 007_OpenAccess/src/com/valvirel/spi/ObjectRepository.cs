/*
 * Declares the repository side of offline copying. createSM4FCO makes an OfflineStateManager from
 * a class and an id, and createSM4SCO makes one from a class, an owning OfflineStateManager and a
 * slot. lookupAndCreate works through an ExtendedPersistenceManager. The repository also inserts
 * instances and copies mutable values per slot.
 */
namespace com.valvirel.spi
{
	using System;
	using OpenAccess.Reflect;
	using OpenAccess.SPI.dataobjects;
	using com.ms.vjsharp.cor;
	
	[JavaInterface]    [CLSCompliant(false)]
	public interface ObjectRepository
	{
		object copyMutable(object x, OfflineStateManager osm, int slot);

		OfflineStateManager createSM4FCO(Class clazz, object doid);

		OfflineStateManager createSM4SCO(Class clazz, OfflineStateManager fcoSM, int slot);

		OfflineStateManager lookupAndCreate(ExtendedPersistenceManager epm, PersistenceCapable pc, object idObj);

		void insertObject(PersistenceCapable pc, bool reeval);

		bool isTemporaryId(object x);

		void setModified();

		void hello(PersistenceCapable pc);

		ReferenceHelper referenceHelper(Class x);

		/// <summary>
		/// Receives each reference found: the instance, its slot, an isFCO flag and the
		/// OfflineStateManager passed as smOfFCO.
		/// </summary>
		[JavaInterface]
		[JavaFlags(1544)]
		public interface ReferenceCollector
		{
			void Add(PersistenceCapable pc, int slot, bool isFCO, OfflineStateManager smOfFCO);
		}

		/// <summary>
		/// Obtained per Class through referenceHelper; it reports which slots can hold references
		/// and passes each one found in a value to a ReferenceCollector.
		/// </summary>
		[JavaInterface]
		[JavaFlags(1544)]
		public interface ReferenceHelper
		{
			bool canContainReferences(int slot);

			int[] getReferencingFieldNums();

			void extractReferences(object x, int field, ReferenceCollector coll, OfflineStateManager osmFCO);
		}
	}
}
