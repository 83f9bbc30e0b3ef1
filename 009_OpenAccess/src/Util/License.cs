/*
 * Returns the license check string from the backend that Backends.GetGenieBackend supplies; the
 * class is static-only.
 */
using OpenAccess.SPI;

namespace OpenAccess.Util
{
    public sealed class License
    {
        public static string Verify()
        {
            return Backends.GetGenieBackend().VerifyLicense();
        }

        private License()	{}
	}
}
