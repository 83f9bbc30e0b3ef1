using System;
using com.ms.vjsharp.cor;
using com.valvirel.core.metadata;
using com.valvirel.core.server;
using com.valvirel.core.storagemanager;
using com.valvirel.core.util;

namespace com.valvirel.core.common
{
	/// <summary> A mapping from OIDs to state objects.
	/// <p>
	/// Mainly used to reconstruct the object graph for the client.
	///
	/// </summary>
	[JavaInterfaces("2;com/valvirel/core/server/StateContainer;com/valvirel/core/util/FastExternalizable;")]
	public sealed class StatesReturned : StateContainer, FastExternalizable
	{
		/// <summary>
		/// Each key maps to an entry holding its state and a direct flag. The state may be null
		/// when the OID was only visited.
		/// </summary>
		private EntrySet data; // mapping of OIDs to states, the key mapping for StatesReturned.
		[NonSerialized, JavaFlags(130)]
		private ApplicationContext context;
		/// <summary>
		/// Only the first OID added with the direct flag is kept here. Later direct adds set the
		/// entry flag but never replace this field, and only clear() resets it.
		/// </summary>
		private OID directOid; // reference to the direct object of this container.
		[NonSerialized, JavaFlags(129)]
		public StatesReturned next;
        /// <summary>
        /// Creates an instance of StatesReturned with no specified caller context.
        /// 
        /// </summary>
		public StatesReturned()
		{
			data = new EntrySet();
		}
		
        /// <summary> Creates an instance of StatesReturned with a given caller context.
        /// 
        /// </summary>
        /// <param name="context">The current context.
        /// </param>
		public StatesReturned(ApplicationContext context)
		{
			data = new EntrySet();
			setContext(context);
		}
		
        /// <summary> Get the current context.
        /// 
        /// </summary>
        /// <returns> The last used context.
        /// </returns>
		public ApplicationContext getContext()
		{
			ApplicationContext temp_context = context;
			return temp_context;
		}
		
        /// <summary> Set the current context.
        /// 
        /// </summary>
        /// <param name="context">The caller context.
        /// </param>
		public void  setContext(ApplicationContext context)
		{
			this.context = context;
		}
		
        public int size()
		{
			int temp_int = data.size();
			return temp_int;
		}
		
        /// <summary> Get an iterator over the contents of this container.
        /// 
        /// </summary>
        /// <returns> Iterator of Entry's.
        /// 
        /// </returns>
		public java.util.Iterator iterator()
		{
			java.util.Iterator temp_iterator = data.iterator();
			return temp_iterator;
		}
		
        /// <summary> Return an iterator over all the OIDs in this container.
        /// </summary>
		public java.util.Iterator iteratorForOIDs()
		{
			java.util.Iterator temp_iterator = data.newKeyIterator();
			return temp_iterator;
		}
		
        /// <summary> Visit the node given by the OID. Ensure the entry exists even if no more
        /// info is available (fetch spec).
        /// 
        /// </summary>
        /// <param name="oid">The OID of the node.
        /// </param>
		public void  visited(OID oid)
		{
			// A null state with directFlag false only makes sure an entry exists. It never
			// overwrites a state already present and never clears an existing direct flag.
			addImp(oid, null, false);
		}
		
        /// <summary> Ensure the entry given in the list of OIDs exists and is marked direct.</summary>
        public void  ensureDirect(System.Object[] oids)
        {
            // A null array is accepted and does nothing.
            if (oids == null)
            {
                return ;
            }
			for (int i = 0; i < oids.Length; i++)
			{
				OID oid = (OID) oids[i];
				// A null element ends the scan, so the array may be longer than its filled part.
				// OIDs after the first null are ignored.
				if (oid == null)
				{
					break;
				}
                addImp(oid, null, true);
			}
		}
		
