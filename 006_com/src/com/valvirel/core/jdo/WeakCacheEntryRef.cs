using System;
using OpenAccess.RT.weak;

namespace com.valvirel.core.jdo
{
	/// <summary>
	/// Weak reference from a cache entry to its state manager or state.
	/// </summary>
	public class WeakCacheEntryRef : OpenAccess.RT.weak.WeakReference, PMCacheEntryOwnerRef
	{
		private readonly PMCacheEntry owner;

		public WeakCacheEntryRef(Object referent, ReferenceQueue q, PMCacheEntry owner) : base(referent, q)
		{
			this.owner = owner;
		}

		public virtual PMCacheEntry getOwner()
		{
			return owner;
		}
	}
}
