using System;
using com.ms.vjsharp.cor;
using com.valvirel.core.jdo;
using com.valvirel.core.metadata;
using com.valvirel.core.util;

namespace com.valvirel.core.common
{
	/// <summary> Container used when storing states in the database.
	/// <p>
	/// This class contains three object arrays oid, state and origState.
	/// </summary>
	[JavaInterfaces("1;com/valvirel/core/util/FastExternalizable;")]
	public sealed class StatesToStore : FastExternalizable
    {
		/// <summary>
		/// breakPoint and initialSize apply only in clear(). INITIAL_CAPACITY and GROW_SIZE govern
		/// construction and growth.
		/// </summary>
		private const int breakPoint = 100;
		private const int initialSize = 50;
		private ModelMetaData jmd;
		private const int INITIAL_CAPACITY = 20;
		private const int GROW_SIZE = 2;
		
		/// <summary>
		/// The three arrays are parallel: index i of each describes the same object. Only the first
		/// cu slots are valid.
		/// </summary>
		public OID[] oids;
		public State[] states;
		public State[] origStates;
		// currently used, points on first empty position in array
		private int cu;
		// this oid requires a full sort to be store correctly
		private bool fullSort;
		
		/// <summary>
		/// The epc fields are written and read separately from the state arrays, and clear() resets
		/// all of them.
		/// </summary>
		public bool epcAll;
		public OID[] epcOids;
		public int[] epcClasses;
		public int epcClassCount;
		
		public StatesToStore()
		{
			oids = new OID[INITIAL_CAPACITY];
			states = new State[INITIAL_CAPACITY];
			origStates = new State[INITIAL_CAPACITY];
		}
		
		public StatesToStore(ModelMetaData jmd)
		{
			oids = new OID[INITIAL_CAPACITY];
			states = new State[INITIAL_CAPACITY];
			origStates = new State[INITIAL_CAPACITY];
            this.jmd = jmd;
        }
		
		public bool isFullSortRequired()
		{
			bool temp_bool;
			temp_bool = fullSort;
			return temp_bool;
		}
		
        /// <summary>
        /// Keep track of the oid, state and origState.
        /// </summary>
        /// <param name="oid"></param>
        /// <param name="state"></param>
        /// <param name="origState"></param>
        /// <param name="fullSort"></param>
		public void  add(OID oid, State state, State origState, bool fullSort)
		{
			// This must run before the write at index cu, which must be less than the length.
			resize();
			oids[cu] = oid;
			states[cu] = state;
			origStates[cu++] = origState;
			// The flag is sticky. Once any add asks for a full sort, it stays set until clear().
			if (fullSort)
				this.fullSort = fullSort;
		}
		
		public int size()
		{
			return cu;
		}
		
        /// <summary> Is this StatesToStore empty or contains some OIDs.
        /// 
        /// </summary>
        /// <returns> True if this StatesToStore does not contain any OIDs
        /// to store.
        /// </returns>
		public bool isEmpty()
		{
			bool temp_bool;
			temp_bool = (cu == 0);
			return temp_bool;
		}
		
		/// <summary> Make the arrays bigger if there is no space left
		/// (because of previous add). To prevent extensive
		/// memory usage the array should be
		/// reinitialized after a completed transaction.
		/// </summary>
        private void resize()
        {
            int olength = oids.Length;
            if (olength == cu)
            {
                // Growth is (n + 1) * 2, so 20 becomes 42 and then 86. The +1 also handles an
                // empty array.
                int length = (olength + 1) * GROW_SIZE;
                OID[] n_oids = new OID[length];
                State[] n_states = new State[length];
                State[] n_origStates = new State[length];

                for (int i = 0; i < olength; i++)
                {
                    n_oids[i] = oids[i];
                    n_states[i] = states[i];
                    n_origStates[i] = origStates[i];
                }
                oids = n_oids;
                states = n_states;
                origStates = n_origStates;
            }
        }
		
		/// <summary> If the current size is bigger then the break point
		/// the size of the arrays will be initialized with a new
		/// instances of fix sized arrays. This to not
		/// consume memory in an extensive way. If the
		/// size is below the breackpoint the array
		/// is cleared by assigning null.
		/// <p>
		/// The variable cu should be reset to 0.
		/// </summary>
		public void  clear()
		{
			// After more than 100 entries, smaller arrays of 50 are created rather than clearing
			// large ones. Below that, only the used slots are set to null and the arrays keep
			// their size.
			if (cu > breakPoint)
			{
				// make sure this storage container does not use
				// any extensive amonut of memory
				oids = new OID[initialSize];
				states = new State[initialSize];
				origStates = new State[initialSize];
			}
			else
			{
				int sz = cu;
				for (int i = 0; i < sz; i++)
				{
					oids[i] = null;
					states[i] = null;
					origStates[i] = null;
				}
			}
			cu = 0;
			fullSort = false;
			epcAll = false;
			epcClassCount = 0;
			epcClasses = null;
			epcOids = null;
		}
		
