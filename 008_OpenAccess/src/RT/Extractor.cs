using System;
using System.Collections;
using System.Reflection;
using com.valvirel.spi;
using OpenAccess;
using OpenAccess.Reflect;
using OpenAccess.SPI.dataobjects;

namespace OpenAccess.RT
{
    /*
     * Calculates and caches which fields of a class are references
     * to other persistent classes.
     */

    internal class Extractor {
        /// <summary>
        /// Index of the owning field in the class's field-name list; set by setup before extract is
        /// called.
        /// </summary>
        internal int slot;

        public virtual void setup(int s) {
            slot = s;
        }

        public virtual void extract(object x, ObjectRepository.ReferenceCollector coll, OfflineStateManager sm) {
            // Base instances serve only as the "not a reference" marker and must never be asked to
            // extract.
            throw new Exception("Invalid implementation: slot=" + slot);
        }
    }


    internal class PCExtractor : Extractor {
        public override void extract(object x, ObjectRepository.ReferenceCollector coll, OfflineStateManager sm) {
            if (x != null) {
                PersistenceCapable pc = (PersistenceCapable)x;
                // The true flag marks a first-class persistent reference; SCOExtractor passes
                // false for persistent value types.
                coll.Add(pc, slot,true, sm);
            }
        }
    }

    internal class EnumerableExtractor : PCExtractor {
        Extractor sub;

        internal EnumerableExtractor(Extractor s) {
            sub = s;
        }

        /// <summary>
        /// Sub-extractors must share the slot so collected references are attributed to the owning
        /// field.
        /// </summary>
        public override void setup(int s) {
            base.setup(s);
            sub.setup(s);
        }

        public override void extract(object x, ObjectRepository.ReferenceCollector coll, OfflineStateManager sm) {
            IEnumerable ie = (IEnumerable)x;
            foreach (object o in ie) {
                // Null elements are skipped; the element extractor is never given null.
                if (o != null)
                    sub.extract(o, coll, sm);
            }
        }
    }

    internal sealed class DictionaryExtractor : Extractor {
        Extractor keys;
        Extractor values;

        internal DictionaryExtractor(Extractor k, Extractor v) {
            keys = k;
            values = v;
        }

        public override void extract(object x, ObjectRepository.ReferenceCollector coll, OfflineStateManager sm) {
            IDictionary d = (IDictionary)x;
            IDictionaryEnumerator di = d.GetEnumerator();
            while (di.MoveNext()) {
                if (keys != null)
                    keys.extract(di.Key, coll, sm);
                if (values != null)
                    values.extract(di.Value, coll, sm);
            }
        }

        public override void setup(int s) {
            base.setup(s);
            // Either side may be null when only keys or only values can hold references.
            if (keys != null)
                keys.setup(s);
            if (values != null)
                values.setup(s);
        }
    }

    internal sealed class SCOExtractor : Extractor {
        internal SCOExtractor(ReferenceHelperImpl h) {
        }

        public override void extract(object x, ObjectRepository.ReferenceCollector coll, OfflineStateManager sm) {
            coll.Add((PersistenceCapable)x, slot,false, sm);
        }
    }

    internal sealed class ReferenceHelperImpl : ObjectRepository.ReferenceHelper {
        private Extractor[] extractors;
        private int[] fieldNums;
        /// <summary>
        /// Shared empty helper for non-persistent types; lazily created without a lock, so two
        /// threads may each build one, which is harmless as both are empty.
        /// </summary>
        private static ReferenceHelperImpl noRefFields = null;

        internal ReferenceHelperImpl(Extractor[] ex, int[] f) {
            this.extractors = ex;
            this.fieldNums = f;
        }

        internal static ReferenceHelperImpl noReferences() {
            if (noRefFields == null)
                noRefFields = new ReferenceHelperImpl(new Extractor[0], new int[0]);
            return noRefFields;
        }

        public int[] getReferencingFieldNums() {
            return fieldNums;
        }

        public void extractReferences(object x, int field, ObjectRepository.ReferenceCollector coll, OfflineStateManager fcoSM) {
            // The field must be one of getReferencingFieldNums; other entries are null.
            extractors[field].extract(x, coll, fcoSM);
        }

        public bool canContainReferences(int slot) {
            return extractors[slot] != null;
        }

    }
}
