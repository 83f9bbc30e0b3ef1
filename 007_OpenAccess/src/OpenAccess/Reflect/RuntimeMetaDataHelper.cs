namespace OpenAccess.Reflect
{
	using System;
	using System.Collections;

	/// <summary>
	/// The type tests of MetaDataHelper for runtime types: the non-generic collection interfaces
	/// and classes by assignability, the generic interface definitions by name. Dictionaries are
	/// also collections here.
	/// </summary>
	[CLSCompliant(false)]
	internal class RuntimeMetaDataHelper : MetaDataHelper
	{
		public bool IsDotNetCollection(Type t)
		{
			return typeof(ICollection).IsAssignableFrom(t)
				|| t.FullName == "System.Collections.Generic.ICollection`1"
				|| t.FullName == "System.Collections.Generic.IList`1";
		}

		public bool IsDotNetOrderedCollection(Type t)
		{
			return typeof(IList).IsAssignableFrom(t)
				|| typeof(Stack).IsAssignableFrom(t)
				|| typeof(Queue).IsAssignableFrom(t)
				|| t.FullName == "System.Collections.Generic.IList`1";
		}

		public bool IsDotNetDictionary(Type t)
		{
			return typeof(IDictionary).IsAssignableFrom(t)
				|| t.FullName == "System.Collections.Generic.IDictionary`2";
		}

		/// <summary>
		/// True for a generic type definition that is, or implements, IList&lt;T&gt;,
		/// ICollection&lt;T&gt; or IDictionary&lt;K,V&gt;.
		/// </summary>
		public bool IsGenericListCollectionDictionaryAssignableFrom(Type t)
		{
			if (IsGenericCollectionInterface(t))
				return true;
			foreach (Type i in t.GetInterfaces())
			{
				if (i.IsGenericType && IsGenericCollectionInterface(i.GetGenericTypeDefinition()))
					return true;
			}
			return false;
		}

		private static bool IsGenericCollectionInterface(Type t)
		{
			return t == typeof(System.Collections.Generic.IList<>)
				|| t == typeof(System.Collections.Generic.ICollection<>)
				|| t == typeof(System.Collections.Generic.IDictionary<,>);
		}
	}
}
