namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// An argument list of a method call; the children are the arguments.
	/// </summary>
	public class ArgNode : Node
	{
		public ArgNode()
		{
		}

		public override object arrive(NodeVisitor v, object msg)
		{
			object result = v.arriveArgNode(this, msg);
			return result;
		}
	}
}
