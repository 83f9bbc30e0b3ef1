/*
 * Adapts the base metadata type-code lookups to code-model class wrappers by unwrapping each
 * wrapper to the reflection class the base utilities understand.
 */
namespace com.valvirel.core.jdo.tools.workbench.model {

/**
 * Extension of com.valvirel.core.metadata.MDStaticUtils
 */
public class MDStaticUtils : com.valvirel.core.metadata.MDStaticUtils {

    //--------------------------------------------------------
    // Override the methods below to use Sdk.codeModel classes
    //--------------------------------------------------------

    public static OpenAccess.Sdk.CodeModelWrapper.Class _toSimpleClass(string name) {
        // Looks the name up in TYPE_MAP and wraps the result, so the map's values must be
        // reflection classes.
        return OpenAccess.Sdk.CodeModelWrapper.Class.wrap((OpenAccess.Reflect.Class) TYPE_MAP.get(name));
    }

    public static int toTypeCode(OpenAccess.Sdk.CodeModelWrapper.Class cls) {
        OpenAccess.Reflect.Class class2 = OpenAccess.Sdk.CodeModelWrapper.Class.unwrap(cls);
        // A wrapper with no underlying reflection class maps to the first entry of
        // primToNumberMapping and never reaches the base lookup.
        if (class2 == null) {
            return primToNumberMapping[0];
        } else {
            return com.valvirel.core.metadata.MDStaticUtils.toTypeCode(class2);
        }
    }

}

}
