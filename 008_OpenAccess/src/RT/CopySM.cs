/*
 * Copies persistent field values between enhanced persistence-capable objects and a flat object
 * array of field slots held by offline state managers. A CopySM is installed for a short time as
 * an object's state manager. The object then pushes each field through provided*Field, which
 * writes into the slots (CopyFrom), or pulls each field through replacing*Field, which reads from
 * the slots (CopyTo, or Begin followed by End). On the way out, copyFrom swaps referenced
 * persistent objects for offline repository entries and wraps collections in tracked types owned
 * by the offline object. On the way back, copyBack maps them through the merger into plain or lazy
 * collections. When an online state manager is attached, each replaced value is also passed to it
 * as a set*Field call, guarded by the recursion flag.
 */
using System;
using System.Collections.Generic;
using com.valvirel.spi;
using java.util;
using OpenAccess.RT.Offline;
using ArrayList = System.Collections.ArrayList;
using SortedList = System.Collections.SortedList;
using Hashtable = System.Collections.Hashtable;

namespace OpenAccess.RT
{
    /// <summary>
    /// This is the copy logic reimplemeted in C#. The statemanager
    /// transfer the data into the target openaccess object. That avoids
    /// passing lots of StateManager methods and makes the copy much faster.
    /// </summary>
    internal sealed class CopySM : SPI.dataobjects.StateManager
    {
        // used by copying to or between offline objects
        private CopySM(object[] _data, ObjectRepositoryMerger _m)
        {
            data = _data;
            merger = _m;
            // recursion starts true so the first replacing call may forward to an online state
            // manager. translated holds this instance as a marker meaning no converted value is
            // pending.
            recursion = true;
            translated = this;
        }
        // Used by copy and merge
        private CopySM(object[] _data, ObjectRepositoryMerger _m, SPI.dataobjects.PersistenceCapable toPC, SPI.dataobjects.StateManager pcsm)
        {
            this.data = _data;
            this.merger = _m;
            recursion = true;
            translated = this;
            toOnlinePC = toPC;
            onlineSM = pcsm;
            // Only a state manager whose type's full name starts with this prefix becomes
            // toOnlineSM and receives forwarded field writes. Any other pcsm is still kept in
            // onlineSM, so it is restored afterwards but sees no set*Field calls.
            if (pcsm.GetType().FullName.StartsWith("com.valvirel.core.jdo"))
                toOnlineSM = pcsm;
        }

        // used for copying from and to online objects
        /// <summary>
        /// Static CopySM to copy from a target object, use when pc is not online.
        /// </summary>
        internal static void CopyTo(SPI.dataobjects.PersistenceCapable pc, Object[] _data, ObjectRepositoryMerger _m, SPI.dataobjects.StateManager onlineSm, int[] managedFields)
        {
            // Without an online state manager the plain constructor is used, so toOnlineSM stays
            // null and every replacing call just returns the slot value.
            CopySM cpy = (onlineSm == null) ? new CopySM(_data, _m) : new CopySM(_data, _m, pc, onlineSm);
            try
            {
                // Both branches install cpy as pc's state manager, which is what makes the
                // following ReplaceField calls read from _data.
                if (onlineSm == null)
                    pc.OpenAccessEnhancedReplaceStateManager(cpy);
                else
                    cpy.setSM(pc);
                // Fields are replaced from the last entry of managedFields to the first. Each call
                // makes pc ask cpy's replacing*Field for the slot at that field number.
                for (int i = managedFields.Length - 1; i >= 0; i--)
                    pc.OpenAccessEnhancedReplaceField(managedFields[i]);
            }
            finally
            {
                // Flags are refreshed only for objects that had no online state manager.
                // replacingFlags here returns 0.
                if (onlineSm == null)
                { 
                    pc.OpenAccessEnhancedReplaceFlags();
                }
                // Runs even when a field replace throws, so pc never keeps cpy as its state
                // manager; for offline objects onlineSm is null.
                pc.OpenAccessEnhancedReplaceStateManager(onlineSm);
                // Drops the references to the slot array and merger so the short-lived CopySM
                // holds nothing after the copy.
                cpy.data = null;
                cpy.merger = null;
            }
        }

        /// <summary>
        /// Used only by CopyFrom. recursion stays false and toOnlineSM stays null here, so no
        /// forwarding logic applies on this path.
        /// </summary>
        private CopySM(object[] _data, ExtendedPersistenceManager _p, ObjectRepository _t)
        {
            data = _data;
            fromPM = _p;
            targetContainer = _t;
        }

