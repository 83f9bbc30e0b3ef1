namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// An indexed element: the first child is the array or list, the second the index.
	/// </summary>
	public class ArrayNode : Node
	{
		public ArrayNode()
		{
		}

		public override object arrive(NodeVisitor v, object msg)
		{
			object result = v.arriveArrayNode(this, msg);
			return result;
		}
	}
}
