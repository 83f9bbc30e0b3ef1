using System;
using com.ms.vjsharp.cor;
using com.valvirel.core.common;
using com.valvirel.core.metadata;

namespace com.valvirel.core.server
{
	/// <summary>
	/// Collects the states a fetch reads: the states asked for (direct) and the states of
	/// related instances read with them.
	/// </summary>
	[JavaInterface]
	public interface StateContainer
	{
		/// <summary>Adds a state that was asked for.</summary>
		State add(OID key, State value);

		/// <summary>Adds the state of a related instance read along.</summary>
		void addIndirect(OID key, State value);

		/// <summary>Makes sure there is an entry for the OID, with or without a state.</summary>
		void visited(OID oid);

		/// <summary>False if the state of the OID need not be read for the fetch plan (it is
		/// here or in the caller's cache already).</summary>
		bool isStateRequired(OID oid, FetchPlanIF fPlan);

		State get(Object key);
	}
}
