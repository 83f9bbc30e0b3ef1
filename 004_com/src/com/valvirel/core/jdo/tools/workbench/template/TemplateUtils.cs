using java.awt;
using java.io;
using java.util;

namespace com.valvirel.core.jdo.tools.workbench.template {

/**
 * Utilities for working with templates
 */
public class TemplateUtils {

    /**
     * Perform a template merge and return result as a string.
     */
    public static string templateMerge(Component component, string templateDir,
                                       string templateDescr, Map data) {
        // The merge method below writes nothing, so this currently always returns an empty string,
        // decoded with the platform default charset.
        ByteArrayOutputStream bout = new ByteArrayOutputStream();
        templateMerge(component, templateDir, templateDescr, data, bout);
        return bout.ToString();
    }

    public static void templateMerge(Component component, string templateDir,
                                     string templateDescr, Map data, OutputStream outputStream) {

    }

}

}
