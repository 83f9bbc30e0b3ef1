namespace com.valvirel.core.jdo.tools.workbench.model {
    /**
 * This class hold all static variables used for the MetaD
 */
    public class ModelConstants {
        
        public const string PACKAGE_NODE_NAME = "namespace";
        
        public const string JDO_NODE_NAME = "mapping";
    }
}