        /// <summary>
        /// Static CopySM to copy from an online object, use when pc is online.
        /// </summary>
        internal static void CopyFrom(SPI.dataobjects.PersistenceCapable pc, SPI.dataobjects.StateManager oldSM,
            OfflineStateManager osm, ExtendedPersistenceManager from, int[] dfg, int[] managedFields)
        {
            // copy data from a persistent capable instance (datastore)

            if (pc.OpenAccessEnhancedIsDeleted())
            {
                // A deleted object is marked deleted offline, and its field values are copied only
                // if the persistence manager allows reading after delete.
                osm.markDeleted();
                if (!from.isReadAfterDelete()) return;
            }
            bool isNew = pc.OpenAccessEnhancedIsNew();
            // issue a table read in case of untracked fields
            bool isDirty = (!isNew && pc.OpenAccessEnhancedIsDirty());
            // Only clean objects take this path, because new or dirty ones are copied as they are.
            // A single getObjectField on the first field in dfg that is not yet loaded is enough,
            // hence the break.
            if (!(isNew || isDirty) && (dfg.Length > 0))
                for (int i = 0; i < dfg.Length; i++)
                    if (!oldSM.isLoaded(pc, dfg[i]))
                    {
                        oldSM.getObjectField(pc, dfg[i], null);
                        break;
                    }
            // copy data using container and statemanager
            CopySM cpy = new CopySM(osm.getData(), from, osm.getRepository());
            // The object's original state manager is restored in finally even when a provided call
            // throws.
            try
            {
                cpy.setSM(pc);
                // Must be set before any field is provided. copyFrom needs it for field names and
                // for the owner of tracked collections, and getObjectId answers with its OID.
                cpy.toOfflineSM = (DisconnectedStateManager)osm;
                for (int i = managedFields.Length - 1; i >= 0; i--)
                {
                    // A new object has every managed field copied; otherwise only fields oldSM
                    // reports as loaded. ProvideField makes pc call back the matching
                    // provided*Field, which writes into osm's data array.
                    if (isNew || oldSM.isLoaded(pc, managedFields[i]))
                        pc.OpenAccessEnhancedProvideField(managedFields[i]);
                }
                cpy.toOfflineSM = null;
                cpy.data = null;
                cpy.fromPM = null;
                cpy.targetContainer = null;
                // A new object is marked added first and then clean, so the offline state starts
                // with no pending field changes.
                if (isNew) osm.markAdded();
                osm.setClean();
            }
            finally
            {
                pc.OpenAccessEnhancedReplaceStateManager(oldSM);
            }
        }

        /// <summary>
        /// Installs a CopySM on toPC that reads from cpy's slots and forwards writes to pcsm. The
        /// caller replaces fields on toPC and must then call End on the returned instance to put
        /// pcsm back.
        /// </summary>
        internal static SPI.dataobjects.StateManager Begin(SPI.dataobjects.StateManager pcsm,
            SPI.dataobjects.PersistenceCapable toPC, DisconnectedStateManager cpy, ObjectRepositoryMerger mrg)
        {
            CopySM trgtSM = new CopySM(cpy.getData(), mrg, toPC, pcsm);
            trgtSM.setSM(toPC);
            return trgtSM;
        }

        internal void End()
        {
            // Restores the saved online state manager, then clears every reference so this
            // instance can no longer forward or read slots.
            if (onlineSM != null) toOnlinePC.OpenAccessEnhancedReplaceStateManager(onlineSM);
            toOnlinePC = null;
            toOnlineSM = null;
            onlineSM = null;
            data = null;
            merger = null;
        }

        #region members
        /// <summary>
        /// Slot array indexed directly by field number. provided*Field writes into it and
        /// replacing*Field reads from it.
        /// </summary>
        private Object[] data;

        // used when copying from
        private ExtendedPersistenceManager fromPM;
        /// <summary>
        /// Repository in which copyFrom finds or creates the offline counterparts of referenced
        /// persistent objects.
        /// </summary>
        private ObjectRepository targetContainer;
        /// <summary>
        /// Offline state manager being filled by CopyFrom; it is null on the CopyTo and Begin
        /// paths.
        /// </summary>
        private DisconnectedStateManager toOfflineSM;
        /// <summary>
        /// Field number of the object field currently being converted, so copyFrom can look up its
        /// name for tracking.
        /// </summary>
        private int actField;

