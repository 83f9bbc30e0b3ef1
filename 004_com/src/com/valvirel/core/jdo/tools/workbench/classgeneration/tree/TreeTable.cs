/*
 * Represents one JDBC table as a tree node whose children are one TreeColumn per table column.
 * They are built once in the constructor, in column order. Its parent is the first-level node. It
 * also keeps a back link to the TreeLevel2 that wraps it, which that node's constructor sets.
 */
using com.valvirel.core.jdbc.metadata;
using com.valvirel.core.jdo.tools.workbench.model;
using java.lang;
using java.util;

using javax.swing.tree;

namespace com.valvirel.core.jdo.tools.workbench.classgeneration.tree
{
    public class TreeTable : TreeNode
    {
        private TreeLevel1 treeRoot;
        private JdbcTable jdbcTable;
        private ArrayList cols;
        /// <summary>
        /// Back link set by TreeLevel2; null until a node wraps this table.
        /// </summary>
        private TreeLevel2 treeLevel2;

        /// <summary>
        /// Column nodes are built only here, so the list reflects the table's columns at
        /// construction time.
        /// </summary>
        public TreeTable(TreeLevel1 treeRoot, JdbcTable jdbcTable)
        {
            cols = new ArrayList();
            this.treeRoot = treeRoot;
            this.jdbcTable = jdbcTable;
            for (int i = 0; i < jdbcTable.cols.Length; i++)
            {
                JdbcColumn column = jdbcTable.cols[i];
                cols.add(new TreeColumn(this, column));
            }
        }

        public virtual ArrayList getCols()
        {
            ArrayList ret = cols;
            return ret;
        }

        public virtual JdbcTable getJdbcTable()
        {
            JdbcTable ret = jdbcTable;
            return ret;
        }

        public override string ToString()
        {
            string ret = jdbcTable.name;
            return ret;
        }

        /// <summary>
        /// Returns -1 for a node that is not one of this table's column nodes.
        /// </summary>
        public virtual int getIndex(TreeNode node)
        {
            int ret = cols.indexOf(node);
            return ret;
        }

        public virtual TreeNode getChildAt(int childIndex)
        {
            TreeNode ret = (TreeNode)cols.get(childIndex);
            return ret;
        }

        public virtual int getChildCount()
        {
            int ret = cols.size();
            return ret;
        }

        public virtual TreeNode getParent()
        {
            TreeNode ret = treeRoot;
            return ret;
        }

        public virtual bool getAllowsChildren()
        {
            bool ret = true;
            return ret;
        }

        /// <summary>
        /// Always reports a branch, even for a table with no columns, so the tree shows it as
        /// expandable.
        /// </summary>
        public virtual bool isLeaf()
        {
            bool ret = false;
            return ret;
        }

        public virtual Enumeration children()
        {
            Enumeration ret = java.util.Collections.enumeration(cols);
            return ret;
        }

        public virtual TreeLevel2 getTreeLevel2()
        {
            TreeLevel2 ret = treeLevel2;
            return ret;
        }

        public virtual void setTreeLevel2(TreeLevel2 treeLevel2)
        {
            this.treeLevel2 = treeLevel2;
        }
    }
}
