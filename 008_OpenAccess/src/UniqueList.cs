/*
 * Keeps an insertion-ordered list of unique, non-null objects. Each item node is in two chains at
 * once: a doubly linked list for order and indexing, and a singly linked bucket chain for hashed
 * lookup. Add, Remove and Replace keep both chains in step, and index lookups walk the list from
 * the start. OID2Obj stores object ids in a UniqueList and resolves them through the container on
 * reading, with ULObjectEnumerator doing the same while enumerating.
 */
using System;
using System.Collections;
using OpenAccess.SPI.dataobjects;
using OpenAccess.RT;

namespace OpenAccess {
    /**
    * ULItem: UniqueList's items.
    **/
    internal class ULItem {
        // fields
        internal ULItem next;
        /// <summary>
        /// Lets ListRemove unlink a node in constant time once HashRemove has found it.
        /// </summary>
        internal ULItem prev; // needed for delete op
        internal ULItem hashNext;
        internal Object obj;

        // constructor
        public ULItem() {
        }
    }

    /**
    * ULEnumerator: enumerator for UniqueList.
    **/
    internal class ULEnumerator : IEnumerator {
        /// <summary>
        /// Starts at a sentinel node whose next is the list start taken at construction, so Reset
        /// and later enumeration use that captured start.
        /// </summary>
        private ULItem curr;
        private ULItem head;
        private UniqueList list;

        internal ULEnumerator(UniqueList l) {
            list = l;
            head = new ULItem();
            head.next = list.GetStart();
            curr = head;
        }

        bool IEnumerator.MoveNext() {
            if(curr!=null) curr = curr.next;
            return curr!=null;
        }

        Object IEnumerator.Current {
            get {
                if(curr!=null) {
                    // Current is only valid after a MoveNext that returned true; on the sentinel
                    // or past the end it throws.
                    if(curr == head) throw new System.InvalidOperationException();
                    else return curr.obj;
                } else throw new System.InvalidOperationException();
            }
        }

        void IEnumerator.Reset() {
            curr = head;
        }
    }

    /**
     * UniqueList: transient(ish) data structure.
     *
     * Is similar to ArrayList, but only allows unique values (by hashcode and equals) and is tuned for memory efficiency.
     */
    internal class UniqueList : IList {
        private ULItem start;
        private ULItem end;
        /// <summary>
        /// The length is always 8 times a power of 4, so hashcode &amp; (length - 1) picks a
        /// bucket. Subtraction binds tighter than &amp;, and the mask also turns negative hash
        /// codes into valid indexes.
        /// </summary>
        private ULItem[] buckets;
        private int count;
        /// <summary>
        /// Item count that triggers a rebuild, four times the bucket count, which allows about four
        /// items per chain.
        /// </summary>
        private int rehashSize;
        private OID2Obj objectWrapper = null;

        /**
         * Constructor, w/o initializing anything.
         */
        public UniqueList() {
            Init(0);
        }

        /**
         * Constructor, w/ initializing.
         * @param s populate list with these objects
         * @exception ArgumentNullException if s or any of its elements is null
         */
        public UniqueList(Object[] s) {
            // The table is sized up front, e.g. 10 items give BucketSize 32 and a rehash at 128. A
            // null element makes Add throw partway through.
            Init(s.Length);
            for(int i=0; i<s.Length; i++) Add(s[i]);
        }

        /** ugly hack: Probably better done via duck typing or goto statement in java. **/
        public OID2Obj ObjectWrapper {
            get { return objectWrapper; }
            set { objectWrapper = value; }
        }


        // *** Internal methods ***

        private void Init(int i) {
            buckets = new ULItem[BucketSize(i)];
            rehashSize = buckets.Length * 4;
            count = 0;
            start = end = null;
        }

        // ** IList implementation **

