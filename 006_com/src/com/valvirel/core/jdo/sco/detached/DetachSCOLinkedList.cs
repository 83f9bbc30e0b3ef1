/*
 * Keeps a detached object's list field as a java.util.LinkedList that reports each successful
 * change to a state manager. Each mutating override runs the base LinkedList operation first and
 * then calls makeDirty, which passes the owner and managed field number to stateManager.makeDirty.
 * The constructor fills the list through base.add, so loading the original data never marks the
 * field dirty. listIterator wraps the base iterator so that set, remove and add made through it
 * are reported as well. makeTransient and release clear the owner and state manager; after that,
 * changes still succeed but are no longer reported.
 */
namespace com.valvirel.core.jdo.sco.detached {
    using System;
    using com.ms.vjsharp.cor;
    using OpenAccess.SPI.dataobjects;

    [JavaInterfaces("2;java/io/Serializable;com/valvirel/core/jdo/sco/ValvirelSimpleSCO;")]
    public sealed class DetachSCOLinkedList : java.util.LinkedList, java.io.Serializable, ValvirelSimpleSCO
    {
        /// <summary>
        /// The owner and the state manager are both needed for reporting; makeDirty does nothing
        /// while either is null.
        /// </summary>
        private PersistenceCapable owner;
        /// <summary>
        /// Managed field number read from the field metadata at construction; it identifies this
        /// field to the state manager.
        /// </summary>
        private int fieldNo;
        private com.valvirel.core.jdo.ValvirelStateManager stateManager;
        public DetachSCOLinkedList(PersistenceCapable owner, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd, Object[] originalData) {
            this.owner = owner;
            this.fieldNo = fmd.getManagedFieldNo();
            this.stateManager = stateManager;
            // A null originalData is treated as empty, so the list starts with zero elements.
            int size = ((originalData != null) ? ((int)originalData.Length) : 0);
            for (int i = 0; i < size; i++) {
                // Calls base.add rather than the overridden add, so copying the original elements
                // does not report the field as changed.
                base.add(originalData[i]);
            }
        }

        public override Object removeFirst()
        {
            // On an empty list the base call throws before makeDirty is reached, so a failed
            // removal leaves the field clean.
            Object obj = base.removeFirst();
            this.makeDirty();
            return obj;
        }

        public override Object removeLast()
        {
            Object obj = base.removeLast();
            this.makeDirty();
            return obj;
        }

        public override void addFirst(Object o)
        {
            base.addFirst(o);
            this.makeDirty();
        }

        public override void addLast(Object o)
        {
            base.addLast(o);
            this.makeDirty();
        }

        public override Boolean addAll(Int32 index, java.util.Collection c)
        {
            // The field is marked dirty only when the base call reports a change; an empty
            // collection c returns false and leaves the field clean.
            if (base.addAll(index, c)) {
                this.makeDirty();
                return true;
            } else {
                return false;
            }
        }

        [JavaFlags(4)]
        public override void removeRange(Int32 fromIndex, Int32 toIndex)
        {
            base.removeRange(fromIndex, toIndex);
            this.makeDirty();
        }

        public override Boolean removeAll(java.util.Collection c)
        {
            Boolean foundVal = false;
            // Walks the list with the base LinkedList iterator, not the overriding listIterator,
            // so a single removal does not call makeDirty; the field is marked once after the
            // loop. Example: removing {2} from [1, 2, 2] deletes two elements and reports one
            // change.
            java.util.Iterator iterator = base.listIterator(0);
            Object o;
            while (iterator.hasNext()) {
                o = iterator.next();
                if (c.contains(o)) {
                    iterator.remove();
                    foundVal = true;
                }
            }

            if (foundVal) {
                this.makeDirty();
            }

            return foundVal;
        }

        public override Boolean retainAll(java.util.Collection c)
        {
            Boolean foundVal = false;
            java.util.Iterator iterator = base.listIterator(0);
            Object o;
            while (iterator.hasNext()) {
                o = iterator.next();
                // This is the inverse test of removeAll: elements not contained in c are removed.
                // If every element is in c, nothing changes and false is returned.
                if (!c.contains(o)) {
                    iterator.remove();
                    foundVal = true;
                }
            }

            if (foundVal) {
                this.makeDirty();
            }

            return foundVal;
        }

