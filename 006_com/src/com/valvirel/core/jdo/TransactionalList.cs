/*
 * Keeps PMCacheEntry objects in a circular doubly linked list threaded through their own
 * processListPrev and processListNext fields, with a private sentinel header closing the ring.
 * Membership is read from those links, so a detached entry must have both set to null; add appends
 * before the header and removeImp and clear restore that null state. Every structural change bumps
 * modCount, which Iter compares against the snapshot it took when iterator() created it. add also
 * consults the readOnly flag.
 */
using com.ms.vjsharp.cor;
using com.ms.vjsharp.lang;
using com.valvirel.core.common;
using java.util;

namespace com.valvirel.core.jdo
{
    public class TransactionalList
    {
        /// <summary>
        /// Sentinel node that is never a real entry; an empty list is the header linked to itself
        /// in both directions.
        /// </summary>
        private readonly PMCacheEntry header = new PMCacheEntry();
        /// <summary>
        /// Incremented by addBefore, removeImp and clear so that open iterators can detect the
        /// change.
        /// </summary>
        private int modCount;
        private bool readOnly;

        public TransactionalList()
        {
            header.processListNext = (header.processListPrev = header);
        }

        /// <summary>
        /// Splices o in just before e; with e as the header this appends at the tail. For
        /// H&lt;-&gt;A&lt;-&gt;H, adding B gives H&lt;-&gt;A&lt;-&gt;B&lt;-&gt;H: B takes A as
        /// prev, then A.next and H.prev are pointed at B.
        /// </summary>
        private PMCacheEntry addBefore(PMCacheEntry o, PMCacheEntry e)
        {
            this.modCount++;
            o.processListNext = e;
            o.processListPrev = e.processListPrev;
            o.processListPrev.processListNext = o;
            o.processListNext.processListPrev = o;
            return o;
        }

        public virtual bool isReadOnly()
        {
            bool result = this.readOnly;
            return result;
        }

        public virtual void setReadOnly(bool readOnly)
        {
            this.readOnly = readOnly;
        }

        /// <summary>
        /// The header counts as contained; any other entry counts when either of its links is
        /// non-null, so no traversal is needed and the answer relies on detached entries having
        /// both links cleared.
        /// </summary>
        public virtual bool contains(PMCacheEntry ce)
        {
            bool contained = this.header == ce;
            int linked;
            if (!contained)
            {
                if (ce.processListPrev == null && ce.processListNext == null)
                {
                    linked = 0;
                }
                else
                {
                    linked = 1;
                }
                contained = (linked != 0);
            }
            return contained;
        }

        public virtual void clear()
        {
            this.modCount++;
            // Each step nulls the previous node's next and this node's prev, but leaves this
            // node's next intact so the loop can still advance; for H<->A<->B<->H it visits A then
            // B and stops on reaching the header.
            for (PMCacheEntry ce = this.header.processListNext; ce != null && ce != this.header; ce = ce.processListNext)
            {
                ce.processListPrev.processListNext = null;
                ce.processListPrev = null;
            }
            // The last entry's next still points at the header after the loop and is cleared here,
            // so every former entry ends with both links null.
            this.header.processListPrev.processListNext = null;
            this.header.processListNext = (this.header.processListPrev = this.header);
        }

        public virtual void add(PCStateMan sm)
        {
            TransactionalList transactionalList = this;
            if (this.readOnly)
            {
                BindingSupportImpl.getInstance().@internal("The Transactionlist is readOnly");
            }
            // Entries that already have links are not inserted again, so an entry appears at most
            // once.
            if (!this.contains(sm.cacheEntry))
            {
                transactionalList.addBefore(sm.cacheEntry, this.header);
            }
        }

        public virtual void remove(PCStateMan sm)
        {
            TransactionalList transactionalList = this;
            if (this.contains(sm.cacheEntry))
            {
                transactionalList.removeImp(sm.cacheEntry);
            }
        }

        private void removeImp(PMCacheEntry ce)
        {
            // Relinks the neighbours around ce before clearing its links, since the neighbours are
            // reached through those links.
            if (this.contains(ce))
            {
                this.modCount++;
                ce.processListPrev.processListNext = ce.processListNext;
                ce.processListNext.processListPrev = ce.processListPrev;
                ce.processListPrev = null;
                ce.processListNext = null;
            }
        }

        public virtual Iterator iterator()
        {
            // The iterator starts on the header, and its first next call moves to the first real
            // entry.
            Iterator result = new TransactionalList.Iter(this, this.header, this.modCount);
            return result;
        }

        [JavaFlags(0x408004)]
        [JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
        public virtual object MemberwiseClone()
        {
            ObjectImpl.clone(this);
            object result = base.MemberwiseClone();
            return result;
        }

        [JavaFlags(0x408001)]
        public override string ToString()
        {
            string result = ObjectImpl.jloToString(this);
            return result;
        }

        [InnerAttribute, JavaFlags(0x20), JavaInterfaces("1;java/util/Iterator;")]
        public class Iter : Iterator
        {
            [JavaFlags(0)]
            public PMCacheEntry current;
            private int iterModCount;
            private TransactionalList owner;

            public Iter(TransactionalList owner, PMCacheEntry current, int iterModCount)
            {
                this.owner = owner;
                this.current = current;
                this.iterModCount = iterModCount;
            }

            public virtual void remove()
            {
            }

            public virtual bool hasNext()
            {
                TransactionalList.Iter iter = this;
                iter.checkConcurrent();
                int result;
                // The ring ends when the following node is the header, so an empty list reports
                // false right away.
                if (this.current.processListNext == this.owner.header)
                {
                    result = 0;
                }
                else
                {
                    result = 1;
                }
                return result != 0;
            }

            private void checkConcurrent()
            {
                // Any add, remove or clear on the owner after this iterator was created makes
                // hasNext and next throw.
                if (this.iterModCount != this.owner.modCount)
                {
                    throw new ConcurrentModificationException();
                }
            }

            public virtual object next()
            {
                if (this.hasNext())
                {
                    this.current = this.current.processListNext;
                }
                else
                {
                    throw new NoSuchElementException();
                }
                return this.current;
            }

            [JavaFlags(0x408004), JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
            public virtual object MemberwiseClone()
            {
                ObjectImpl.clone(this);
                object result = base.MemberwiseClone();
                return result;
            }

            [JavaFlags(0x408001)]
            public override string ToString()
            {
                string result = ObjectImpl.jloToString(this);
                return result;
            }
        }
    }
}