        /// <summary> Is the state for this OID required to fulfill the state information
        /// needed by the fetchplan.
        /// 
        /// </summary>
        /// <param name="oid">The OID of the object.
        /// </param>
        /// <param name="fPlan">The fpec.
        /// </param>
        /// <returns> <b>ture</b> if the state is required.
        /// </returns>
		public bool isStateRequired(OID oid, FetchPlanIF fPlan)
		{
			bool required = true;
			// A known OID mapped to null was only visited and needs no state. A known state is
			// needed only when its fetch plan does not already cover fPlan.
			if (data.contains(oid))
			{
				EntrySet.Entry entry = data.get(oid);
				State state = (State) entry.getValue();
				if (state == null)
				{
					required = false;
				}
					// Asks the state if its fetchPlan contains or exeeds the given one
				else
				{
					required = !(state.containsFetchPlan(fPlan));
				}
			}
			else
			{
				// With no context to ask, an unknown OID is always treated as required.
				required = (context == null || context.isStateRequired(oid, fPlan));
			}
			return required;
		}
		
    /// <summary> Adds the given non-null state to the context cache.
        /// 
        /// </summary>
        /// <param name="oid">The OID of the state.
        /// </param>
        /// <param name="state">The state image to be added.
        /// </param>
		public void  addState(OID oid, State state)
		{
			addIndirect(oid, state);
		}
		
        /// <summary> Map the specified key to the specified value.  This method
        /// ALWAYS ensures that the corresponding entry is directly flagged,
        /// since this method is typically used to add direct states.
        /// 
        /// </summary>
        /// <param name="key">The OID.
        /// </param>
        /// <param name="value">The state.
        /// </param>
        /// <returns> The added value.
        /// 
        /// </returns>
		public State add(OID key, State value)
		{
			addImp(key, value, true);
			return value;
		}
		
        /// <summary> Implements the add method.
        /// 
        /// </summary>
        /// <param name="oid">The OID.
        /// </param>
        /// <param name="state">The state.
        /// </param>
        /// <param name="directFlag">If <b>true</b> the direct flag field is set.
        /// </param>
		private void  addImp(OID oid, State state, bool directFlag)
		{
			if (oid == null)
			{
				throw BindingSupportImpl.getInstance().illegalArgument("null oid not supported");
			}
			
			// This runs before any change, so a mismatched state throws and leaves both the map
			// and directOid untouched.
			checkCompatible(state, oid);
			
			if (directFlag && directOid == null)
			{
				directOid = oid;
			}
			
			// Merge rules: a null state never replaces an existing one. A state fills an empty
			// entry. A second, different state object only fills gaps in the first through
			// updateNonFilled, so the first object stays in the map.
			EntrySet.Entry entry = data.get(oid);
			if (entry == null)
			{
				data.add(oid, state, directFlag);
			}
			else
			{
				State oldState = (State) entry.getValue();
				if (oldState == null)
				{
					entry.setValue(state);
				}
				else if (state != null && (!((System.Object) oldState == (System.Object) state)))
				{
					oldState.updateNonFilled(state);
				}
				
				// The direct flag is only ever raised here, never lowered. A later indirect add
				// keeps an entry direct.
				if (directFlag)
				{
					entry.setDirect(true);
				}
			}
		}
		
        /// <summary>
        /// Ensure that the State is not of a subclass of the OID. This would
        /// cause cache corruption. Eg. cached oid (x42, Address) and then the
        /// state (x42, Employee). Used as sanity check  
        /// </summary>
        /// <param name="state"></param>
        /// <param name="oid"></param>
		private void  checkCompatible(State state, OID oid)
		{
			// Null and NULLState have no class to compare, so they skip the check.
			if (state == null || state is NULLState)
				return ;
			ClassMetaData cmd1 = oid.getAvailableClassMetaData();
            ClassMetaData cmd2 = state.getClassMetaData();
			// This assumes getClassMetaData is non-null for a real state. An OID without available
			// metadata skips the check.
			if (cmd1 != null && !cmd2.isAncestorOrSelf(cmd1))
			{
				System.Console.Out.WriteLine("\n\n\nkeyCmd = " + cmd1.qname);
				System.Console.Out.WriteLine("stateCmd = " + cmd2.qname);
				throw BindingSupportImpl.getInstance().@internal("OID State mismatch");
			}
		}