        /// <summary>
        /// Maps offline persistent objects back to their associated objects in copyBack.
        /// </summary>
        private ObjectRepositoryMerger merger;
        private SPI.dataobjects.StateManager toOnlineSM;
        private SPI.dataobjects.StateManager onlineSM;
        private SPI.dataobjects.PersistenceCapable toOnlinePC;
        /// <summary>
        /// True while a replacing call may forward to toOnlineSM. It is cleared during forwarding
        /// so a nested replacing call on this instance does not forward again.
        /// </summary>
        private bool recursion;
        /// <summary>
        /// During an object-field forward this holds the converted value; otherwise it holds this
        /// instance.
        /// </summary>
        private object translated;
        #endregion

        private void setSM(SPI.dataobjects.PersistenceCapable pc)
        {
            pc.OpenAccessEnhancedReplaceStateManager(this);
        }

        private static Exception notImpl()
        {
            return new Exception("Intentionally not implemented.");
        }

        #region StateManager Members

        /// <summary>
        /// Returning 0 gives the object zeroed flags when CopyTo asks for a flags refresh.
        /// </summary>
        public sbyte replacingFlags(SPI.dataobjects.PersistenceCapable pc)
        {
            return 0;
        }

        public PersistenceManager /* RT */
            getPersistenceManager(SPI.dataobjects.PersistenceCapable pc)
        {
            if (toOnlineSM != null) return toOnlineSM.getPersistenceManager(toOnlinePC);
            throw notImpl();
        }

        public SPI.dataobjects.StateManager replacingStateManager(SPI.dataobjects.PersistenceCapable pc, SPI.dataobjects.StateManager sm)
        {
            return sm;
        }

        public bool isDirty(SPI.dataobjects.PersistenceCapable pc)
        {
            throw notImpl();
        }

        public bool isTransactional(SPI.dataobjects.PersistenceCapable pc)
        {
            throw notImpl();
        }

        public bool isPersistent(SPI.dataobjects.PersistenceCapable pc)
        {
            if (toOnlineSM != null) return toOnlineSM.isPersistent(toOnlinePC);
            throw notImpl();
        }

        public bool isNew(SPI.dataobjects.PersistenceCapable pc)
        {
            // Always reports new, whatever object is asked about.
            return true;
        }

        public bool isDeleted(SPI.dataobjects.PersistenceCapable pc)
        {
            return false; // this doesn't happen
        }

        public void makeDirty(SPI.dataobjects.PersistenceCapable pc, string fieldName)
        {
            throw notImpl();
        }

        public object getObjectId(SPI.dataobjects.PersistenceCapable pc)
        {
            // During CopyFrom the object id comes from the offline state manager being filled.
            if (toOfflineSM != null) return toOfflineSM.OID;
            throw notImpl();
        }

        public object getTransactionalObjectId(SPI.dataobjects.PersistenceCapable pc)
        {
            throw notImpl();
        }

        public bool isLoaded(SPI.dataobjects.PersistenceCapable pc, int field)
        {
            throw notImpl();
        }

        public void preSerialize(SPI.dataobjects.PersistenceCapable pc)
        {
            throw notImpl();
        }

        public bool getBooleanField(SPI.dataobjects.PersistenceCapable pc, int field, bool currentValue)
        {
            throw notImpl();
        }

        public char getCharField(SPI.dataobjects.PersistenceCapable pc, int field, char currentValue)
        {
            throw notImpl();
        }

        public sbyte getByteField(SPI.dataobjects.PersistenceCapable pc, int field, sbyte currentValue)
        {
            throw notImpl();
        }

        public short getShortField(SPI.dataobjects.PersistenceCapable pc, int field, short currentValue)
        {
            throw notImpl();
        }

        public int getIntField(SPI.dataobjects.PersistenceCapable pc, int field, int currentValue)
        {
            throw notImpl();
        }

        public long getLongField(SPI.dataobjects.PersistenceCapable pc, int field, long currentValue)
        {
            throw notImpl();
        }

        public float getFloatField(SPI.dataobjects.PersistenceCapable pc, int field, float currentValue)
        {
            throw notImpl();
        }

        public double getDoubleField(SPI.dataobjects.PersistenceCapable pc, int field, double currentValue)
        {
            throw notImpl();
        }

        public string getStringField(SPI.dataobjects.PersistenceCapable pc, int field, string currentValue)
        {
            throw notImpl();
        }

        public object getValueTypeField(SPI.dataobjects.PersistenceCapable pc, int field, object currentValue)
        {
            return getObjectField(pc, field, currentValue);
        }

        public object getObjectField(SPI.dataobjects.PersistenceCapable pc, int field, object currentValue)
        {
            throw notImpl();
        }

