/*
 * Keeps static lookup tables that link type names, type classes and integer type codes, and turns
 * integer settings into readable strings for debugging. The two put helpers fill all four tables
 * together, so a type registered once can be looked up by name, by class or by code. toTypeCode
 * and the toSimpleName overloads read those tables, while putDotNetNullableType and
 * putDotNetCollectionType register .NET types only when the given name can be resolved. The
 * is*Type methods sort type codes into ranges without using the tables.
 */
namespace com.valvirel.core.metadata
{
	using System;
	using OpenAccess.SPI.Util;
	using ClassHelper = com.valvirel.core.util.classhelper.ClassHelper;
	using IntObjectHashMap = com.valvirel.core.util.IntObjectHashMap;
	using Class = OpenAccess.Reflect.Class;
	using Map = java.util.Map;
	
	/// <summary> Static utility methods used by the md.* package.</summary>
	public class MDStaticUtils : MDStatics
	{

        /// <summary>
        /// Writes one entry into each table: name to class, class to name, class to a boxed code,
        /// and code to name. Because map put replaces existing values, registering a class again
        /// overwrites its name and code in the reverse tables.
        /// </summary>
        private static void put(String name, Class t, int code)
        {
            TYPE_MAP.put(name, t);
            TYPE_NAME_MAP.put(t, name);
            TYPE_CODE_MAP.put(t, new java.lang.Integer(code));
            CODE_TYPE_MAP.put(code, name);
        }
		
        private static void put(String name, String name2, Class t, int code)
        {
            // The second name is added only to TYPE_MAP, so lookup by name2 finds the class, but
            // toSimpleName on that class still returns the first name.
            TYPE_MAP.put(name2, t);
            put(name, t, code);
        }
		
		public static readonly int[] primToNumberMapping;

        /// <summary> Mapping from the names of Java primitive types, Java wrapper types, and Java
        /// reference types to their Java classes (Class-objects).
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlags(28)]
        public static readonly Map TYPE_MAP;

        /// <summary>Java type to ordinal mapping. </summary>
        [com.ms.vjsharp.cor.JavaFlags(28)]
        public static readonly Map TYPE_CODE_MAP;

        public static Class toSimpleClass(String name)
        {
            // Gives null when the name was never registered.
            return (Class) TYPE_MAP.get(name);
        }

        public static int toTypeCode(Class cls)
        {
            // The class is passed through GetGenericTypeDefinition before lookup, so the code is
            // looked up for that returned class rather than the one passed in.
            cls = DotNetMetaDataHelper.GetGenericTypeDefinition(cls);
            java.lang.Integer obj = (java.lang.Integer) TYPE_CODE_MAP.get(cls);
            // Codes are stored as boxed Java integers, and -1 signals a class with no registered
            // code.
            return (object) obj != null ? obj.intValue() : - 1;
        }

        private static readonly com.valvirel.core.util.IntObjectHashMap CODE_TYPE_MAP;

        private static readonly Map TYPE_NAME_MAP;
		
        public static String toSimpleName(Class cls)
        {
            // Convert.ToString turns a missing entry into an empty string rather than null.
            return System.Convert.ToString(TYPE_NAME_MAP.get(cls));
        }
		
        public static String toSimpleName(int code)
        {
            // An unregistered code likewise yields an empty string, not null.
            System.String ret = System.Convert.ToString(CODE_TYPE_MAP.get(code));
            return ret;
        }
		
        /// <summary> Convert a triState to a String for debugging purposes.</summary>
        public static String toTriStateString(int t)
        {
            // Any value outside 0 to 2 is echoed back, for example 5 gives "unknown(5)".
            switch (t)
            {
				
                case 0: 
                    return "notset";
				
                case 1: 
                    return "false";
				
                case 2: 
                    return "true";
            	
                default: 
                    return "unknown(" + t + ")";
				
            }
        }
		
        /// <summary> Convert a identityType to a String for debugging purposes.</summary>
        public static String toIdentityTypeString(int identityType)
        {
            switch (identityType)
            {
				
                case 1: 
                    return "application";
				
                case 2: 
                    return "datastore";
				
                case 3: 
                    return "none";
				
                default: 
                    return "unknown(" + identityType + ")";
				
            }
        }
		
        /// <summary> Convert a persistenceModifier to a String for debugging purposes.</summary>
        public static String toPersistenceModifierString(int pm)
        {
            switch (pm)
            {
				
                case 1: 
                    return "persistent";
				
                case 2: 
                    return "transactional";
				
                case 3: 
                    return "none";
				
                // A zero modifier gives an empty label, unlike codes outside 0 to 3, which give
                // "unknown(n)".
                case 0: 
                    return "";
				
                default: 
                    return "unknown(" + pm + ")";
				
            }
        }

