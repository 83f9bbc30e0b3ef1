using System;
using ArrayList = java.util.ArrayList;
using Collections = java.util.Collections;
using Iterator = java.util.Iterator;
namespace com.valvirel.core.metadata.parser
{
	
	/// <summary>This is the base class for all holder classes for metadata.  It has a parent used in error messaging.</summary>
	abstract public class JdoElement : java.io.Serializable, MDStatics
	{
		/// <summary>Get the parent of this element.</summary>
		/// <returns> The parent or null.</returns>
		abstract public JdoElement getParent();

		/// <summary>Get a description for this context.</summary>
		/// <returns> A description of this context.</returns>
		abstract public System.String getSubContext();

        /// <summary>Return a string which describes the meta data context of the object.
        /// That is the string will reveal in which part of the meta data file we are
        /// in.
        /// 
        /// Note, this method will only return valid results during parsing of the xml document.
        /// 
        /// </summary>
        public virtual System.String getContext()
		{
            java.util.ArrayList predecessors = new java.util.ArrayList();
            // The chain is walked from this element up to the root, then printed in reverse. The
            // result has the form "--> root/.../this".
            for (JdoElement cur = this; cur != null; cur = cur.getParent())
            {
                predecessors.add(cur);
            }
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            bool first = true;
            for (int i = predecessors.size() - 1 ; i >= 0; i--) {
                if (first) {
                    first = false;
                    sb.Append("--> ");
                } else {
                    sb.Append('/');
                }
                sb.Append(((JdoElement) predecessors.get(i)).getSubContext());
            }
            return sb.ToString();
		}


        /// <summary>Add a new extension to the existing list of extensions.
        /// 
        /// </summary>
        /// <param name="exts">    The existing extensions (cannot be null)
        /// </param>
        /// <param name="e">       The new extension to add.
        /// 
        /// </param>
        /// <returns> An array with the updated entension array </returns>
        virtual public JdoExtension[] addExtension(JdoExtension[] exts, JdoExtension e)
		{
			// exts must not be null. A new array is always returned and the input is left
			// unchanged.
			JdoExtension[] a = new JdoExtension[exts.Length + 1];
			Array.Copy(exts, 0, a, 0, exts.Length);
			a[exts.Length] = e;
			return a;
		}
		
		/// <summary>Creates a child extension.
        /// 
        /// </summary>
        /// <param name="key">      A key for the extension.
        /// </param>
        /// <param name="value">    A String containing the value of the extension
        /// </param>
        /// <param name="parent">   The parent element of this extension
        /// 
        /// </param>
        /// <returns>     An instance of JdoExtension.
        /// </returns>
		virtual public JdoExtension createChild(int key, System.String value, JdoElement parent)
		{
			JdoExtension tmp = new JdoExtension();
			tmp.key = key;
			tmp.value = value;
			tmp.parent = parent;
			return tmp;
		}
		
		public new virtual System.Object MemberwiseClone()
		{
			return base.MemberwiseClone();
		}
		
        public override string ToString()
        {
            return this.GetType().FullName + "@" + this.GetHashCode().ToString("x");
        }
	}
}
