/*
 * MdValue subtype that only forwards its text to the base constructor.
 */
namespace com.valvirel.core.jdo.tools.workbench.model {
    public class MdValueInt : MdValue {
        
        public MdValueInt(string text) : 
                base(text) {
        }
    }
}
