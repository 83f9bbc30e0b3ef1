// Stand-in for antlr 2.7's runtime class antlr.Parser (no served package carries antlr 2's API); the
// members the generated OQL parser (012_OpenAccess/src/OpenAccess/RT/OQL/OQLParser.cs) inherits.
namespace antlr {
	using AST = antlr.collections.AST;
	using BitSet = antlr.collections.impl.BitSet;

	public abstract class Parser {
		protected internal ParserSharedInputState inputState;
		/// <summary>
		/// Readable token names, used in error messages.
		/// </summary>
		protected internal string[] tokenNames;
		/// <summary>
		/// The tree the last rule built.
		/// </summary>
		protected internal AST returnAST;
		protected internal ASTFactory astFactory = new ASTFactory();
		private bool ignoreInvalidDebugCalls = false;

		protected Parser() {
			inputState = new ParserSharedInputState();
		}

		protected Parser(ParserSharedInputState state) {
			inputState = state;
		}

		public abstract int LA(int i);

		public abstract Token LT(int i);

		public abstract void consume();

		/// <summary>
		/// Skips tokens up to one of set, or to the end, to resynchronise after an error.
		/// </summary>
		public virtual void consumeUntil(BitSet set) {
			while (LA(1) != Token.EOF_TYPE && !set.member(LA(1))) {
				consume();
			}
		}

		public virtual void consumeUntil(int tokenType) {
			while (LA(1) != Token.EOF_TYPE && LA(1) != tokenType) {
				consume();
			}
		}

		public virtual void match(int t) {
			if (LA(1) != t) {
				throw new MismatchedTokenException(tokenNames, LT(1), t, false, getFilename());
			}
			consume();
		}

		public virtual void match(BitSet b) {
			if (!b.member(LA(1))) {
				throw new MismatchedTokenException(tokenNames, LT(1), b, false, getFilename());
			}
			consume();
		}

		public virtual int mark() {
			return inputState.input.mark();
		}

		public virtual void rewind(int pos) {
			inputState.input.rewind(pos);
		}

		public virtual AST getAST() {
			return returnAST;
		}

		public virtual string getFilename() {
			return inputState.filename;
		}

		public virtual void setFilename(string f) {
			inputState.filename = f;
		}

		public virtual string[] getTokenNames() {
			return tokenNames;
		}

		/// <summary>
		/// Nodes are made of the class named, e.g. "OpenAccess.RT.OQLAST".
		/// </summary>
		public virtual void setASTNodeClass(string cl) {
			astFactory.setASTNodeType(cl);
		}

		public virtual void setASTNodeType(string nodeType) {
			setASTNodeClass(nodeType);
		}

		/// <summary>
		/// This parser has no debugging events, so the setting is only kept.
		/// </summary>
		public virtual void setIgnoreInvalidDebugCalls(bool value) {
			ignoreInvalidDebugCalls = value;
		}

		public virtual void reportError(RecognitionException ex) {
			System.Console.Error.WriteLine(ex);
		}

		public virtual void reportError(string s) {
			if (getFilename() == null) {
				System.Console.Error.WriteLine("error: " + s);
			} else {
				System.Console.Error.WriteLine(getFilename() + ": error: " + s);
			}
		}

		public virtual void reportWarning(string s) {
			if (getFilename() == null) {
				System.Console.Error.WriteLine("warning: " + s);
			} else {
				System.Console.Error.WriteLine(getFilename() + ": warning: " + s);
			}
		}
	}
}
