// Stand-in for antlr 2.7's runtime class antlr.ASTPair (no served package carries antlr 2's API);
// written from its callers in 012_OpenAccess/src/OpenAccess/RT/OQL/OQLParser.cs.
namespace antlr {
	using AST = antlr.collections.AST;

	/// <summary>
	/// The tree a rule is building: its root and the last child added, to which the next one is
	/// linked.
	/// </summary>
	public class ASTPair {
		public AST root;
		public AST child;

		public void advanceChildToEnd() {
			if (child != null) {
				while (child.getNextSibling() != null) {
					child = child.getNextSibling();
				}
			}
		}

		public override string ToString() {
			string r = root == null ? "null" : root.getText();
			string c = child == null ? "null" : child.getText();
			return "[" + r + "," + c + "]";
		}
	}
}
