/*
 * Declares what a persistent class implements so a StateManager can drive it: field access by int
 * field number, replacement of its flags and state manager, state queries, instance and object-id
 * factories, and copying of key fields to and from an object id. Field numbers are plain ints, so
 * the caller and the class must agree on the same numbering. Key-field values pass between an
 * instance and an id through the two nested interfaces. One of them stores values and the other
 * fetches them, each with one method per primitive type plus string and object.
 */
using OpenAccess.RT;
using System;
using com.ms.vjsharp.cor;

namespace OpenAccess.SPI.dataobjects
{
	[JavaInterface]    [CLSCompliant(false)]
	public interface PersistenceCapable
	{
		/// <summary>
		/// These four values share one sbyte. READ_OK is -1, which fits only because the type is
		/// signed; an unsigned byte could not hold it.
		/// </summary>
		const sbyte READ_WRITE_OK = 0;
		const sbyte LOAD_REQUIRED = 1;
		const sbyte DETACHED = 2;
		const sbyte READ_OK = -1;
		/// <summary>
		/// CHECK_READ through SERIALIZABLE are distinct powers of two, so any set of them can be
		/// combined with bitwise OR without losing a member. For example, CHECK_READ | CHECK_WRITE
		/// gives 5, and all five together give 31, which still fits in an sbyte. Their values 1 and
		/// 2 repeat LOAD_REQUIRED and DETACHED, so a number alone does not show which group it came
		/// from.
		/// </summary>
		const sbyte CHECK_READ = 1;
		const sbyte MEDIATE_READ = 2;
		const sbyte CHECK_WRITE = 4;
		const sbyte MEDIATE_WRITE = 8;
		const sbyte SERIALIZABLE = 16;

		PersistenceManager OpenAccessEnhancedGetPersistenceManager();

		[JavaThrownExceptions("1;java/lang/SecurityException;")]
		void OpenAccessEnhancedReplaceStateManager(StateManager sm);

		void OpenAccessEnhancedProvideField(int fieldNumber);

		void OpenAccessEnhancedProvideFields(int[] fieldNumbers);

		void OpenAccessEnhancedReplaceField(int fieldNumber);

		void OpenAccessEnhancedReplaceFields(int[] fieldNumbers);

		void OpenAccessEnhancedReplaceFlags();

		/// <summary>
		/// other is typed object, so the compiler does not check that the source instance has the
		/// fields listed in fieldNumbers.
		/// </summary>
		void OpenAccessEnhancedCopyFields(object other, int[] fieldNumbers);

		void OpenAccessEnhancedMakeDirty(string fieldName);

		void OpenAccessEnhancedPreSerialize();

		object OpenAccessEnhancedGetObjectId();

		object OpenAccessEnhancedGetTransactionalObjectId();

		bool OpenAccessEnhancedIsDirty();

		bool OpenAccessEnhancedIsTransactional();

		bool OpenAccessEnhancedIsPersistent();

		bool OpenAccessEnhancedIsNew();

		bool OpenAccessEnhancedIsDeleted();

		PersistenceCapable OpenAccessEnhancedNewInstance(StateManager sm);

		PersistenceCapable OpenAccessEnhancedNewInstance(StateManager sm, object oid);

		object OpenAccessEnhancedNewObjectIdInstance();

		object OpenAccessEnhancedNewObjectIdInstance(string str);

		void OpenAccessEnhancedCopyKeyFieldsToObjectId(object oid);

		/// <summary>
		/// Unlike the single-argument overload, this one takes an ObjectIdFieldSupplier, whose
		/// fetch methods deliver the values one field number at a time.
		/// </summary>
		void OpenAccessEnhancedCopyKeyFieldsToObjectId(ObjectIdFieldSupplier fm, object oid);

		void OpenAccessEnhancedCopyKeyFieldsFromObjectId(ObjectIdFieldConsumer fm, object oid);

		/// <summary>
		/// Receives key-field values by field number, with one store method for each of ten kinds:
		/// the eight primitives, string and object.
		/// </summary>
		[JavaInterface]
		[JavaFlags(1545)]
		public interface ObjectIdFieldConsumer
		{
			void storeBooleanField(int fieldNumber, bool value);

			void storeCharField(int fieldNumber, char value);

			void storeByteField(int fieldNumber, sbyte value);

			void storeShortField(int fieldNumber, short value);

			void storeIntField(int fieldNumber, int value);

			void storeLongField(int fieldNumber, long value);

			void storeFloatField(int fieldNumber, float value);

			void storeDoubleField(int fieldNumber, double value);

			void storeStringField(int fieldNumber, string value);

			void storeObjectField(int fieldNumber, object value);
		}

		/// <summary>
		/// Mirrors ObjectIdFieldConsumer with the same ten kinds, each read by field number and
		/// returned to the caller.
		/// </summary>
		[JavaInterface]
		[JavaFlags(1545)]
		public interface ObjectIdFieldSupplier
		{
			bool fetchBooleanField(int fieldNumber);

			char fetchCharField(int fieldNumber);

			sbyte fetchByteField(int fieldNumber);

			short fetchShortField(int fieldNumber);

			int fetchIntField(int fieldNumber);

			long fetchLongField(int fieldNumber);

			float fetchFloatField(int fieldNumber);

			double fetchDoubleField(int fieldNumber);

			string fetchStringField(int fieldNumber);

			object fetchObjectField(int fieldNumber);
		}
	}
}
