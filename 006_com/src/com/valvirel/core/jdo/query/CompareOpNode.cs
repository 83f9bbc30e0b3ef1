namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// An ordering comparison of left with right.
	/// </summary>
	public class CompareOpNode : BinaryNode
	{
		/// <summary>
		/// These are ordering operators only. Equality and inequality are separate node types.
		/// </summary>
		public const int GT = 1;
		public const int LT = 2;
		public const int GE = 3;
		public const int LE = 4;

		public int op;

		public CompareOpNode(Node left, Node right, int op) : base(left, right)
		{
			this.op = op;
		}

		public override object accept(NodeVisitor visitor, object[] results)
		{
			object result = visitor.visitCompareOpNode(this, results);
			return result;
		}

		public override object arrive(NodeVisitor v, object msg)
		{
			object result = v.arriveCompareOpNode(this, msg);
			return result;
		}

		public override System.String ToString()
		{
			System.String s;
			switch (this.op)
			{
				case GT: s = ">"; break;
				case LT: s = "<"; break;
				case GE: s = ">="; break;
				case LE: s = "<="; break;
				// An unknown op code shows as its number, so printing never fails.
				default: s = "op " + this.op; break;
			}
			System.String result = base.ToString() + " " + s;
			return result;
		}
	}
}
