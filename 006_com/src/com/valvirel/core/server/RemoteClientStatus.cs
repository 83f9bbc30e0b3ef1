using System;

namespace com.valvirel.core.server
{
	/// <summary>
	/// A client connected to a PMF server.
	/// </summary>
	[Serializable]
	public class RemoteClientStatus
	{
		public RemoteClientStatus()
		{
		}
	}
}
