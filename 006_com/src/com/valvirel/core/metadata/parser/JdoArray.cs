using System;
using PrintStream = java.io.PrintStream;
using Collections = java.util.Collections;
namespace com.valvirel.core.metadata.parser
{
	
	/// <summary> This class holds the parsed array elements from a class or package level MetaData.</summary>
	sealed public class JdoArray : JdoElement
	{
		/// <summary>0=UNKNOWN 1=PERSISTENT 2=TRANSACTIONAL 3=EMBEDDED </summary>
		public int embeddedElement;
		
		public JdoExtension[] extensions;
		
		public JdoField parent;
		
		public override JdoElement getParent()
		{
			return parent;
		}
		public override System.String getSubContext()
		{
			System.String tmp;
			tmp = "array";
			return tmp;
		}
		public override System.String ToString()
		{
			System.Text.StringBuilder tmp;
			tmp = new System.Text.StringBuilder();
			tmp.Append("array embeddedElement=");
			tmp.Append(MDStaticUtils.toTriStateString(embeddedElement));
			return tmp.ToString();
		}
		public void  dump()
		{
			dump(com.valvirel.core.common.Debug.OUT, "");
		}
		public void  dump(PrintStream out_Renamed, System.String indent)
		{
			out_Renamed.println(indent + this);
			String tmp = indent + "  ";
			if (extensions != null)
			{
				for (int i = 0; i < extensions.Length; i++)
				{
					// Each nested extension is printed two spaces deeper than this array.
					extensions[i].dump(out_Renamed, tmp);
				}
			}
		}

        /**
         * Copy all the extensions from the supplied array to this array. An exception will be thrown if both arrays have extensions defined
         * for the same vendor and key.
         * @param array The array from which to copy the extensions.
         */
        public void synchronizeForHorizontal(JdoArray array) {
            if (array.extensions != null) {
                // The source extensions are copied with this array as their parent before merging,
                // so the source keeps its own objects.
                int n = array.extensions.Length;
                JdoExtension[] newExt = new JdoExtension[n];
                for (int i = 0; i < array.extensions.Length; i++) {
                    newExt[i] = array.extensions[i].createCopy(this);
                }
                if (extensions != null) {
                    // synchronize3 is expected to throw when both arrays hold the same vendor and
                    // key.
                    JdoExtension.synchronize3(extensions, newExt,
                            Collections.EMPTY_SET, false);
                } else {
                    // With no extensions of its own, this array simply takes the copied ones.
                    extensions = newExt;
                }
            }
        }

        /**
         * Create a copy of this array that has the given parent.
         * @param jdoField The new parent of this element.
         * @return The copy of the array.
         */
        public JdoArray createCopy(JdoField jdoField) {
            JdoArray jdoArray = new JdoArray();
            jdoArray.parent = jdoField;
            jdoArray.embeddedElement = embeddedElement;
            // Extensions are deep-copied, each re-parented to the new array. A null array stays
            // null.
            if (extensions != null) {
                jdoArray.extensions = new JdoExtension[extensions.Length];
                for (int i = 0; i < extensions.Length; i++) {
                    jdoArray.extensions[i] = extensions[i].createCopy(jdoArray);
                }
            }
            return jdoArray;
        }
	}
}
