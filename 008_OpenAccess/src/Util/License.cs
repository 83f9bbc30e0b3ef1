/*
 * Returns the license check result reported by the backend that Backends.GetGenieBackend returns.
 */
using System;
using SPI=OpenAccess.SPI;
namespace OpenAccess.Util
{
	public sealed class License
	{
		public static String Verify()
				{
			return SPI.Backends.GetGenieBackend().VerifyLicense();
		}
		private License(){}
	}
}
