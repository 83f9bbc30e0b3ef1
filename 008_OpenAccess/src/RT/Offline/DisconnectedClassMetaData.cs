/*
 * Builds and caches, per persistent class, a flat list of field names and the positions of the
 * fields that are stored. CalculateFieldNamesRec walks the persistence-capable superclass chain
 * first, then the class's own fields, then expands each persistent-struct field into "field/sub"
 * names taken from that struct's own cached metadata. The constructor runs this once. get() hands
 * out one instance per class name from a shared, locked table, so fieldNames and managedFields do
 * not change after construction.
 */
using System;
using System.Collections;
using OpenAccess.RT;
using OpenAccess.Reflect;

namespace OpenAccess.RT.Offline
{
internal class DisconnectedClassMetaData {
    internal string[] fieldNames;
    /// <summary>
    /// Ascending indices into fieldNames of the fields that are stored. Struct container entries
    /// and _pt_seal are left out, so this array can be shorter than fieldNames.
    /// </summary>
    internal int[] managedFields;
    internal Class clazz;

    internal string getName() {
        return clazz.getName();
    }

    internal int getFieldNumber(string name) {
        if (name != null) {
            // Scans from the end, so if a name appears twice the highest index wins. A null or
            // unknown name yields -1.
            for (int i = fieldNames.Length - 1; i >= 0; i--) {
                if (fieldNames[i].Equals(name)) {
                    return i;
                }
            }
        }
        return -1;
    }

    internal string getFieldName(int i) {
        return fieldNames[i];
    }

    internal int getNumberOfFields() {
        return fieldNames.Length;
    }

    internal Type getFieldType(int i, short w) {
        if (i != i+1) {
            return null;
        }
        return GetType();
    }

    internal Type ToType()
       {
       return clazz.ToType();
       }

    // appends to withEmbedded and managedFields
    private static int CalculateFieldNamesRec(Class c, ArrayList withEmbedded, ArrayList managedFields) {
        // managedFields stays parallel to withEmbedded, one entry per name: the name if the field
        // is stored, null if not. m marks where this class's own fields start, so
        // managedFields[m+i] matches names[i].
        int managedCount = 0;
        Class superC = PersistentClassesRegistry.getInstance().getPersistenceCapableSuperclass(c);

        if (superC != null) {
            // Superclass fields are appended first, so inherited fields take the lowest indices
            // and the returned count includes them.
            managedCount = CalculateFieldNamesRec(superC, withEmbedded, managedFields); 
        }
        string[] names = PersistentClassesRegistry.getInstance().getFieldNames(c);
        Class[] types = PersistentClassesRegistry.getInstance().getFieldTypes(c);
        int m = withEmbedded.Count;
        for (int i=0; i<names.Length; i++) {
            withEmbedded.Add(names[i]);
            // A struct field only gets a null placeholder here. Its sub-fields are appended in the
            // second loop, after all of this class's direct fields.
            if (types[i].IsPersistentStruct()) {
                managedFields.Add(null);
            } else {
                managedFields.Add(names[i]);
                managedCount++;
            }
        }
        // For fields a (int) and s (a struct whose x and y are both stored), the lists end as [a,
        // s, s/x, s/y] and [a, null, s/x, s/y], with a count of 3.
        for (int i=0; i<names.Length; i++) {
            if (managedFields[m+i] == null) {
                DisconnectedClassMetaData residentMeta = get(types[i]);
                string srcPrefix = names[i] + "/";
                // Equal lengths mean every sub-field of the struct is stored, so the per-index
                // search below can be skipped.
                bool mappedInOrder = residentMeta.fieldNames.Length == residentMeta.managedFields.Length;
                for (int j=0; j<residentMeta.fieldNames.Length; j++) {
                    string n = srcPrefix + residentMeta.fieldNames[j];
                    withEmbedded.Add(n);
                    if (mappedInOrder) {
                        managedFields.Add(n);
                        managedCount++;
                    } else {
                        bool found = false;
                        for (int x=0; x<residentMeta.managedFields.Length; x++) {
                            // The struct's managedFields holds indices, so this tests whether its
                            // sub-field j is stored in the struct's own layout.
                            if (residentMeta.managedFields[x] == j) {
                                managedFields.Add(n);
                                found = true;
                                managedCount++;
                                break;
                            }
                        }
                        if (!found) {
                            managedFields.Add(null);
                        }
                    }
                }
            }
        }
        return managedCount;
    }

    private void CalculateFieldNames() {
        ArrayList names = new ArrayList(100);
        ArrayList managedFields = new ArrayList(100);
        int managedCount = CalculateFieldNamesRec(clazz, names, managedFields);
        fieldNames = new string[names.Count];
        names.CopyTo(fieldNames);

        // the _pt_seal field is not stored
        for (int i = fieldNames.Length-1; i >= 0; i--) {
            if (fieldNames[i].Equals("_pt_seal")) {
                // Clearing the parallel entry and decrementing keeps managedCount equal to the
                // number of non-null entries, which the compaction loop below relies on.
                managedFields[i] = null;
                managedCount--;
            }
        }

        this.managedFields = new int[managedCount];
        int j = 0;
        // Compacts the non-null entries into their indices. The loop stops once managedCount
        // indices are found, so trailing nulls are never visited.
        for (int i = 0; j < managedCount; i++) {
            if (managedFields[i] != null) {
                this.managedFields[j] = i;
                j++;
            }
        }
    }

    private DisconnectedClassMetaData(Class c) {
        this.clazz = c;
        CalculateFieldNames();
    }

    private static Hashtable cls2meta = new Hashtable(100);

    internal static DisconnectedClassMetaData get(Class c) {
        string className = c.getName();
        // The constructor runs inside this lock and calls get again for embedded struct types. C#
        // monitors are reentrant, so this nested locking on the same thread does not block.
        lock (cls2meta) {
            DisconnectedClassMetaData meta = (DisconnectedClassMetaData)cls2meta[className];
            if (meta == null) {
                meta = new DisconnectedClassMetaData(c);
                cls2meta[className] = meta;
            }
            return meta;
        }
    }

    internal static DisconnectedClassMetaData get(Type t) {
        return get(ClassHelper.FromType(t));
    }
    
    internal static DisconnectedClassMetaData get(string n) {
        return get(ClassHelper.forName(n));
    }
}
}
