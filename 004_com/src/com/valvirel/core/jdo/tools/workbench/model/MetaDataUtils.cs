/*
 * Answers persistence questions about code-model classes and fields for the workbench, mirroring
 * the base metadata utilities. The built-in type sets (PM_PERSISTENT_TYPES, DFG_TYPES,
 * EMBEDDED_ARRAY_TYPES) are checked with the unwrapped reflection class, while classMap,
 * storeTypes and externalizedTypes are checked with the wrapper itself. The registration methods
 * fill storeTypes and externalizedTypes, so they change what later test calls return, and
 * getFieldCategory combines the tests to pick a category code.
 */
using com.valvirel.core.common;
using java.util;

namespace com.valvirel.core.jdo.tools.workbench.model {

/**
 * Extension of com.valvirel.core.metadata.MetaDataUtils
 */
public class MetaDataUtils : com.valvirel.core.metadata.MetaDataUtils {
    /**
     * Test if a type is one that can be logically persisted. This includes
     * primitives, types loaded by a PMLoader, serializable, all our built in
     * PM types as well as externalizable types.
     */
    public virtual bool isDefaultPersistentType(OpenAccess.Sdk.CodeModelWrapper.Class type,
                                           Map classMap) {
        OpenAccess.Reflect.Class class2 = OpenAccess.Sdk.CodeModelWrapper.Class.unwrap(type);
        if (PM_PERSISTENT_TYPES.contains(class2) ||
                classMap.containsKey(type) ||
                isStoreTypeRegistered(type) ||
                externalizedTypes.contains(type)) {
            return true;
        }

        // check for an array of persistence capable internal types
        type = type.getComponentType();
        // Only the direct component type is tested, and unlike the element type above it is not
        // checked against externalizedTypes.
        if (type == null) return false;
        class2 = OpenAccess.Sdk.CodeModelWrapper.Class.unwrap(type);
        return PM_PERSISTENT_TYPES.contains(class2) ||
                classMap.containsKey(type) ||
                isStoreTypeRegistered(type);
    }

    /**
     * Test if a type is one that could conceivably be logically persisted. This
     * is the same as isDefaultPersistentType() except the class can be one not known to
     * the current PMLoader.
     */
    public virtual bool isPersistentType(OpenAccess.Sdk.CodeModelWrapper.Class type,
                                    Map classMap) {
        // Widens the default test so that Object, every interface and every array type count, even
        // an array whose component is not persistent.
        return isDefaultPersistentType(type, classMap) ||
                type == OpenAccess.Sdk.CodeModelWrapper.Class.ObjectClass ||
                type.isInterface() ||
                type.getComponentType() != null;
    }

    /**
     * Does the type require external serialization
     */
    public virtual bool isPersistableOnlyUsingExternalization(OpenAccess.Sdk.CodeModelWrapper.Class type, Map classMap) {
        bool r = true;
        bool isExt = externalizedTypes.contains(type);
        // The type is taken out of externalizedTypes for the check, so externalization alone
        // cannot make it persistent, and is then put back; the shared set is changed while
        // isPersistentType runs. The result is true only when no other rule accepts the type.
        if (isExt) externalizedTypes.remove(type);
        r &= !isPersistentType(type, classMap);
        if (isExt) externalizedTypes.add(type);
        return r;
    }

    public virtual bool isDefaultPersistentField(OpenAccess.Sdk.CodeModelWrapper.Field f, Map classMap) {
        return !isEnhancerAddedField(f.getName()) &&
                isDefaultPersistentModifiers(f.getModifiers()) &&
                isDefaultPersistentType(f.getType(), classMap);
    }

    /// <summary>
    /// Unlike isDefaultPersistentField, only the name and modifiers are tested; the field's type is
    /// not examined.
    /// </summary>
    public virtual bool isPersistableField(OpenAccess.Sdk.CodeModelWrapper.Field f, Map classMap) {
        return !isEnhancerAddedField(f.getName()) &&
                isPersistentModifiers(f.getModifiers());
    }

