/*
 * Keeps a singly linked chain of listeners for each of eight kinds of instance lifecycle listener,
 * and notifies every listener in a chain when the matching fire method is called. One listener
 * object is placed in every chain whose interface it implements, so it can sit in several chains
 * at once. The add and remove methods leave the manager they are called on unchanged. They
 * deep-copy all chains, change the copy and return it, so a caller replaces its reference with the
 * result. Pre fire methods report whether any listener of that kind existed, and the has methods
 * let callers check before preparing an event.
 */
using System;
using com.valvirel.core.jdo;
using com.valvirel.core.jdo.query;
using com.valvirel.core.logging;
using com.valvirel.core.metadata.parser;
using com.valvirel.core.util;
using OpenAccess.SPI.listener;
using static com.ms.vjsharp.lang.ObjectImpl;

namespace com.valvirel.core.jdo
{

    /// <summary>
    /// Treat an instance as a value: after construction no public member alters its chains, so it
    /// can still be read while another reference is swapped for the result of add or remove. Remove
    /// can return null, which callers must read as no listeners remaining.
    /// </summary>
    public class LifecycleListenerManager
    {

        /// <summary>
        /// Head of the attach chain, where null means no listener of that kind. The same holds for
        /// the seven fields below, one per listener kind. New listeners go in at the head.
        /// </summary>
        private AttachNode attachList;
        private ClearNode clearList;
        private CreateNode createList;
        private DeleteNode deleteList;
        private DetachNode detachList;
        private DirtyNode dirtyList;
        private LoadNode loadList;
        private StoreNode storeList;

        /// <summary>
        /// Builds a manager holding just the given listener in each chain it fits. A listener that
        /// implements none of the eight interfaces, or a null one, leaves every chain null because
        /// each type test fails.
        /// </summary>
        public LifecycleListenerManager(InstanceLifecycleListener toAdd)
        {
            this.addImp(toAdd);
        }

        /// <summary>
        /// Copy step used by add and remove. Each non-null chain is rebuilt node by node through
        /// copy, so later prepending or unlinking on the new manager never reaches nodes the source
        /// still uses. The listener objects themselves are shared, not copied.
        /// </summary>
        private LifecycleListenerManager(LifecycleListenerManager toCopy)
        {
            // A null chain stays null rather than becoming an empty copy, which keeps the has
            // methods and the emptiness test in removeImp exact.
            attachList = toCopy.attachList != null ? toCopy.attachList.copy() : null;
            clearList = toCopy.clearList != null ? toCopy.clearList.copy() : null;
            createList = toCopy.createList != null ? toCopy.createList.copy() : null;
            deleteList = toCopy.deleteList != null ? toCopy.deleteList.copy() : null;
            detachList = toCopy.detachList != null ? toCopy.detachList.copy() : null;
            dirtyList = toCopy.dirtyList != null ? toCopy.dirtyList.copy() : null;
            loadList = toCopy.loadList != null ? toCopy.loadList.copy() : null;
            storeList = toCopy.storeList != null ? toCopy.storeList.copy() : null;
        }

        /// <summary>
        /// Returns a new manager with l added and leaves this one as it was. Example: with
        /// storeList holding A, adding L, which implements both the store and load interfaces,
        /// gives a copy whose storeList is L then A and whose loadList is just L.
        /// </summary>
        public virtual LifecycleListenerManager add(InstanceLifecycleListener l)
        {
            return new LifecycleListenerManager(this).addImp(l);
        }

