/*
 * Declares two named integer constants and an empty public constructor.
 */
namespace OpenAccess.RT.Metadata {
	public class JdoExtensionKeysClass {
		public const int EXTERNALIZER = 33;
		public const int DEPENDENT = 9;
		public JdoExtensionKeysClass() : base() {
		}
	}
}
