/*
 * Represents one database column as a leaf in a Swing tree model. It holds the column and the
 * table it belongs to, and shows the column's name as its label. It has no children, and it
 * reports as its parent the node returned by the table's getTreeLevel2.
 */
namespace com.valvirel.core.jdo.tools.workbench.classgeneration.tree
{
    using System;
    using OpenAccess.RT;
    using com.valvirel.core.jdbc.metadata;
    using javax.swing.tree;

	/// <summary> TreeColumn model. The name of the column plus the
	/// parenting TreeTable.
/// </summary>
    [com.ms.vjsharp.cor.JavaInterfaces("1;javax/swing/tree/TreeNode;")]
    public class TreeColumn : TreeNode
    {
        private JdbcColumn jdbcColumn;
        private TreeTable treeTable;

        public TreeColumn(TreeTable treeTable, JdbcColumn jdbcColumn)
        {
            this.jdbcColumn = jdbcColumn;
            this.treeTable = treeTable;
        }

        /// <summary> Getter for the JdbcColumn variable.
        ///
        /// </summary>
        public virtual JdbcColumn getJdbcColumn()
        {
            return jdbcColumn;
        }

        public override System.String ToString()
        {
            // The tree label is the column's name, so jdbcColumn must be non-null here.
            return jdbcColumn.name;
        }

        public virtual int getIndex(TreeNode node)
        {
            // A leaf has no children, so every node is reported as not found.
            int result = -1;

            return result;
        }

        public virtual TreeNode getChildAt(int childIndex)
        {
            TreeNode result = null;

            return result;
        }

        public virtual int getChildCount()
        {
            int result = 0;

            return result;
        }

        public virtual TreeNode getParent()
        {
            TreeNode result = null;

            // The parent is whatever node the table returns from getTreeLevel2, not the TreeTable
            // object itself.
            result = treeTable.getTreeLevel2();
            return result;
        }

        public virtual bool getAllowsChildren()
        {
            bool result = false;

            return result;
        }

        public virtual bool isLeaf()
        {
            // Together with getAllowsChildren returning false, a child count of zero and a null
            // children enumeration, this keeps the node a leaf.
            bool result = true;

            return result;
        }

        public virtual java.util.Enumeration children()
        {
            java.util.Enumeration result = null;

            return result;
        }

        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
        [com.ms.vjsharp.cor.JavaFlags(4227077)]
        public virtual System.Object MemberwiseClone()
        {
            com.ms.vjsharp.lang.ObjectImpl.clone(this);
            System.Object object_Renamed;

            object_Renamed = base.MemberwiseClone();
            return object_Renamed;
        }
    }
}