        /// <summary> Adds the given state to the container.  This method makes sure existing
        /// direct states or non-null overwritten by a null state.
        /// 
        /// </summary>
        /// <param name="key">The OID.
        /// </param>
        /// <param name="value">The non-null state.
        /// </param>
		public void  addIndirect(OID key, State value)
		{
			addImp(key, value, false);
		}
		
        /// <summary> Returns <tt>true</tt> if this map contains a mapping for the specified
        /// key.
        /// 
        /// </summary>
        /// <param name="key">The OID.
        /// </param>
        /// <returns> <tt>true</tt> if this map contains a mapping for the specified
        /// 		key.
        /// </returns>
		public bool containsKey(System.Object key)
		{
			bool temp_bool;
			// The cast throws InvalidCastException for a key that is not an OID.
			temp_bool = data.contains((OID) key);
			return temp_bool;
		}
		
        /// <summary> Returns the value to which this map maps the specified key
        /// 
        /// </summary>
        /// <param name="key">The OID.
        /// </param>
        /// <returns> the value to which this map maps the specified
        /// 		key.  Returns <tt>null</tt> if the map contains no mapping for
        /// 		this key.  A return value of <tt>null</tt> does not
        /// 		<i>necessarily</i> indicate that the map contains
        /// 		no mapping for the key; it's also possible that the map
        /// 		explicitly maps the key to <tt>null</tt>.
        /// </returns>
		public State get(System.Object key)
		{
			EntrySet.Entry entry = data.get((OID) key);
			if (entry == null)
				return null;
			return (State) entry.getValue();
		}
		
        /// <summary> Get the EntrySet Entry for the OID key.
        /// 
        /// </summary>
        /// <param name="key">The OID.
        /// </param>
        /// <returns> The EntrySet Entry if the key was found, <tt>null</tt> otherwise.
        /// 
        /// </returns>
		public EntrySet.Entry getEntry(System.Object key)
		{
			EntrySet.Entry temp_entry;
			temp_entry = data.get((OID) key);
			return temp_entry;
		}
		
        /// <summary> Removes all mappings from this map.
        /// 
        /// </summary>
		public void  clear()
		{
			data.clear();
			directOid = null;
		}
		
        /// <summary> Get the Direct OID of this container.
        /// 
        /// </summary>
        /// <returns> The direct OID or <tt>null</tt> if it is not availably.
        /// </returns>
		public OID getDirectOID()
		{
			OID temp_oid = directOid;
			return temp_oid;
		}
		
        /// <summary> Add all indirect OIDs currently in this container to the given cacheContainer.</summary>
        public void  addIndirectOIDs(CachedQueryResult cacheContainer)
        {
            // The OIDs are appended to any array already present, so repeated calls can add the
            // same OID more than once.
            if (cacheContainer.indirectOIDs == null)
            {
                cacheContainer.indirectOIDs = new OIDArray();
            }
            OIDArray arr = cacheContainer.indirectOIDs;
			// Direct OIDs are included as well, since iteratorForOIDs does not filter on the flag.
			java.util.Iterator i = iteratorForOIDs();
			while (i.hasNext())
			{
				OID oid = (OID) i.next();
				arr.add(oid);
			}
		}
		
