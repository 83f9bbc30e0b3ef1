/*
 * Packs the disconnected state managers of a container, together with their field data, into one
 * serializable unit, and later unpacks it into another ObjectContainer. The constructors fill
 * states and then build an object[] through Data whose index matches states. That array is
 * serialized with a BinaryFormatter carrying a ContainerSerializationHelper, and the resulting
 * bytes are what travel. When the ChangeSet itself is serialized, GetObjectData writes the arrays
 * plus version 7, and the deserializing constructor rejects any other version. ExtractTo then
 * deserializes the bytes against the receiving container and hands each entry back to the state
 * manager at the same index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using com.valvirel.spi;

namespace OpenAccess.RT
{
	/**
	 * Serializable container of persistent objects from a PersistenceManager.
	 */
	[Serializable]
	internal sealed class ChangeSet : ObjectRepository.ReferenceCollector, ISerializable
	{
		// the objects
		private DisconnectedOID[] changedOID;
		private DisconnectedStateManager[] states;
		private byte[] data;
		private byte kind;
		private Hashtable namedSets;
		/// <summary>
		/// Index in states where appended proxy state managers begin; Int32.MaxValue means none
		/// were appended.
		/// </summary>
		private int proxyStart = Int32.MaxValue;

		// create change set for full involved
		internal ChangeSet(Hashtable containedObjects, Hashtable names, ObjectContainer c, byte k,
			ObjectContainer.Verify verificationMode)
		{
			// Kinds 1 and 2 take the full content including named sets, and kind 3 takes only
			// changes. Any other value throws before anything is serialized.
			object[] d = null;
			switch (k)
			{
				case 1:
				case 2:
					d = Content(containedObjects, names);
					break;
				case 3:
					d = Changes(containedObjects, names, verificationMode);
					break;
				default:
					throw new global::System.Exception();
			}
			this.kind = k;
			IFormatter fm = makeFormatter(c, false);
			MemoryStream ms = new MemoryStream();
			fm.Serialize(ms, d);
			data = ms.ToArray();
			ms.Close();
			// The helper is the formatter's context. For kind 3 it reports state managers the
			// serialized graph needs but states lacks. These are appended after the existing
			// entries while the data array keeps its length. Example: 5 states and 2 missing give
			// proxyStart 5, a states array of 7, and 5 data slots.
			ContainerSerializationHelper helper = (ContainerSerializationHelper) fm.Context.Context;
			if (k == 3)
			{
				DisconnectedStateManager[] missing = helper.FindNeededProxies(states);
				if (missing != null && missing.Length > 0)
				{
					proxyStart = states.Length;
					DisconnectedStateManager[] ss = new DisconnectedStateManager[proxyStart + missing.Length];
					states.CopyTo(ss, 0);
					missing.CopyTo(ss, proxyStart);
					states = ss;
				}
			}
			// Cleared only after FindNeededProxies, because that call relies on what the helper
			// collected during Serialize.
			helper.Clear();
		}

		// create change set for operations graph
		internal ChangeSet(ObjectContainer c, DisconnectedStateManager[] s, DisconnectedOID[] i)
		{
			// Kind 4 keeps the given arrays as they are, and the data includes clean entries.
			this.kind = 4;
			this.states = s;
			this.changedOID = i;
			object[] d = Data(true);
			IFormatter fm = makeFormatter(c, false);
			MemoryStream ms = new MemoryStream();
			fm.Serialize(ms, d);
			data = ms.ToArray();
			ms.Close();
			((ContainerSerializationHelper) fm.Context.Context).Clear();
		}

		/// <summary>
		/// Each named list is copied into a DisconnectedOID array under the same key. Every
		/// contained state manager goes into states, and Data(true) keeps the data of clean ones
		/// too.
		/// </summary>
		private object[] Content(Hashtable containedObjects, Hashtable names)
		{
			namedSets = new Hashtable(names.Count);
			IDictionaryEnumerator e = names.GetEnumerator();
			while (e.MoveNext())
			{
				IList l = (IList) e.Value;
				DisconnectedOID[] ids = new DisconnectedOID[l.Count];
				l.CopyTo(ids, 0);
				namedSets[e.Key] = ids;
			}
			// make array of changet state managers
			states = new DisconnectedStateManager[containedObjects.Count];
			containedObjects.Values.CopyTo(states, 0);
			return Data(true);
		}

		/// <summary>
		/// Under Verify.All every state manager is kept and clean ones keep their data. Otherwise
		/// only new, dirty or deleted ones are kept. Named sets are never sent for this kind.
		/// </summary>
		private object[] Changes(Hashtable containedObjects, Hashtable names,
			ObjectContainer.Verify verificationMode)
		{
			ArrayList l = new ArrayList(containedObjects.Count);
			bool verifyAll = (verificationMode == ObjectContainer.Verify.All);
			IDictionaryEnumerator e = containedObjects.GetEnumerator();
			while (e.MoveNext())
			{
				DisconnectedStateManager sm = (DisconnectedStateManager) e.Value;
				if (verifyAll || sm.isNewDirtyDel())
				{
					l.Add(sm);
				}
			}
			namedSets = null;
			// make array of changet state managers
			states = new DisconnectedStateManager[l.Count];
			l.CopyTo(states, 0);
			return Data(verifyAll);
		}

		/// <summary>
		/// Each slot i holds the data of states[i], or null when that manager is deleted, or is
		/// clean while cleanWithData is false. Keeping the indexes aligned is what lets ExtractTo
		/// pair them back up.
		/// </summary>
		private object[] Data(bool cleanWithData)
		{
			int n = states.Length;
			object[] d = new object[n]; // indexes corresponds, for null items data is not saved
			for (int i = 0; i < n; i++)
			{
				bool save = false;
				DisconnectedStateManager sm = states[i];
				if (!((OpenAccess.SPI.dataobjects.StateManager) sm).isDeleted(null))
				{
					save = sm.isNewDirtyDel();
					if (!save)
					{
						if (cleanWithData)
						{
							save = ((OfflineStateManager) sm).isClean();
						}
					}
				}
				d[i] = save ? states[i].getData() : null;
			}
			return d;
		}

		internal DisconnectedStateManager[] StateManagers
		{
			get
			{
				return this.states;
			}
		}

		internal byte Kind
		{
			get
			{
				return this.kind;
			}
		}

		internal Hashtable NamedSets
		{
			get
			{
				return this.namedSets;
			}
		}

		internal DisconnectedOID[] ChangedID
		{
			get
			{
				return this.changedOID;
			}
		}

		internal int ProxyStart
		{
			get
			{
				return this.proxyStart;
			}
		}


		/// <summary>
		/// Data may be shorter than states because of appended proxies, so m is never negative for
		/// a well-formed set; a negative m throws. Entries pair by the same index i, proxies past
		/// the data length receive no data, and null slots on either side are skipped.
		/// </summary>
		internal void ExtractTo(ObjectContainer c)
		{
			MemoryStream ms = new MemoryStream(data);
			IFormatter fm = makeFormatter(c, true);
			object[] d = (object[]) fm.Deserialize(ms);
			ms.Close();
			((ContainerSerializationHelper) fm.Context.Context).Clear();
			int n = d.Length;
			int m = states.Length - n;
			if (m < 0)
			{
				throw new SerializationException("StateManager/Data number mismatch");
			}
			for (int i = 0; i < n; i++)
			{
				if (states[i] != null && d[i] != null)
				{
					states[i].setData((Object[]) d[i]); // important: do not use i+m
					states[i].CheckSerializationConsistency(this); // checks optim ver nulls/ref nulls
					states[i].UpdatePC();
				}
			}
		}

		#region ReferenceCollector implementation

		/// <summary>
		/// During serialization, any first-class object whose enhanced id is null aborts with a
		/// SerializationException naming its type. Every other reference is accepted silently.
		/// </summary>
		void ObjectRepository.ReferenceCollector.Add(OpenAccess.SPI.dataobjects.PersistenceCapable pc, int slot,
			bool isFCO, OfflineStateManager smOfFCO)
		{
			if (pc != null)
			{
				if (isFCO)
				{
					object id = pc.OpenAccessEnhancedGetObjectId();
					if (id == null)
					{
						throw new SerializationException(
							"Incorrect deserialization detected for instance of type "
							+ pc.GetType().FullName + ". Please see http://support.microsoft.com/?kbid=893251");
					}
				}
			}
		}

		#endregion

		#region ISerializable Members

		/// <summary>
		/// Version 7 is written with the fields so the deserializing constructor can reject any
		/// other format.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("kind", kind);
			info.AddValue("changedOID", changedOID);
			info.AddValue("states", states);
			info.AddValue("namedSets", namedSets);
			info.AddValue("proxyStart", proxyStart);
			info.AddValue("data", data);
			const int version = 7;
			info.AddValue("version", version);
		}

		#endregion

		/// <summary>
		/// Any version other than 7 throws, and the message says whether the data is newer or
		/// older. proxyStart falls back to Int32.MaxValue when the entry cannot be read.
		/// </summary>
		internal ChangeSet(SerializationInfo info, StreamingContext context)
		{
			int ver = info.GetInt32("version");
			if (ver != 7)
			{
				String msg = ver > 7 ? "Cannot deserialize newer version." : "Cannot deserialize older version.";
				throw new SerializationException("Serialization version mismatch. " + msg);
			}
			kind = info.GetByte("kind");
			changedOID = (DisconnectedOID[]) info.GetValue("changedOID", typeof(DisconnectedOID[]));
			states = (DisconnectedStateManager[]) info.GetValue("states", typeof(DisconnectedStateManager[]));
			namedSets = (Hashtable) info.GetValue("namedSets", typeof(Hashtable));
			proxyStart = Int32.MaxValue;
			try {
				proxyStart = info.GetInt32("proxyStart");
			} catch {
			}
			data = (byte[]) info.GetValue("data", typeof(byte[]));
		}

		/// <summary>
		/// The helper serves both as the surrogate selector and as the streaming context. That is
		/// why callers can retrieve it afterwards from fm.Context.Context. The read flag tells it
		/// whether it is deserializing.
		/// </summary>
		private static IFormatter makeFormatter(ObjectContainer c, bool read)
		{
			ContainerSerializationHelper csh = new ContainerSerializationHelper(c, read);
			StreamingContext sc = new StreamingContext(StreamingContextStates.All, csh);
			return new BinaryFormatter(csh, sc);
		}
	}
}
