using System;

namespace com.valvirel.core.server
{
	/// <summary>
	/// A query result kept in the shared cache: its rows and the OIDs of the instances read
	/// along with them, so that the entry can be dropped when any of them changes.
	/// </summary>
	public class CachedQueryResult
	{
		public java.util.ArrayList results;

		public OIDArray indirectOIDs;

		public CachedQueryResult()
		{
		}
	}
}