		/*
		*
		*		Externalization
		*
		*/
		/// <summary> Write the content of this container to an OIDStateObjectOutput.</summary>
        [JavaThrownExceptions("1;java/io/IOException;")]
		public void  writeExternal(OIDObjectOutput out_Renamed)
		{
			// The wire order is a count, then for each entry a short tag, the OID, the state when
			// present and the direct flag, and finally directOid. readExternal must read the
			// fields in exactly this order.
			int count = data.size();
			out_Renamed.writeInt(count);
			java.util.Iterator iter = iterator();
			while (iter.hasNext())
			{
				EntrySet.Entry entry = (EntrySet.Entry) iter.next();
				OID oid = (OID) entry.getKey();
				State state = (State) entry.getValue();
				if (state == null)
				{
					// Tags -1 (visited, no state) and -2 (the NULLState singleton) are negative,
					// so they cannot clash with a real class index, which is never negative.
					out_Renamed.writeShort(-1);
					out_Renamed.write(oid);
				}
				else if ((System.Object) state == NULLState.NULL_STATE)
				{
					out_Renamed.writeShort(-2);
					out_Renamed.write(oid);
				}
				else
				{
					out_Renamed.writeShort(state.getClassIndex());
					// The OID is resolved against the state before it is written, so the written
					// OID carries the state's concrete class.
					oid.resolve(state);
					out_Renamed.write(oid);
					state.writeExternal(out_Renamed);
				}
				out_Renamed.writeBoolean(entry.direct);
			}
			// The direct OID is written even when it is null. The reader reads it back
			// unconditionally.
			out_Renamed.write(directOid);
		}
		
        /// <summary> read data into this container.
        /// Called by a client.
        /// </summary>
        [JavaThrownExceptions("2;java/io/IOException;java/lang/ClassNotFoundException;")]
		public void  readExternal(OIDObjectInput in_Renamed)
		{
			com.valvirel.core.metadata.ClassMetaData cmd;
			ModelMetaData jmd = in_Renamed.getModelMetaData();
			int numElems = in_Renamed.readInt();
			for (int i = 0; i < numElems; i++)
			{
				OID oid;
				State state;
				int stateClassIndex = in_Renamed.readShort();
				switch (stateClassIndex)
				{
					
					case -1: 
						oid = in_Renamed.readOID();
						state = null;
						break;
					
					case -2: 
						oid = in_Renamed.readOID();
						state = NULLState.NULL_STATE;
						break;
					
					default: 
						// Any other negative tag, or an index past the model's class table, is
						// rejected before the array is indexed.
						if (stateClassIndex < 0 || stateClassIndex >= jmd.classes.Length)
						{
							throw new java.io.StreamCorruptedException("Invalid class index: " + stateClassIndex);
						}
						cmd = jmd.classes[stateClassIndex];
						oid = in_Renamed.readOID();
						state = cmd.createState();
						state.readExternal(in_Renamed);
						break;
					
				}
				// Entries go straight into the set without addImp. This skips the compatibility
				// check and the merge with existing entries, and directOid comes only from the
				// stream.
				data.add(oid, state, in_Renamed.readBoolean());
			}
			directOid = in_Renamed.readOID();
		}
		
        /// <summary> Make sure the next string is equal to expected.</summary>
        [JavaThrownExceptions("1;java/io/IOException;")]
        private void expect(OIDObjectInput is_Renamed, System.String expected)
        {
            // This must consume exactly one UTF string so that the stream stays aligned for later
            // reads.
            System.String s = is_Renamed.readUTF();
            if (!System.String.Equals(expected, s))
            {
                throw new java.io.StreamCorruptedException("Expected: '" + expected + "' got '" + s + "'");
            }
        }
		
		
		/*
		*
		*		Debug
		*
		*/
		public void  dump()
		{
			System.Console.Out.WriteLine("-- StatesReturned");
			System.Console.Out.WriteLine("Map:");
			java.util.Iterator iter = iterator();
			while (iter.hasNext())
			{
				EntrySet.Entry entry = (EntrySet.Entry) iter.next();
				OID oid = (OID) entry.getKey();
				State state = (State) entry.getValue();
				System.Console.Out.WriteLine(oid.toStringImp() + " -> " + state + " direct " + entry.isDirect());
			}
			System.Console.Out.WriteLine("---");
		}
		
		
	}
}
