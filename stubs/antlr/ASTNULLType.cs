// Stand-in for antlr 2.7's runtime class antlr.ASTNULLType (no served package carries antlr 2's API);
// the end-of-children marker the OQL tree walkers in 012_OpenAccess/src/OpenAccess/RT/OQL compare with.
namespace antlr {
	using AST = antlr.collections.AST;

	/// <summary>
	/// Stands for "no node here": its type is NULL_TREE_LOOKAHEAD and it is its own child and sibling,
	/// so a walker at the end of a child list sees a type it has no rule for.
	/// </summary>
	public class ASTNULLType : AST {
		public int Type {
			get { return Token.NULL_TREE_LOOKAHEAD; }
			set { }
		}

		public void addChild(AST c) {
		}

		public AST getFirstChild() {
			return this;
		}

		public AST getNextSibling() {
			return this;
		}

		public void setFirstChild(AST c) {
		}

		public void setNextSibling(AST n) {
		}

		public string getText() {
			return "<ASTNULL>";
		}

		public void setText(string text) {
		}

		public int getNumberOfChildren() {
			return 0;
		}

		public void initialize(int t, string txt) {
		}

		public void initialize(AST t) {
		}

		public void initialize(Token t) {
		}

		public string ToStringTree() {
			return getText();
		}

		public override string ToString() {
			return getText();
		}
	}
}
