// Stand-in for antlr 2.7's runtime class antlr.LLkParser (no served package carries antlr 2's API);
// the base of the generated OQL parser in 012_OpenAccess/src/OpenAccess/RT/OQL/OQLParser.cs.
namespace antlr {
	/// <summary>
	/// A parser with k tokens of lookahead over a TokenBuffer.
	/// </summary>
	public class LLkParser : Parser {
		protected internal int k;

		public LLkParser(int k_) {
			k = k_;
		}

		public LLkParser(ParserSharedInputState state, int k_) : base(state) {
			k = k_;
		}

		public LLkParser(TokenBuffer tokenBuf, int k_) {
			k = k_;
			inputState.input = tokenBuf;
		}

		public LLkParser(TokenStream lexer, int k_) : this(new TokenBuffer(lexer), k_) {
		}

		public override void consume() {
			inputState.input.consume();
		}

		public override int LA(int i) {
			return inputState.input.LA(i);
		}

		public override Token LT(int i) {
			return inputState.input.LT(i);
		}
	}
}