        /**
         * Add item at end if not present.
         * @return the object's index (if existing: the 1st occurence)
         * @exception ArgumentNullException if o is null
         */
        public int Add(Object o) {
            if(o == null) throw new System.ArgumentNullException();
            // IndexOf hashes to find the node, but then counts nodes from the start, so each Add
            // is linear in the list length.
            int result = IndexOf(o);
            if(result != -1) return result;
            count++;
            // With the default 8 buckets, the 32nd Add calls HashRebuild(32), giving 32 buckets
            // and a threshold of 128. At 128 items the table grows to 128 buckets and a threshold
            // of 512.
            if(count == rehashSize) HashRebuild(count);
            ListAppend(HashAdd(o));
            // The new node is appended last, so its index is the new count minus one.
            return count - 1;
        }

        /**
         * Clear the list.
         */
        public void Clear() {
            start=end=null;
            // The bucket array keeps its current size and rehashSize is left as it is.
            for (int i = buckets.Length - 1; i >= 0; i--) buckets[i] = null;
            count = 0;
        }

        /**
         * Return true if item present.
         * Note: item is hashed first, then the bucket is looked up by equality.
         */
        public bool Contains(Object o) {
            return ((o != null) && HashFind(o) != null);
        }

        /**
         * @return index of object or -1 if not present
         */
        public int IndexOf(Object o) {
            if(o != null) {
                ULItem p = HashFind(o);
                if(p != null) return CalcIndex(p);
            }
            return -1;
        }

        /**
         * Replace an element by another, taking care of hashing.
         * If either old is null or theNew is null, throw an exception.
         */
        internal void Replace(Object old, Object theNew) {
            if(old == null || theNew == null) throw new System.ArgumentNullException();
            // The node keeps its place in the list, so the replaced object takes over the index of
            // the old one. If old is absent, nothing changes.
            HashReplace(old, theNew);
        }

        public void Insert(int i, Object o) {
            throw new System.NotImplementedException("UniqueList.Insert");
        }

        /** always false **/
        public bool IsFixedSize {
            get { return false; }
        }

        /** always false **/
        public bool IsReadOnly {
            get { return false; }
        }

        public Object this[int index] {
            get {
                ULItem p = ListFind(index);
                return p.obj;
            }
            set {
                Insert(index, value);
                // Insert always throws, so RemoveAt is never reached.
                RemoveAt(index + 1);
            }
        }

        /**
         * Remove first element which equals the object o and hashes same.
         */
        public void Remove(Object o) {
            if(o != null) {
                ULItem p = HashRemove(o);
                if(p != null) {
                    ListRemove(p);
                    count--;
                }
            }
        }

        /**
         * Removes an item.
         * Present for compatibility with IList.
         * @exception ArgumentOutOfRangeException if 0<=index<count fails
         */
        public void RemoveAt(int i) {
            ULItem p = ListFind(i);
            // HashRemove matches by hash and Equals, and items are unique, so it returns the same
            // node ListFind found.
            p = HashRemove(p.obj);
            ListRemove(p);
            count--;
        }


        // *** ICollection implementation ***

        public bool IsSynchronized { get { return false;  } }

        public int Count { get { return count;  } }

        public void CopyTo(System.Array array, int index) {
            // Copies in list order.
            for(ULItem p = start; p != null; p=p.next) array.SetValue(p.obj, index++);
        }

        public Object SyncRoot { get { return this; } }


        // *** IEnumerable implementation ***

        public System.Collections.IEnumerator GetEnumerator() {
            return new ULEnumerator(this);
        }

        internal ULItem GetStart() { return start; }


        // *** Support: UniqueList internals ***

        /** implements the common checking of inidices */
        private void CheckIndex(int index) {
            if(index >= count || index < 0) throw new System.ArgumentOutOfRangeException("index", "" + index);
        }

        /** searching by reference **/
        private int CalcIndex(ULItem searched) {
            // Counts hops from the start until the same node reference is reached, so the node
            // must be in the list or the walk runs off the end.
            ULItem p = start;
            int i = 0;
            while(p != searched) // reference comparison
            {
                p = p.next;
                i++;
            }
            return i;
        }

        private ULItem ListFind(int index) {
            // CheckIndex throws ArgumentOutOfRangeException before the walk, which then takes
            // index hops.
            CheckIndex(index);
            ULItem result = start;
            while(index-- > 0) result = result.next;
            return result;
        }