       /// <summary> Print Container content
		/// </summary>
        public void  dump()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder("StoreOIDStateContainer: ");
            // This stops at the first null OID, so an entry added with a null OID hides every
            // entry after it.
            for (int i = 0; i < oids.Length; i++)
            {
                OID oid = (OID) oids[i];
                if (oid == null)
                {
                    break;
                }
                sb.Append("\nOID = ");
                sb.Append(oid.toSString());
                sb.Append("\nState = ");
                sb.Append(states[i]);
                sb.Append("\nOrigState = ");
                sb.Append(origStates[i]);
                sb.Append("\nNext");
            }
            System.Console.Out.WriteLine(sb.ToString());
        }
		
		public void  dumpEPC()
		{
            System.Console.Out.WriteLine("StatesToStore.dumpEPC");
			System.Console.Out.WriteLine("epcAll = " + epcAll);
			System.Console.Out.WriteLine("epcOids = " + epcOids);
			if (epcOids != null)
            {
                System.Console.Out.WriteLine("epcOids.length = " + epcOids.Length);
			}
			System.Console.Out.WriteLine("epcClasses = " + epcClasses);
			if (epcClasses != null)
            {
                System.Console.Out.WriteLine("epcClasses.length = " + epcClasses.Length);
			}
			System.Console.Out.WriteLine("epcClassCount = " + epcClassCount);
		}
		
        /*
        *
        *		Externalization
        */

        /// <summary> Serialize the contents of this container.
		/// </summary>
        [JavaThrownExceptions("1;java/io/IOException;")]
        public void writeExternal(OIDObjectOutput out_Renamed)
        {
            // The wire order is fullSort, the count, then for each entry the class index, the OID
            // without metadata, the state, a presence flag and the optional original state, and
            // then the epc block. readExternal mirrors this order.
            out_Renamed.writeBoolean(fullSort);
            out_Renamed.writeInt(cu);
            for (int i = 0; i < cu; i++)
            {
                State state = states[i];
                OID oid = oids[i];
                // Every state must be non-null here, because it supplies both the class index and
                // the OID resolution.
                oid.resolve(state);
                out_Renamed.writeInt(state.getClassIndex());
                // The OID is written without its class metadata because the reader rebuilds it
                // from the class index read just before it.
                out_Renamed.writeWithoutCMD(oid);
                state.writeExternal(out_Renamed);
                if (origStates[i] == null)
                    out_Renamed.writeBoolean(false);
                else
                {
                    out_Renamed.writeBoolean(true);
                    origStates[i].writeExternal(out_Renamed);
                }
            }
            writeExternalEpc(out_Renamed);
        }
		
        /// <summary> Deserialize this container's contents.
		/// 
        /// </summary>
        /// <param name="in_Renamed">The stream.
        /// </param>
        [JavaThrownExceptions("2;java/io/IOException;java/lang/ClassNotFoundException;")]
        public void readExternal(OIDObjectInput in_Renamed)
        {
            jmd = in_Renamed.getModelMetaData();
            fullSort = in_Renamed.readBoolean();
            int count = in_Renamed.readInt();
            if (count < 0)
            {
                throw new java.io.StreamCorruptedException("Invalid number of states: " + count);
            }
            // The arrays start at no more than 20 slots and grow only as entries are actually
            // read. A huge count from a bad stream therefore fails on a short read instead of
            // triggering a huge allocation up front.
            int capacity = Math.Min(count, INITIAL_CAPACITY);
            oids = new OID[capacity];
            states = new State[capacity];
            origStates = new State[capacity];
            // cu is set to the claimed count before reading. If the read fails partway, slots past
            // the failure point hold nulls.
            cu = count;
            ClassMetaData cmd;
            for (int i = 0; i < cu; i++)
            {
                if (i == oids.Length)
                {
                    int length = growCapacity(oids.Length, cu);
                    Array.Resize(ref oids, length);
                    Array.Resize(ref states, length);
                    Array.Resize(ref origStates, length);
                }
                int classIndex = in_Renamed.readInt();
                if (classIndex < 0 || classIndex >= jmd.classes.Length)
                {
                    throw new java.io.StreamCorruptedException("Invalid class index: " + classIndex);
                }
                cmd = jmd.classes[classIndex];
                oids[i] = in_Renamed.readOID(cmd);
                states[i] = cmd.createState();
                states[i].readExternal(in_Renamed);
                // The original state is optional. When it is absent, the slot stays null, matching
                // the writer's false flag.
                if (in_Renamed.readBoolean())
                {
                    origStates[i] = cmd.createState();
                    origStates[i].readExternal(in_Renamed);
                }
            }
            readExternalEpc(in_Renamed);
        }

