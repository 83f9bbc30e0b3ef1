/*
 * Shared named lists are kept as static fields, one per choice set, such as booleans, cache
 * strategy, locking, key generation and isolation level. Every list is created here as its own
 * empty ArrayList.
 */
namespace com.valvirel.core.jdo.tools.workbench.model {
	using MDStaticUtils = com.valvirel.core.jdo.tools.workbench.model.MDStaticUtils;
	using ArrayList = java.util.ArrayList;
	using List_ = java.util.List;
	public  class PickLists {
		
		/// <summary>
		/// The fields are readonly, so the list references cannot be replaced. The lists themselves
		/// stay mutable, and each one is shared by all code that reads it.
		/// </summary>
		public static readonly List_ EMPTY = new ArrayList();
		
		public static readonly List_ BOOLEAN = new ArrayList();
		
		public static readonly List_ FALSE = new ArrayList();
		
		public static readonly List_ TRUE = new ArrayList();
		
		public static readonly List_ CACHE_STRATEGY = new ArrayList();
		
		public static readonly List_ JDBC_OPTIMISTIC_LOCKING = new ArrayList();
		
		public static readonly List_ JDBC_KEY_GENERATOR = new ArrayList();
		
		public static readonly List_ IDENTITY_TYPE = new ArrayList();
		
		public static readonly List_ PERSISTENCE_MODIFIER = new ArrayList();
		
		public static readonly List_ NULL_VALUE = new ArrayList();
		
		public static readonly List_ JDBC_USE_JOIN = new ArrayList();
		
		public static readonly List_ JDBC_TYPE = new ArrayList();
		
		public static readonly List_ AUTOSET = new ArrayList();
		
		public static readonly List_ NO = new ArrayList();
		
		public static readonly List_ DB = new ArrayList();
		
		public static readonly List_ TRI_STATE = new ArrayList();
		
		public static readonly List_ JDBC_CONVERTER = new ArrayList();
		
		public static readonly List_ LOG_EVENTS = new ArrayList();
		
		public static readonly List_ DATASTORE_TX_LOCKING = new ArrayList();
		
		public static readonly List_ ISOLATION_LEVEL = new ArrayList();
		
		public static readonly List_ JDBC_INHERITANCE = new ArrayList();
		
		public static readonly List_ JDBC_CLASS_ID = new ArrayList();
		
		public static readonly List_ CLUSTER_TRANSPORT = new ArrayList();
		
		public static readonly List_ PM_CACHE_REF_TYPE = new ArrayList();
		
		public static readonly List_ EXTERNALIZER = new ArrayList();
		
		public static readonly List_ REMOTE_ACCESS = new ArrayList();
		
		/// <summary>
		/// The private constructor means the class cannot be instantiated from outside and serves
		/// only through its static fields.
		/// </summary>
		private  PickLists() {
		}
	}
}
