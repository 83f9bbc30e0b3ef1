using OpenAccess.Reflect;
namespace com.valvirel.core.jdo {

    /**
     * An eviction has just occurred via the OA remote API. Used for testing.
     */
    public class PmfEvictEvent : ServerLogEvent {

        /// <summary>
        /// All constructors use event type 23 and differ only in the description text.
        /// </summary>
        public PmfEvictEvent(object oid) :
            base(23, System.Convert.ToString(oid)) {
        }

        /// <summary>
        /// Only the count is recorded, not the individual OIDs.
        /// </summary>
        public PmfEvictEvent(object[] oids) :
            base(23, "" + oids.Length + " OIDs") {
        }

        public PmfEvictEvent(Class cls, bool includeSubclasses) :
            base(23, cls.getName() + " includeSubclasses " +
                    (includeSubclasses ? "true" : "false")) {
        }

        /// <summary>
        /// The no-argument form records an evict-all.
        /// </summary>
        public PmfEvictEvent() :
            base(23, "<all>") {
        }
    }
}