        public void setBooleanField(SPI.dataobjects.PersistenceCapable pc, int field, bool currentValue, bool newValue)
        {
            throw notImpl();
        }

        public void setCharField(SPI.dataobjects.PersistenceCapable pc, int field, char currentValue, char newValue)
        {
            throw notImpl();
        }

        public void setByteField(SPI.dataobjects.PersistenceCapable pc, int field, sbyte currentValue, sbyte newValue)
        {
            throw notImpl();
        }

        public void setShortField(SPI.dataobjects.PersistenceCapable pc, int field, short currentValue, short newValue)
        {
            throw notImpl();
        }

        public void setIntField(SPI.dataobjects.PersistenceCapable pc, int field, int currentValue, int newValue)
        {
            throw notImpl();
        }

        public void setLongField(SPI.dataobjects.PersistenceCapable pc, int field, long currentValue, long newValue)
        {
            throw notImpl();
        }

        public void setFloatField(SPI.dataobjects.PersistenceCapable pc, int field, float currentValue, float newValue)
        {
            throw notImpl();
        }

        public void setDoubleField(SPI.dataobjects.PersistenceCapable pc, int field, double currentValue, double newValue)
        {
            throw notImpl();
        }

        public void setStringField(SPI.dataobjects.PersistenceCapable pc, int field, string currentValue, string newValue)
        {
            throw notImpl();
        }

        public void setValueTypeField(SPI.dataobjects.PersistenceCapable pc, int field, object currentValue, object newValue)
        {
            throw notImpl();
        }

        public object setValueTypeField(SPI.dataobjects.PersistenceCapable pc, int field, object currentValue)
        {
            throw notImpl();
        }

        public void setObjectField(SPI.dataobjects.PersistenceCapable pc, int field, object currentValue, object newValue)
        {
            throw notImpl();
        }

        /// <summary>
        /// The field number is used directly as the index, so it must fall inside data or the write
        /// throws.
        /// </summary>
        private void _write(int slot, object o)
        {
            data[slot] = o;
        }

        public void providedBooleanField(SPI.dataobjects.PersistenceCapable pc, int field, bool currentValue)
        {
            _write(field, currentValue);
        }

        public void providedCharField(SPI.dataobjects.PersistenceCapable pc, int field, char currentValue)
        {
            _write(field, currentValue);
        }

        public void providedByteField(SPI.dataobjects.PersistenceCapable pc, int field, sbyte currentValue)
        {
            _write(field, currentValue);
        }

        public void providedShortField(SPI.dataobjects.PersistenceCapable pc, int field, short currentValue)
        {
            _write(field, currentValue);
        }

        public void providedIntField(SPI.dataobjects.PersistenceCapable pc, int field, int currentValue)
        {
            _write(field, currentValue);
        }

        public void providedLongField(SPI.dataobjects.PersistenceCapable pc, int field, long currentValue)
        {
            _write(field, currentValue);
        }

        public void providedFloatField(SPI.dataobjects.PersistenceCapable pc, int field, float currentValue)
        {
            _write(field, currentValue);
        }

        public void providedDoubleField(SPI.dataobjects.PersistenceCapable pc, int field, double currentValue)
        {
            _write(field, currentValue);
        }

        public void providedStringField(SPI.dataobjects.PersistenceCapable pc, int field, string currentValue)
        {
            _write(field, currentValue);
        }

        /// <summary>
        /// Stores the value like an object field and always returns null to the caller.
        /// </summary>
        public object providedValueTypeField(SPI.dataobjects.PersistenceCapable pc, int field, object currentValue)
        {
            providedObjectField(pc, field, currentValue);
            return null;
        }

        public void providedObjectField(SPI.dataobjects.PersistenceCapable pc, int field, object currentValue)
        {
            // actField is set before conversion because copyFrom reads it to name the field for
            // tracked collections and blobs.
            this.actField = field;
            _write(field, copyFrom(currentValue));
        }

        /// <summary>
        /// convert an online thing into something that can persist itself offline
        /// and make sure that the offlinestatemanager detects changes
        /// </summary>
        private object copyFrom(object onlineData)
        {
            #region handle data being null
            if (onlineData == null)
                return null;
            #endregion

