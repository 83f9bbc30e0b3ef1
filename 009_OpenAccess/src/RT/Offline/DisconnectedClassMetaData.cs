/*
 * Builds and caches, per persistent class name, a flat list of field names and the positions of
 * the managed ones, for use while disconnected. The constructor walks the persistence-capable
 * superclass chain through the registry, so superclass fields come first. It then splices each
 * persistent struct field's own flattened names in as "field/sub" entries, calling get for the
 * struct type. The static cache is locked for the whole lookup and build, so each class name is
 * computed once, and a struct's metadata is built and cached while its containing class is being
 * built.
 */
using System;
using System.Collections;
using System.Threading;

using OpenAccess.SPI.dataobjects;
using OpenAccess.Reflect;
using OpenAccess.RT;

namespace OpenAccess.RT.Offline
{
  internal class DisconnectedClassMetaData
  {
    /// <summary>
    /// Keyed by class name rather than by the Class object, so two Class instances with the same
    /// name share one entry.
    /// </summary>
    private static Hashtable cls2meta = new Hashtable(100);

    /// <summary>
    /// Each level of the hierarchy contributes its own fields and then its flattened struct
    /// entries, superclass levels first; an index into this array is the field number used by
    /// getFieldNumber and getFieldName.
    /// </summary>
    internal string[] fieldNames;
    //managedFields contains the field index in fieldNames array for all
    //the managed fields of the class; fields that are persistent structs
    //themselves are left out (their flattened fields are listed instead).
    internal int[] managedFields;
    internal Class clazz;

    internal string getName()
    {
      return clazz.getName();
    }

    internal int getFieldNumber(String name)
    {
      if (name == null)
        return -1;
      // Searches from the end, so if a name occurs twice the later entry wins; superclass fields
      // are added first, so a subclass field with the same name is the one found.
      for (int i = fieldNames.Length - 1; i >= 0; i--)
        if (fieldNames[i].Equals(name))
          return i;
      return -1;
    }

    internal String getFieldName(int i)
    {
      return fieldNames[i];
    }

    internal int getNumberOfFields()
    {
      return fieldNames.Length;
    }

    internal Type getFieldType(int i, short w)
    {
      if (i != i + 1)
        return null;
      return this.GetType();
    }

    internal Type ToType() 
    {
      return clazz.ToType();
    }

    /// <summary>
    /// Appends to both lists in step, so withEmbedded[i] and managedFields[i] always describe the
    /// same field, with managedFields holding the name or null. Returns the number of non-null
    /// entries added, the superclass's included. Example: own fields a (int) and s (a struct with
    /// managed x and y) give withEmbedded [a, s, s/x, s/y], managedFields [a, null, s/x, s/y] and a
    /// count of 3.
    /// </summary>
    private static int CalculateFieldNamesRec(Class c, ArrayList withEmbedded, ArrayList managedFields)
    {
      int managedCount = 0;
      Class sc = PersistentClassesRegistry.getInstance().getPersistenceCapableSuperclass(c);
      if (sc != null) {
        managedCount = CalculateFieldNamesRec(sc, withEmbedded, managedFields);
      }

      String[] fn = PersistentClassesRegistry.getInstance().getFieldNames(c);
      Class[] ft = PersistentClassesRegistry.getInstance().getFieldTypes(c);
      // Marks where this class's own fields begin, so the second loop can find the struct fields
      // nulled out in the first.
      int start = withEmbedded.Count;

      for (int i = 0; i < fn.Length; i++)
      {
        withEmbedded.Add(fn[i]);
        if (ft[i].IsPersistentStruct())
        {
          managedFields.Add(null);
        }
        else
        {
          managedFields.Add(fn[i]);
          managedCount++;
        }
      }
      for (int i = 0; i < fn.Length; i++)
      {
        if (managedFields[start + i] == null)
        {
          //We found an embedded structure so we need to flatten it...
          DisconnectedClassMetaData structMeta = DisconnectedClassMetaData.get(ft[i]);
          string topLevelFieldName = fn[i] + "/";
          // When every struct field is managed, each flattened entry is managed; otherwise each
          // entry j is checked against the struct's managed indices one by one.
          bool isFullStruct = structMeta.fieldNames.Length == structMeta.managedFields.Length;
          for (int j = 0; j < structMeta.fieldNames.Length; j++)
          {
            string fieldName = topLevelFieldName + structMeta.fieldNames[j];
            withEmbedded.Add(fieldName);
            if (isFullStruct)
            {
              //because the struct contains only fields of primitive java types the 
              //managed fields array did not change so we can  translate managed 
              //fields like this ..
              managedFields.Add(fieldName);
              managedCount++;
            }
            else
            {
              bool isManaged = false;
              for (int k = 0; k < structMeta.managedFields.Length; k++)
              {
                if (structMeta.managedFields[k] == j)
                {
                  managedFields.Add(fieldName);
                  isManaged = true;
                  managedCount++;
                  break;
                }
              }
              if (!isManaged)
              {
                managedFields.Add(null);
              }
            }
          } // for j
        } // managedFields == null
      } // for i
      return managedCount;
    }

    private void CalculateFieldNames()
    {
      ArrayList withEmbedded = new ArrayList(100);
      ArrayList managedFields = new ArrayList(100);
      int managedFieldsCount = CalculateFieldNamesRec(clazz, withEmbedded, managedFields);

      fieldNames = new String[withEmbedded.Count];
      withEmbedded.CopyTo(fieldNames);
      // Entries named "_pt_seal" are taken out of the managed set after flattening, wherever they
      // occur in the hierarchy.
      for (int i = 0; i < fieldNames.Length; i++) {
        if (fieldNames [i].Equals ("_pt_seal")) {
          managedFields[i] = null;
          --managedFieldsCount;
        }
      }

      this.managedFields = new int[managedFieldsCount];
      int wi = 0;
      // The loop stops once managedFieldsCount indices are written, so trailing unmanaged entries
      // are never visited; the example above yields [0, 2, 3].
      for (int i = 0; wi < managedFieldsCount; i++)
      {
        if (managedFields[i] != null)
        {
          this.managedFields[wi++] = i;
        }
      }
    }
    
    private DisconnectedClassMetaData(Class c)
    {
      clazz = c;
      CalculateFieldNames();
    }

    internal static DisconnectedClassMetaData get(Class c)
    {
      String name = c.getName();
      DisconnectedClassMetaData m, added;
      // Monitor is reentrant, so the nested get calls made while flattening struct fields on the
      // same thread re-enter this lock instead of blocking.
      Monitor.Enter(cls2meta);
      try 
      {
        m = (DisconnectedClassMetaData)cls2meta[name];
        if (m == null)
        {
          m = new DisconnectedClassMetaData(c);
          cls2meta[name] = m;
        }
        added = m;
      }
      finally {
        Monitor.Exit(cls2meta);
      }

      return added;

    }

    //just for convenience
    internal static DisconnectedClassMetaData get(Type t) 
    {
      return get(ClassHelper.FromType(t));
    }

    internal static DisconnectedClassMetaData get(string n) 
    {
      return get(ClassHelper.forName(n));
    }
  }//end of DisconnectedClassMetaData class
}
