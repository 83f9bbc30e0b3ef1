using System;
using com.ms.vjsharp.cor;

namespace com.valvirel.core.jdo
{
	/// <summary>
	/// A soft or weak reference of a cache entry; when the reference is cleared and queued, the
	/// cache finds the entry to remove through it.
	/// </summary>
	[JavaInterface]
	public interface PMCacheEntryOwnerRef
	{
		PMCacheEntry getOwner();
	}
}
