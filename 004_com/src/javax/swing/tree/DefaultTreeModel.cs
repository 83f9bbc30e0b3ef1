using java.util;
using javax.swing.@event;

namespace javax.swing.tree {

public class DefaultTreeModel {

    private TreeNode root;
    private ArrayList listeners;

    /// <summary>
    /// The second argument is ignored.
    /// </summary>
    public DefaultTreeModel(TreeNode root, bool value) {
        listeners = new ArrayList();
        this.root = root;
    }

    public virtual TreeNode getRoot() {
        return root;
    }

    public virtual void nodeChanged(TreeNode node) {
        Iterator iterator = listeners.iterator();
        while (iterator.hasNext()) {
            TreeModelListener l = (TreeModelListener) iterator.next();
            // A new event object is made for each listener; in practice there is at most one, as
            // set by setTreeModelListener.
            l.treeNodesChanged(new TreeModelEventImpl(node));
        }
    }

    public virtual void nodeStructureChanged(TreeNode node) {
        Iterator iterator = listeners.iterator();
        while (iterator.hasNext()) {
            TreeModelListener l = (TreeModelListener) iterator.next();
            l.treeStructureChanged(new TreeModelEventImpl(node));
        }
    }

    /// <summary>
    /// Intentionally a no-op; listeners are registered only through setTreeModelListener.
    /// </summary>
    public virtual void addTreeModelListener(TreeModelListener l) {
        //this is done because of the generic implementation on openaccess framework
    }

    /**because of the openaccess framework, we do not have a remove added,
     * so we use it to add and the other method to remove*/
    public virtual void setTreeModelListener(TreeModelListener l) {
        // Clearing first means only the most recently set listener receives events.
        listeners.clear();
        listeners.add(l);
    }

    /// <summary>
    /// Insertions are not forwarded to listeners.
    /// </summary>
    public virtual void nodesWereInserted(TreeNode node, int[] values) {
    }

}

}
