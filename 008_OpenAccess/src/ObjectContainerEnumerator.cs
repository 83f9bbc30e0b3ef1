/*
 * Walks the state managers held as dictionary values and yields their persistence-capable objects.
 * Objects whose type is not assignable to the scope are skipped, and so are deleted ones when
 * skipRemoved is set.
 */
using System;
using System.Collections;
using OpenAccess.SPI.dataobjects;
using OpenAccess.Exceptions;
using OpenAccess.RT;

namespace OpenAccess {

    /**
     * Enumerator for ObjectContainer.
     * @version 1.0
     */
    internal sealed class ObjectContainerEnumerator : IEnumerator {
        private IDictionaryEnumerator enumerator;
        private Type scope;
        bool skipRemoved = false;

        internal ObjectContainerEnumerator(IDictionaryEnumerator ide, Type st) {
            enumerator = ide;
            // A null scope becomes Object, so every type passes the assignability test.
            scope = st==null ? typeof(Object) : st;
        }

        internal ObjectContainerEnumerator(IDictionaryEnumerator ide, Type st, bool _skipRemoved) {
            enumerator = ide;
            scope = st==null ? typeof(Object) : st;
            skipRemoved = _skipRemoved;
        }

        public bool MoveNext() {
            while (enumerator.MoveNext()) {
                if (scope == null && !skipRemoved) return true;
                if (scope != null) {
                    // Reading Current asks the state manager for its object, so each entry's
                    // instance is created just to test its type.
                    Object obj = Current; // instance created
                    if (!scope.IsAssignableFrom(obj.GetType())) continue;
                }
                // The value is cast to StateManager for the deletion test, while Current casts the
                // same value to ExtendedStateManager.
                if (!skipRemoved || !((StateManager)enumerator.Value).isDeleted(null)) {
                    return true;
                }
            }
            return false;
        }

        public void Reset() {
            enumerator.Reset();
        }

        public Object Current {
            get {
                return ((com.valvirel.spi.ExtendedStateManager)enumerator.Value).getPersistenceCapable();
            }
        }

    }
}
