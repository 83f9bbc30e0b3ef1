using System;
using com.ms.vjsharp.cor;

namespace com.valvirel.core.storagemanager
{
	/// <summary>
	/// A server that gives remote clients access to a factory.
	/// </summary>
	[JavaInterface]
	public interface PMFServer
	{
		void close();
	}
}
