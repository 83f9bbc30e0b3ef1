// Stand-in for antlr 2.7's runtime class antlr.CommonAST (no served package carries antlr 2's API);
// written from its callers, OpenAccess.RT.OQLAST and the OQL parser in 012_OpenAccess/src/OpenAccess/RT.
namespace antlr {
	using AST = antlr.collections.AST;

	/// <summary>
	/// An AST node that keeps its token type and text.
	/// </summary>
	public class CommonAST : BaseAST {
		private int ttype = Token.INVALID_TYPE;
		private string text;

		public CommonAST() {
		}

		public CommonAST(Token tok) {
			initialize(tok);
		}

		public override int Type {
			get { return ttype; }
			set { ttype = value; }
		}

		public override string getText() {
			return text;
		}

		public override void setText(string text) {
			this.text = text;
		}

		public override void initialize(int t, string txt) {
			Type = t;
			setText(txt);
		}

		public override void initialize(AST t) {
			setText(t.getText());
			Type = t.Type;
		}

		public override void initialize(Token tok) {
			setText(tok.getText());
			Type = tok.Type;
		}
	}
}
