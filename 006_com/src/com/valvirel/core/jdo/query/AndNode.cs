namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// All children must hold. Nested nodes of the same kind are merged into one when normalized,
	/// so a and b and c is one node with three children.
	/// </summary>
	public class AndNode : Node
	{
		public AndNode()
		{
		}

		public AndNode(Node l, Node r)
		{
			this.childList = l;
			l.next = r;
			r.next = null;
			setParentOnChildren();
		}

		/// <summary>
		/// A new empty node of this kind.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public virtual AndNode createInstance()
		{
			AndNode result = new AndNode();
			return result;
		}

		[com.ms.vjsharp.cor.JavaFlags(4)]
		public override void normalizeImp()
		{
			base.normalizeImp();
			// Children of a child of the very same kind take that child's place.
			Node prev = null;
			Node c = this.childList;
			while (c != null)
			{
				if (c.GetType() == this.GetType() && c.childList != null)
				{
					Node first = c.childList;
					Node last = first;
					first.parent = this;
					while (last.next != null)
					{
						last = last.next;
						last.parent = this;
					}
					last.next = c.next;
					if (prev == null)
					{
						this.childList = first;
					}
					else
					{
						prev.next = first;
					}
					prev = last;
					c = last.next;
				}
				else
				{
					prev = c;
					c = c.next;
				}
			}
		}

		public override object accept(NodeVisitor visitor, object[] results)
		{
			object result = visitor.visitAndNode(this, results);
			return result;
		}

		public override object arrive(NodeVisitor v, object msg)
		{
			object result = v.arriveAndNode(this, msg);
			return result;
		}
	}
}
