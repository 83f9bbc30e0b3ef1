using System;
using com.ms.vjsharp.cor;

namespace com.valvirel.core.jdo
{
	/// <summary>
	/// A task a factory runs in a thread of its own (e.g. the log downloader).
	/// </summary>
	[JavaInterface]
	public interface ValvirelBackgroundTask : java.lang.Runnable
	{
	}
}
