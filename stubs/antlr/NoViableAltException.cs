// Stand-in for antlr 2.7's runtime class antlr.NoViableAltException (no served package carries antlr
// 2's API); written from its callers in 012_OpenAccess/src/OpenAccess/RT/OQL.
namespace antlr {
	using AST = antlr.collections.AST;

	/// <summary>
	/// No alternative of a rule starts with the token (parser) or node (tree walker) found.
	/// </summary>
	public class NoViableAltException : RecognitionException {
		public Token token;
		public AST node;

		public NoViableAltException(AST t) : base("NoViableAlt", "<AST>", -1, -1) {
			node = t;
		}

		public NoViableAltException(Token t, string fileName) : base("NoViableAlt", fileName, t.getLine(), t.getColumn()) {
			token = t;
		}

		public override string Message {
			get {
				if (token != null) {
					if (token.Type == Token.EOF_TYPE) {
						return "unexpected end of query";
					}
					return "unexpected token: " + token.getText();
				}
				if (node == null || node == TreeParser.ASTNULL) {
					return "unexpected end of subtree";
				}
				return "unexpected AST node: " + node.ToString();
			}
		}
	}
}
