namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// A prefix operator applied to the child: logical not, arithmetic minus or plus, absolute
	/// value.
	/// </summary>
	public class UnaryOpNode : UnaryNode
	{
		public const int OP_NOT = 1;
		public const int OP_MINUS = 2;
		public const int OP_PLUS = 3;
		public const int OP_ABS = 4;

		public int op;

		public UnaryOpNode(Node child, int op) : base(child)
		{
			this.op = op;
		}

		public override object accept(NodeVisitor visitor, object[] results)
		{
			object result = visitor.visitUnaryOpNode(this, results);
			return result;
		}

		public override object arrive(NodeVisitor v, object msg)
		{
			object result = v.arriveUnaryOpNode(this, msg);
			return result;
		}

		public override System.String ToString()
		{
			System.String result = base.ToString() + " op " + this.op;
			return result;
		}
	}
}
