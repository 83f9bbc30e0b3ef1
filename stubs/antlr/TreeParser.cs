// Stand-in for antlr 2.7's runtime class antlr.TreeParser (no served package carries antlr 2's API);
// the members the OQL tree walkers (012_OpenAccess/src/OpenAccess/RT/OQL/OQL*Walker.cs) inherit.
namespace antlr {
	using AST = antlr.collections.AST;
	using BitSet = antlr.collections.impl.BitSet;

	public class TreeParser {
		/// <summary>
		/// Stands for a missing node: rules compare with it at the end of a child list.
		/// </summary>
		public static ASTNULLType ASTNULL = new ASTNULLType();

		/// <summary>
		/// The node after the subtree the last rule matched.
		/// </summary>
		protected internal AST retTree_;
		protected internal TreeParserSharedInputState inputState;
		protected internal string[] tokenNames;
		protected internal AST returnAST;
		protected internal ASTFactory astFactory = new ASTFactory();

		public TreeParser() {
			inputState = new TreeParserSharedInputState();
		}

		public virtual AST getAST() {
			return returnAST;
		}

		public virtual string[] getTokenNames() {
			return tokenNames;
		}

		protected internal virtual void match(AST t, int ttype) {
			if (t == null || t == ASTNULL || t.Type != ttype) {
				throw new MismatchedTokenException(getTokenNames(), t, ttype, false);
			}
		}

		protected internal virtual void match(AST t, BitSet b) {
			if (t == null || t == ASTNULL || !b.member(t.Type)) {
				throw new MismatchedTokenException(getTokenNames(), t, b, false);
			}
		}

		public virtual void reportError(RecognitionException ex) {
			System.Console.Error.WriteLine(ex.ToString());
		}

		public virtual void reportError(string s) {
			System.Console.Error.WriteLine("error: " + s);
		}

		public virtual void reportWarning(string s) {
			System.Console.Error.WriteLine("warning: " + s);
		}
	}
}
