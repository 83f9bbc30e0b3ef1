// Stand-in for antlr 2.7's runtime interface antlr.collections.AST (no served package carries antlr
// 2's API); written from its callers, the OQL parser and tree walkers in 012_OpenAccess/src/OpenAccess/RT.
namespace antlr.collections {
	/// <summary>
	/// A tree node in child-sibling form: each node knows its first child and its next sibling.
	/// </summary>
	public interface AST {
		int Type { get; set; }

		void addChild(AST c);

		AST getFirstChild();

		AST getNextSibling();

		void setFirstChild(AST c);

		void setNextSibling(AST n);

		string getText();

		void setText(string text);

		int getNumberOfChildren();

		void initialize(int t, string txt);

		void initialize(AST t);

		void initialize(Token t);

		string ToStringTree();
	}
}
