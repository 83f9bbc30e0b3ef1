// Stand-in for antlr 2.7's runtime class antlr.collections.impl.ASTArray (no served package carries
// antlr 2's API); written from its callers in 012_OpenAccess/src/OpenAccess/RT/OQL/OQLParser.cs.
namespace antlr.collections.impl {
	using AST = antlr.collections.AST;

	/// <summary>
	/// The nodes of a tree built in one piece: the root first, then its children in order.
	/// </summary>
	public class ASTArray {
		public int size = 0;
		public AST[] array;

		public ASTArray(int capacity) {
			array = new AST[capacity];
		}

		public ASTArray add(AST node) {
			array[size++] = node;
			return this;
		}
	}
}