        private void ListRemove(ULItem uli) {
            // Either the start pointer or the predecessor's next link is repointed, and likewise
            // the end pointer or the successor's prev link.
            if(uli == start) start = uli.next; else uli.prev.next = uli.next;
            if(uli == end) end = uli.prev; else uli.next.prev = uli.prev;
        }

        private void ListAppend(ULItem uli) {
            uli.prev = end;
            uli.next = null;
            if(start == null) start = uli; else end.next = uli;
            end = uli;
        }

        private static int BucketSize(int reqSize) {
            const int INIT_BUCKETS = 8;
            const int GROW_FACTOR = 4;
            int b = INIT_BUCKETS;
            // Multiplies 8 by 4 until it reaches the request: 0 to 8 gives 8, 9 to 32 gives 32, 33
            // to 128 gives 128.
            for(; b < reqSize; b *= GROW_FACTOR); // empty body
            return b;
        }

        private void HashRebuild(int reqSize) {
            int newBuck = BucketSize(reqSize);
            // An equal size still rebuilds, which recomputes the threshold.
            if(newBuck < buckets.Length) return;
            ULItem[] oldBuck = buckets;
            buckets = new ULItem[newBuck];
            int mask = newBuck - 1;
            // Existing nodes are relinked into the new buckets without allocation, and the list
            // links are untouched, so indexes stay stable.
            for(int i = oldBuck.Length - 1; i >= 0; i--) {
                ULItem p = oldBuck[i];
                while(p != null) {
                    ULItem q = p;
                    p = q.hashNext;
                    int hashcode = q.obj.GetHashCode();
                    q.hashNext = buckets[hashcode & mask];
                    buckets[hashcode & mask] = q;
                }
            }
            rehashSize = buckets.Length * 4;
        }

        private ULItem HashFind(Object o) {
            int hashcode = o.GetHashCode();
            for(ULItem p = buckets[hashcode & buckets.Length - 1]; p != null; p = p.hashNext) {
                // The stored hash code is compared first as a cheap filter before calling Equals.
                if (p.obj.GetHashCode() == hashcode && p.obj.Equals(o)) return p;
            }
            return null;
        }

        private ULItem HashRemove(Object o) {
            int hashcode = o.GetHashCode();
            ULItem p = buckets[hashcode & buckets.Length - 1];
            ULItem prev= null;
            while(p != null) {
                if (p.obj.GetHashCode() == hashcode && p.obj.Equals(o)) {
                    // Unlinks from the bucket head or from the previous chain node, and clears
                    // hashNext so the removed node holds no chain reference.
                    if(prev==null) buckets[hashcode & buckets.Length - 1] = p.hashNext; else prev.hashNext = p.hashNext;
                    p.hashNext = null;
                    return p;
                } else {
                    prev = p;
                    p = p.hashNext;
                }
            }
            return null;
        }

        private ULItem HashAdd(Object o) {
            int hashcode = o.GetHashCode();
            ULItem peer = buckets[hashcode & buckets.Length - 1];
            ULItem trav = peer;
            while(trav != null) {
                // Add checks IndexOf first, so this duplicate check only fires for callers that
                // skip that check.
                if (trav.obj.GetHashCode() == hashcode && trav.obj.Equals(o)) throw new System.Exception("not unique in list");
                trav = trav.hashNext;
            }
            ULItem newItem = new ULItem();
            newItem.obj = o;
            newItem.hashNext = peer;
            // The new node is pushed onto the front of its bucket chain.
            buckets[hashcode & buckets.Length - 1] = newItem;
            return newItem;
        }

