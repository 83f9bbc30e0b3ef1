namespace com.valvirel.core.jdo.tools.workbench.classgeneration.codegen {
    
    using System;
    using OpenAccess.Sdk.Template;
    
    public partial class GenClass {
        
        /// <summary>
        /// Merges the class template with the parameters of the class and its fields and keeps
        /// the result as the class code until the next change.
        /// </summary>
        private void generateImpl() {
            java.util.Map props = new java.util.HashMap();
            putParams(props, component);
            classCode = TemplateUtils.templateMerge((model.getTemplateDir() + templateDir), templateDescr, props);
            doGenerate = false;
        }
        
        /// <summary>
        /// The text of an existing source file, or null when there is no such file.
        /// </summary>
        private string getJavaCode(java.io.File javaFile) {
            if (((javaFile == null) 
                        || !javaFile.exists())) {
                return null;
            }
            return System.IO.File.ReadAllText(javaFile.getAbsolutePath());
        }
    }
}
