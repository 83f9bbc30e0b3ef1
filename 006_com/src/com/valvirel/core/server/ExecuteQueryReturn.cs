using System;
using com.ms.vjsharp.cor;

namespace com.valvirel.core.server
{
	/// <summary>
	/// What starting a query returns: the running query the storage manager fetches its rows
	/// from.
	/// </summary>
	[JavaInterface]
	public interface ExecuteQueryReturn : QueryResultWrapper
	{
		Object getRunningQuery();
	}
}