        /**
         * Replace an element in the hash table by another.
         * Precondition: old and theNew are not null.
         * @param old match to first element (equals) with same hashcode
         * @param the New replace found element with
         */
        private void HashReplace(Object old, Object theNew) {
            int hashOld = old.GetHashCode();
            int indexOld = hashOld & buckets.Length - 1;
            ULItem upPeer = buckets[indexOld];
            ULItem peer = upPeer;
            // search element
            while(peer != null) {
                if (peer.obj.GetHashCode() == hashOld && peer.obj.Equals(old)) {
                    // The found node is unlinked from its chain, either from the bucket head or
                    // after the node just before it.
                    if (Object.ReferenceEquals(peer, buckets[indexOld])) buckets[indexOld] = peer.hashNext;
                    else upPeer.hashNext = peer.hashNext;
                    break;
                } else {
                    upPeer = peer;
                    peer = peer.hashNext;
                }
            }

            // re-insert found element
            if (peer != null) {
                int hashNew = theNew.GetHashCode();
                int indexNew = hashNew & buckets.Length - 1;
                // With 8 buckets, an old hash of 9 leaves bucket 1 and a new hash of 14 moves the
                // node to bucket 6. The node object itself is reused.
                peer.hashNext = buckets[indexNew];
                peer.obj = theNew;
                buckets[indexNew] = peer;
            }
        }
    }

    /// <summary>
    /// Presents a UniqueList of object ids as a list of objects. Objects are turned into ids on the
    /// way in, and ids are resolved through the container on the way out.
    /// </summary>
    internal sealed class OID2Obj : IList {
        private UniqueList src;
        private ObjectContainer container;

        internal OID2Obj(ObjectContainer c, UniqueList l) {
            src = l;
            container = c;
        }

        private void CheckActive() {
            // Only changes require an active transaction. Contains, IndexOf, Count and reads do
            // not check it.
            if ((!container.Transaction.IsActive))
                throw new Exceptions.TransactionNotActiveException();
        }

        private static Object OID(Object o) {
            // The cast requires every object passed in to be persistence-capable.
            return ((PersistenceCapable)o).OpenAccessEnhancedGetObjectId(); // all objects in the list are persistent
        }

        private Object Resolve(Object oid) {
            return container.GetObjectById((IObjectId)oid);
        }

        // ** IList implementation **

        public int Add(Object o) { CheckActive(); return src.Add(OID(o)); }
        public void Clear() { CheckActive(); src.Clear(); }
        public bool Contains(Object o) { return src.Contains(OID(o)); }
        public int IndexOf(Object o) { return src.IndexOf(OID(o)); }
        public void Insert(int i, Object o) { CheckActive(); src.Insert(i, OID(o)); }
        public bool IsFixedSize { get { return src.IsFixedSize; } }
        public bool IsReadOnly { get { return src.IsReadOnly; } }
        public Object this[int index] {
            get {
                return Resolve(src[index]);
            }
            set {
                CheckActive();
                src[index] = OID(value);
            }
        }
        public void Remove(Object o) { CheckActive(); src.Remove(OID(o)); }
        public void RemoveAt(int i) { CheckActive(); src.RemoveAt(i); }


        // *** ICollection implementation ***

        public bool IsSynchronized { get { return src.IsSynchronized; } }

        public int Count { get { return src.Count;  } }

        public void CopyTo(System.Array array, int index) {
            // Each this[j] walks the list from the start and resolves one id, so copying costs
            // time quadratic in Count.
            for(int j=0; j<Count; j++) array.SetValue(this[j], index + j);
        }

        public object SyncRoot { get { return src.SyncRoot; } }


        // *** IEnumerable implementation ***

        public System.Collections.IEnumerator GetEnumerator() {
            return new ULObjectEnumerator(container, (ULEnumerator)src.GetEnumerator());
        }
    }


    internal class ULObjectEnumerator : IEnumerator {
        private IEnumerator oidEnumerator;
        private ObjectContainer container;

        internal ULObjectEnumerator(ObjectContainer _container, ULEnumerator _oidEnumerator) {
            container = _container;
            oidEnumerator = _oidEnumerator;
        }


        public void Reset() {
            oidEnumerator.Reset();
        }

        public Object Current {
            get {
                // The id is resolved again on every read of Current, so repeated reads go back to
                // the container.
                return container.GetObjectById((IObjectId)oidEnumerator.Current);
            }
        }

        public bool MoveNext() {
            return oidEnumerator.MoveNext();
        }
    }

}
