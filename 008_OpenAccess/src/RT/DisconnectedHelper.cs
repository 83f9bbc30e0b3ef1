/*
 * Works out, for each persistent type, which of its persistent fields can hold references to other
 * persistent objects and how to walk them, caching the answer per Type. For a type it fetches the
 * field names from PersistentClassesRegistry, finds each FieldInfo up the class hierarchy, and
 * picks an Extractor for it from the field's type or its SerializeToBlob and ItemType attributes.
 * The result is a ReferenceHelperImpl holding one extractor per field, null for non-referencing
 * fields, plus the slots of the referencing ones. The shared noRecursion instance is a sentinel
 * meaning "holds no references" and is compared by reference throughout.
 */
using System;
using System.Collections;
using System.Reflection;
using com.valvirel.spi;
using OpenAccess;
using OpenAccess.Reflect;
using OpenAccess.SPI.dataobjects;

namespace OpenAccess.RT
{

    internal sealed class DisconnectedHelper {
        /// <summary>
        /// Sentinel compared by reference; calcReferenceFields replaces it with null, so the
        /// helpers it builds never contain it.
        /// </summary>
        private static Extractor noRecursion = new Extractor();
        private static Hashtable /*<Type,ReferenceHelperImpl>*/ referenceHelpers = new Hashtable();

        private static string[] getFieldNames(Type t) {
            PersistentClassesRegistry registry = PersistentClassesRegistry.getInstance();
            Class jdoClass = ClassHelper.FromType(t);
            return registry.getAllFieldNames(jdoClass);
        }

        /// <summary>
        /// True when the type or any base type carries PersistentAttribute; reaching a null base
        /// type ends with false.
        /// </summary>
        private static bool isPersistentType(Type type) {
            if (type == null) return false;
            if (System.Attribute.GetCustomAttribute(type, typeof(PersistentAttribute), true) != null)
                return true;
            // traverse until null!!
            else return isPersistentType(type.BaseType);
        }

        // returns
        // null if not persistable reference (ie not connectable/syncable to DB)
        // noRecursion if not a reference
        private static Extractor isReferencingType(Type t) {
            if (t == null) return noRecursion;
            if (t.IsPrimitive) return noRecursion;
            if (typeof(System.String) == t) return noRecursion;
            if (typeof(System.DateTime) == t) return noRecursion;
            if (typeof(System.Guid) == t) return noRecursion;
            if (typeof(System.Decimal) == t) return noRecursion;
            if (isPersistentType(t)) {
                // A persistent struct is embedded, so its own cached helper decides: it gets an
                // SCOExtractor only if it has referencing fields itself.
                if (t.IsValueType) {
                    ReferenceHelperImpl helper = (ReferenceHelperImpl)getHelper(t);
                    if (helper.getReferencingFieldNums().Length > 0)
                        return new SCOExtractor(helper);
                    return noRecursion;
                }
                else return new PCExtractor();
            }
            // Arrays follow their element type: int[] yields noRecursion, an array of a persistent
            // class yields EnumerableExtractor(PCExtractor), and an element type that gives null
            // falls through to the later checks.
            if (t.IsArray) {
                Extractor e = isReferencingType(t.GetElementType());
                if (e != null) {
                    if (e != noRecursion)
                        return new EnumerableExtractor(e);
                    return e;
                }
            }
            if (t.IsInterface) {
                if (typeof(PersistenceCapable).IsAssignableFrom(t))
                    return new PCExtractor();
            }
            // Any other type, for example object or a non-persistent class, is not a persistable
            // reference.
            return null;
        }

