// Stand-in for antlr 2.7's runtime class antlr.TreeParserSharedInputState (no served package carries
// antlr 2's API); written from its callers, the OQL tree walkers in 012_OpenAccess/src/OpenAccess/RT/OQL.
namespace antlr {
	/// <summary>
	/// The guessing depth of a tree walker; see ParserSharedInputState.
	/// </summary>
	public class TreeParserSharedInputState {
		public int guessing = 0;
	}
}
