/*
 * Unchecked exception with an optional message; it adds no state or behavior of its own.
 */
namespace com.valvirel.core.jdo.tools.workbench.model {
    public class MdVetoException : java.lang.RuntimeException {
        
        public MdVetoException() : 
                base() {
        }
        
        public MdVetoException(string msg) : 
                base(msg) {
        }
    }
}