        /// <summary>
        /// Converts a null-value setting to a debug label; codes 1 to 3 are named and any other
        /// code is echoed inside "unknown(...)".
        /// </summary>
        public static String toNullValueString(int nullValue)
        {
            switch (nullValue)
            {

                case 1:
                    return "exception";

                case 2:
                    return "default";

                case 3:
                    return "none";

                default:
                    return "unknown(" + nullValue + ")";

            }
        }

        public static String toCategoryString(int category)
        {
            // The cases are not in numeric order, but every code from 1 to 12 has a label.
            switch (category)
            {
				
                case 4: 
                    return "Simple";
				
                case 5: 
                    return "Ref";
				
                case 2: 
                    return "Class Id";

                case 1: 
                    return "Datastore Pk";
                case 6: 
                    return "PolyRef";
				
                case 7: 
                    return "Collection";

                case 3:
                    return "Opt Locking";

                case 8: 
                    return "Array";
				
                case 9:
                    return "Map";

                case 10:
                    return "Transactional";

                case 11:
                    return "None";

                case 12:
                    return "Externalized";
            	
                default: 
                    return "unknown(" + category + ")";
				
            }
        }
		
        /// <summary> Convert a autoSet to a String for debugging purposes.</summary>
        public static String toAutoSetString(int autoSet)
        {
            switch (autoSet)
            {
				
                case 0: 
                    return "NONE";
				
                case 1: 
                    return "CREATED";
				
                case 2: 
                    return "MODIFIED";
				
                case 3: 
                    return "BOTH";
				
                default: 
                    return "unknown(" + autoSet + ")";
				
            }
        }
		
        /// <summary> Convert a cache to a String for debugging purposes.</summary>
        public static String toCacheString(int cache)
        {
            switch (cache)
            {
				
                case 1: 
                    return "no";
				
                case 2: 
                    return "yes";
				
                case 3: 
                    return "all";
				
                default: 
                    return "unknown(" + cache + ")";
				
            }
        }
		


        /// <summary> Returns true for all integer types</summary>
        [com.ms.vjsharp.cor.JavaFlags(25)]
        public static bool isIntegerType(int type)
        {
            // For example, 45 lies in the unsigned range and gives true, while 14 is in neither
            // range and gives false.
            return isSignedIntegerType(type) || isUnsignedIntegerType(type);
        }

        /// <summary> Is type a signed integer type?</summary>
        [com.ms.vjsharp.cor.JavaFlags(25)]
        public static bool isSignedIntegerType(int type)
        {
            // Signed codes are 1 to 13, 16, 70 to 74 and 77; for example 72 is signed and also
            // falls in the nullable range checked by isDotNetNullableType.
            return (type >= 1 && type <= 13) ||
                   type == 16 ||
                   type >= 70 &&
                   type <= 74 ||
                   type == 77;
        }

        /// <summary> Is type an unsigned integer type?</summary>
        [com.ms.vjsharp.cor.JavaFlags(25)]
        public static bool isUnsignedIntegerType(int type)
        {
            // Unsigned codes are 44 to 47 and 79 to 82; the second range also lies inside the
            // nullable range.
            return type >= 44 && type <= 47 ||
                   type >= 79 &&
                   type <= 82;
        }


        /// <summary> Is type a Nullable value type. </summary>
        [com.ms.vjsharp.cor.JavaFlags(25)]
        public static bool isDotNetNullableType(int type)
        {
            // The range 70 to 83 is inclusive and overlaps both integer ranges, so one code can
            // count as nullable and as an integer.
            return (70 <= type && type <= 83);
        }


        /// <summary>
        /// Resolves the .NET nullable type by name and registers it under that name with code id.
        /// If the name cannot be resolved, nothing is added, so later lookups for it return null or
        /// -1.
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlags(25)]
        public static void putDotNetNullableType(String name, int id)
        {
            System.Type t = DotNetMetaDataHelper.GetDotNetNullableType(name);
            if ((object) t != null)
            {
                // The System.Type becomes a Java class, and ClassHelper then wraps it into the
                // Class type used as key and value in the tables.
                java.lang.Class cls = java.lang.Class.FromType(t);
                put(name, ClassHelper.get().FromClass(cls), id);
            }
        }

        /// <summary> Put a .NET Generic Type type into the type maps.</summary>
        [com.ms.vjsharp.cor.JavaFlags(25)]
        public static void putDotNetCollectionType(String desc, String name, int id)
        {
            // desc becomes the name used by toSimpleName and CODE_TYPE_MAP, while name is both the
            // key used to resolve the .NET type and an extra lookup key in TYPE_MAP.
            System.Type t = DotNetMetaDataHelper.GetDotNetCollectionType(name);
            if ((object) t != null)
            {
                java.lang.Class cls = java.lang.Class.FromType(t);
                put(desc, name, ClassHelper.get().FromClass(cls), id);
            }
        }
    }
}