            #region handle simple stuff
            var odt = onlineData.GetType();
            var opc = onlineData as SPI.dataobjects.PersistenceCapable;
            // Persistence-capable values that are not already tracked objects are replaced by
            // their offline counterparts instead of being copied field by field.
            if (opc != null && !(onlineData is SPI.ITrackedObject))
            {
                if (odt.IsValueType)
                {
                    DisconnectedStateManager.notimpl("Struct copying into ObjectContainer");
                }
                else
                {
                    object oid = opc.OpenAccessEnhancedGetObjectId();
                    // An object without an id is made persistent through fromPM so that it gets
                    // one before the disconnected id is derived.
                    if (oid == null)
                    {
                        ((PersistenceManager)fromPM).makePersistent(opc); // mortal sin
                        oid = opc.OpenAccessEnhancedGetObjectId();
                    }
                    // disconnectedOID maps the online id to an offline one. lookupAndCreate then
                    // yields the offline state manager for it in targetContainer, and that
                    // manager's persistence-capable object is what the slot receives.
                    object doid = fromPM.disconnectedOID(oid);
                    OfflineStateManager dsm = targetContainer.lookupAndCreate(fromPM, opc, doid);
                    return dsm.getPersistenceCapable();
                }
            }
            // Primitives, strings, DateTime, Guid and decimal are stored as the same instance,
            // with no copy.
            if (IsUnmodifiable(odt))
                return onlineData;
            #endregion

            #region handle array data
            Array od;
            if ((od = onlineData as Array) != null)
            {
                // The clone keeps the array type and length. Elements are converted one by one
                // only when the element type is not unmodifiable: an int[] is only cloned, while
                // an object[] has each element converted recursively.
                Array nw = (Array)od.Clone();
                var et = odt.GetElementType();
                if (!IsUnmodifiable(et))
                {
                    int len = od.Length;
                    for (int i = 0; i < len; i++)
                    {
                        var elem = od.GetValue(i);
                        nw.SetValue(copyFrom(elem), i);
                    }
                }
                return nw;
            }
            #endregion

            #region this is a dictionary
            // Requires toOfflineSM, which only CopyFrom sets. It is reached only for blobs,
            // dictionaries, collections and other non-simple values.
            var field = this.toOfflineSM.FieldName(this.actField);
            OpenAccess.AbstractBlob blob;
            System.Collections.IDictionary dict;
            if ((blob = onlineData as OpenAccess.AbstractBlob) != null)
            {
                // The blob's content is copied into a new OfflineBlob, which is tracked under this
                // field and wrapped in a fresh Blob.
                var blb = new OfflineBlob();
                blb.FillFrom(blob);
                makeTracked(blb, field);
                return new OpenAccess.Blob(blb, false);
            }
            else if ((dict = onlineData as System.Collections.IDictionary) != null)
            {
                int len = dict.Count;
                // A SortedList becomes a TrackedSortedList, and any other dictionary becomes a
                // TrackedHashtable. In both, keys and values are converted recursively and added
                // with AddTmp before the owner is set.
                if (onlineData is System.Collections.SortedList)
                {
                    var nw = new TrackedSortedList(null, len);
                    #region copy dict content
                    foreach (System.Collections.DictionaryEntry de in dict)
                    {
                        var key = this.copyFrom(de.Key);
                        var value = this.copyFrom(de.Value);
                        nw.AddTmp(key, value);
                    }
                    #endregion
                    return makeTracked(nw, field);
                }
                else
                {
                    var nw = new TrackedHashtable(len);
                    #region copy dict content
                    foreach (System.Collections.DictionaryEntry de in dict)
                    {
                        var key = this.copyFrom(de.Key);
                        var value = this.copyFrom(de.Value);
                        nw.AddTmp(key, value);
                    }
                    #endregion
                    return makeTracked(nw, field);
                }
            }
            #endregion

            #region this is a collection
            System.Collections.ICollection coll = onlineData as System.Collections.ICollection;
            if (coll != null)
            {
                int len = coll.Count;
                var iter = coll.GetEnumerator();
                if (onlineData is System.Collections.Stack)
                {
                    var nw = new TrackedStack(len);
                    // ToArray lists the top first, so pushing from the end rebuilds the same
                    // order. For a stack with 3 on top of 2 on top of 1, ToArray gives [3,2,1];
                    // pushing 1, 2 and then 3 leaves 3 on top again.
                    var view = ((System.Collections.Stack)(object)coll).ToArray();
                    for (int i = view.Length - 1; i >= 0; i--)
                        nw.Push(copyFrom(view[i]));
                    return makeTracked(nw, field);
                }
                if (onlineData is System.Collections.Queue)
                {
                    // Enumeration runs front to back, so enqueueing in that order keeps the queue
                    // order.
                    var nw = new TrackedQueue(len);
                    while (iter.MoveNext())
                        nw.Enqueue(copyFrom(iter.Current));
                    return makeTracked(nw, field);
                }
                // Any other ICollection becomes a TrackedArrayList, so its original collection
                // type is not kept.
                TrackedArrayList l = new TrackedArrayList(len);
                while (iter.MoveNext())
                    l.Add(copyFrom(iter.Current));
                return makeTracked(l, field);
            }
            #endregion

