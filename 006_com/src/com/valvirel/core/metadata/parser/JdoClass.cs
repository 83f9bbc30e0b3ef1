using System;
using ArrayList = java.util.ArrayList;
using Collections = java.util.Collections;
using HashMap = java.util.HashMap;
using Iterator = java.util.Iterator;
using Map = java.util.Map;
using Method = OpenAccess.Reflect.Method;
namespace com.valvirel.core.metadata.parser
{
	
	/// <summary>This is the holder class for class level metadata.  It is constructed by the MetaData Parser.</summary>
	sealed public class JdoClass : JdoElement, MDStatics
	{
		/// <summary>Key of the keygen extension. </summary>
		private const int VENDOR_AUTOASSIGNED = 115;
		
		/// <summary>Key of the class inheritance extension. </summary>
		private const int VENDOR_CLASS_INHERITANCE = 139;
		
		/// <summary>Inheritance returned when none is specified. </summary>
		private const int CI_FLAT = -1;
		
		public System.String getPCSuperClassQName()
		{
			return getQName(pcSuperclass, false);
		}
		public System.String getObjectIdClassQName()
		{
			return getQName(objectIdClass, true);
		}
        /// <summary>Keygen extensions are those on a field or class that have key equal to VENDOR_AUTOASSIGNED.</summary>
        /// <returns>true iff a class level extension is or contains a keygen extension.
        /// </returns>
        public bool hasKeyGen()
		{
			if (elements != null)
			{
				JdoExtension e = null;
				for (int i = 0; i < elements.Length; i++)
				{
					System.Object element = elements[i];
					if (element is JdoExtension)
					{
						e = (JdoExtension) element;
						// A match is either the extension's own key or a nested extension that
						// contains that key.
						if (e.key == VENDOR_AUTOASSIGNED)
						{
							return true;
						}
						if (e.contains(VENDOR_AUTOASSIGNED))
						{
							return true;
						}
					}
				}
			}
			return false;
		}
		public System.String name;
		public int identityType;
		public System.String objectIdClass;
		public bool requiresExtent;
		public System.String pcSuperclass;
		public JdoPackage parent;
		// Herewith some additional information that we need later on avoid
		// a lot of reflection-calls, performance improvements for the persistent classes.
		public OpenAccess.Reflect.Class javaClass;// Extra information
        public OpenAccess.Reflect.Class entityListener;
        public OpenAccess.Reflect.Method[] listenerCallbackMap;
        public OpenAccess.Reflect.Method[] callbackMap = null;// Contains the callback methods: PreStore, Postload etc etc.
		/// <summary>Portability class elements.  All JdoField and JdoExtension.</summary>
		public JdoElement[] elements;
		
		/// <summary>List of JdoQuery objects or null </summary>
		public ArrayList queries;
		
		/// <summary>Map of fetch group names to JdoFetchGroup.
		/// Only valid after FetchGroupResolver has run. 
		/// </summary>
		public Map fetchGroups;
		
		/// <summary>Set true for xmldoc annotations </summary>
		public bool xmlGenerated = false;
		
		/// <summary>true id an object id class is required for this meta data. </summary>
		public bool objectIdClasssRequired = true;
		
		public bool isXmlGenerated()
		{
			return xmlGenerated;
		}
		
		public override JdoElement getParent()
		{
			return parent;
		}
		public override System.String getSubContext()
		{
			return "class[" + name + "]";
		}
		
