// Stand-in for antlr 2.7's runtime class antlr.debug.MatchEventArgs (no served package carries antlr
// 2's API); named by the debugging listener interfaces in 012_OpenAccess/src/antlr/debug.
namespace antlr.debug {
	/// <summary>
	/// Event data of a parser debugging event; no parser here raises debugging events.
	/// </summary>
	public class MatchEventArgs : System.EventArgs {
	}
}