            // This happens in particular for String and other simple values/dates, etc
            return onlineData;
        }

        static bool IsUnmodifiable(Type et)
        {
            // Other structs are not in this list, so arrays of them take the element-by-element
            // path in copyFrom.
            return et.IsPrimitive || et == typeof(string) ||
                   et == typeof(DateTime) || et == typeof(Guid) ||
                   et == typeof(decimal);
        }

        object makeTracked(Tracking t, string fieldName)
        {
            // The value returned by SetOwner, not t itself, is what ends up in the slot.
            return t.SetOwner(this.toOfflineSM.Owner, fieldName);
        }

        // helper function to copy CLR arrays
        private void copyFromArray(Array origData, int len)
        {
            for (var i = 0; i < len; i++)
                origData.SetValue(copyFrom(origData.GetValue(i)), i);
        }

        private object _read(int slot)
        {
            return data[slot];
        }

        /// <summary>
        /// Reads the slot, and if forwarding is on asks the online state manager for its current
        /// value. It then passes the old and new values to setBooleanField so that manager records
        /// the change, and returns the slot value for pc to store.
        /// </summary>
        public bool replacingBooleanField(SPI.dataobjects.PersistenceCapable pc, int field)
        {
            bool res = (bool)_read(field);
            if (toOnlineSM != null && recursion)
            {
                // Cleared before calling the online state manager, so any nested replacing call on
                // this instance during that call skips forwarding.
                recursion = false;
                bool onres = toOnlineSM.replacingBooleanField(toOnlinePC, field);
                toOnlineSM.setBooleanField(toOnlinePC, field, onres, res);
                recursion = true;
            }
            return res;
        }

        public char replacingCharField(SPI.dataobjects.PersistenceCapable pc, int field)
        {
            char res = (char)_read(field);
            if (toOnlineSM != null && recursion)
            {
                recursion = false;
                char onres = toOnlineSM.replacingCharField(toOnlinePC, field);
                toOnlineSM.setCharField(toOnlinePC, field, onres, res);
                recursion = true;
            }
            return res;
        }

        public sbyte replacingByteField(SPI.dataobjects.PersistenceCapable pc, int field)
        {
            sbyte res = (sbyte)_read(field);
            if (toOnlineSM != null && recursion)
            {
                recursion = false;
                sbyte onres = toOnlineSM.replacingByteField(toOnlinePC, field);
                toOnlineSM.setByteField(toOnlinePC, field, onres, res);
                recursion = true;
            }
            return res;
        }

        public short replacingShortField(SPI.dataobjects.PersistenceCapable pc, int field)
        {
            short res = (short)_read(field);
            if (toOnlineSM != null && recursion)
            {
                recursion = false;
                short onres = toOnlineSM.replacingShortField(toOnlinePC, field);
                toOnlineSM.setShortField(toOnlinePC, field, onres, res);
                recursion = true;
            }
            return res;
        }

        public int replacingIntField(SPI.dataobjects.PersistenceCapable pc, int field)
        {
            // Unboxing needs the slot to hold exactly an int: a null slot or a boxed long throws
            // instead of converting.
            int res = (int)_read(field);
            if (toOnlineSM != null && recursion)
            {
                recursion = false;
                int onres = toOnlineSM.replacingIntField(toOnlinePC, field);
                toOnlineSM.setIntField(toOnlinePC, field, onres, res);
                recursion = true;
            }
            return res;
        }

        public long replacingLongField(SPI.dataobjects.PersistenceCapable pc, int field)
        {
            long res = (long)_read(field);
            if (toOnlineSM != null && recursion)
            {
                recursion = false;
                long onres = toOnlineSM.replacingLongField(toOnlinePC, field);
                toOnlineSM.setLongField(toOnlinePC, field, onres, res);
                recursion = true;
            }
            return res;
        }

        public float replacingFloatField(SPI.dataobjects.PersistenceCapable pc, int field)
        {
            float res = (float)_read(field);
            if (toOnlineSM != null && recursion)
            {
                recursion = false;
                float onres = toOnlineSM.replacingFloatField(toOnlinePC, field);
                toOnlineSM.setFloatField(toOnlinePC, field, onres, res);
                recursion = true;
            }
            return res;
        }