        public override Object set(Int32 index, Object element)
        {
            Object obj = base.set(index, element);
            this.makeDirty();
            return obj;
        }

        public override java.util.ListIterator listIterator(Int32 index)
        {
            // Wraps the base iterator so that changes made through it are reported via this list's
            // makeDirty; navigation calls pass straight through.
            java.util.ListIterator it = new ListIteratorImp(this, base.listIterator(index));
            return it;
        }

        public override Boolean add(Object o)
        {
            // Always returns true, because LinkedList.add appends unconditionally.
            base.add(o);
            this.makeDirty();
            return true;
        }

        public override void add(Int32 index, Object element)
        {
            base.add(index, element);
            this.makeDirty();
        }

        public override Object remove(Int32 index)
        {
            Object obj = base.remove(index);
            this.makeDirty();
            return obj;
        }

        public override Boolean remove(Object o)
        {
            // Only a removal that actually found the element marks the field dirty.
            if (base.remove(o)) {
                this.makeDirty();
                return true;
            } else {
                return false;
            }
        }

        public override void clear()
        {
            // Marks the field dirty even when the list was already empty.
            base.clear();
            this.makeDirty();
        }

        public void makeDirty()
        {
            // Both references must be present; after makeTransient or release this call does
            // nothing.
            if (((this.stateManager != null) && (this.owner != null))) {
                this.stateManager.makeDirty(this.owner, this.fieldNo);
            }
        }

        public void makeTransient()
        {
            this.owner = null;
            this.stateManager = null;
        }

        public void release()
        {
            this.makeTransient();
        }

        [JavaFlags(34)]
        [JavaInterfaces("1;java/util/ListIterator;")]
        [InnerAttribute()]
        private class ListIteratorImp : java.util.ListIterator
        {
            /// <summary>
            /// The underlying base-list iterator; every navigation call delegates to it.
            /// </summary>
            private java.util.ListIterator i;
            private DetachSCOLinkedList bs;
            /// <summary>
            /// Each mutation through the iterator runs on the underlying iterator first, so a call
            /// that throws leaves the field unmarked.
            /// </summary>
            public virtual void set(Object o)
            {
                this.i.set(o);
                this.bs.makeDirty();
            }

            public virtual void remove()
            {
                this.i.remove();
                this.bs.makeDirty();
            }

            public virtual void add(Object o)
            {
                this.i.add(o);
                this.bs.makeDirty();
            }

            public ListIteratorImp(DetachSCOLinkedList a, java.util.ListIterator i) {
                this.bs = a;
                com.ms.vjsharp.lang.ObjectImpl.getClass(a);
                this.i = i;
            }

            public virtual Boolean hasNext()
            {
                Boolean _tmp0 = this.i.hasNext();
                return _tmp0;
            }

            public virtual Object next()
            {
                Object _tmp1 = this.i.next();
                return _tmp1;
            }

            public virtual Boolean hasPrevious()
            {
                Boolean _tmp2 = this.i.hasPrevious();
                return _tmp2;
            }

            public virtual Object previous()
            {
                Object _tmp3 = this.i.previous();
                return _tmp3;
            }

            public virtual Int32 nextIndex()
            {
                Int32 _tmp4 = this.i.nextIndex();
                return _tmp4;
            }

            public virtual Int32 previousIndex()
            {
                Int32 _tmp5 = this.i.previousIndex();
                return _tmp5;
            }

            [JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
            [JavaFlags(4227076)]
            public virtual Object MemberwiseClone()
            {
                com.ms.vjsharp.lang.ObjectImpl.clone(this);
                Object _tmp6 = base.MemberwiseClone();
                return _tmp6;
            }

            [JavaFlags(4227073)]
            public override String ToString()
            {
                String _tmp7 = com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
                return _tmp7;
            }
        }
    }
}
