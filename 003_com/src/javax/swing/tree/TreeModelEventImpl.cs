/*
 * Wraps a single tree node as a tree-model event whose children array holds only that node, and
 * sends cloning and string conversion through the runtime's object helpers.
 */
namespace javax.swing.tree
{
	using com.ms.vjsharp.lang;
	using com.ms.vjsharp.cor;
	
	[JavaFlags(32)]
	[JavaInterfaces("1;javax/swing/event/TreeModelEvent;")]
	public class TreeModelEventImpl:javax.swing.@event.TreeModelEvent
	{
		[JavaFlags(0)]
		public TreeNode[] nodes;
		
		[JavaFlags(0)]
		public TreeModelEventImpl(TreeNode node)
		{
			TreeModelEventImpl tempOuterInstance = this;
			int tempLength0 = 1;
			if (tempLength0 < 0)
				throw new java.lang.NegativeArraySizeException();
			tempOuterInstance.nodes = new TreeNode[tempLength0];
			// The array always has length one, so getChildren yields just the constructor's node,
			// even null.
			nodes[0] = node;
		}
		
		public virtual object[] getChildren()
		{
			object[] result = nodes;
			return result;
		}
		
		[JavaFlags(4227076)]
		[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		public new virtual object MemberwiseClone()
		{
			ObjectImpl.clone(this);
			// This shallow copy shares the same nodes array with the original.
			object result = base.MemberwiseClone();
			return result;
		}
		
		[JavaFlags(4227073)]
		public  override string ToString()
		{
			string result = ObjectImpl.jloToString(this);
			return result;
		}
	}
}