        public double replacingDoubleField(SPI.dataobjects.PersistenceCapable pc, int field)
        {
            double res = (double)_read(field);
            if (toOnlineSM != null && recursion)
            {
                recursion = false;
                double onres = toOnlineSM.replacingDoubleField(toOnlinePC, field);
                toOnlineSM.setDoubleField(toOnlinePC, field, onres, res);
                recursion = true;
            }
            return res;
        }

        public string replacingStringField(SPI.dataobjects.PersistenceCapable pc, int field)
        {
            // Unlike the numeric casts, a null slot is fine here and yields a null string.
            string res = (string)_read(field);
            if (toOnlineSM != null && recursion)
            {
                recursion = false;
                string onres = toOnlineSM.replacingStringField(toOnlinePC, field);
                toOnlineSM.setStringField(toOnlinePC, field, onres, res);
                recursion = true;
            }
            return res;
        }

        /// <summary>
        /// Value-type fields go through the object path, so they are converted by copyBack as well.
        /// </summary>
        public object replacingValueTypeField(SPI.dataobjects.PersistenceCapable pc, int field)
        {
            return this.replacingObjectField(pc, field);
        }

        static bool IsTracked(object o)
        {
            if (o != null)
            {
                var nm = o.GetType().FullName;
                // Recognized purely by namespace prefix, with TrackedBlob left out so blobs are
                // always replaced rather than refilled.
                return nm.StartsWith(@"OpenAccess.RT.tracked.") &&
                    !nm.Equals(@"OpenAccess.RT.tracked.TrackedBlob");
            }
            return false;
        }

        /// <summary>
        /// Refills the existing online collection in place with the new contents, keeping the
        /// instance the object already refers to. The checks run in order IDictionary, IList,
        /// Stack, Queue, and any other type is left unchanged.
        /// </summary>
        static void HandleTracked(object old, object trgt)
        {
            if (old is System.Collections.IDictionary)
            {
                System.Collections.IDictionary od = (System.Collections.IDictionary)old;
                od.Clear();
                System.Collections.IDictionary nd = (System.Collections.IDictionary)trgt;
                foreach (var k in nd.Keys)
                {
                    var v = nd[k];
                    od.Add(k, v);
                }
            }
            else if (old is System.Collections.IList)
            {
                System.Collections.IList ol = (System.Collections.IList)old;
                ol.Clear();
                System.Collections.IList nl = (System.Collections.IList)trgt;
                foreach (var k in nl)
                    ol.Add(k);
            }
            else if (old is System.Collections.Stack)
            {
                System.Collections.Stack ol = (System.Collections.Stack)old;
                ol.Clear();
                System.Collections.Stack nt = (System.Collections.Stack)trgt;
                // Reverse pushing keeps the source stack's top on top, as in copyFrom.
                var arr= nt.ToArray(); // easier than getting Enumerator from top
                for (int i = arr.Length - 1; i >= 0; i--)
                    ol.Push(arr[i]);
            }
            else if (old is System.Collections.Queue)
            {
                System.Collections.Queue ol = (System.Collections.Queue)old;
                ol.Clear();
                System.Collections.Queue nw = (System.Collections.Queue)trgt;
                foreach (var o in nw)
                    ol.Enqueue(o);
            }
        }

        public object replacingObjectField(SPI.dataobjects.PersistenceCapable pc, int field)
        {
            if (toOnlineSM != null)
            {
                if (recursion)
                {
                    // Fetches the online object's current value before converting the slot value,
                    // so a tracked collection can be refilled instead of replaced.
                    var oldval = toOnlineSM.replacingObjectField(toOnlinePC, field);
                    bool tracked = IsTracked(oldval);
                    var offval = this._read(field);
                    var compval = this.translated = copyBack(offval, merger);
                    recursion = false;
                    // When the old value is a tracked collection and the new one is not null, the
                    // old instance is refilled; otherwise the online state manager gets a normal
                    // set call.
                    if (tracked && compval != null)
                    {
                        HandleTracked(oldval, this.translated);
                    }
                    else
                        toOnlineSM.setObjectField(toOnlinePC, field, oldval, compval);
                    recursion = true;
                    // Restores the marker, so translated holds the converted value only while the
                    // forward is running.
                    translated = this;
                    return compval;
                }
                else
                    return translated;
            }
            // Without an online state manager the slot value is simply converted and returned.
            return copyBack(this._read(field), merger);
        }
        /// <summary>
        /// Converts offline values back. Persistent objects go through the merger, arrays are
        /// cloned, a SortedList becomes a LazySortedList and any other dictionary a LazyHashtable.
        /// Stacks, queues and other collections become plain Stack, Queue and ArrayList, and blobs
        /// are copied into a new Blob.
        /// </summary>
        private static object copyBack(object offlineData, ObjectRepositoryMerger mrg)
        {
            if (offlineData == null)
                return null;

