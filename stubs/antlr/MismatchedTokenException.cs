// Stand-in for antlr 2.7's runtime class antlr.MismatchedTokenException (no served package carries
// antlr 2's API); written from its callers in 012_OpenAccess/src/OpenAccess/RT/OQL.
namespace antlr {
	using AST = antlr.collections.AST;
	using BitSet = antlr.collections.impl.BitSet;

	/// <summary>
	/// The token (or tree node) found is not the one the rule expects.
	/// </summary>
	public class MismatchedTokenException : RecognitionException {
		internal string[] tokenNames;
		public Token token;
		public AST node;
		/// <summary>
		/// Text of the token or node found; null for a missing node.
		/// </summary>
		public string tokenText;
		public int expecting;
		public BitSet bset;

		public MismatchedTokenException() : base("Mismatched Token: expecting any AST node", "<AST>", -1, -1) {
		}

		public MismatchedTokenException(string[] tokenNames, AST node, int expecting, bool matchNot) : base("Mismatched Token", "<AST>", -1, -1) {
			this.tokenNames = tokenNames;
			this.node = node;
			if (node != null && node != TreeParser.ASTNULL) {
				tokenText = node.getText();
			}
			this.expecting = expecting;
		}

		public MismatchedTokenException(string[] tokenNames, AST node, BitSet set, bool matchNot) : this(tokenNames, node, 0, matchNot) {
			bset = set;
		}

		public MismatchedTokenException(string[] tokenNames, Token token, int expecting, bool matchNot, string fileName) : base("Mismatched Token", fileName, token.getLine(), token.getColumn()) {
			this.tokenNames = tokenNames;
			this.token = token;
			tokenText = token.getText();
			this.expecting = expecting;
		}

		public MismatchedTokenException(string[] tokenNames, Token token, BitSet set, bool matchNot, string fileName) : this(tokenNames, token, 0, matchNot, fileName) {
			bset = set;
		}

		private string tokenName(int tokenType) {
			if (tokenNames != null && tokenType >= 0 && tokenType < tokenNames.Length) {
				return tokenNames[tokenType];
			}
			return "<" + tokenType + ">";
		}

		public override string Message {
			get {
				if (token == null && node == null && tokenNames == null) {
					return base.Message;
				}
				string found;
				if (token != null && token.Type == Token.EOF_TYPE) {
					found = "end of query";
				} else if (tokenText == null) {
					found = "nothing";
				} else {
					found = "'" + tokenText + "'";
				}
				if (bset != null) {
					return "expecting one of a set of tokens, found " + found;
				}
				return "expecting " + tokenName(expecting) + ", found " + found;
			}
		}
	}
}
