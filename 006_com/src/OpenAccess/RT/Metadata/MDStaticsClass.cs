/*
 * Holds groups of integer constants: a three-state flag where zero means not set, and
 * identity-type, persistence-modifier and null-value codes, each numbered 1 to 3.
 */
using java.lang;
using java.util;

namespace OpenAccess.RT.Metadata {
	public class MDStaticsClass {
		/// <summary>
		/// Zero is the default for an int field, so a flag that is never assigned reads as NOT_SET.
		/// </summary>
		public const int NOT_SET = 0;
		public const int FALSE = 1;
		public const int TRUE = 2;
		public const int IDENTITY_TYPE_APPLICATION = 1;
		public const int IDENTITY_TYPE_DATASTORE = 2;
		public const int IDENTITY_TYPE_NONDURABLE = 3;
		public const int PERSISTENCE_MODIFIER_PERSISTENT = 1;
		public const int PERSISTENCE_MODIFIER_TRANSACTIONAL = 2;
		public const int PERSISTENCE_MODIFIER_NONE = 3;
		public const int NULL_VALUE_EXCEPTION = 1;
		public const int NULL_VALUE_DEFAULT = 2;
		public const int NULL_VALUE_NONE = 3;
		public const int CATEGORY_COLLECTION = 7;

	}
}
