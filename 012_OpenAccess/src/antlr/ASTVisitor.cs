/*
 * Declares a visitor with one visit method taking an AST node.
 */
namespace antlr {
using AST = antlr.collections.AST;

	public interface ASTVisitor 
	{
		void visit(AST node);
	}
}