        /// <summary>
        /// Prepends l to each chain whose interface it implements, so firing runs from newest to
        /// oldest. There is no duplicate check: adding the same object twice gives two nodes and
        /// two calls per event. It runs only on a fresh manager, from the public constructor or
        /// from add after copying.
        /// </summary>
        private LifecycleListenerManager addImp(InstanceLifecycleListener l)
        {
            // The checks are independent ifs rather than else-ifs, so an object implementing
            // several interfaces lands in each matching chain.
            if (l is AttachLifecycleListener)
            {
                attachList = new AttachNode((AttachLifecycleListener)l, attachList);
            }
            if (l is ClearLifecycleListener)
            {
                clearList = new ClearNode((ClearLifecycleListener)l, clearList);
            }
            if (l is CreateLifecycleListener)
            {
                createList = new CreateNode((CreateLifecycleListener)l, createList);
            }
            if (l is DeleteLifecycleListener)
            {
                deleteList = new DeleteNode((DeleteLifecycleListener)l, deleteList);
            }
            if (l is DetachLifecycleListener)
            {
                detachList = new DetachNode((DetachLifecycleListener)l, detachList);
            }
            if (l is DirtyLifecycleListener)
            {
                dirtyList = new DirtyNode((DirtyLifecycleListener)l, dirtyList);
            }
            if (l is LoadLifecycleListener)
            {
                loadList = new LoadNode((LoadLifecycleListener)l, loadList);
            }
            if (l is StoreLifecycleListener)
            {
                storeList = new StoreNode((StoreLifecycleListener)l, storeList);
            }
            // Returning this lets add hand back the changed copy in a single expression.
            return this;
        }

        /// <summary>
        /// Returns a copy with every occurrence of l unlinked from each chain it can belong to.
        /// Returns null if the copy ends with no listeners at all. A listener that is not present
        /// yields an unchanged copy.
        /// </summary>
        public virtual LifecycleListenerManager remove(InstanceLifecycleListener l)
        {
            return new LifecycleListenerManager(this).removeImp(l);
        }

        /// <summary>
        /// Runs only on the copy, so the prev.next writes below touch freshly copied nodes and
        /// never nodes shared with the original manager. The eight blocks repeat the same unlink
        /// loop, one per chain.
        /// </summary>
        private LifecycleListenerManager removeImp(InstanceLifecycleListener l)
        {
            if (l is AttachLifecycleListener)
            {
                AttachNode prev = null;
                for (AttachNode cur = attachList; cur != null; cur = cur.next)
                {
                    // Matching is by reference: the same object that was added must be passed in.
                    // An equal but distinct object is not removed.
                    if (cur.listener == (AttachLifecycleListener)l)
                    {
                        if (prev == null)
                        {
                            attachList = cur.next;
                        }
                        else
                        {
                            prev.next = cur.next;
                        }
                        // Skipping prev = cur keeps prev on the last kept node, so runs of matches
                        // are all removed. Trace for chain L, X, L: the first L makes X the head,
                        // X becomes prev, and the last L sets X.next to null, leaving just X.
                        continue;
                    }
                    prev = cur;
                }
            }
            if (l is ClearLifecycleListener)
            {
                ClearNode prev = null;
                for (ClearNode cur = clearList; cur != null; cur = cur.next)
                {
                    if (cur.listener == (ClearLifecycleListener)l)
                    {
                        if (prev == null)
                        {
                            clearList = cur.next;
                        }
                        else
                        {
                            prev.next = cur.next;
                        }
                        continue;
                    }
                    prev = cur;
                }
            }
            if (l is CreateLifecycleListener)
            {
                CreateNode prev = null;
                for (CreateNode cur = createList; cur != null; cur = cur.next)
                {
                    if (cur.listener == (CreateLifecycleListener)l)
                    {
                        if (prev == null)
                        {
                            createList = cur.next;
                        }
                        else
                        {
                            prev.next = cur.next;
                        }
                        continue;
                    }
                    prev = cur;
                }
            }
            if (l is DeleteLifecycleListener)
            {
                DeleteNode prev = null;
                for (DeleteNode cur = deleteList; cur != null; cur = cur.next)
                {
                    if (cur.listener == (DeleteLifecycleListener)l)
                    {
                        if (prev == null)
                        {
                            deleteList = cur.next;
                        }
                        else
                        {
                            prev.next = cur.next;
                        }
                        continue;
                    }
                    prev = cur;
                }
            }
            if (l is DetachLifecycleListener)
            {
                DetachNode prev = null;
                for (DetachNode cur = detachList; cur != null; cur = cur.next)
                {
                    if (cur.listener == (DetachLifecycleListener)l)
                    {
                        if (prev == null)
                        {
                            detachList = cur.next;
                        }
                        else
                        {
                            prev.next = cur.next;
                        }
                        continue;
                    }
                    prev = cur;
                }
            }
            if (l is DirtyLifecycleListener)
            {
                DirtyNode prev = null;
                for (DirtyNode cur = dirtyList; cur != null; cur = cur.next)
                {
                    if (cur.listener == (DirtyLifecycleListener)l)
                    {
                        if (prev == null)
                        {
                            dirtyList = cur.next;
                        }
                        else
                        {
                            prev.next = cur.next;
                        }
                        continue;
                    }
                    prev = cur;
                }
            }
            if (l is LoadLifecycleListener)
            {
                LoadNode prev = null;
                for (LoadNode cur = loadList; cur != null; cur = cur.next)
                {
                    if (cur.listener == (LoadLifecycleListener)l)
                    {
                        if (prev == null)
                        {
                            loadList = cur.next;
                        }
                        else
                        {
                            prev.next = cur.next;
                        }
                        continue;
                    }
                    prev = cur;
                }
            }
            if (l is StoreLifecycleListener)
            {
                StoreNode prev = null;
                for (StoreNode cur = storeList; cur != null; cur = cur.next)
                {
                    if (cur.listener == (StoreLifecycleListener)l)
                    {
                        if (prev == null)
                        {
                            storeList = cur.next;
                        }
                        else
                        {
                            prev.next = cur.next;
                        }
                        continue;
                    }
                    prev = cur;
                }
            }
            // Only this path collapses an empty manager to null. The public constructor and add
            // return a manager object even when no chain holds a listener.
            if (attachList == null && clearList == null && createList == null && deleteList == null && detachList == null && dirtyList == null && loadList == null && storeList == null)
            {
                return null;
            }
            else
            {
                return this;
            }
        }

