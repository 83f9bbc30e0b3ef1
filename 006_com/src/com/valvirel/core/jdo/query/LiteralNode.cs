namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// A literal value kept as its text; type says how to read it.
	/// </summary>
	public class LiteralNode : LeafNode
	{
		/// <summary>
		/// A string or character text, without its quotes.
		/// </summary>
		public const int TYPE_STRING = 1;
		/// <summary>
		/// "true" or "false".
		/// </summary>
		public const int TYPE_BOOLEAN = 3;
		/// <summary>
		/// An integral number.
		/// </summary>
		public const int TYPE_LONG = 5;
		/// <summary>
		/// A number with a fraction or an exponent.
		/// </summary>
		public const int TYPE_DOUBLE = 7;
		/// <summary>
		/// The null reference (nil).
		/// </summary>
		public const int TYPE_NULL = 8;

		public int type;
		public System.String value;

		public LiteralNode(Node parent, int type, System.String value)
		{
			this.parent = parent;
			this.type = type;
			this.value = value;
		}

		public override object accept(NodeVisitor visitor, object[] results)
		{
			object result = visitor.visitLiteralNode(this, results);
			return result;
		}

		public override object arrive(NodeVisitor v, object msg)
		{
			object result = v.arriveLiteralNode(this, msg);
			return result;
		}

		public override System.String ToString()
		{
			System.String result = base.ToString() + " " + this.type + " '" + this.value + "'";
			return result;
		}
	}
}
