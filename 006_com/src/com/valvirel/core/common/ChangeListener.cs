using System;
using com.ms.vjsharp.cor;

namespace com.valvirel.core.common
{
	/// <summary>
	/// Told when the object it listens to has changed (e.g. a fetch plan).
	/// </summary>
	[JavaInterface]
	public interface ChangeListener
	{
		void changed();
	}
}
