/*
 * Editable text value for the workbench model with an optional list of allowed choices, validation
 * against that list, and a default text shown when none is set. It also holds display state such
 * as colors and a read-only flag. Equality and hashing use the text; ordering uses the displayed
 * string, which falls back to the default text. The shared NA instance, with text "-", is a
 * sentinel that compareTo places after every other value.
 */
namespace com.valvirel.core.jdo.tools.workbench.model {
    using System;
    
    
    /**
 * A textual value and a list of values to choose from.
 */
    public class MdValue : java.lang.Comparable, OpenAccess.Sdk.IDEMetaData.IMdValue {
        /// <summary>
        /// Current value; when null, ToString shows defText instead.
        /// </summary>
        public string text;
        public string defText;
        /// <summary>
        /// Allowed entries as strings; null means no restriction.
        /// </summary>
        public java.util.List pickList;
        public bool onlyFromPickList;
        public bool caseSensitive;
        public bool warningOnError;
        public java.awt.Color defaultColor;
        public java.awt.Color color;
        public bool readOnly;
        public const string NAS = "-";
        /// <summary>
        /// compareTo recognises this sentinel by reference, so a separate MdValue with text "-" is
        /// not treated as NA.
        /// </summary>
        public static readonly MdValue NA = new MdValue(NAS);
        
        /// <summary>
        /// Defaults: values must come from the pick list, matching is case-sensitive, and the color
        /// is blue.
        /// </summary>
        public MdValue() {
            onlyFromPickList = true;
            caseSensitive = true;
            warningOnError = false;
            color = java.awt.Color.blue;
        }
        
        public MdValue(string text) {
            onlyFromPickList = true;
            caseSensitive = true;
            warningOnError = false;
            color = java.awt.Color.blue;
            this.text = text;
        }
        
        public virtual string getText() {
            return this.text;
        }
        
        public virtual void setText(string text) {
            this.text = text;
        }
        
        /**
  * Get list of values to pick from or null.
  * The elements in the list are <code>String</code>s.
  */
        public virtual java.util.List getPickList() {
            return this.pickList;
        }
        
        public virtual void setPickList(java.util.List pickList) {
            this.pickList = pickList;
        }
        
        public virtual bool isOnlyFromPickList() {
            return this.onlyFromPickList;
        }
        
        public virtual void setOnlyFromPickList(bool onlyFromPickList) {
            this.onlyFromPickList = onlyFromPickList;
        }
        
        public virtual string getDefText() {
            return this.defText;
        }
        
        public virtual void setDefText(string defText) {
            this.defText = defText;
        }
        
        /**
  * Check if the current value is within the list of values to pick from.
  */
        public virtual bool isValid() {
            // Valid when there is no restriction, no pick list or no text. Otherwise text must be
            // in the list, exactly when case-sensitive or through containsCaseInsensitive when
            // not.
            return (!this.onlyFromPickList 
                        || (this.pickList == null) 
                        || (this.text == null) 
                        || (this.caseSensitive 
                        && this.pickList.contains(this.text)) 
                        || (!this.caseSensitive 
                        && this.containsCaseInsensitive(this.pickList, this.text)));
        }
        
        /// <summary>
        /// Compares only the part of each entry before its first space, ignoring case, so the entry
        /// "int 32-bit" matches the text "INT". Each entry is cast to string.
        /// </summary>
        private bool containsCaseInsensitive(java.util.List pickList, string text) {
            int i = -1;
            for (java.util.Iterator iterator = pickList.iterator();
                 iterator.hasNext();
                 ) {
                string entry = ((string)(iterator.next()));
                i = entry.IndexOf(' ');
                if ((i != -1)) {
                    entry = entry.Substring(0, (i)-(0));
                }
                
                if (entry.Equals(text, StringComparison.OrdinalIgnoreCase)) {
                    return true;
                }
                
            }
            
            return false;
        }
        
