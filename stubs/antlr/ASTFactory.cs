// Stand-in for antlr 2.7's runtime class antlr.ASTFactory (no served package carries antlr 2's API);
// written from its callers, the OQL parser in 012_OpenAccess/src/OpenAccess/RT/OQL/OQLParser.cs.
namespace antlr {
	using AST = antlr.collections.AST;
	using ASTArray = antlr.collections.impl.ASTArray;

	/// <summary>
	/// Creates the parser's tree nodes, of CommonAST or of the class named by setASTNodeType, and
	/// links them as the rules ask.
	/// </summary>
	public class ASTFactory {
		private System.Type nodeType = typeof(CommonAST);
		private int maxNodeType;

		/// <summary>
		/// t is a full class name such as "OpenAccess.RT.OQLAST"; the class must derive from
		/// CommonAST-like AST classes and have a public constructor without arguments.
		/// </summary>
		public void setASTNodeType(string t) {
			System.Type type = System.Type.GetType(t);
			if (type == null) {
				foreach (System.Reflection.Assembly a in System.AppDomain.CurrentDomain.GetAssemblies()) {
					type = a.GetType(t);
					if (type != null) {
						break;
					}
				}
			}
			if (type == null || !typeof(AST).IsAssignableFrom(type)) {
				throw new System.ArgumentException("Can't find/access AST Node type " + t);
			}
			nodeType = type;
		}

		/// <summary>
		/// The highest token type of the grammar. Every node here is of the one node class, so there
		/// is no table of classes per type to size by it; the value is only kept.
		/// </summary>
		public void setMaxNodeType(int t) {
			maxNodeType = t;
		}

		public virtual AST create() {
			return (AST)System.Activator.CreateInstance(nodeType);
		}

		public virtual AST create(int type, string txt) {
			AST t = create();
			t.initialize(type, txt);
			return t;
		}

		public virtual AST create(Token tok) {
			AST t = create();
			t.initialize(tok);
			return t;
		}

		/// <summary>
		/// Adds child after the last child of the current tree, or makes it the root of an empty one.
		/// </summary>
		public virtual void addASTChild(ASTPair currentAST, AST child) {
			if (child != null) {
				if (currentAST.root == null) {
					currentAST.root = child;
				} else {
					if (currentAST.child == null) {
						currentAST.root.setFirstChild(child);
					} else {
						currentAST.child.setNextSibling(child);
					}
				}
				currentAST.child = child;
				currentAST.advanceChildToEnd();
			}
		}

		/// <summary>
		/// Puts root above the tree built so far, which becomes its first child.
		/// </summary>
		public virtual void makeASTRoot(ASTPair currentAST, AST root) {
			if (root != null) {
				root.addChild(currentAST.root);
				currentAST.child = currentAST.root;
				currentAST.advanceChildToEnd();
				currentAST.root = root;
			}
		}

		/// <summary>
		/// Builds a tree of nodes[0] with the other nodes as its children; null nodes are skipped and
		/// a null root makes the first child the root.
		/// </summary>
		public virtual AST make(params AST[] nodes) {
			if (nodes == null || nodes.Length == 0) {
				return null;
			}
			AST root = nodes[0];
			AST tail = null;
			if (root != null) {
				root.setFirstChild(null);
			}
			for (int i = 1; i < nodes.Length; i++) {
				if (nodes[i] == null) {
					continue;
				}
				if (root == null) {
					root = tail = nodes[i];
				} else if (tail == null) {
					root.setFirstChild(nodes[i]);
					tail = root.getFirstChild();
				} else {
					tail.setNextSibling(nodes[i]);
					tail = tail.getNextSibling();
				}
				while (tail.getNextSibling() != null) {
					tail = tail.getNextSibling();
				}
			}
			return root;
		}

		public virtual AST make(ASTArray nodes) {
			AST[] a = new AST[nodes.size];
			System.Array.Copy(nodes.array, a, nodes.size);
			return make(a);
		}
	}
}
