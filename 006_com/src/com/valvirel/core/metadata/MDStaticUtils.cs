/*
 * Builds four static lookup tables once, linking each simple type's names, its reflection class
 * wrapper and an integer type code in both directions. The static constructor fills them through
 * put, and the lookups toSimpleClass, toSimpleName and toTypeCode only read them. The .NET
 * collection and nullable types are added only when the .NET metadata helper resolves them. The
 * predicates classify a type code purely by numeric range, and the remaining methods turn numeric
 * metadata settings into display labels, falling back to "unknown(n)".
 */
namespace com.valvirel.core.metadata
{
    using com.ms.vjsharp.cor;
    using com.valvirel.core.util;
    using com.valvirel.core.util.classhelper;
    using java.lang;
    using System;

    public class MDStaticUtils : MDStatics
    {
        public static readonly int[] primToNumberMapping;
        /// <summary>
        /// Maps every registered name to its class, including the extra short name given to the
        /// four-argument put, so both "Boolean" and "java.lang.Boolean" find the same class.
        /// </summary>
        [JavaFlags(0x1c)]
        public static readonly java.util.Map TYPE_MAP;
        /// <summary>
        /// Maps each registered class to its type code as a boxed Integer; toTypeCode reads it.
        /// </summary>
        [JavaFlags(0x1c)]
        public static readonly java.util.Map TYPE_CODE_MAP;
        /// <summary>
        /// Maps a type code to the first name given to put: the full name for wrappers and .NET
        /// value types, the short label such as "List" for .NET collections.
        /// </summary>
        private static readonly IntObjectHashMap CODE_TYPE_MAP;
        /// <summary>
        /// Maps a class back to that same first name; a later put with an equal class replaces the
        /// name and the code stored for it.
        /// </summary>
        private static readonly java.util.Map TYPE_NAME_MAP;

