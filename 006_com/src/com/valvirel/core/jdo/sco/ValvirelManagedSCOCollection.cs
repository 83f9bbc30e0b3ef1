using System;
using com.ms.vjsharp.cor;

namespace com.valvirel.core.jdo.sco
{
	/// <summary>
	/// A collection SCO that can be one side of a managed relationship: the other side adds
	/// and removes elements through it without managing back.
	/// </summary>
	[JavaInterface]
	public interface ValvirelManagedSCOCollection : ValvirelSCOCollection
	{
		void manyToManyAdd(Object o);

		void manyToManyRemove(Object o);

		/// <summary>The stored contents no longer match what the collection was loaded with;
		/// the next diff sends everything.</summary>
		void invalidateOriginalData();

		/// <summary>A copy of the value (Java clone()).</summary>
		Object MemberwiseClone();
	}
}
