/*
 * Bridges code-model class wrappers to the base second-class-object factory registry. Each lookup
 * unwraps the wrapper and delegates to the base registry. When no reflection class is behind the
 * wrapper, it returns a null mapping or an empty list.
 */
using java.util;

namespace com.valvirel.core.jdo.tools.workbench.model {

/**
 * Extension of com.valvirel.core.jdo.sco.ValvirelSCOFactoryRegistry
 */
public class ValvirelSCOFactoryRegistry : com.valvirel.core.jdo.sco.ValvirelSCOFactoryRegistry {

    /// <summary>
    /// The constructor is private, so callers use only the static methods.
    /// </summary>
    private ValvirelSCOFactoryRegistry() {
    }

    public static string getDefaultMapping(OpenAccess.Sdk.CodeModelWrapper.Class javaType) {
        OpenAccess.Reflect.Class javaType2 = OpenAccess.Sdk.CodeModelWrapper.Class.unwrap(javaType);
        return javaType2 == null ? null : com.valvirel.core.jdo.sco.ValvirelSCOFactoryRegistry.getDefaultMapping(javaType2);
    }


    public static List getValidSCOFactoryList(OpenAccess.Sdk.CodeModelWrapper.Class fieldType) {
        OpenAccess.Reflect.Class fieldType2 = OpenAccess.Sdk.CodeModelWrapper.Class.unwrap(fieldType);
        return fieldType2 == null ? new ArrayList() : com.valvirel.core.jdo.sco.ValvirelSCOFactoryRegistry.getValidSCOFactoryList(fieldType2);
    }

}

}
