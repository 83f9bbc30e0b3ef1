/*
 * Builds three lookup tables that turn the text of mapping settings into integer codes: join use,
 * optimistic locking mode and inheritance strategy. The constructor fills all three maps, so they
 * are ready as soon as an instance exists. The string constants supply the keys for the locking
 * and inheritance maps, and each instance holds its own maps.
 */
using System;
using java.util;

namespace com.valvirel.core.jdbc.metadata {
	 public class JdbcMetaDataEnums {
	 
        /// <summary>
        /// Maps "no", "inner" and "outer" to boxed JdbcField.USE_JOIN_* values, so a lookup by the
        /// setting text yields the join constant; an unknown key gets null from HashMap.get.
        /// </summary>
        public readonly Map USE_JOIN_ENUM;
        public const String OPTIMISTIC_LOCKING_NONE = "none";
        public const String OPTIMISTIC_LOCKING_VERSION = "version";
        public const String OPTIMISTIC_LOCKING_TIMESTAMP = "timestamp";
        public const String OPTIMISTIC_LOCKING_CHANGED = "changed";
        public readonly Map OPTIMISTIC_LOCKING_ENUM;
        public readonly Map INHERITANCE_ENUM;
        public const String INHERITANCE_FLAT = "flat";
        public const String INHERITANCE_VERTICAL = "vertical";
        public const String INHERITANCE_HORIZONTAL = "horizontal";

		public JdbcMetaDataEnums() {
			Map m;

			m = new HashMap();
			m.put("no", new java.lang.Integer(JdbcField.USE_JOIN_NO));
			m.put("inner", new java.lang.Integer(JdbcField.USE_JOIN_INNER));
			m.put("outer", new java.lang.Integer(JdbcField.USE_JOIN_OUTER));
			USE_JOIN_ENUM = m;

			m = new HashMap();
			// Locking codes run 1 to 4 in the order none, version, timestamp, changed; for example
			// "timestamp" looks up to Integer 3.
			m.put(OPTIMISTIC_LOCKING_NONE, new java.lang.Integer(1));
			m.put(OPTIMISTIC_LOCKING_VERSION, new java.lang.Integer(2));
			m.put(OPTIMISTIC_LOCKING_TIMESTAMP, new java.lang.Integer(3));
			m.put(OPTIMISTIC_LOCKING_CHANGED, new java.lang.Integer(4));
			OPTIMISTIC_LOCKING_ENUM = m;

			m = new HashMap();
			// Inheritance codes run 1 to 3 in the order flat, vertical, horizontal; for example
			// "vertical" gives Integer 2.
			m.put(INHERITANCE_FLAT, new java.lang.Integer(1));
			m.put(INHERITANCE_VERTICAL, new java.lang.Integer(2));
			m.put(INHERITANCE_HORIZONTAL, new java.lang.Integer(3));
			INHERITANCE_ENUM = m;
		}



        /*===================================================================
         Overridden Methods
        ===================================================================*/

        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
        public virtual Object MemberwiseClone() {
            com.ms.vjsharp.lang.ObjectImpl.clone(this);
            Object ret = base.MemberwiseClone();
            return ret;
        }

        public override String ToString() {
            return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
        }

    }
}
