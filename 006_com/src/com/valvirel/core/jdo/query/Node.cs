using System;

namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// A node of a parsed query. Filter, result, grouping and ordering expressions are trees of
	/// nodes in first-child/next-sibling form: childList is the first child, the others follow
	/// through next, and every child points back at its parent.
	/// Three walks are offered: accept hands a visitor the results of the children (bottom up),
	/// arrive lets a visitor decide itself how to descend (top down) and visit evaluates in memory.
	/// The base class is transparent: a node without its own visitor method passes the walk on to
	/// its first child.
	/// </summary>
	public class Node
	{
		public Node parent;
		public Node childList;
		public Node next;

		public Node()
		{
		}

		/// <summary>
		/// Points every child at this node.
		/// </summary>
		public virtual void setParentOnChildren()
		{
			for (Node c = this.childList; c != null; c = c.next)
			{
				c.parent = this;
			}
		}

		/// <summary>
		/// Puts nw where old stands among this node's children, keeping the order of the others.
		/// </summary>
		public virtual void replaceChild(Node old, Node nw)
		{
			nw.next = old.next;
			nw.parent = this;
			if (this.childList == old)
			{
				this.childList = nw;
			}
			else
			{
				Node c = this.childList;
				while (c.next != old)
				{
					c = c.next;
				}
				c.next = nw;
			}
		}

		/// <summary>
		/// Simplifies the tree below and at this node. Children are done first; a child may replace
		/// itself in this node, so the next sibling is taken before each one is done.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public virtual void normalizeImp()
		{
			Node c = this.childList;
			while (c != null)
			{
				Node n = c.next;
				c.normalizeImp();
				c = n;
			}
		}

		/// <summary>
		/// Binds the names below this node to the model: fields of cmd, parameters and variables of
		/// comp. A child may replace itself in this node while doing so. ordering is true for the
		/// expressions of an ordering.
		/// </summary>
		public virtual void resolve(QueryParser comp, com.valvirel.core.metadata.ClassMetaData cmd, bool ordering)
		{
			Node c = this.childList;
			while (c != null)
			{
				Node n = c.next;
				c.resolve(comp, cmd, ordering);
				c = n;
			}
		}

		/// <summary>
		/// Visits this node with the results of its children; a node of no own kind gives the
		/// result of its single child.
		/// </summary>
		public virtual object accept(NodeVisitor visitor, object[] results)
		{
			object result = (results == null || results.Length == 0) ? null : results[0];
			return result;
		}

		/// <summary>
		/// In-memory evaluation of this node against obj.
		/// </summary>
		public virtual Field visit(MemVisitor visitor, object obj)
		{
			Field result = this.childList == null ? null : this.childList.visit(visitor, obj);
			return result;
		}

		/// <summary>
		/// Lets v handle this node, giving it msg.
		/// </summary>
		public virtual object arrive(NodeVisitor v, object msg)
		{
			object result = this.childList == null ? null : this.childList.arrive(v, msg);
			return result;
		}

		public override System.String ToString()
		{
			System.String result = this.GetType().Name;
			return result;
		}
	}
}