        /// <summary>
        /// Registers the simple types with their names and type codes: 1-8 the primitives, 9-16
        /// their wrappers, 17-21 String, BigDecimal, BigInteger, Date and Locale, 22-40 the
        /// collection types, 43-49 the .NET value types and 70-83 the .NET nullable types.
        /// </summary>
        static MDStaticUtils()
        {
            // All four maps must exist before the first put below, because each put writes into
            // every one of them.
            TYPE_MAP = new java.util.HashMap();
            TYPE_CODE_MAP = new java.util.HashMap();
            CODE_TYPE_MAP = new IntObjectHashMap();
            TYPE_NAME_MAP = new java.util.HashMap();
            ClassHelper ch = ClassHelper.get();
            // Primitives are keyed by their keyword alone and use the Java TYPE classes, not the
            // wrapper classes registered from code 9 on.
            put("boolean", ch.FromClass(java.lang.Boolean.TYPE), 1);
            put("byte", ch.FromClass(java.lang.Byte.TYPE), 2);
            put("short", ch.FromClass(java.lang.Short.TYPE), 3);
            put("int", ch.FromClass(java.lang.Integer.TYPE), 4);
            put("long", ch.FromClass(java.lang.Long.TYPE), 5);
            put("float", ch.FromClass(java.lang.Float.TYPE), 6);
            put("double", ch.FromClass(java.lang.Double.TYPE), 7);
            put("char", ch.FromClass(java.lang.Character.TYPE), 8);
            // Here TYPE_MAP gets both "Boolean" and "java.lang.Boolean", while toSimpleName for
            // this class or for code 9 returns "java.lang.Boolean".
            put("java.lang.Boolean", "Boolean", ch.FromClass(Class.FromType(typeof(java.lang.Boolean))), 9);
            put("java.lang.Byte", "Byte", ch.FromClass(Class.FromType(typeof(java.lang.Byte))), 10);
            put("java.lang.Short", "Short", ch.FromClass(Class.FromType(typeof(java.lang.Short))), 11);
            put("java.lang.Integer", "Integer", ch.FromClass(Class.FromType(typeof(java.lang.Integer))), 12);
            put("java.lang.Long", "Long", ch.FromClass(Class.FromType(typeof(java.lang.Long))), 13);
            put("java.lang.Float", "Float", ch.FromClass(Class.FromType(typeof(java.lang.Float))), 14);
            put("java.lang.Double", "Double", ch.FromClass(Class.FromType(typeof(java.lang.Double))), 15);
            put("java.lang.Character", "Character", ch.FromClass(Class.FromType(typeof(java.lang.Character))), 16);
            put("java.lang.String", "String", ch.FromClass(Class.FromType(typeof(string))), 17);
            put("java.math.BigDecimal", "BigDecimal", ch.FromClass(Class.FromType(typeof(java.math.BigDecimal))), 18);
            put("java.math.BigInteger", "BigInteger", ch.FromClass(Class.FromType(typeof(java.math.BigInteger))), 19);
            put("java.util.Date", "Date", ch.FromClass(Class.FromType(typeof(java.util.Date))), 20);
            put("java.util.Locale", "Locale", ch.FromClass(Class.FromType(typeof(java.util.Locale))), 21);
            put("java.util.Collection", ch.FromClass(Class.FromType(typeof(java.util.Collection))), 22);
            put("java.util.Set", ch.FromClass(Class.FromType(typeof(java.util.Set))), 23);
            put("java.util.HashSet", ch.FromClass(Class.FromType(typeof(java.util.HashSet))), 24);
            put("java.util.TreeSet", ch.FromClass(Class.FromType(typeof(java.util.TreeSet))), 25);
            put("java.util.SortedSet", ch.FromClass(Class.FromType(typeof(java.util.SortedSet))), 26);
            put("java.util.List", ch.FromClass(Class.FromType(typeof(java.util.List))), 27);
            put("java.util.ArrayList", ch.FromClass(Class.FromType(typeof(java.util.ArrayList))), 28);
            put("java.util.LinkedList", ch.FromClass(Class.FromType(typeof(java.util.LinkedList))), 29);
            put("java.util.Vector", ch.FromClass(Class.FromType(typeof(java.util.Vector))), 30);
            put("java.util.Map", ch.FromClass(Class.FromType(typeof(java.util.Map))), 31);
            put("java.util.HashMap", ch.FromClass(Class.FromType(typeof(java.util.HashMap))), 32);
            put("java.util.TreeMap", ch.FromClass(Class.FromType(typeof(java.util.TreeMap))), 33);
            put("java.util.SortedMap", ch.FromClass(Class.FromType(typeof(java.util.SortedMap))), 34);
            put("java.util.Hashtable", ch.FromClass(Class.FromType(typeof(java.util.Hashtable))), 35);
            // Codes 36 to 40 are registered only if the helper resolves the open generic type;
            // otherwise that code and both of its names are absent from every map.
            putDotNetCollectionType("ICollection", "System.Collections.Generic.ICollection`1", 36);
            putDotNetCollectionType("IList", "System.Collections.Generic.IList`1", 37);
            putDotNetCollectionType("List", "System.Collections.Generic.List`1", 38);
            putDotNetCollectionType("IDictionary", "System.Collections.Generic.IDictionary`2", 39);
            putDotNetCollectionType("Dictionary", "System.Collections.Generic.Dictionary`2", 40);
            // No type is registered under codes 41 and 42, so those codes have no name and no
            // class.
            put("System.DateTime", "DateTime", ch.FromClass(Class.FromType(typeof(DateTime))), 43);
            put("System.UInt32", "uint", ch.FromClass(Class.FromType(typeof(uint))), 44);
            put("System.UInt64", "ulong", ch.FromClass(Class.FromType(typeof(ulong))), 45);
            put("System.UInt16", "ushort", ch.FromClass(Class.FromType(typeof(ushort))), 46);
            put("System.Byte", "ubyte", ch.FromClass(Class.FromType(typeof(byte))), 47);
            put("System.Decimal", "decimal", ch.FromClass(Class.FromType(typeof(decimal))), 48);
            put("System.Guid", "Guid", ch.FromClass(Class.FromType(typeof(Guid))), 49);
            // The given string is the type's only registered name, so it is what toSimpleName
            // returns for this class and for code 70.
            putDotNetNullableType("System.Nullable`1[[System.Boolean", 70);
            putDotNetNullableType("System.Nullable`1[[System.SByte", 71);
            putDotNetNullableType("System.Nullable`1[[System.Int16", 72);
            putDotNetNullableType("System.Nullable`1[[System.Int32", 73);
            putDotNetNullableType("System.Nullable`1[[System.Int64", 74);
            putDotNetNullableType("System.Nullable`1[[System.Single", 75);
            putDotNetNullableType("System.Nullable`1[[System.Double", 76);
            putDotNetNullableType("System.Nullable`1[[System.Char", 77);
            putDotNetNullableType("System.Nullable`1[[System.DateTime", 78);
            putDotNetNullableType("System.Nullable`1[[System.UInt32", 79);
            putDotNetNullableType("System.Nullable`1[[System.UInt64", 80);
            putDotNetNullableType("System.Nullable`1[[System.UInt16", 81);
            putDotNetNullableType("System.Nullable`1[[System.Byte", 82);
            putDotNetNullableType("System.Nullable`1[[System.Decimal", 83);
        }

