/*
 * Declares a read-only tree node with leaf and allows-children flags, child count, index lookup,
 * an enumeration of children, and access to a child by index.
 */
namespace javax.swing.tree
{
	using System;
	
	[com.ms.vjsharp.cor.JavaInterface]
	public interface TreeNode
	{
		
		System.Boolean isLeaf();
		
		System.Boolean getAllowsChildren();
		
		System.Int32 getChildCount();
		
		System.Int32 getIndex(javax.swing.tree.TreeNode child);
		
		java.util.Enumeration children();
		
		javax.swing.tree.TreeNode getChildAt(System.Int32 childIndex);
		
		
	}
	
}
