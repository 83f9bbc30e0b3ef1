// Stand-in for antlr 2.7's runtime class antlr.TokenStreamException (no served package carries antlr
// 2's API); written from its callers, the OQL lexer in 012_OpenAccess/src/OpenAccess/RT/OQL.
namespace antlr {
	/// <summary>
	/// The lexer could not make a token of the input. It is no RecognitionException, so the rules'
	/// error recovery does not catch it and the parse stops.
	/// </summary>
	public class TokenStreamException : ANTLRException {
		public int line;
		public int column;

		public TokenStreamException(string s, int line, int column) : base(s) {
			this.line = line;
			this.column = column;
		}

		public override string ToString() {
			return "line " + line + ":" + column + ": " + Message;
		}
	}
}
