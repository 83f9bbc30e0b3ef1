using OpenAccess.SPI.dataobjects;
using OpenAccess.RT;

namespace OpenAccess {
    /**
     * All reference in data are recursed.
     * Here the state is changed of each FCO od the connected graph (once), i.e. the PCList (mapping identifiers) is deleted.
     */
    internal class IdAdapter : com.valvirel.spi.ObjectRepository.ReferenceCollector {
        private PointerHashtable handled;
        private PersistenceCapable actRoot;
        private ObjectContainer container;
        private IObjectScope scope;
        private ContainerMerger merger;

        internal IdAdapter(ObjectContainer oc, IObjectScope os, ContainerMerger om) {
            handled = new PointerHashtable();
            container = oc;
            scope = os;
            merger = om;
        }

        /// <summary>
        /// Marking an object as already handled keeps Handle from adapting or recursing into it,
        /// for example the starting root.
        /// </summary>
        internal void DoNotHandle(PersistenceCapable pc) {
            this.handled[pc] = this;
        }

        void com.valvirel.spi.ObjectRepository.ReferenceCollector.Add(PersistenceCapable o, int slot , bool isFCO, com.valvirel.spi.OfflineStateManager fcoSM) {
            Handle(o, isFCO);
        }

        /// <summary>
        /// Each object is visited at most once, which stops cycles in the graph from recursing
        /// forever.
        /// </summary>
        internal void Handle(PersistenceCapable pc, bool isFCO) {
            if (this.handled[pc]==null) {
                if (isFCO) {
                    // The object is marked before recursion so back references to it are ignored.
                    this.handled[pc] = pc;
                    // The identifier is adapted against the root that referenced this object,
                    // which is still actRoot at this point.
                    merger.AdaptIdentifier(pc, this.actRoot, this.container, this.scope);
                }
                // actRoot is saved and restored around recursion so siblings see their own parent
                // as root.
                PersistenceCapable oldActRoot = actRoot; // current actual root
                actRoot = pc; // new actual root of the recursion tree

                container.Recurse (pc,  this);
                
                actRoot = oldActRoot; // reestablish the old actual root
            }
        }
    }
}
