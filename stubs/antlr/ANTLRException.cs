// Stand-in for antlr 2.7's runtime class antlr.ANTLRException (no served package carries antlr 2's
// API); written from its callers, the OQL parser and tree walkers in 012_OpenAccess/src/OpenAccess/RT/OQL.
namespace antlr {
	/// <summary>
	/// Base of every exception the parser and the tree walkers raise.
	/// </summary>
	public class ANTLRException : System.Exception {
		public ANTLRException() {
		}

		public ANTLRException(string s) : base(s) {
		}
	}
}
