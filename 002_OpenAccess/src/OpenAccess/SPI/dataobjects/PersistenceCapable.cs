using System;
namespace OpenAccess.SPI.dataobjects
{
	using OpenAccess.RT;
	
	/// <summary>
	/// Contract for an enhanced persistent class; each member carries the JDO name it replaces, and
	/// the state manager drives field transfer by field number.
	/// </summary>
	[CLSCompliant(false)]
	public interface PersistenceCapable
	{
		/// <summary>
		/// Returns the persistence manager that owns this instance.
		/// </summary>
		PersistenceManager OpenAccessEnhancedGetPersistenceManager();
		
		/// <summary>***************************************************************************
		/// was: jdoReplaceStateManager
		/// </summary>
		void OpenAccessEnhancedReplaceStateManager(StateManager sm);
		
		/// <summary>***************************************************************************
		/// was: jdoProvideField
		/// </summary>
		void OpenAccessEnhancedProvideField(int fieldNumber);
		
		/// <summary>***************************************************************************
		/// was: jdoProvideFields
		/// </summary>
		void OpenAccessEnhancedProvideFields(int[] fieldNumbers);
		
		/// <summary>***************************************************************************
		/// was: jdoReplaceField
		/// </summary>
		void OpenAccessEnhancedReplaceField(int fieldNumber);
		
		/// <summary>***************************************************************************
		/// was: jdoReplaceFields
		/// </summary>
		void OpenAccessEnhancedReplaceFields(int[] fieldNumbers);
		
		/// <summary>***************************************************************************
		/// was: jdoReplaceFlags
		/// </summary>
		void OpenAccessEnhancedReplaceFlags();
		
		/// <summary>***************************************************************************
		/// was: jdoCopyFields
		/// </summary>
		void OpenAccessEnhancedCopyFields(Object other, int[] fieldNumbers);
		
		/// <summary>***************************************************************************
		/// was: jdoExtensionMakeDirty
		/// </summary>
		void OpenAccessEnhancedMakeDirty(String fieldName);
		
		/// <summary>***************************************************************************
		/// was: jdoPreSerialize
		/// </summary>
		void OpenAccessEnhancedPreSerialize();
		
		/// <summary>***************************************************************************
		/// was: jdoGetObjectId
		/// </summary>
		System.Object OpenAccessEnhancedGetObjectId();
		
		/// <summary>***************************************************************************
		/// was: jdoGetTransactionalObjectId
		/// </summary>
		System.Object OpenAccessEnhancedGetTransactionalObjectId();
		
		/// <summary>***************************************************************************
		/// was: jdoIsDirty
		/// </summary>
		bool OpenAccessEnhancedIsDirty();
		
		/// <summary>***************************************************************************
		/// was: jdoIsTransactional
		/// </summary>
		bool OpenAccessEnhancedIsTransactional();
		
		/// <summary>***************************************************************************
		/// was: jdoIsPersistent
		/// </summary>
		bool OpenAccessEnhancedIsPersistent();
		
		/// <summary>***************************************************************************
		/// was: jdoIsNew
		/// </summary>
		bool OpenAccessEnhancedIsNew();
		
		/// <summary>***************************************************************************
		/// was: jdoIsDeleted
		/// </summary>
		bool OpenAccessEnhancedIsDeleted();
		
		/// <summary>***************************************************************************
		/// was: jdoNewInstance(sm)
		/// </summary>
		PersistenceCapable OpenAccessEnhancedNewInstance(StateManager sm);
		
		/// <summary>***************************************************************************
		/// was: jdoNewInstance(sm, oid)
		/// </summary>
		PersistenceCapable OpenAccessEnhancedNewInstance(StateManager sm, System.Object oid);
		
		/// <summary>***************************************************************************
		/// was: jdoNewObjectIdInstance
		/// </summary>
		Object OpenAccessEnhancedNewObjectIdInstance();
		
