namespace com.valvirel.core.jdo.tools.workbench.model {
    
    
    /**
 * A wrapper class for oids. May be used wherever oids are used.
 * Holds the oid object and an optional display string.
 */
    public class OidWrapper {
        
        private object oid;
        
        private string displayString;
        
        public virtual object getOid() {
            return this.oid;
        }
        
        public virtual void setOid(object oid) {
            this.oid = oid;
        }
        
        public virtual string getDisplayString() {
            return this.displayString;
        }
        
        public virtual void setDisplayString(string displayString) {
            this.displayString = displayString;
        }
        
        /// <summary>
        /// Returns null when no display string has been set, so a display does not fall back to the
        /// oid.
        /// </summary>
        public override string ToString() {
            return this.getDisplayString();
        }
    }
}
