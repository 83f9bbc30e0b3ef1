/*
 * Read-only view of one managed field's metadata: its original name, its CLR type converted from
 * the engine type, and the class view that created it in ClassMetaData.GetFields.
 */
using System;
using com.valvirel.core.metadata;


namespace OpenAccess.Debug
{
    public class FieldMetaData
    {
        private com.valvirel.core.metadata.FieldMetaData del;
        private OpenAccess.Debug.ClassMetaData declaringType;

        internal FieldMetaData(OpenAccess.Debug.ClassMetaData declaringType, com.valvirel.core.metadata.FieldMetaData del)
        {
            this.del = del;
            this.declaringType = declaringType;
        }

        public string Name
        {
            get { return del.origName; }
        }

        public OpenAccess.Debug.ClassMetaData DeclaringType
        {
            get { return declaringType; }
        }

        public System.Type FieldType
        {
            get { return del.type.ToType(); }
        }

    }
}
