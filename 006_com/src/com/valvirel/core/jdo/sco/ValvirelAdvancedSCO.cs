using System;
using com.ms.vjsharp.cor;

namespace com.valvirel.core.jdo.sco
{
	/// <summary>
	/// An SCO that knows its owner and keeps the value it was loaded with, to work out what
	/// changed.
	/// </summary>
	[JavaInterface]
	public interface ValvirelAdvancedSCO : ValvirelSimpleSCO
	{
		Object getOwner();

		/// <summary>Called after the value was stored: the current contents become the value
		/// changes are counted from.</summary>
		void reset();

		/// <summary>Hands over the stored data read later (lazy loading).</summary>
		void providedData(Object data);

		/// <summary>A copy of the value (Java clone()).</summary>
		Object MemberwiseClone();
	}
}
