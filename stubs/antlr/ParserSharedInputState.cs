// Stand-in for antlr 2.7's runtime class antlr.ParserSharedInputState (no served package carries
// antlr 2's API); written from its callers in 012_OpenAccess/src/OpenAccess/RT/OQL/OQLParser.cs.
namespace antlr {
	/// <summary>
	/// The token input of a parser and its guessing depth: while guessing is above 0 a syntactic
	/// predicate is being tried, so rules build no tree and rethrow their errors.
	/// </summary>
	public class ParserSharedInputState {
		public TokenBuffer input;
		public int guessing = 0;
		public string filename;
	}
}
