// Stand-in for antlr 2.7's runtime class antlr.TokenBuffer (no served package carries antlr 2's API);
// written from its callers in 012_OpenAccess/src/OpenAccess/RT/OQL/OQLParser.cs.
namespace antlr {
	/// <summary>
	/// Tokens read from a lexer, with lookahead, marks and rewinding for the parser's guessing.
	/// Tokens are kept once read, so a mark is just a position.
	/// </summary>
	public class TokenBuffer {
		private readonly TokenStream input;
		private readonly System.Collections.ArrayList tokens = new System.Collections.ArrayList();
		private int pos = 0;

		public TokenBuffer(TokenStream input) {
			this.input = input;
		}

		private void fill(int amount) {
			while (tokens.Count < pos + amount) {
				if (tokens.Count > 0 && ((Token)tokens[tokens.Count - 1]).Type == Token.EOF_TYPE) {
					// End of input repeats, so lookahead past the end keeps seeing EOF.
					tokens.Add(tokens[tokens.Count - 1]);
				} else {
					tokens.Add(input.nextToken());
				}
			}
		}

		public Token LT(int i) {
			fill(i);
			return (Token)tokens[pos + i - 1];
		}

		public int LA(int i) {
			return LT(i).Type;
		}

		public void consume() {
			fill(1);
			pos++;
		}

		public int mark() {
			return pos;
		}

		public void rewind(int mark) {
			pos = mark;
		}
	}
}
