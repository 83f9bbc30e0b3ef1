namespace com.valvirel.core.metadata.parser
{
	/// <summary>
	/// The keys of the vendor extensions of the mapping. Keys below 100 are common to all
	/// stores, keys 100 to 199 are for the JDBC store. JdoExtension maps each to the key string
	/// used in mapping documents (e.g. JDBC_COLUMN_NAME is "db-column-name").
	/// </summary>
	public interface JdoExtensionKeys
	{
		const int ORDERED = 2;
		const int READ_ONLY = 3;
		const int PROPERTY = 4;
		const int FIELD_NAME = 5;
		const int FETCH_GROUP = 6;
		const int NEXT_FETCH_GROUP = 7;
		const int NEXT_KEY_FETCH_GROUP = 8;
		const int DEPENDENT = 9;
		const int KEYS_DEPENDENT = 10;
		const int AUTOSET = 11;
		const int CACHE_STRATEGY = 12;
		const int REFS_IN_DEFAULT_FETCH_GROUP = 13;
		const int ORDERING = 15;
		const int DELETE_ORPHANS = 16;
		const int NULL_IF_NOT_FOUND = 17;
		/// <summary>A persistent interface, on the package, value the interface name.</summary>
		const int VENDOR_INTERFACE = 19;
		const int CONSTRAINT_DEP = 20;
		const int MANAGED = 22;
		const int SCO_FACTORY = 32;
		/// <summary>The externalizer class of a field stored serialized.</summary>
		const int EXTERNALIZER = 33;
		const int SERIALIZED = 33;
		const int NULL_INDICATOR = 36;
		const int FIELD = 37;
		const int NULL_VALUE = 38;
		const int DEFAULT_FETCH_GROUP = 39;
		const int EMBEDDED = 40;
		const int COLLECTION = 41;
		const int MAP = 42;
		const int ARRAY = 43;
		const int KEY_TYPE = 44;
		const int VALUE_TYPE = 45;
		const int ELEMENT_TYPE = 46;
		const int EMBEDDED_ONLY = 47;
		const int ALIAS = 48;

		const int JDBC_LENGTH = 101;
		const int JDBC_SCALE = 102;
		const int JDBC_NULLS = 103;
		const int JDBC_COLUMN = 104;
		const int JDBC_COLUMN_NAME = 105;
		const int JDBC_CONSTRAINT = 106;
		const int JDBC_TYPE = 107;
		const int JDBC_PRIMARY_KEY = 108;
		const int JDBC_SQL_TYPE = 109;
		const int JDBC_CONVERTER = 110;
		const int JDBC_INDEX = 111;
		const int JDBC_REF = 112;
		const int JDBC_OWNER_REF = 113;
		const int JDBC_KEY = 114;
		const int JDBC_KEY_GENERATOR = 115;
		const int JDBC_VALUE = 116;
		const int JDBC_SEQUENCE = 117;
		const int JDBC_LINK_TABLE = 119;
		const int JDBC_OPTIMISTIC_LOCKING = 120;
		const int JDBC_TABLE_NAME = 126;
		const int JDBC_USE_JOIN = 128;
		const int JDBC_USE_SUBCLASS_JOIN = 129;
		const int JDBC_UNIQUE = 133;
		const int JDBC_CLUSTERED = 134;
		const int JDBC_CLASS_ID = 135;
		const int JDBC_INHERITANCE = 139;
		const int JDBC_DO_NOT_CREATE_TABLE = 141;
		const int INVERSE = 149;
	}
}