        /// <summary>
        /// Returns false without building an event when no attach listener exists. Otherwise it
        /// calls preAttach on each listener and returns true. An exception thrown by a listener
        /// propagates, and the listeners after it are not called. The other pre fire methods follow
        /// the same pattern.
        /// </summary>
        public virtual bool firePreAttach(Object src)
        {
            if (attachList == null)
            {
                return false;
            }
            // One event object is built and passed to every listener in turn. The number given
            // here is the same one firePostAttach uses.
            InstanceLifecycleEvent e = new InstanceLifecycleEvent(src, 7);
            // The walk starts at the head, so the most recently added listener is called first. A
            // listener that calls add or remove during the walk gets a different manager, which
            // leaves this chain as it is.
            for (AttachNode cur = attachList; cur != null; cur = cur.next)
            {
                cur.listener.preAttach(e);
            }
            return true;
        }

        /// <summary>
        /// Post counterpart of firePreAttach with no result. Its event also carries target, through
        /// the three-argument event constructor.
        /// </summary>
        public virtual void firePostAttach(Object src, Object target)
        {
            if (attachList == null)
            {
                return;
            }
            InstanceLifecycleEvent e = new InstanceLifecycleEvent(src, 7, target);
            for (AttachNode cur = attachList; cur != null; cur = cur.next)
            {
                cur.listener.postAttach(e);
            }
        }

        /// <summary>
        /// Same pattern as firePreAttach, over the clear chain.
        /// </summary>
        public virtual bool firePreClear(Object src)
        {
            if (clearList == null)
            {
                return false;
            }
            InstanceLifecycleEvent e = new InstanceLifecycleEvent(src, 3);
            for (ClearNode cur = clearList; cur != null; cur = cur.next)
            {
                cur.listener.preClear(e);
            }
            return true;
        }