        [JavaFlags(0x19)]
        public static bool isDotNetNullableType(int type)
        {
            // Covers exactly the codes handed to putDotNetNullableType, 70 through 83, whether or
            // not the helper resolved that type.
            return ((70 <= type) && (type <= 83));
        }

        [JavaFlags(0x19)]
        public static bool isIntegerType(int type)
        {
            // For example, code 4 is signed and so counts, code 45 is unsigned and counts, and
            // code 17 is neither and does not.
            return (isSignedIntegerType(type) || isUnsignedIntegerType(type));
        }

        [JavaFlags(0x19)]
        public static bool isSignedIntegerType(int type)
        {
            // In decimal the accepted codes are 1 to 13, 16, 70 to 74 and 77; any other code,
            // including 14, 15 and 17, returns false.
            return ((((((type >= 1) && (type <= 13)) || (type == 0x10)) || ((type >= 70) && (type <= 0x4a))) || (type == 0x4d)));
        }

        [JavaFlags(0x19)]
        public static bool isUnsignedIntegerType(int type)
        {
            // In decimal the accepted codes are 44 to 47, the .NET unsigned value types and
            // System.Byte, and 79 to 82, their nullable forms.
            return (((type >= 0x2c) && (type <= 0x2f)) || ((type >= 0x4f) && (type <= 0x52)));
        }

        [JavaFlags(0x19)]
        public static void putDotNetCollectionType(string desc, string name, int id)
        {
            // For example, desc "List" with name "System.Collections.Generic.List`1" and id 38
            // makes TYPE_MAP answer to both strings and makes code 38 map back to "List".
            Type dotNetCollectionType = OpenAccess.SPI.Util.DotNetMetaDataHelper.GetDotNetCollectionType(name);
            // A type the helper cannot resolve is skipped without error, so callers must not
            // assume every collection code is present.
            if (dotNetCollectionType != null)
            {
                Class cls = Class.FromType(dotNetCollectionType);
                put(desc, name, ClassHelper.get().FromClass(cls), id);
            }
        }

        [JavaFlags(0x19)]
        public static void putDotNetNullableType(string name, int id)
        {
            // A name the helper cannot resolve leaves its code unregistered; isDotNetNullableType
            // still reports such a code as nullable.
            Type dotNetNullableType = OpenAccess.SPI.Util.DotNetMetaDataHelper.GetDotNetNullableType(name);
            if (dotNetNullableType != null)
            {
                Class cls = Class.FromType(dotNetNullableType);
                put(name, ClassHelper.get().FromClass(cls), id);
            }
        }

        public virtual object MemberwiseClone()
        {
            // The helper's result is discarded, and the shallow copy from base.MemberwiseClone is
            // what the caller gets.
            com.ms.vjsharp.lang.ObjectImpl.clone(this);
            return base.MemberwiseClone();
        }

        public override string ToString()
        {
            return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
        }

        public static string toAutoSetString(int autoSet)
        {
            // Codes 0 to 3 have labels; any other value, negative ones included, falls through to
            // the "unknown(n)" text below.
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
            }
            return ("unknown(" + autoSet + ")");
        }

        public static string toCacheString(int cache)
        {
            // Only codes 1 to 3 are known, so 0 gives "unknown(0)".
            switch (cache)
            {
                case 1:
                    return "no";

                case 2:
                    return "yes";

                case 3:
                    return "all";
            }
            return ("unknown(" + cache + ")");
        }

