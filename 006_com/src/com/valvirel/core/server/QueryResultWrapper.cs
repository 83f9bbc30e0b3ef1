using System;
using com.ms.vjsharp.cor;

namespace com.valvirel.core.server
{
	/// <summary>
	/// Handle of a query being run, passed back to fetch more results or close it.
	/// </summary>
	[JavaInterface]
	public interface QueryResultWrapper
	{
	}
}