        /**
         * Return the Extractor for the field.
         */
        private static Extractor getFieldExtractor(System.Reflection.FieldInfo fi) {
            // Fields stored as a serialized blob are never traversed.
            SerializeToBlobAttribute sa = (SerializeToBlobAttribute) System.Attribute.GetCustomAttribute(fi, typeof(SerializeToBlobAttribute), true);
            if (sa != null)
                return noRecursion;
            Type t = fi.FieldType;
            Extractor ex = isReferencingType(t);
            // This includes noRecursion, so ItemTypeAttribute is consulted only when the field
            // type itself gave null.
            if (ex != null)
                return ex;
            ItemTypeAttribute ia = (ItemTypeAttribute) System.Attribute.GetCustomAttribute(fi, typeof(ItemTypeAttribute), true);
            if (ia != null) {
                ex = isReferencingType(ia.ItemType);
                if (ex != null && ex != noRecursion)
                    return new EnumerableExtractor(ex);
                // Key and value extractors that found no references are turned into null, so a
                // DictionaryExtractor is built only when at least one side can reference
                // persistent objects.
                Extractor ke = isReferencingType(ia.KeyType);
                if (ke == noRecursion)
                    ke = null;
                Extractor ve = isReferencingType(ia.ValueType);
                if (ve == noRecursion)
                    ve = null;
                if (ke != null || ve != null)
                    return new DictionaryExtractor(ke, ve);
            }

            return noRecursion;
        }

        private static System.Reflection.FieldInfo getFieldInfo(Type t, string n) {
            // GetField does not return private fields declared on a base class, so the lookup
            // retries on each base type in turn and gives null once the hierarchy runs out.
            System.Reflection.FieldInfo fi = t.GetField(n, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (fi != null)
                return fi;
            t = t.BaseType;
            if (t != null)
                return getFieldInfo(t, n);
            return null;
        }

        /// <summary>
        /// Non-persistent types get an empty helper. The first pass picks an extractor per field
        /// index and calls setup(i) on each referencing one, counting them. The second pass copies
        /// each of their slots into fns and nulls the rest. For fields [name:string,
        /// owner:PersistentClass, items:PersistentClass[]] this gives fe = [null, PCExtractor,
        /// EnumerableExtractor] and two slots.
        /// </summary>
        private static ReferenceHelperImpl calcReferenceFields(Type t) {
            if (!isPersistentType(t))
                return ReferenceHelperImpl.noReferences();
            string[] fieldNames = getFieldNames(t);
            int n = 0;
            Extractor[] fe = new Extractor[fieldNames.Length];
            for (int i = 0; i < fieldNames.Length; i++) {
                System.Reflection.FieldInfo fi = getFieldInfo(t, fieldNames[i]);
                if (fi == null)
                    throw new Exception("Could not find field " + fieldNames[i] + " in " + t.FullName);
                fe[i] = getFieldExtractor(fi);
                if (fe[i] != noRecursion) {
                    ++n;
                    fe[i].setup(i);
                }
            }
            int j = 0;
            int[] fns = new int[n];
            for (int i = 0; i < fieldNames.Length; i++) {
                if (fe[i] != noRecursion) {
                    fns[j++] = fe[i].slot;
                }
                else fe[i] = null;
            }
            return new ReferenceHelperImpl(fe, fns);
        }

        internal static ObjectRepository.ReferenceHelper getHelper(object pc) {
            // Uses the runtime type of the instance, not a declared type.
            Type t = pc.GetType();
            return getHelper(t);
        }

        internal static ObjectRepository.ReferenceHelper getHelper(Class c) {
            return getHelper(c.ToType());
        }

        /// <summary>
        /// The cache is read and written under the lock, but the computation runs outside it, so
        /// two threads may both compute a type and the later store wins. The recursive getHelper
        /// calls made for embedded structs also run without the lock held.
        /// </summary>
        private static ReferenceHelperImpl getHelper(Type t) {
            ReferenceHelperImpl h = null;
            lock (referenceHelpers) {
                h = (ReferenceHelperImpl) referenceHelpers[t];
            }
            if (h == null) {
                h = calcReferenceFields(t);
                lock (referenceHelpers) {
                    referenceHelpers[t] = h;
                }
            }
            return h;
        }
    }
}
