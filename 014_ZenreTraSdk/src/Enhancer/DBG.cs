/*
 * Console write helpers that print only while the static Enabled flag is set, and otherwise do
 * nothing.
 */
namespace ZenreTra.Sdk.Enhancer
{
	internal sealed class DBG
	{
		internal static bool Enabled = false;

		internal static void WriteLine(string x)
		{
			if (Enabled)
			{
				System.Console.WriteLine(x);
			}
		}

		internal static void Write(string x)
		{
			if (Enabled)
			{
				System.Console.Write(x);
			}
		}
	}
}
