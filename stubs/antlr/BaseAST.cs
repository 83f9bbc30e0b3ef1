// Stand-in for antlr 2.7's runtime class antlr.BaseAST (no served package carries antlr 2's API);
// the tree links every AST node shares, written from the callers in 012_OpenAccess/src/OpenAccess/RT.
namespace antlr {
	using AST = antlr.collections.AST;

	public abstract class BaseAST : AST {
		protected BaseAST down;
		protected BaseAST right;

		public abstract int Type { get; set; }

		public abstract string getText();

		public abstract void setText(string text);

		public abstract void initialize(int t, string txt);

		public abstract void initialize(AST t);

		public abstract void initialize(Token t);

		/// <summary>
		/// Appends c after the last child; a null c is ignored.
		/// </summary>
		public virtual void addChild(AST node) {
			if (node == null) {
				return;
			}
			BaseAST t = down;
			if (t != null) {
				while (t.right != null) {
					t = t.right;
				}
				t.right = (BaseAST)node;
			} else {
				down = (BaseAST)node;
			}
		}

		public virtual AST getFirstChild() {
			return down;
		}

		public virtual AST getNextSibling() {
			return right;
		}

		public virtual void setFirstChild(AST c) {
			down = (BaseAST)c;
		}

		public virtual void setNextSibling(AST n) {
			right = (BaseAST)n;
		}

		public virtual int getNumberOfChildren() {
			int n = 0;
			for (BaseAST t = down; t != null; t = t.right) {
				n++;
			}
			return n;
		}

		public override string ToString() {
			return getText();
		}

		/// <summary>
		/// LISP-like form of this node and its children, e.g. " ( = name 'x' )".
		/// </summary>
		public virtual string ToStringTree() {
			System.Text.StringBuilder buf = new System.Text.StringBuilder();
			if (down != null) {
				buf.Append(" (");
			}
			buf.Append(' ').Append(ToString());
			for (BaseAST t = down; t != null; t = t.right) {
				buf.Append(t.ToStringTree());
			}
			if (down != null) {
				buf.Append(" )");
			}
			return buf.ToString();
		}
	}
}
