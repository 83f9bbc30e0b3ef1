// Stand-in for the missing half of the SPI licence class: X and Y are the licence's own
// scrambling, which did not ship. No decoder is written here. X hands back an unchanged copy and
// Y does nothing, the plainest form that keeps every licence check refusing: a key still has to
// verify against the shipped public keys, and Temporary() still cannot sign (no private key
// ships).
namespace OpenAccess.SPI
{
	public sealed partial class License
	{
		private static byte[] X(byte[] b) {
			return (byte[]) b.Clone();
		}

		private static void Y(byte[] r, int offs) {
		}
	}
}
