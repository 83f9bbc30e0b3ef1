/*
 * Declares callbacks for tree changes: nodes changed, removed or inserted, and a whole structure
 * change. Each callback receives a TreeModelEvent.
 */
namespace javax.swing.@event
{
	
	[com.ms.vjsharp.cor.JavaInterface]
	public interface TreeModelListener
	{
		
		void  treeNodesChanged(javax.swing.@event.TreeModelEvent e);
		
		void  treeNodesRemoved(javax.swing.@event.TreeModelEvent e);
		
		void  treeNodesInserted(javax.swing.@event.TreeModelEvent e);
		
		void  treeStructureChanged(javax.swing.@event.TreeModelEvent e);
		
		
	}
	
}