            if ((offlineData is SPI.dataobjects.PersistenceCapable))
            {
                if (!offlineData.GetType().IsValueType)
                {
                    return mrg.getAssociatedObject((SPI.dataobjects.PersistenceCapable)offlineData);
                }
                else
                    throw new OpenAccessException("CopyBack with struct", false);
            }
            else if ((offlineData is Array))
            {
                var od = (Array)offlineData;
                int len = od.Length;
                var et = ((Array)od).GetType().GetElementType();
                var nw = (Array)od.Clone();
                // Unlike copyFrom, every value-type element is skipped here, not only the
                // unmodifiable ones; elements of other structs are left as cloned.
                if (!et.IsValueType && !et.Equals(typeof(String)))
                {
                    for (int i = 0; i < len; i++)
                    {
                        var elem = od.GetValue(i);
                        nw.SetValue(copyBack(elem, mrg), i);
                    }
                }
                return nw;
            }
            else if (offlineData is System.Collections.IDictionary)
            {
                System.Collections.IDictionary de = (System.Collections.IDictionary)offlineData;
                var len = de != null ? de.Count : 0;
                var iter = de.GetEnumerator();
                if (offlineData is SortedList)
                {
                    var nw = new LazySortedList(null, len);
                    while (iter.MoveNext())
                    {
                        var key = copyBack(iter.Key, mrg);
                        var value = copyBack(iter.Value, mrg);
                        nw.AddTmp(key, value);
                    }
                    return nw;
                }
                else // HashTable
                {
                    var nw = new LazyHashtable(len);
                    while (iter.MoveNext())
                    {
                        var key = copyBack(iter.Key, mrg);
                        var value = copyBack(iter.Value, mrg);
                        nw.AddTmp(key, value);
                    }
                    return nw;
                }
            }
            else if (offlineData is System.Collections.ICollection)
            {
                var coll = (System.Collections.ICollection)offlineData;
                var len = coll != null ? coll.Count : 0;
                if (coll == null) return null;
                var iter = coll.GetEnumerator();
                if (offlineData is System.Collections.Stack)
                {
                    var nw = new System.Collections.Stack(len);
                    var view = ((System.Collections.Stack)(object)coll).ToArray();
                    for (int i = view.Length - 1; i >= 0; i--)
                        nw.Push(copyBack(view[i], mrg));
                    return nw;
                }
                else if (offlineData is System.Collections.Queue)
                {
                    var nw = new System.Collections.Queue(len);
                    while (iter.MoveNext())
                        nw.Enqueue(copyBack(iter.Current, mrg));
                    return nw;
                }
                else // default to ArrayList
                {
                    var nw = new System.Collections.ArrayList(len);
                    while (iter.MoveNext())
                        nw.Add(copyBack(iter.Current, mrg));
                    return nw;
                }
            }
            else if (offlineData is AbstractBlob)
            {
                var ob = (AbstractBlob)offlineData;
                var blb = new OfflineBlob();
                blb.FillFrom(ob);
                return new OpenAccess.Blob(blb, false);
            }
            return offlineData;
        }

        public object getVersion(SPI.dataobjects.PersistenceCapable pc)
        {
            throw notImpl();
        }

        public object replacingObjectId(SPI.dataobjects.PersistenceCapable pc, object oid)
        {
            throw notImpl();
        }

        public object replacingVersion(SPI.dataobjects.PersistenceCapable pc, object version)
        {
            throw notImpl();
        }

        public void providedLoadedFieldList(SPI.dataobjects.PersistenceCapable pc, BitSet loaded)
        {
            throw notImpl();
        }

        public BitSet replacingLoadedFieldList(SPI.dataobjects.PersistenceCapable pc, BitSet loaded)
        {
            throw notImpl();
        }

        public void providedModifiedFieldList(SPI.dataobjects.PersistenceCapable pc, BitSet modified)
        {
            throw notImpl();
        }

        public BitSet replacingModifiedFieldList(SPI.dataobjects.PersistenceCapable pc, BitSet modified)
        {
            throw notImpl();
        }

        #endregion
    }
}
