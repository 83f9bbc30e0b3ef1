using System;
using OpenAccess;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using OpenAccess.Reflect;
using OpenAccess.SPI.dataobjects;

/// <summary>
/// This class analyzes classes during disconnecting and detached code generation
/// time in order to determine fields which need to be assigned when a class is
/// disconnected.
/// </summary>
namespace OpenAccess.RT {

    /// <summary>
    /// Used to analyze a class and determine which fields need to be disconnected.
    /// </summary>
    sealed class DisconnectedHelper {

        /// <summary>
        /// Default template returned by getFieldExtrator() when field is
        /// a primitive type or some reference type other than the ones we
        /// want to recurse into.
        /// </summary>
        private static Extractor noRecursion = new Extractor();

        /// <summary>
        /// Runtime cache of calculated ReferenceHelper instances measured
        ///  by DisconnectedHelper.getHelper().
        /// </summary>
        private static Hashtable referenceHelpers = new Hashtable();


        /// <summary>
        /// Get names of persistent fields of a given type.
        /// </summary>
        private static String[] getFieldNames(Type t) {
            // Field names come from the registry in slot order, so index i in calcReferenceFields
            // is the field's slot number.
            return PersistentClassesRegistry.getInstance().getAllFieldNames(
                ClassHelper.FromType(t));
        }

        /// <summary>
        /// Is type or one of its base types marked with the [Persistent] attribute?
        /// </summary>
        private static bool isPersistentType(Type type) {
            if (type == null) return false;
            if (Attribute.GetCustomAttribute(type, typeof(PersistentAttribute)) != null) {
                return true;
            }
            // Walks the base-type chain, so a subclass of a [Persistent] class counts as
            // persistent even when it carries no attribute itself.
            return isPersistentType(type.BaseType);
        }

        /// <summary>
        /// Return an extractor if a field of type t may reference a persistent
        /// instance.  Returns noRecursion if the field will never reference a
        /// persistent instance.  Returns null if we don't know whether it may
        /// reference a persistent instance.  These fields are either checked at
        /// runtime to see if they do reference a persistent instance.  If they
        /// do reference a persistent instance, then they are assigned into a
        /// slot for disconnecting later.
        /// </summary>
        private static Extractor isReferencingType(Type t) {
            if (t == null) {
                return noRecursion;
            }
            if (t.IsPrimitive) {
                return noRecursion;
            }
            if (typeof(String) == t || 
                typeof(DateTime)==t ||
                typeof(Guid)==t ||
                typeof(Decimal)==t) {
                return noRecursion;
            }
            // A persistent value type is embedded rather than referenced, so it only needs an
            // extractor when its own fields can reach persistent objects.
            if (isPersistentType(t)) {
                if (t.IsValueType) {
                    ReferenceHelperImpl helper = getHelper(t);
                    if (helper.getReferencingFieldNums().Length > 0) {
                        return new SCOExtractor(helper);
                    }
                    return noRecursion;
                }
                return new PCExtractor();
            }
            if (t.IsArray) {
                // An array is followed only if its element type is; an element type that never
                // holds references makes the whole array noRecursion.
                Extractor ext = isReferencingType(t.GetElementType());
                if (ext != null) {
                    return ext == noRecursion ? noRecursion : new EnumerableExtractor(ext);
                }
            }
            // Interface-typed fields are treated as references only when the interface extends
            // PersistenceCapable; any other interface stays unknown (null).
            if(t.IsInterface && typeof(PersistenceCapable).IsAssignableFrom(t)) 
                return new PCExtractor();
        
            // Null means "unknown" and lets getFieldExtractor fall through to attribute and
            // generic-collection checks.
            return null;
        }

