using System;

namespace com.valvirel.core.jdo
{
	/// <summary>
	/// How the local cache of a persistence manager holds the state managers of clean
	/// instances: STRONG keeps them, SOFT and WEAK let the garbage collector take those no longer
	/// used.
	/// </summary>
	public sealed class PMCacheRefType
	{
		public const int STRONG = 1;
		public const int SOFT = 2;
		public const int WEAK = 3;

		private PMCacheRefType()
		{
		}
	}
}
