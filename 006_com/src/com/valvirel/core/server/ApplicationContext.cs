using System;
using com.ms.vjsharp.cor;
using com.valvirel.core.common;
using com.valvirel.core.metadata;

namespace com.valvirel.core.server
{
	/// <summary>
	/// The caller of the storage manager (a persistence manager): it tells a fetch which
	/// states it already has.
	/// </summary>
	[JavaInterface]
	public interface ApplicationContext
	{
		/// <summary>True if the caller needs the state of oid for the fetch plan.</summary>
		bool isStateRequired(OID oid, FetchPlanIF fPlan);
	}
}