        /// <summary>
        /// Return an extractor if a field of type t may contain a reference to
        /// a persistent instance.  Returns noRecursion if the field will never
        /// contain a reference to a persistent instance.  Returns null if we
        /// don't know whether it may reference a persistent instance.  These
        /// fields are either checked at runtime to see if they do reference a
        /// persistent instance.  If they do reference a persistent instance,
        /// then they are assigned into a slot for disconnecting later.
        /// </summary>
        private static Extractor getFieldExtractor(FieldInfo fi) {
            // Blob-serialized fields are stored as a single value, so their contents are never
            // walked for references.
            SerializeToBlobAttribute blob = (SerializeToBlobAttribute)
                    Attribute.GetCustomAttribute(fi, typeof(SerializeToBlobAttribute));
            if (blob != null) {
                return noRecursion;
            }
            Type ft = fi.FieldType;
            Extractor ext = isReferencingType(ft);
            if (ext != null) {
                return ext;
            }
            ItemTypeAttribute ita = (ItemTypeAttribute)
                    Attribute.GetCustomAttribute(fi, typeof(ItemTypeAttribute));
            // ItemType is tried as a list element type first; only when that gives nothing worth
            // recursing into are KeyType and ValueType tried as a dictionary.
            if (ita != null) {
                ext = isReferencingType(ita.ItemType);
                if (ext != null && ext != noRecursion) {
                    return new EnumerableExtractor(ext);
                } else {
                    Extractor keyExtractor = isReferencingType(ita.KeyType);
                    // noRecursion is turned into null so DictionaryExtractor skips that side; a
                    // dictionary is built only if at least one side can hold references.
                    if (keyExtractor == noRecursion) keyExtractor=null;
                    Extractor valueExtractor = isReferencingType(ita.ValueType);
                    if (valueExtractor == noRecursion) 
                        valueExtractor=null;
                    if (keyExtractor != null || valueExtractor != null) {
                        return new DictionaryExtractor(keyExtractor, valueExtractor);
                    }
                }
            }
            if (ft.IsGenericType) {
                Type[] ga = ft.GetGenericArguments();
                if (ga.Length == 1) {
                    Type ict = typeof(ICollection<>);
                    // Tests the closed ICollection<T> for the field's own single type argument,
                    // e.g. List<Order> is checked against ICollection<Order>.
                    bool isCollection = ict.MakeGenericType(ga).IsAssignableFrom(ft);
                    if (isCollection) {
                        ext = isReferencingType(ga[0]);
                        if (ext != null && ext != noRecursion) {
                            return new EnumerableExtractor(ext);
                        } else {
                            return noRecursion; // any collection is SCO and can not contain refs
                        }
                    } else {
                        Type nt = typeof(System.Nullable<>);
                        bool isnullable = nt.MakeGenericType(ga).IsAssignableFrom(ft);
                        if (isnullable) {
                            return noRecursion; // There are no nullables that can reference Objects
                        }
                    }
                } else if (ga.Length == 2) {
                    Type dt = typeof(System.Collections.Generic.IDictionary<,>);
                    bool isDictionary = dt.MakeGenericType(ga).IsAssignableFrom(ft);
                    if (isDictionary) {
                        Extractor keyExtractor = isReferencingType(ga[0]);
                        if (keyExtractor == noRecursion) keyExtractor=null;
                        Extractor valueExtractor = isReferencingType(ga[1]);
                        if (valueExtractor == noRecursion) 
                            valueExtractor=null;
                        if (keyExtractor != null || valueExtractor != null) {
                            return new DictionaryExtractor(keyExtractor, valueExtractor);
                        } else {
                            return noRecursion; // any dictionary is SCO and cannot contain refs
                        }
                    }
                }
                // Any generic type that is not a one-argument collection, a Nullable or a
                // two-argument IDictionary ends up here and fails the analysis.
                throw new Exception("DisconnectedHelper : " + ft.FullName + " " + fi);
            }
            // A non-generic type still unknown at this point is assumed never to hold persistent
            // references.
            return noRecursion;
        }

        /// <summary>
        /// Get FieldInfo of a field which may be defined in a superclass.
        /// </summary>
        private static FieldInfo getFieldInfo(Type t, String n) {
            // GetField with Instance does not return private fields declared on base types, hence
            // the manual walk up the hierarchy.
            FieldInfo fi = t.GetField(n, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (fi != null) {
                return fi;
            }
            t = t.BaseType;
            if (t == null) {
                return null;
            }
            return getFieldInfo(t, n);
        }

        /// <summary>
        /// Analyze a persistent class to determine which fields need to be
        /// assigned in a ReferenceHandler.
        /// </summary>
        private static ReferenceHelperImpl calcReferenceFields(Type t) {
            if (!isPersistentType(t)) {
                return ReferenceHelperImpl.noReferences();
            }
            String[] slots = getFieldNames(t);
            int cnt = 0;
            // rex is indexed by slot; after the loop, unused entries are null and renums lists the
            // referencing slots in ascending order.
            Extractor[] rex = new Extractor[slots.Length];
            for (int i = 0 ; i < slots.Length; i++) {
                FieldInfo fi = getFieldInfo(t, slots[i]);
                if (fi == null) {
                    throw new Exception("Could not find field " + slots[i] +
                                        " in " + t.FullName);
                }
                rex[i] = getFieldExtractor(fi);
                if (rex[i] != noRecursion) {
                    cnt++;
                    // setup(i) records the slot number that the second loop copies into renums.
                    rex[i].setup(i);
                }
            }
            int u = 0;
            int[] renums = new int[cnt];
            for (int i = 0; i < slots.Length; i++) {
                if (rex[i] != noRecursion) {
                    renums[u++] = rex[i].slot;
                } else {
                    rex[i] = null;
                }
            }
            return new ReferenceHelperImpl(rex, renums);
        }

        /// <summary>
        /// Return a ReferenceHelper for the class of a given persistent instance.
        /// </summary>
        internal static com.valvirel.spi.ObjectRepository.ReferenceHelper getHelper(Object pc) {
            Type t = pc.GetType();
            return getHelper(t);
        }

        /// <summary>
        /// Return a ReferenceHelper for a given PC class.
        /// </summary>
        internal static com.valvirel.spi.ObjectRepository.ReferenceHelper getHelper(OpenAccess.Reflect.Class c) {
            return getHelper(c.ToType());
        }

        private static ReferenceHelperImpl getHelper(Type t) {
            ReferenceHelperImpl rh = null;
            // Lookup and compute are not done under one lock, so two threads may both compute a
            // helper for the same type; the last store wins.
            lock(referenceHelpers) {
                rh = (ReferenceHelperImpl)referenceHelpers[t];
            }
            if (rh == null) {
                // Computed outside the lock because calcReferenceFields can call getHelper
                // recursively for embedded value types.
                rh = calcReferenceFields(t);
                lock(referenceHelpers) {
                    referenceHelpers[t] = rh;
                }
            }
            return rh;
        }
    }
}
