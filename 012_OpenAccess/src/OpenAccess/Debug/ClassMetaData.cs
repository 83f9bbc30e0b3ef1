/*
 * Presents one class's engine metadata record as a read-only debugging view: its names, its CLR
 * type, its base class and its managed fields. The constructor builds the base-class chain eagerly
 * by recursion. Field views are created lazily on the first GetFields call and then cached.
 */
using System;
using com.valvirel.core.metadata;

namespace OpenAccess.Debug
{
    public class ClassMetaData
    {
        private com.valvirel.core.metadata.ClassMetaData del;
        private OpenAccess.Debug.ClassMetaData baseType;
        private OpenAccess.Debug.FieldMetaData[] fields;

        internal ClassMetaData(com.valvirel.core.metadata.ClassMetaData del)
        {
            this.del = del;
            if (del.pcSuperMetaData != null)
            {
                // Recursion wraps the whole superclass chain at construction and stops where
                // pcSuperMetaData is null, so two views of one class never share base-class
                // instances.
                baseType = new ClassMetaData(del.pcSuperMetaData);
            }
            fields = null;
        }



        public OpenAccess.Debug.ClassMetaData BaseType
        {
            get { return baseType; }
        }


        public string FullName
        {
            // FullName is the package prefix (Namespace) followed by the short name.
            get { return del.packageNameWithDot + del.shortName; }
        }


        public string Name
        {
            get { return del.shortName; }
        }


        public string Namespace
        {
            get { return del.packageNameWithDot; }
        }

        public System.Type ClassType {
            get { 
                return del.cls.ToType(); 
            }
        }

        public OpenAccess.Debug.FieldMetaData[] GetFields() {
            // Built once from managedFields and cached; later calls return the same array object,
            // so a caller that writes into it changes what every later caller sees.
            if (fields == null) {
                int cnt = del.managedFields.Length;
                fields = new OpenAccess.Debug.FieldMetaData[cnt];
                for(int i=0; i<cnt; i++) {
                    // Each field view keeps this instance as its declaring type, and the views
                    // follow managedFields order.
                    fields[i] = new OpenAccess.Debug.FieldMetaData(this, del.managedFields[i]);
                }
            }
            return fields;
        }
    }
}
