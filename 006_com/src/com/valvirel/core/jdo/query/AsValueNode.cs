namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// The name a result expression is given, as in "x.name as n".
	/// </summary>
	public class AsValueNode : LeafNode
	{
		public System.String value;

		public AsValueNode(System.String value)
		{
			this.value = value;
		}

		public override object accept(NodeVisitor visitor, object[] results)
		{
			object result = visitor.visitAsValueNode(this, results);
			return result;
		}

		public override object arrive(NodeVisitor v, object msg)
		{
			object result = v.arriveAsValueNode(this, msg);
			return result;
		}
	}
}