        /// <summary>
        /// Has no early return: with a null clearList an event is still built, but the loop body
        /// never runs, so no listener is called. firePostDelete and firePostDirty behave the same
        /// way.
        /// </summary>
        public virtual void firePostClear(Object src)
        {
            InstanceLifecycleEvent e = new InstanceLifecycleEvent(src, 3);
            for (ClearNode cur = clearList; cur != null; cur = cur.next)
            {
                cur.listener.postClear(e);
            }
        }

        /// <summary>
        /// Create listeners get only a post call. The chain is checked first, so nothing is built
        /// when it is empty.
        /// </summary>
        public virtual void firePostCreate(Object src)
        {
            if (createList == null)
            {
                return;
            }
            InstanceLifecycleEvent e = new InstanceLifecycleEvent(src, 0);
            for (CreateNode cur = createList; cur != null; cur = cur.next)
            {
                cur.listener.postCreate(e);
            }
        }

        /// <summary>
        /// Same pattern as firePreAttach, calling preDelete on the delete chain.
        /// </summary>
        public virtual bool firePreDelete(Object src)
        {
            if (deleteList == null)
            {
                return false;
            }
            InstanceLifecycleEvent e = new InstanceLifecycleEvent(src, 4);
            for (DeleteNode cur = deleteList; cur != null; cur = cur.next)
            {
                cur.listener.preDelete(e);
            }
            return true;
        }

        /// <summary>
        /// Uses the same event number as firePreDelete and, like firePostClear, relies on the loop
        /// alone to handle an empty chain.
        /// </summary>
        public virtual void firePostDelete(Object src)
        {
            InstanceLifecycleEvent e = new InstanceLifecycleEvent(src, 4);
            for (DeleteNode cur = deleteList; cur != null; cur = cur.next)
            {
                cur.listener.postDelete(e);
            }
        }

        /// <summary>
        /// Same pattern as firePreAttach, calling preDetach on the detach chain.
        /// </summary>
        public virtual bool firePreDetach(Object src)
        {
            if (detachList == null)
            {
                return false;
            }
            InstanceLifecycleEvent e = new InstanceLifecycleEvent(src, 6);
            for (DetachNode cur = detachList; cur != null; cur = cur.next)
            {
                cur.listener.preDetach(e);
            }
            return true;
        }

        /// <summary>
        /// Like firePostAttach, this passes target alongside src in the event.
        /// </summary>
        public virtual void firePostDetach(Object src, Object target)
        {
            if (detachList == null)
            {
                return;
            }
            InstanceLifecycleEvent e = new InstanceLifecycleEvent(src, 6, target);
            for (DetachNode cur = detachList; cur != null; cur = cur.next)
            {
                cur.listener.postDetach(e);
            }
        }

        /// <summary>
        /// Same pattern as firePreAttach, calling preDirty on the dirty chain.
        /// </summary>
        public virtual bool firePreDirty(Object src)
        {
            if (dirtyList == null)
            {
                return false;
            }
            InstanceLifecycleEvent e = new InstanceLifecycleEvent(src, 5);
            for (DirtyNode cur = dirtyList; cur != null; cur = cur.next)
            {
                cur.listener.preDirty(e);
            }
            return true;
        }

        /// <summary>
        /// Uses the same event number as firePreDirty, with no early check for an empty chain.
        /// </summary>
        public virtual void firePostDirty(Object src)
        {
            InstanceLifecycleEvent e = new InstanceLifecycleEvent(src, 5);
            for (DirtyNode cur = dirtyList; cur != null; cur = cur.next)
            {
                cur.listener.postDirty(e);
            }
        }

        /// <summary>
        /// Load listeners get only a post call, skipped entirely when none exist.
        /// </summary>
        public virtual void firePostLoad(Object src)
        {
            if (loadList == null)
            {
                return;
            }
            InstanceLifecycleEvent e = new InstanceLifecycleEvent(src, 1);
            for (LoadNode cur = loadList; cur != null; cur = cur.next)
            {
                cur.listener.postLoad(e);
            }
        }

