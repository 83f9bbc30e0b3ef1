/*
 * Gives a single static entry point for connection lookups and forwards each call unchanged to
 * ConnectionParser. The private constructor prevents instances.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.Collections;
using OpenAccess.SPI.Util;
using OpenAccess.Config;
using OpenAccess.Config.Xml;
using OpenAccess.Config.Connection;
using OpenAccess.Config.References;
using OpenAccess.Exceptions;

namespace OpenAccess.Config.Connection
{
	internal class ConnectionManager
	{
		private ConnectionManager()
		{
		}


		/// <summary>
		/// Throws ConfigurationException when neither the application node nor any reference holds
		/// a connection section with this id.
		/// </summary>
		internal static ConnectionData GetConnectionData(String connectionId, String apiUser, String apiPassword, ArrayList mappingXmlNodes, ArrayList mappingSources, XmlElement valvirelNode, ReferenceData[] refs, String configFileName, Boolean partial)
		{
			return ConnectionParser.GetConnectionData(connectionId, apiUser, apiPassword, mappingXmlNodes, mappingSources, valvirelNode, refs, configFileName, partial);
		}
	}
}
