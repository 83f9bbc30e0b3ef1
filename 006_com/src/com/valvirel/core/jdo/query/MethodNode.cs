namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// A method called on the first child with the other children as arguments, such as
	/// toLowerCase on a string field or contains on a collection field.
	/// </summary>
	public class MethodNode : Node
	{
		public const System.String TO_LOWER_CASE = "toLowerCase";
		public const System.String CONTAINS = "contains";

		public System.String name;

		public MethodNode(System.String name, Node target)
		{
			this.name = name;
			this.childList = target;
			target.next = null;
			setParentOnChildren();
		}

		public virtual void addArg(Node arg)
		{
			Node c = this.childList;
			while (c.next != null)
			{
				c = c.next;
			}
			c.next = arg;
			arg.next = null;
			arg.parent = this;
		}

		public override object accept(NodeVisitor visitor, object[] results)
		{
			object result = visitor.visitMethodNode(this, results);
			return result;
		}

		public override object arrive(NodeVisitor v, object msg)
		{
			object result = v.arriveMethodNode(this, msg);
			return result;
		}

		public override System.String ToString()
		{
			System.String result = base.ToString() + " " + this.name;
			return result;
		}
	}
}
