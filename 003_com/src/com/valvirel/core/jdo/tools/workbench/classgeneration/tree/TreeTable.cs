/*
 * Exposes a JDBC table as a Swing tree node whose children are TreeColumn wrappers, one per
 * column, built once in the constructor. TreeLevel2 stores itself here as a back-reference and
 * delegates to this node when it is not showing a generated class.
 */
namespace com.valvirel.core.jdo.tools.workbench.classgeneration.tree
{
	using System;
	using com.ms.vjsharp.cor;
	using com.valvirel.core.jdbc.metadata;
	using TreeNode = javax.swing.tree.TreeNode;

	[JavaInterfaces("1;javax/swing/tree/TreeNode;")]
	public class TreeTable : TreeNode
	{
  	
		private TreeLevel1 treeRoot;
		private JdbcTable jdbcTable;
		private java.util.ArrayList cols;
		private TreeLevel2 treeLevel2;

		public TreeTable(TreeLevel1 treeRoot, JdbcTable jdbcTable)
		{
			cols = new java.util.ArrayList();
			this.treeRoot = treeRoot;
			this.jdbcTable = jdbcTable;
			// Columns are wrapped in table order, so child index i corresponds to
			// jdbcTable.cols[i]; the list is built only here.
			for (int i = 0; i < jdbcTable.cols.Length; i++)
			{
				JdbcColumn col = jdbcTable.cols[i];
				cols.add(new TreeColumn(this, col));
			}
		}

		/// <summary>
		/// Returns the live list backing the children, so changes to it change what the tree shows.
		/// </summary>
		public virtual java.util.ArrayList getCols()
		{
			return cols;
		}

		public virtual JdbcTable getJdbcTable()
		{
			return jdbcTable;
		}

		public override System.String ToString()
		{
			return jdbcTable.name;
		}

		public virtual int getIndex(TreeNode node)
		{
			return cols.indexOf(node);
		}

		public virtual TreeNode getChildAt(int childIndex)
		{
			return (TreeNode) cols.get(childIndex);
		}

		public virtual int getChildCount()
		{
			return cols.size();
		}

		public virtual TreeNode getParent()
		{
			return treeRoot;
		}

		public virtual bool getAllowsChildren()
		{
			return true;
		}

		/// <summary>
		/// Always reported as a branch, even when the table has zero columns.
		/// </summary>
		public virtual bool isLeaf()
		{
			return false;
		}

		public virtual java.util.Enumeration children()
		{
			return java.util.Collections.enumeration(cols);
		}

		public virtual TreeLevel2 getTreeLevel2()
		{
			return treeLevel2;
		}

		public virtual void  setTreeLevel2(TreeLevel2 treeLevel2)
		{
			this.treeLevel2 = treeLevel2;
		}

		[JavaFlags(4227076)]
		[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		public virtual System.Object MemberwiseClone()
		{
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}
	}
}