        /// <summary> Write epc fields to output.</summary>
        [JavaThrownExceptions("1;java/io/IOException;")]
        private void writeExternalEpc(OIDObjectOutput out_Renamed)
        {
            out_Renamed.writeBoolean(epcAll);
            if (epcOids == null)
            {
                // Byte 0 means the array is absent (null) and byte 1 means it is present, so null
                // and empty arrays stay distinct.
                out_Renamed.writeByte(0);
            }
            else
            {
                out_Renamed.writeByte(1);
                // Only the filled prefix is sent: the count stops at the first null, and any slots
                // after it are dropped.
                int n = 0;
                while (n < epcOids.Length)
                {
                    if (epcOids[n] == null)
                    {
                        break;
                    }
                    n++;
                }
                out_Renamed.writeInt(n);
                for (int i = 0; i < n; i++)
                {
                    OID oid = epcOids[i];
                    // Eviction applies only to stored objects. A new OID aborts the write midway,
                    // leaving the stream partly written.
                    if (oid.isNew())
                    {
                        throw BindingSupportImpl.getInstance().@internal("New oids should not be included for eviction");
                    }
                    out_Renamed.write(oid);
                }
            }
            if (epcClasses == null)
            {
                out_Renamed.writeByte(0);
            }
            else
            {
                out_Renamed.writeByte(1);
                out_Renamed.writeInt(epcClasses.Length);
                for (int i = 0; i < epcClasses.Length; i++)
                {
                    out_Renamed.writeInt(epcClasses[i]);
                }
            }
            out_Renamed.writeInt(epcClassCount);
        }

        /// <summary> Read epc fields from input.</summary>
        [JavaThrownExceptions("2;java/io/IOException;java/lang/ClassNotFoundException;")]
        private void readExternalEpc(OIDObjectInput in_Renamed)
        {
            epcAll = in_Renamed.readBoolean();
            if (in_Renamed.readByte() != 0)
            {
                int n = in_Renamed.readInt();
                if (n < 0)
                {
                    throw new java.io.StreamCorruptedException("Invalid number of oids: " + n);
                }
                // As with the states, growth is capped at n, so the final array length equals n
                // exactly with no trailing nulls.
                OID[] os = new OID[Math.Min(n, INITIAL_CAPACITY)];
                for (int i = 0; i < n; i++)
                {
                    if (i == os.Length)
                    {
                        Array.Resize(ref os, growCapacity(os.Length, n));
                    }
                    os[i] = in_Renamed.readOID();
                }
                epcOids = os;
            }
            if (in_Renamed.readByte() != 0)
            {
                int n = in_Renamed.readInt();
                if (n < 0)
                {
                    throw new java.io.StreamCorruptedException("Invalid number of classes: " + n);
                }
                int[] ns = new int[Math.Min(n, INITIAL_CAPACITY)];
                for (int i = 0; i < n; i++)
                {
                    if (i == ns.Length)
                    {
                        Array.Resize(ref ns, growCapacity(ns.Length, n));
                    }
                    ns[i] = in_Renamed.readInt();
                }
                epcClasses = ns;
            }
            epcClassCount = in_Renamed.readInt();
        }

        /// <summary> Next array length while reading, never above the expected count.</summary>
        private static int growCapacity(int current, int required)
        {
            // The next size is the smaller of the required count and (current + 1) * 2. For
            // example, growCapacity(20, 30) is 30 and growCapacity(20, 100) is 42. The long
            // arithmetic avoids int overflow.
            return (int) Math.Min((long) required, ((long) current + 1) * GROW_SIZE);
        }

        /// <summary> Get an iterator over the oids stored in this.
        /// 
        /// </summary>
        /// <returns> An Iterator object.
        /// </returns>
        public java.util.Iterator iteratorForOIDs()
        {
            java.util.Iterator temp_iterator;
            temp_iterator = new Iter(this);
            return temp_iterator;
        }
		
        [JavaFlags(33), Inner, JavaInterfaces("1;java/util/Iterator;")]
        public class Iter : java.util.Iterator
        {
            public virtual bool hasNext()
            {
                bool temp_bool;
                // This reads cu live, so entries added during iteration are also visited. After
                // clear() the iteration ends.
                temp_bool = pos < enclosingContainer.cu;
                return temp_bool;
            }
            public virtual System.Object next()
            {
                System.Object temp_object;
                temp_object = enclosingContainer.oids[pos++];
                return temp_object;
            }
            public virtual void  remove()
            {
                throw new java.lang.UnsupportedOperationException();
            }

            public Iter(StatesToStore a)
            {
                enclosingContainer = a;
            }
            private int pos;
            private StatesToStore enclosingContainer;
        }
    }
}