        /// <summary>
        /// Same pattern as firePreAttach, calling preStore on the store chain.
        /// </summary>
        public virtual bool firePreStore(Object src)
        {
            if (storeList == null)
            {
                return false;
            }
            InstanceLifecycleEvent e = new InstanceLifecycleEvent(src, 2);
            for (StoreNode cur = storeList; cur != null; cur = cur.next)
            {
                cur.listener.preStore(e);
            }
            return true;
        }

        /// <summary>
        /// Post counterpart over the same store chain, with the same event number as firePreStore.
        /// </summary>
        public virtual void firePostStore(Object src)
        {
            if (storeList == null)
            {
                return;
            }
            InstanceLifecycleEvent e = new InstanceLifecycleEvent(src, 2);
            for (StoreNode cur = storeList; cur != null; cur = cur.next)
            {
                cur.listener.postStore(e);
            }
        }

        /// <summary>
        /// Each has method is a plain null test on one chain head. This is exact because removeImp
        /// moves an emptied head to null and addImp never creates a node without a listener.
        /// </summary>
        public virtual bool hasStoreListeners()
        {
            return storeList != null;
        }

        public virtual bool hasAttachListeners()
        {
            return attachList != null;
        }

        public virtual bool hasClearListeners()
        {
            return clearList != null;
        }

        public virtual bool hasCreateListeners()
        {
            return createList != null;
        }

        public virtual bool hasDeleteListeners()
        {
            return deleteList != null;
        }

        public virtual bool hasDetachListeners()
        {
            return detachList != null;
        }

        public virtual bool hasDirtyListeners()
        {
            return dirtyList != null;
        }

        public virtual bool hasLoadListeners()
        {
            return loadList != null;
        }

        /// <summary>
        /// Calls the statically imported clone helper on this instance, then returns the runtime's
        /// shallow copy. Unlike add and remove, that copy shares the same node chains with this
        /// manager. It hides Object.MemberwiseClone with a public method rather than overriding it.
        /// </summary>
        public virtual object MemberwiseClone()
        {
            clone(this);
            return base.MemberwiseClone();
        }

        /// <summary>
        /// The text comes from the imported jloToString helper; this method formats no chain
        /// contents itself.
        /// </summary>
        public override String ToString()
        {
            return jloToString(this);
        }

        /// <summary>
        /// Node of the store chain: one listener plus a link to the next node. next is writable
        /// because removeImp unlinks nodes in place, on a copied chain only. The other seven node
        /// classes have the same shape and rules.
        /// </summary>
        class StoreNode
        {
            public StoreLifecycleListener listener;
            public StoreNode next;

            public StoreNode(StoreLifecycleListener listener, StoreNode next)
            {
                this.listener = listener;
                this.next = next;
            }

            /// <summary>
            /// Recursively copies this node and every node after it, sharing the listener objects.
            /// Recursion depth equals the remaining chain length, so a chain of n nodes nests n
            /// calls.
            /// </summary>
            public virtual StoreNode copy()
            {
                return new StoreNode(listener, next != null ? next.copy() : null);
            }

            /// <summary>
            /// Same clone helper and shallow copy as the manager's. The copy keeps pointing at the
            /// same next node.
            /// </summary>
            public virtual object MemberwiseClone()
            {
                clone(this);
                return base.MemberwiseClone();
            }

            public override String ToString()
            {
                return jloToString(this);
            }

        }


        /// <summary>
        /// Delete chain node, with the same link, copy and clone rules as StoreNode.
        /// </summary>
        class DeleteNode
        {
            public DeleteLifecycleListener listener;
            public DeleteNode next;

            public DeleteNode(DeleteLifecycleListener listener, DeleteNode next)
            {
                this.listener = listener;
                this.next = next;
            }

            public virtual DeleteNode copy()
            {
                return new DeleteNode(listener, next != null ? next.copy() : null);
            }

            public virtual object MemberwiseClone()
            {
                clone(this);
                return base.MemberwiseClone();
            }

