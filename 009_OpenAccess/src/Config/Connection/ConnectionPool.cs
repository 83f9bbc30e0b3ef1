using System;
using System.Collections;

using OpenAccess.Config.Connection;
using OpenAccess.Exceptions;

namespace OpenAccess.Config.Connection
{
	/// <summary>
	/// Process-wide cache of parsed connections keyed by id. Every access locks on the type.
	/// </summary>
	internal class ConnectionPool
	{
		private static Hashtable connectionDataTable = new Hashtable();


		public ConnectionPool()
		{
		}


		/// <summary>
		/// Returns null for an id that was never added.
		/// </summary>
		internal static ConnectionData GetConnectionData(String connectionId)
		{
			ConnectionData cd = null;
			lock (typeof(ConnectionPool))
			{
				cd = (ConnectionData) connectionDataTable[connectionId];
			}
			return cd;
		}


		internal static void AddConnectionData(ConnectionData connectionData)
		{
			lock (typeof(ConnectionPool))
			{
				// Hashtable.Add throws ArgumentException if the id is already present, so each id
				// can be added only once.
				connectionDataTable.Add(connectionData.ConnectionId, connectionData);
			}
		}
	}
}
