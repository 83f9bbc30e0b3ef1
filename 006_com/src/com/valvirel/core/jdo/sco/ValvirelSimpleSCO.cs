using System;
using com.ms.vjsharp.cor;

namespace com.valvirel.core.jdo.sco
{
	/// <summary>
	/// A second class object: a value (collection, map, date ...) held by a field of a
	/// persistent instance that tells its owner when it changes.
	/// </summary>
	[JavaInterface]
	public interface ValvirelSimpleSCO
	{
		/// <summary>Detaches from the owner; the value keeps its contents.</summary>
		void makeTransient();

		/// <summary>Tells the owner's state manager that this field changed.</summary>
		void makeDirty();

		/// <summary>Drops the links to the owner and its state manager.</summary>
		void release();

		/// <summary>A copy of the value (Java clone()).</summary>
		Object MemberwiseClone();
	}
}