    public virtual bool isDefaultFetchGroupType(OpenAccess.Sdk.CodeModelWrapper.Class type) {
        OpenAccess.Reflect.Class class2 = OpenAccess.Sdk.CodeModelWrapper.Class.unwrap(type);
        return DFG_TYPES.contains(class2) ||
                isStoreTypeRegistered(type) ||
                externalizedTypes.contains(type);
    }

    public virtual bool isEmbeddedType(OpenAccess.Sdk.CodeModelWrapper.Class type) {
        OpenAccess.Reflect.Class class2 = OpenAccess.Sdk.CodeModelWrapper.Class.unwrap(type);
        // A type is embedded if it is a built-in default-fetch-group type or an externalized type,
        // or if it is an array whose direct component is in EMBEDDED_ARRAY_TYPES.
        if (DFG_TYPES.contains(class2) ||
                externalizedTypes.contains(type)) {
            return true;
        }
        type = type.getComponentType();
        return type != null && EMBEDDED_ARRAY_TYPES.contains(OpenAccess.Sdk.CodeModelWrapper.Class.unwrap(type));
    }

    public virtual int getFieldCategory(int persistenceModifier, OpenAccess.Sdk.CodeModelWrapper.Class type,
                                Map classMap) {
        // Only modifier codes 1, 2 and 3 are accepted; any other code raises an internal error.
        // For code 1 the tests run in a fixed order, so earlier ones win: an externalized array
        // yields 12, and an array of a class in classMap yields 8 rather than 5 or 6.
        switch (persistenceModifier) {
            case 1:
                if (externalizedTypes.contains(type)) {
                    return 12;
                } else if (type.getComponentType() != null) {// array
                    return 8;
                } else if (classMap.containsKey(type)) {
                    if (type.isInterface()) {
                        return 6;
                    } else {
                        return 5;
                    }
                } else if (type.IsCollection()) {
                    return 7;
                } else if (type.IsMap()) {
                    return 9;
                } else if (type.isInterface() ||
                        type == OpenAccess.Sdk.CodeModelWrapper.Class.ObjectClass) {
                    return 6;
                } else {
                    // Reached only by types that failed every earlier test; it returns 4 when
                    // isPersistentType accepts the type and 12 otherwise.
                    if (type.IsMap() || type.IsCollection() ||
                            isPersistentType(type, classMap)) {
                        return 4;
                    } else {
                        return 12;
                    }
                }
            case 2:
                return 10;
            case 3:
                return 11;
            default:
                throw BindingSupportImpl.getInstance().@internal("Bad persistence-modifier code: " + persistenceModifier);
        }
    }

    //--------------------------------------------------------
    // Override the methods below to use Sdk.codeModel classes
    //--------------------------------------------------------

    public virtual void registerStoreType(OpenAccess.Sdk.CodeModelWrapper.Class type) {
        // A registered store type makes isDefaultPersistentType and isDefaultFetchGroupType true
        // for that wrapper.
        storeTypes.add(type);
    }

    public virtual bool isStoreTypeRegistered(OpenAccess.Sdk.CodeModelWrapper.Class type) {
        return storeTypes.contains(type);
    }

    public static OpenAccess.Sdk.CodeModelWrapper.Class getGenericElementType(OpenAccess.Sdk.CodeModelWrapper.Field field) {
        OpenAccess.Sdk.CodeModelWrapper.Class class2 = null;
        return class2;
    }

    public static OpenAccess.Sdk.CodeModelWrapper.Class getGenericKeyType(OpenAccess.Sdk.CodeModelWrapper.Field field) {
        OpenAccess.Sdk.CodeModelWrapper.Class class2 = null;
        return class2;
    }

    public static OpenAccess.Sdk.CodeModelWrapper.Class getGenericValueType(OpenAccess.Sdk.CodeModelWrapper.Field field) {
        OpenAccess.Sdk.CodeModelWrapper.Class class2 = null;
        return class2;
    }

    public virtual void registerExternalizedType(OpenAccess.Sdk.CodeModelWrapper.Class t) {
        // Externalized types are accepted by isDefaultPersistentType, isDefaultFetchGroupType and
        // isEmbeddedType, and getFieldCategory maps them to 12.
        externalizedTypes.add(t);
    }

}

}
