/*
 * JdoCollection holds the parsed metadata of a collection field: its element type, an embedded
 * tri-state, its extensions and its owning JdoField. getElementTypeQName qualifies the element
 * type with the name found three parent links up. createCopy and synchronizeForHorizontal clone
 * extensions so that each copy points at the receiving collection. findCreate either looks up an
 * extension by key or appends a new one, growing the array by one each time.
 */
using System;
using PrintStream = java.io.PrintStream;
using Collections = java.util.Collections;
namespace com.valvirel.core.metadata.parser
{
	
	/// <summary> Indicates that this field is <B>either</B> a java.util.Collection </summary>
	public sealed class JdoCollection : JdoElement
	{
		public System.String getElementTypeQName()
		{
            if (elementType == null)
            {
                return null;
            }
            else
            {
                int t = elementType.IndexOf('.');
				// Any dot counts as already qualified, so "a.Address" is returned unchanged, while
				// "Address" under a name "com.x" becomes "com.x.Address".
				if (t >= 0)
				{
					// already fully qualified
					return elementType;
				}
				System.String s = parent.parent.parent.name;
				// An empty name at that level means there is nothing to prefix, so the bare
				// element type is returned.
				if (s.Length == 0)
				{
					return elementType;
				}
				return s + '.' + elementType;
			}
		}
		/// <summary>The type. </summary>
		public System.String elementType;
		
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
			tmp = "collection";
			return tmp;
		}
		
		public override System.String ToString()
		{
			System.Text.StringBuilder tmp;
			tmp = new System.Text.StringBuilder();
			tmp.Append("collection elementType=");
			tmp.Append(elementType);
			tmp.Append(" embeddedElement=");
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
			if (extensions != null)
			{
				for (int i = 0; i < extensions.Length; i++)
				{
					extensions[i].dump(out_Renamed, indent + "  ");
				}
			}
		}

        /**
         * Create a copy of this collection that has the given parent.
         * @param parent The new parent of this element.
         * @return The copy of the collection.
         */
        public JdoCollection createCopy(JdoField parent) {
            JdoCollection newCol = new JdoCollection();
            newCol.parent = parent;
            newCol.elementType = elementType;
            newCol.embeddedElement = embeddedElement;
            if (extensions != null) {
                newCol.extensions = new JdoExtension[extensions.Length];
                for (int i = 0; i < extensions.Length; i++) {
                    // Each extension copy gets newCol as its parent, so the copy's context chain
                    // leads through the new field rather than the old one.
                    newCol.extensions[i] = extensions[i].createCopy(newCol);
                }
            }
            return newCol;
        }

        /**
         * Copy extensions from the supplied collection to this collection. The element types must be equal.
         * @param col
         */
        public void synchronizeForHorizontal(JdoCollection col) {
            // The static String.Equals treats two nulls as equal, so two collections that both
            // lack an element type pass this check.
            if (!System.String.Equals(elementType, col.elementType)) {
                throw
                        com.valvirel.core.common.BindingSupportImpl.getInstance().invalidOperation(
                                "May not override the element type of collection. \n" +
                                "Attemptin to change 'element-type' from " + col.elementType + " to " + elementType
                        );
            }
            if (col.extensions != null) {
                int n = col.extensions.Length;
                JdoExtension[] newExt = new JdoExtension[n];
                for (int i = 0; i < col.extensions.Length; i++) {
                    // The copies are given this collection as their parent, not col, so col's own
                    // extension array is never shared or modified.
                    newExt[i] = col.extensions[i].createCopy(this);
                }
                if (extensions != null) {
                    // When both sides have extensions, merging is left to
                    // JdoExtension.synchronize3 with an empty set and a false flag.
                    JdoExtension.synchronize3(extensions, newExt,
                            Collections.EMPTY_SET, false);
                } else {
                    extensions = newExt;
                }
            }
        }

        public JdoExtension findCreate(int key, System.String value, bool overwrite) {
            if (extensions == null) {
                // With no extensions yet, a new one is always created with the given value,
                // whatever overwrite says.
                extensions = new JdoExtension[] {createChild(key, value, this)};
                return extensions[0];
            }
            JdoExtension e = JdoExtension.find(key, extensions);
            if (e == null) {
                // The assignment inside the call keeps e pointing at the new extension, which
                // addExtension places at the end of an array one longer.
                extensions = addExtension(extensions, e = createChild(key,
                    value, this));
            } else if (overwrite) {
                e.value = value;
            }
            return e;
        }
	}
}
