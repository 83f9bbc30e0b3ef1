/*
 * Wraps a value with list binding turned off, so DesignTimePropertyDescriptor reads the wrapped
 * Instance.
 */
using System.ComponentModel;

namespace OpenAccess.RT {
    [ListBindable(false)]
    internal sealed class DontBindThis {
        private object obj;

        internal DontBindThis(object x) {
            this.obj = x;
        }

        internal object Instance {
            get { return obj; }
        }

        public override string ToString() {
            // Falls back to "DesignTimeValue" when the wrapped object's text is null or empty.
            string x = obj.ToString();
            if(x == null || x.Length < 1) {
                x = "DesignTimeValue";
            }
            return x;
        }
    }
}
