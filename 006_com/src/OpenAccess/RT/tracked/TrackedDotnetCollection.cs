using System;
using com.ms.vjsharp.cor;

namespace OpenAccess.RT.tracked
{
	/// <summary>
	/// A .NET collection or dictionary that tracks its changes for its owner (the SCO form of
	/// ArrayList, Hashtable, Queue, SortedList, Stack, IList&lt;T&gt; and IDictionary&lt;K,V&gt;
	/// fields).
	/// </summary>
	[JavaInterface]
	public interface TrackedDotnetCollection : com.valvirel.core.jdo.sco.ValvirelAdvancedSCO
	{
		/// <summary>The contents stored no longer match the contents it was loaded with; the
		/// next diff sends everything.</summary>
		void invalidateOriginalData();

		/// <summary>A copy of the value (Java clone()).</summary>
		Object MemberwiseClone();
	}
}
