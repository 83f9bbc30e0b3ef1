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
        [JavaFlags(0x1c)]
        public static readonly java.util.Map TYPE_MAP;
        [JavaFlags(0x1c)]
        public static readonly java.util.Map TYPE_CODE_MAP;
        private static readonly IntObjectHashMap CODE_TYPE_MAP;
        private static readonly java.util.Map TYPE_NAME_MAP;

        [JavaFlags(0x19)]
        public static bool isDotNetNullableType(int type)
        {
            // Inclusive range: 70 and 83 both count as nullable.
            return ((70 <= type) && (type <= 83));
        }

        [JavaFlags(0x19)]
        public static bool isIntegerType(int type)
        {
            return (isSignedIntegerType(type) || isUnsignedIntegerType(type));
        }

        [JavaFlags(0x19)]
        public static bool isSignedIntegerType(int type)
        {
            // Signed codes are 1 to 13, 16, 70 to 74 and 77. Within the nullable range 70 to 83,
            // only 70 to 74 and 77 count as signed.
            return ((((((type >= 1) && (type <= 13)) || (type == 0x10)) || ((type >= 70) && (type <= 0x4a))) || (type == 0x4d)));
        }

        [JavaFlags(0x19)]
        public static bool isUnsignedIntegerType(int type)
        {
            // Unsigned codes are 44 to 47 and 79 to 82. A code is never in both the signed and the
            // unsigned sets, so isIntegerType is true for exactly their union.
            return (((type >= 0x2c) && (type <= 0x2f)) || ((type >= 0x4f) && (type <= 0x52)));
        }

        [JavaFlags(0x19)]
        public static void putDotNetCollectionType(string desc, string name, int id)
        {
            // When no collection type is found for name, nothing is registered and no error is
            // raised.
            Type dotNetCollectionType = OpenAccess.SPI.Util.DotNetMetaDataHelper.GetDotNetCollectionType(name);
            if (dotNetCollectionType != null)
            {
                Class cls = Class.FromType(dotNetCollectionType);
                // desc becomes the simple name and code entry, while name is only added as an
                // extra lookup key in TYPE_MAP.
                put(desc, name, ClassHelper.get().FromClass(cls), id);
            }
        }

        [JavaFlags(0x19)]
        public static void putDotNetNullableType(string name, int id)
        {
            // When no nullable type is found for name, the entry is skipped without an error.
            Type dotNetNullableType = OpenAccess.SPI.Util.DotNetMetaDataHelper.GetDotNetNullableType(name);
            if (dotNetNullableType != null)
            {
                Class cls = Class.FromType(dotNetNullableType);
                put(name, ClassHelper.get().FromClass(cls), id);
            }
        }

        public virtual object MemberwiseClone()
        {
            com.ms.vjsharp.lang.ObjectImpl.clone(this);
            return base.MemberwiseClone();
        }

        public override string ToString()
        {
            return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
        }

        public static string toAutoSetString(int autoSet)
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
            }
            // Any value outside 0 to 3 gives "unknown(n)" instead of throwing, e.g. 7 gives
            // "unknown(7)".
            return ("unknown(" + autoSet + ")");
        }

        public static string toCacheString(int cache)
        {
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
            switch (pm)
            {
                case 0:
                    // A code of 0 maps to an empty string, not to "unknown(0)".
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
            // Returns null for a class that was never registered.
            return (string) TYPE_NAME_MAP.get(cls);
        }

        public static string toSimpleName(int code)
        {
            // Returns null for a code that was never registered.
            return (string) CODE_TYPE_MAP.get(code);
        }

        [JavaFlags(0x19)]
        public static OpenAccess.Reflect.Class toSimpleClass(string name)
        {
            return (OpenAccess.Reflect.Class) TYPE_MAP.get(name);
        }

        [JavaFlags(0x19)]
        public static int toTypeCode(OpenAccess.Reflect.Class cls)
        {
            // The class is reduced to its generic type definition first, so a closed generic is
            // looked up by its open form.
            cls = OpenAccess.SPI.Util.DotNetMetaDataHelper.GetGenericTypeDefinition(cls);
            Integer num = (Integer) TYPE_CODE_MAP.get(cls);
            // -1 means the class has no registered code.
            return ((num != null) ? num.intValue() : -1);
        }

        public static string toTriStateString(int t)
        {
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

        /// <summary>
        /// All four maps are written together so that name, class and code can each be looked up
        /// from the others. Registering the same class again overwrites its earlier name and code.
        /// </summary>
        private static void put(string name, OpenAccess.Reflect.Class t, int code)
        {
            TYPE_MAP.put(name, t);
            TYPE_NAME_MAP.put(t, name);
            TYPE_CODE_MAP.put(t, new Integer(code));
            CODE_TYPE_MAP.put(code, name);
        }

        private static void put(string name, string name2, OpenAccess.Reflect.Class t, int code)
        {
            // The alternate name is added only to TYPE_MAP, so toSimpleName still returns the
            // primary name.
            TYPE_MAP.put(name2, t);
            put(name, t, code);
        }
    }
}