		/// <summary>***************************************************************************
		/// was: jdoNewObjectIdInstance(String)
		/// </summary>
		Object OpenAccessEnhancedNewObjectIdInstance(String str);
		
		/// <summary>***************************************************************************
		/// was: jdoCopyKeyFieldsToObjectId
		/// </summary>
		void OpenAccessEnhancedCopyKeyFieldsToObjectId(Object oid);
		
		/// <summary>***************************************************************************
		/// was: jdoCopyKeyFieldsToObjectId(ObjectIdFieldSupplier, Object)
		/// </summary>
		void OpenAccessEnhancedCopyKeyFieldsToObjectId(ObjectIdFieldSupplier fm, Object oid);
		
		/// <summary>***************************************************************************
		/// was: jdoCopyKeyFieldsFromObjectId
		/// </summary>
		void OpenAccessEnhancedCopyKeyFieldsFromObjectId(ObjectIdFieldConsumer fm, Object oid);

		// Use JDO names because we have not acces to the *NEW* constants in the *.cs code we want to generate
		/// <summary>***************************************************************************
		/// was: JDO
		/// READ_WRITE_OK
		/// </summary>
		const System.SByte READ_WRITE_OK = 0;

		/// <summary>***************************************************************************
		/// was: JDO
		/// LOAD_REQUIRED
		/// </summary>
		const System.SByte LOAD_REQUIRED = 1;

		/// <summary>***************************************************************************
		/// was: JDO
		/// DETACHED
		/// </summary>
		const System.SByte DETACHED = 2;

		/// <summary>***************************************************************************
		/// was: JDO
		/// READ_OK
		/// </summary>
		const System.SByte READ_OK = - 1;

		/// <summary>***************************************************************************
		/// state flag constants passed to replacingFlags
		/// </summary>
		const System.SByte CHECK_READ = 1;
		/// <summary>
		/// The flag values are distinct powers of two, so they can be combined with bitwise OR; for
		/// example CHECK_READ | CHECK_WRITE is 5.
		/// </summary>
		const System.SByte MEDIATE_READ = 2;
		const System.SByte CHECK_WRITE = 4;
		const System.SByte MEDIATE_WRITE = 8;
		/// <summary>
		/// SERIALIZABLE is 16, the highest bit used here, so all combinations fit in a signed byte.
		/// </summary>
		const System.SByte SERIALIZABLE = 16;
		
		
		/// <summary>***************************************************************************
		/// was: jdoObjectIdFieldConsumer
		/// </summary>
		public interface ObjectIdFieldConsumer
		{
			/// <summary>
			/// Receives key field values by field number when an object id is filled from an
			/// instance.
			/// </summary>
			void storeBooleanField(int fieldNumber, bool value);
			void storeCharField(int fieldNumber, char value);
			void storeByteField(int fieldNumber, System.SByte value);
			void storeShortField(int fieldNumber, short value);
			void storeIntField(int fieldNumber, int value);
			void storeLongField(int fieldNumber, long value);
			void storeFloatField(int fieldNumber, float value);
			void storeDoubleField(int fieldNumber, double value);
			void storeStringField(int fieldNumber, String value);
			void storeObjectField(int fieldNumber, Object value);
		}
		
		/// <summary>***************************************************************************
		/// was: jdoObjectIdFieldSupplier
		/// </summary>
		public interface ObjectIdFieldSupplier
		{
			/// <summary>
			/// Supplies key field values by field number when an instance's key fields are filled
			/// from an object id.
			/// </summary>
			bool fetchBooleanField(int fieldNumber);
			char fetchCharField(int fieldNumber);
			System.SByte fetchByteField(int fieldNumber);
			short fetchShortField(int fieldNumber);
			int fetchIntField(int fieldNumber);
			long fetchLongField(int fieldNumber);
			float fetchFloatField(int fieldNumber);
			double fetchDoubleField(int fieldNumber);
			String fetchStringField(int fieldNumber);
			Object fetchObjectField(int fieldNumber);
		}
	}
}
