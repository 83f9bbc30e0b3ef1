using System;

namespace com.valvirel.core.common
{
	/// <summary>
	/// Where the meta data dump methods write to.
	/// </summary>
	public sealed class Debug
	{
		public static readonly java.io.PrintStream OUT = java.lang.System.@out;

		private Debug()
		{
		}
	}
}
