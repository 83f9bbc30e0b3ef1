namespace OpenAccess.RT
{
	
	using System;
	using System.Collections;
	using System.Runtime.Serialization;

	using OpenAccess.SPI.dataobjects;

	using com.valvirel.spi;
	
	/// <summary>
	/// Helps serializing persistence capable objects by replacing them with the corresponding OID objects, and back.
	/// </summary>
	sealed class ContainerSerializationHelper : System.Collections.Hashtable, ISurrogateSelector, ISerializationSurrogate {
		
		const string OID = "oid";
		const string INVALID = "invalid";
		ISurrogateSelector nextSelector;
		Hashtable referenceTranslator;
		ObjectContainer container;
		
		/// <summary>
		/// Construct me in the appropriate mode.
		/// </summary>
		/// <param name="oc">The object container of the serializing / deserializing scope.</param>
		/// <param name="reading">True if I am iused for deserializing. False for serializing.</param>
		internal ContainerSerializationHelper(ObjectContainer oc, bool reading) {
			this.container = oc;
			// When reading, keys are the deserialized objects themselves, so a table compared by
			// pointer is used; when writing, keys are object ids compared by value.
			this.referenceTranslator = reading ? (Hashtable) new PointerHashtable() : new Hashtable();
		}

		/// <summary>
		/// Helper which decides if a class or interface is persistence capable or not.
		/// </summary>
		/// <param name="t">The class or interface type to test</param>
		/// <returns>True if it is a non-valuetype which is assignable to PersistenceCapable or if it is the InvalidFieldMarker type</returns>
		static bool calcReplace(Type t) {
			// Value types are excluded even if they implement PersistenceCapable, so only
			// references are replaced by ids.
			bool pers = !t.IsValueType
				&& typeof(PersistenceCapable).IsAssignableFrom(t);
			if (!pers) {
				pers = (typeof(InvalidFieldMarker) == t);
			}
			return pers;
		}
		
		// 
		// IMPLEMENT ISurrogateSelector
		// 

		ISerializationSurrogate ISurrogateSelector.GetSurrogate(Type t, StreamingContext context, out ISurrogateSelector selector) {
			// The Hashtable base doubles as a per-type cache holding either OID or INVALID, so
			// calcReplace runs once per type.
			Object seltype = this[t];
			if (seltype == null) {
				// just calculate it and add it to our cache
				seltype = calcReplace(t) ? (object) OID : INVALID;
				this[t] = seltype;
			}
			// Reference comparison is enough because the cache only ever stores the two string
			// constants.
			if (Object.ReferenceEquals(seltype, OID)) {
				selector = this; // this is the root of the chain the formator gets asked.
				return this;
			}
			if (this.nextSelector != null) {
				return this.nextSelector.GetSurrogate(t, context, out selector); // forward the question to the next selector
			}
			selector = null;
			return null;
		}

		ISurrogateSelector ISurrogateSelector.GetNextSelector() {
			return nextSelector;
		}

		void ISurrogateSelector.ChainSelector(ISurrogateSelector selector) {
			if (this.nextSelector == null) {
				this.nextSelector = selector; 
			} else {
				// The new selector is appended at the end of the chain, so earlier selectors keep
				// priority.
				this.nextSelector.ChainSelector(selector); // forward to the next selector to let him add it
			}
		}

		// 
		// IMPLEMENT ISerializationSurrogate
		// 
		void ISerializationSurrogate.GetObjectData(Object obj, SerializationInfo info, StreamingContext context) {
			// The shared marker for invalid field content is written as the string INVALID instead
			// of an id, and SetObjectData maps it back to the same marker.
			if (obj == DisconnectedStateManager.invalidFieldContentMarker) {
				info.AddValue(OID, INVALID);
				return;
			}
			com.valvirel.spi.OfflineStateManager sm = container.GetStateManager((PersistenceCapable) obj);
			if (sm != null) {
				// first we need to remember the assigned OID as this value
				// might have been changed when the object was committed.
				Object oid = ((com.valvirel.spi.ExtendedStateManager) sm).getObjectId();
				// Every id written is recorded here; FindNeededProxies later subtracts the
				// requested ones to find the referenced extras.
				referenceTranslator[oid] = sm;
				info.AddValue(OID, oid, typeof(DisconnectedOID));
			} else {
				// An object with no state manager in this container belongs to another graph and
				// cannot be written as an id.
				throw BindingSupportImpl.Instance.transactionConflict(
					"Mixed object graph: object from another ObjectContainer",
					obj);
			}
		}

		Object ISerializationSurrogate.SetObjectData(Object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector) {
			Object o = info.GetValue(OID, typeof(Object));
			// A string here can only be the INVALID marker, since GetObjectData writes ids as
			// DisconnectedOID.
			if (o is System.String) {
				// this must be the INVALID marker, anything else is rejected
				if (INVALID.Equals(o)) {
					return DisconnectedStateManager.invalidFieldContentMarker;
				} else {
					throw new SerializationException("Invalid surrogate");
				}
			}
			DisconnectedOID oid = o as DisconnectedOID;
			if (oid != null) {
				Object referenced = container.GetObjectById((DisconnectedOID) o);
				if (referenced == null) {
					// should not happen as object ids are always assigned and if this were deleted the object could not reference it.
					throw new SerializationException("Invalid object ID " + oid);
				}
				// Both the placeholder and the resolved object map to the resolved one, so
				// Translate works whichever reference a caller holds.
				this.referenceTranslator[obj] = referenced;
				this.referenceTranslator[referenced] = referenced;
				return referenced;
			}
			// Values that are neither a string nor an id are handed back unchanged.
			return o; // everything else goes normal (e.g. OpenAccess.Collections)
		}

		/// <summary>
		/// Returns the replaced object for the given object if any,
		/// otherwise return the original.
		/// </summary>
		/// <param name="x">Object to translate.</param>
		/// <returns>Translated object or original object.</returns>
		internal Object Translate(Object x) {
			if (x != null) {
				Object trans = this.referenceTranslator[x];
				return trans == null ? x : trans;
			}
			return null;
		}
		
		// 
		// IMPLEMENT Hashtable
		// 
		public override void Clear() {
			// After Clear the translator is null, so Translate and FindNeededProxies can no longer
			// be used on this instance.
			if (this.referenceTranslator != null) {
				this.referenceTranslator.Clear();
				this.referenceTranslator = null;
			}
			base.Clear ();
		}

		/// <summary>
		/// Adds proxy objects if they are referenced member of any persistent object.
		/// </summary>
		/// <param name="there">Objects which the serializing side has already requested.</param>
		/// <returns>State managers for objects which should be returned as well.</returns>
		internal DisconnectedStateManager[] FindNeededProxies(OfflineStateManager[] there) {
			Object oid;
			// Removing the ids already requested leaves only the objects that were referenced but
			// not asked for.
			foreach (OfflineStateManager sm in there) {
				oid = ((com.valvirel.spi.ExtendedStateManager) sm).getObjectId();
				this.referenceTranslator.Remove(oid);
			}
			int nrOfProxyObjects = this.referenceTranslator.Count;
			if (nrOfProxyObjects > 0) {
				DisconnectedStateManager[] ret = new DisconnectedStateManager[nrOfProxyObjects];
				referenceTranslator.Values.CopyTo(ret, 0);
				return ret;
			}
			// An empty result is returned as null, not as an empty array.
			return null;
		}

	}

}
