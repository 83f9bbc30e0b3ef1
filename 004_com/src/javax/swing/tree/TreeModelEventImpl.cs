/*
 * Wraps one tree node as a tree-model event whose children array holds only that node.
 */
using System;
using com.ms.vjsharp.cor;
using com.ms.vjsharp.lang;

namespace javax.swing.tree
{
	[JavaInterfaces("1;javax/swing/event/TreeModelEvent;")]
	[JavaFlags(0x20)]
	public class TreeModelEventImpl : javax.swing.@event.TreeModelEvent
	{
		[JavaFlags(0)]
			public TreeNode[] nodes;
		
		[JavaFlags(0)]
		public TreeModelEventImpl(TreeNode node) 
		{
			{
				int i;
				i = 1;
				if (i < 0)
				{
					throw new java.lang.NegativeArraySizeException();
				}

				nodes = new TreeNode[i];

				// The array length is fixed at one, so the node always sits at index zero.
				nodes[0] = node;
			}
		}
		
		public virtual object[] getChildren() 
		{
			// Returns the backing array itself, so writes by callers change this event's nodes.
			return nodes;
		}

		[JavaFlags(0x408005)]
		[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		public virtual object MemberwiseClone()
		{
			ObjectImpl.clone(this);
			// The shallow copy shares the nodes array with this event.
			return base.MemberwiseClone();
		}
		[JavaFlags(0x408001)]
		public override String ToString()
		{
			return ObjectImpl.jloToString(this);
		}
	} /* class TreeModelEventImpl */
} /* namespace javax.swing.tree */
