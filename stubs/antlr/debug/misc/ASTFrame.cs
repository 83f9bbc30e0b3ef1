// Stand-in for antlr 2.7's runtime class antlr.debug.misc.ASTFrame (no served package carries antlr
// 2's API); written from its caller OQLParser.parseOQL (012_OpenAccess/src/OpenAccess/RT/OQL), which
// shows a query's tree when the query asks for debugging.
namespace antlr.debug.misc {
	using AST = antlr.collections.AST;

	/// <summary>
	/// A window showing a tree of AST nodes, each node labelled with its text.
	/// </summary>
	public class ASTFrame : System.Windows.Forms.Form {
		public ASTFrame(string title, AST tree) {
			Text = title;
			Width = 600;
			Height = 500;
			System.Windows.Forms.TreeView view = new System.Windows.Forms.TreeView();
			view.Dock = System.Windows.Forms.DockStyle.Fill;
			for (AST t = tree; t != null; t = t.getNextSibling()) {
				view.Nodes.Add(makeNode(t));
			}
			view.ExpandAll();
			Controls.Add(view);
		}

		private static System.Windows.Forms.TreeNode makeNode(AST t) {
			System.Windows.Forms.TreeNode node = new System.Windows.Forms.TreeNode(t.getText());
			for (AST c = t.getFirstChild(); c != null; c = c.getNextSibling()) {
				node.Nodes.Add(makeNode(c));
			}
			return node;
		}
	}
}
