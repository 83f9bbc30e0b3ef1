using System;
using Class = OpenAccess.Reflect.Class;

namespace com.valvirel.core.jdo.sco
{
	/// <summary>
	/// Which SCO factories can create the value of a field of a given type. The first factory
	/// listed for a type is its default. Generic field types are looked up by their generic type
	/// definition (List&lt;T&gt; as List&lt;&gt;).
	/// </summary>
	public class ValvirelSCOFactoryRegistry
	{
		private const String TRACKED = "OpenAccess.RT.tracked.";
		private const String DETACHED = "com.valvirel.core.jdo.sco.detached.";

		private static readonly Object[][] FACTORIES = new Object[][] {
			new Object[] { typeof(System.Collections.IList), new String[] { TRACKED + "TrackedJDOGenieArrayListFactory" } },
			new Object[] { typeof(System.Collections.ArrayList), new String[] { TRACKED + "TrackedJDOGenieArrayListFactory" } },
			new Object[] { typeof(System.Collections.ICollection), new String[] { TRACKED + "TrackedJDOGenieArrayListFactory", TRACKED + "TrackedJDOGenieStackFactory", TRACKED + "TrackedJDOGenieQueueFactory" } },
			new Object[] { typeof(System.Collections.Stack), new String[] { TRACKED + "TrackedJDOGenieStackFactory" } },
			new Object[] { typeof(System.Collections.Queue), new String[] { TRACKED + "TrackedJDOGenieQueueFactory" } },
			new Object[] { typeof(System.Collections.IDictionary), new String[] { TRACKED + "TrackedJDOGenieHashtableFactory", TRACKED + "TrackedJDOGenieSortedListFactory" } },
			new Object[] { typeof(System.Collections.Hashtable), new String[] { TRACKED + "TrackedJDOGenieHashtableFactory" } },
			new Object[] { typeof(System.Collections.SortedList), new String[] { TRACKED + "TrackedJDOGenieSortedListFactory" } },
			new Object[] { typeof(System.Collections.Generic.IList<>), new String[] { TRACKED + "TrackedJDOGenieGenericIListFactory" } },
			new Object[] { typeof(System.Collections.Generic.ICollection<>), new String[] { TRACKED + "TrackedJDOGenieGenericIListFactory" } },
			new Object[] { typeof(System.Collections.Generic.List<>), new String[] { TRACKED + "TrackedJDOGenieGenericIListFactory" } },
			new Object[] { typeof(System.Collections.Generic.IDictionary<,>), new String[] { TRACKED + "TrackedJDOGenieGenericIDictFactory" } },
			new Object[] { typeof(System.Collections.Generic.Dictionary<,>), new String[] { TRACKED + "TrackedJDOGenieGenericIDictFactory" } },
			new Object[] { typeof(OpenAccess.Blob), new String[] { TRACKED + "BlobSCOFactory" } },
			new Object[] { typeof(java.util.LinkedList), new String[] { DETACHED + "DetachSCOLinkedListFactory" } },
			new Object[] { typeof(java.util.TreeSet), new String[] { DETACHED + "DetachSCOTreeSetFactory" } },
			new Object[] { typeof(java.util.SortedSet), new String[] { DETACHED + "DetachSCOTreeSetFactory" } },
			new Object[] { typeof(java.util.TreeMap), new String[] { DETACHED + "DetachSCOTreeMapFactory" } },
			new Object[] { typeof(java.util.SortedMap), new String[] { DETACHED + "DetachSCOTreeMapFactory" } },
		};

		protected ValvirelSCOFactoryRegistry()
		{
		}

		private static String[] find(Class type)
		{
			Type t = type == null ? null : type.ToType();
			if (t == null)
			{
				return null;
			}
			if (t.IsGenericType && !t.IsGenericTypeDefinition)
			{
				t = t.GetGenericTypeDefinition();
			}
			for (int i = 0; i < FACTORIES.Length; i++)
			{
				if ((Type) FACTORIES[i][0] == t)
				{
					return (String[]) FACTORIES[i][1];
				}
			}
			return null;
		}

		/// <summary>The class name of the default SCO factory for a field type; null if the type
		/// has none.</summary>
		public static String getDefaultMapping(Class type)
		{
			String[] names = find(type);
			return names == null ? null : names[0];
		}

		/// <summary>The class names of the SCO factories that can create a value for a field of
		/// the type; empty if none can.</summary>
		public static java.util.List getValidSCOFactoryList(Class type)
		{
			java.util.ArrayList list = new java.util.ArrayList();
			String[] names = find(type);
			for (int i = 0; names != null && i < names.Length; i++)
			{
				list.add(names[i]);
			}
			return list;
		}
	}
}