        public static string toCategoryString(int category)
        {
            // Codes 1 to 12 have labels; 0 or 13 gives "unknown(0)" or "unknown(13)".
            switch (category)
            {
                case 1:
                    return "Datastore Pk";

                case 2:
                    return "Class Id";

                case 3:
                    return "Opt Locking";

                case 4:
                    return "Simple";

                case 5:
                    return "Ref";

                case 6:
                    return "PolyRef";

                case 7:
                    return "Collection";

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
            }
            return ("unknown(" + category + ")");
        }

        public static string toIdentityTypeString(int identityType)
        {
            // Codes 1 to 3 are known; 0 gives "unknown(0)".
            switch (identityType)
            {
                case 1:
                    return "application";

                case 2:
                    return "datastore";

                case 3:
                    return "none";
            }
            return ("unknown(" + identityType + ")");
        }

        public static string toNullValueString(int nullValue)
        {
            switch (nullValue)
            {
                case 1:
                    return "exception";

                case 2:
                    return "default";

                case 3:
                    return "none";
            }
            return ("unknown(" + nullValue + ")");
        }

        public static string toPersistenceModifierString(int pm)
        {
            // Code 0 maps to an empty label, so only values outside 0 to 3 produce "unknown(n)".
            switch (pm)
            {
                case 0:
                    return "";

                case 1:
                    return "persistent";

                case 2:
                    return "transactional";

                case 3:
                    return "none";
            }
            return ("unknown(" + pm + ")");
        }

        public static string toSimpleName(OpenAccess.Reflect.Class cls)
        {
            // Finds only classes registered exactly; unlike toTypeCode there is no fallback to a
            // generic type definition, so a closed generic collection type gives null.
            return (string) TYPE_NAME_MAP.get(cls);
        }

        public static string toSimpleName(int code)
        {
            // Returns the first name given to put for that code, such as "java.lang.Integer" for
            // 12 or "ICollection" for 36 when it was registered.
            return (string) CODE_TYPE_MAP.get(code);
        }

        [JavaFlags(0x19)]
        public static OpenAccess.Reflect.Class toSimpleClass(string name)
        {
            // Accepts either a full name or a registered short name, such as "Integer" or
            // "java.lang.Integer"; a name never registered gives null.
            return (OpenAccess.Reflect.Class) TYPE_MAP.get(name);
        }

        [JavaFlags(0x19)]
        public static int toTypeCode(OpenAccess.Reflect.Class cls)
        {
            // A closed generic registered as such (the nullables) is found as it is; any other
            // closed generic is looked up by its generic type definition.
            Integer code = (Integer) TYPE_CODE_MAP.get(cls);
            if (code == null)
            {
                code = (Integer) TYPE_CODE_MAP.get(OpenAccess.SPI.Util.DotNetMetaDataHelper.GetGenericTypeDefinition(cls));
            }
            // -1 marks a class with no code either directly or through its generic definition; for
            // example, a closed List`1 gives 38 when List`1 was registered.
            return ((code != null) ? code.intValue() : -1);
        }

        public static string toTriStateString(int t)
        {
            // Codes 0 to 2 map to "notset", "false" and "true"; anything else gives "unknown(n)".
            switch (t)
            {
                case 0:
                    return "notset";

                case 1:
                    return "false";

                case 2:
                    return "true";
            }
            return ("unknown(" + t + ")");
        }

        private static void put(string name, OpenAccess.Reflect.Class t, int code)
        {
            // The four maps are written together so that the name, the class and the code stay
            // consistent with each other; a repeated name or class overwrites the earlier entry.
            TYPE_MAP.put(name, t);
            TYPE_NAME_MAP.put(t, name);
            TYPE_CODE_MAP.put(t, new Integer(code));
            // The code is stored against the same name as TYPE_NAME_MAP, so toSimpleName gives one
            // answer whether called with the class or with its code.
            CODE_TYPE_MAP.put(code, name);
        }

        private static void put(string name, string name2, OpenAccess.Reflect.Class t, int code)
        {
            // Only TYPE_MAP learns name2, so it works for class lookup but is never returned by
            // toSimpleName.
            TYPE_MAP.put(name2, t);
            put(name, t, code);
        }
    }
}