		public override System.String ToString()
		{
			System.Text.StringBuilder tmp;
			tmp = new System.Text.StringBuilder();
			tmp.Append("class[");
			tmp.Append(name);
			tmp.Append("] identityType=");
			tmp.Append(MDStaticUtils.toIdentityTypeString(identityType));
			tmp.Append(" objectIdClass=");
			tmp.Append(objectIdClass);
			tmp.Append(" requiresExtent=");
			tmp.Append(requiresExtent ? "true" : "false");
			tmp.Append(" pcSuperclass=");
			tmp.Append(pcSuperclass);
			return tmp.ToString();
		}
		public void  dump()
		{
			dump(com.valvirel.core.common.Debug.OUT, "");
		}
		public void  dump(java.io.PrintStream out_Renamed, System.String indent)
		{
			out_Renamed.println(indent + this);
			if (elements != null)
			{
				for (int i = 0; i < elements.Length; i++)
				{
					System.Object obj = elements[i];
					if (obj is JdoField)
					{
						((JdoField) obj).dump(out_Renamed, indent + "  ");
					}
					else if (obj is JdoExtension)
					{
						((JdoExtension) obj).dump(out_Renamed, indent + "  ");
					}
					else if (obj is JdoQuery)
					{
						((JdoQuery) obj).dump(out_Renamed, indent + "  ");
					}
					else
					{
						out_Renamed.println("unknown " + obj);
					}
				}
			}
			if (queries != null)
			{
				Iterator i = queries.iterator();
				while (i.hasNext())
				{
					((JdoQuery) i.next()).dump(out_Renamed, indent + "  ");
				}
			}
		}
		public System.String getQName()
		{
			return getQName(name, false);
		}
		private System.String getQName(System.String n, bool checkForPartialName)
		{
			if (n == null)
				return null;
			// When the package name is empty, names are returned unqualified.
			if (parent.name.Length == 0)
				return n;
			int i = n.IndexOf('.');
			if (i >= 0)
			{
				// For the id class, a dotted name that starts with this class's name is treated as
				// a nested name and qualified. For example, with package p and class A, "A.Id"
				// becomes "p.A.Id"; any other dotted name is returned as it is.
				if (checkForPartialName && name.Equals(n.Substring(0, i)))
				{
					return parent.name + '.' + n;
				}
				else
				{
					return n; // already fully qualified
				}
			}
			return parent.name + '.' + n;
		}
		
		/// <summary>Add a new JdoQuery determining at the same time whether we need a new ArrayList to store queries.</summary>
		/// <param name="q">the new query.</param>
		public void  addJdoQuery(JdoQuery q)
		{
			if (queries == null)
				queries = new ArrayList();
			queries.add(q);
		}
		public int getInheritance(Map enumMap)
		{
			if (elements != null)
			{
				JdoExtension e = null;
				for (int i = 0; i < elements.Length; i++)
				{
					System.Object element = elements[i];
					if (element is JdoExtension)
					{
						e = (JdoExtension) element;
						if (e.key == VENDOR_CLASS_INHERITANCE)
						{
							// An inheritance extension that has no value counts as flat, the same
							// as having no extension at all.
							if (e.value == null)
							{
								return CI_FLAT;
							}
							return e.getEnum(enumMap);
						}
					}
				}
			}
			return CI_FLAT;
		}
		
		public void  addElement(JdoElement jdoElement)
		{
			if (elements == null)
			{
				elements = new JdoElement[]{jdoElement};
			}
			else
			{
				// The array grows by one on every add, so adding n elements costs O(n squared)
				// copying.
				int n = elements.Length + 1;
				JdoElement[] a = new JdoElement[n];
				Array.Copy(elements, 0, a, 0, elements.Length);
				a[elements.Length] = jdoElement;
				elements = a;
			}
		}
		
		/// <summary>Name of the only primary key field. Return null if there is not exactly one.</summary>
		public System.String getSinglePKField()
		{
			System.String name = null;
			if (elements != null)
			{
				JdoField field = null;
				for (int i = 0; i < elements.Length; i++)
				{
					System.Object element = elements[i];
					if (element is JdoField)
					{
						field = (JdoField) element;
						if (field.primaryKey)
						{
							// The first primary key field wins only if no second one follows; two
							// or more give null.
							if (name == null)
							{
								name = field.name;
							}
							else
							{
								// more than one
								return null;
							}
						}
					}
				}
			}
			return name;
		}
		
		/// <summary>Add a jdo fetch group to the map of groups.</summary>
		public void  addJdoFetchGroup(JdoFetchGroup jdoFetchGroup)
		{
			if (fetchGroups == null)
			{
				fetchGroups = new HashMap();
			}
			// A duplicate group name throws and leaves the existing entry in place.
			if (fetchGroups.containsKey(jdoFetchGroup.name))
			{
				throw com.valvirel.core.common.BindingSupportImpl.getInstance().invalidOperation("The fetchgroup '" + jdoFetchGroup.name + "' is defined more than once for '" + name + "'");
			}
			fetchGroups.put(jdoFetchGroup.name, jdoFetchGroup);
		}
	}
}
