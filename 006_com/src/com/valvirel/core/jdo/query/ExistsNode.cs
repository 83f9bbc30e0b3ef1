namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// exists v in collection: condition. The first child is the VarBindingNode of v, the second
	/// the condition.
	/// </summary>
	public class ExistsNode : Node
	{
		public ExistsNode(VarBindingNode binding, Node condition)
		{
			this.childList = binding;
			binding.next = condition;
			condition.next = null;
			setParentOnChildren();
		}

		public override object arrive(NodeVisitor v, object msg)
		{
			object result = v.arriveExistsNode(this, msg);
			return result;
		}
	}
}
