using System;
using OpenAccess.RT.weak;

namespace com.valvirel.core.jdo
{
	/// <summary>
	/// Soft reference from a cache entry to its state manager or state.
	/// </summary>
	public class SoftCacheEntryRef : SoftReference, PMCacheEntryOwnerRef
	{
		private readonly PMCacheEntry owner;

		public SoftCacheEntryRef(Object referent, ReferenceQueue q, PMCacheEntry owner) : base(referent, q)
		{
			this.owner = owner;
		}

		public virtual PMCacheEntry getOwner()
		{
			return owner;
		}
	}
}
