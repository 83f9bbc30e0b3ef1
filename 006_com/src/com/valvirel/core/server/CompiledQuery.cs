using System;
using com.ms.vjsharp.cor;

namespace com.valvirel.core.server
{
	/// <summary>
	/// A query compiled for a storage manager; the storage manager runs it.
	/// </summary>
	[JavaInterface]
	public interface CompiledQuery
	{
	}
}
