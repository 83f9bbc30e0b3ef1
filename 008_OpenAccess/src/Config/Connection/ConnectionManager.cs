using System.Xml;
using System.Collections;
using OpenAccess.Config.References;

namespace OpenAccess.Config.Connection
{
	/// <summary>
	/// Thin entry point that forwards to ConnectionParser.
	/// </summary>
	internal class ConnectionManager
	{
		private ConnectionManager() {}

		// Calling this function will load all the connection data, and retrieve
		// all mapping infromation related to this connection.  It will also 
		// invoke the Genie in the underlying implementation object.

		internal static ConnectionData GetConnectionData (string connectionId, string apiUser, string apiPassword, ArrayList mappingXmlNodes, ArrayList mappingSources, System.Xml.XmlElement valvirelNode, ReferenceData[] refs, string configFileName, bool partial)
		{
			return ConnectionParser.GetConnectionData(connectionId, apiUser, apiPassword, mappingXmlNodes, mappingSources, valvirelNode, refs, configFileName, partial);
		}
	}
}