            public override String ToString()
            {
                return jloToString(this);
            }

        }


        /// <summary>
        /// Clear chain node, with the same link, copy and clone rules as StoreNode.
        /// </summary>
        class ClearNode
        {
            public ClearLifecycleListener listener;
            public ClearNode next;

            public ClearNode(ClearLifecycleListener listener, ClearNode next)
            {
                this.listener = listener;
                this.next = next;
            }

            public virtual ClearNode copy()
            {
                return new ClearNode(listener, next != null ? next.copy() : null);
            }

            public virtual object MemberwiseClone()
            {
                clone(this);
                return base.MemberwiseClone();
            }

            public override String ToString()
            {
                return jloToString(this);
            }

        }


        /// <summary>
        /// Dirty chain node, with the same link, copy and clone rules as StoreNode.
        /// </summary>
        class DirtyNode
        {
            public DirtyLifecycleListener listener;
            public DirtyNode next;

            public DirtyNode(DirtyLifecycleListener listener, DirtyNode next)
            {
                this.listener = listener;
                this.next = next;
            }

            public virtual DirtyNode copy()
            {
                return new DirtyNode(listener, next != null ? next.copy() : null);
            }

            public virtual object MemberwiseClone()
            {
                clone(this);
                return base.MemberwiseClone();
            }

            public override String ToString()
            {
                return jloToString(this);
            }

        }


        /// <summary>
        /// Detach chain node, with the same link, copy and clone rules as StoreNode.
        /// </summary>
        class DetachNode
        {
            public DetachLifecycleListener listener;
            public DetachNode next;

            public DetachNode(DetachLifecycleListener listener, DetachNode next)
            {
                this.listener = listener;
                this.next = next;
            }

            public virtual DetachNode copy()
            {
                return new DetachNode(listener, next != null ? next.copy() : null);
            }

            public virtual object MemberwiseClone()
            {
                clone(this);
                return base.MemberwiseClone();
            }

            public override String ToString()
            {
                return jloToString(this);
            }

        }


        /// <summary>
        /// Attach chain node, with the same link, copy and clone rules as StoreNode.
        /// </summary>
        class AttachNode
        {
            public AttachLifecycleListener listener;
            public AttachNode next;

            public AttachNode(AttachLifecycleListener listener, AttachNode next)
            {
                this.listener = listener;
                this.next = next;
            }

            public virtual AttachNode copy()
            {
                return new AttachNode(listener, next != null ? next.copy() : null);
            }

            public virtual object MemberwiseClone()
            {
                clone(this);
                return base.MemberwiseClone();
            }

            public override String ToString()
            {
                return jloToString(this);
            }

        }


        /// <summary>
        /// Create chain node, with the same link, copy and clone rules as StoreNode.
        /// </summary>
        class CreateNode
        {
            public CreateLifecycleListener listener;
            public CreateNode next;

            public CreateNode(CreateLifecycleListener listener, CreateNode next)
            {
                this.listener = listener;
                this.next = next;
            }

            public virtual CreateNode copy()
            {
                return new CreateNode(listener, next != null ? next.copy() : null);
            }

            public virtual object MemberwiseClone()
            {
                clone(this);
                return base.MemberwiseClone();
            }

            public override String ToString()
            {
                return jloToString(this);
            }

        }


        /// <summary>
        /// Load chain node, with the same link, copy and clone rules as StoreNode.
        /// </summary>
        class LoadNode
        {
            public LoadLifecycleListener listener;
            public LoadNode next;

            public LoadNode(LoadLifecycleListener listener, LoadNode next)
            {
                this.listener = listener;
                this.next = next;
            }

            public virtual LoadNode copy()
            {
                return new LoadNode(listener, next != null ? next.copy() : null);
            }

            public virtual object MemberwiseClone()
            {
                clone(this);
                return base.MemberwiseClone();
            }

            public override String ToString()
            {
                return jloToString(this);
            }

        }

    }
}
