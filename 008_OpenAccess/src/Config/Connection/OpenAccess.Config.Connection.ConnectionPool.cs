/*
 * A process-wide cache of ConnectionData keyed by connection id, with both reads and writes locked
 * on the class type.
 */
using System.Collections;

namespace OpenAccess.Config.Connection
{
	internal class ConnectionPool
	{
		private static Hashtable connectionDataTable = new Hashtable();

		public ConnectionPool() {}

 		internal static ConnectionData GetConnectionData(string connectionId)
		{
			ConnectionData connectionData = null;
			lock(typeof(ConnectionPool))
			{
				connectionData = (ConnectionData)(connectionDataTable[connectionId]);
			}

			return connectionData;
		}

		internal static void AddConnectionData(ConnectionData connectionData)
		{
			lock(typeof(ConnectionPool))
			{
				// Hashtable.Add throws ArgumentException if the id is already present; looking up
				// an unknown id returns null.
				connectionDataTable.Add(connectionData.ConnectionId, connectionData);
			}
		}
	}
}