        /**
  * Get the default background color to use for this MdValue if there is no transient non-default
  * color set for it.
  */
        public virtual java.awt.Color getDefaultColor() {
            return this.defaultColor;
        }
        
        /**
  * Set the default background color to use for this MdValue. This should not be confused with the
  * color.
  */
        public virtual void setDefaultColor(java.awt.Color defaultColor) {
            this.defaultColor = defaultColor;
        }
        
        /**
  * Get the transient non-default color that is associated with this MdValue.
  */
        public virtual java.awt.Color getColor() {
            return this.color;
        }
        
        /**
  * Set a non-default background color to use for this MdValue. This should not be confused with
  * the defaultColor and is a transient color.
  */
        public virtual void setColor(java.awt.Color color) {
            this.color = color;
        }
        
        public override bool Equals(object o) {
            if ((o is MdValue)) {
                string otext = ((MdValue)(o)).text;
                // Two null texts are equal; otherwise this instance's caseSensitive flag chooses
                // exact or ignore-case comparison.
                return (((this.text == null) 
                            && (otext == null)) 
                            || ((this.text != null) 
                            && (otext != null) 
                            && ((this.caseSensitive 
                            && this.text.Equals(otext)) 
                            || (!this.caseSensitive 
                            && this.text.Equals(otext, StringComparison.OrdinalIgnoreCase)))));
            }
            
            return false;
        }
        
        /// <summary>
        /// Shows text, or defText when text is null; the result can still be null.
        /// </summary>
        public override string ToString() {
            string qq;
            if ((this.text == null)) {
                qq = this.defText;
            }
            else {
                qq = this.text;
            }
            
            return qq;
        }
        
        /// <summary>
        /// Hash of the text, or 0 when text is null.
        /// </summary>
        public override int GetHashCode() {
            int qq;
            if ((this.text == null)) {
                qq = 0;
            }
            else {
                qq = this.text.GetHashCode();
            }
            
            return qq;
        }
        
        /// <summary>
        /// Places NA after every other value and treats two NA references as equal. Null display
        /// strings come first, the rest sort by ordinal string order, e.g. "a" before "b" before
        /// NA. The argument is cast to MdValue.
        /// </summary>
        public virtual int compareTo(object o) {
            MdValue other = ((MdValue)(o));
            if ((this == NA)) {
                if ((other != NA)) {
                    return 1;
                }
                
                return 0;
            }
            else if ((other == NA)) {
                return -1;
            }
            
            string ts = this.ToString();
            string os = other.ToString();
            if ((ts == null)) {
                return (os == null) ? 0 : -1;
            }
            
            if ((os == null)) {
                return 1;
            }
            
            return String.CompareOrdinal(ts, os);
        }
        
        public virtual bool isReadOnly() {
            return this.readOnly;
        }
        
        public virtual void setReadOnly(bool readOnly) {
            this.readOnly = readOnly;
        }
        
        public virtual bool isCaseSensitive() {
            return this.caseSensitive;
        }
        
        public virtual void setCaseSensitive(bool caseSensitive) {
            this.caseSensitive = caseSensitive;
        }
        
        public virtual bool isWarningOnError() {
            return this.warningOnError;
        }
        
        public virtual void setWarningOnError(bool warningOnError) {
            this.warningOnError = warningOnError;
        }
        
        /// <summary>
        /// Returns the entry unchanged; the method is virtual, so subclasses can change how entries
        /// are shown and read back.
        /// </summary>
        public virtual string formatPickListEntry(string s) {
            return s;
        }
        
        public virtual string parsePickListEntry(string s) {
            return s;
        }
        
        /// <summary>
        /// True only for the exact lowercase text "true"; "True" or null give false.
        /// </summary>
        public virtual bool getDefBool() {
            return ((this.defText != null) 
                        && this.defText.Equals("true"));
        }
        
        public virtual bool getBool() {
            return ((this.text != null) 
                        && this.text.Equals("true"));
        }
    }
}
