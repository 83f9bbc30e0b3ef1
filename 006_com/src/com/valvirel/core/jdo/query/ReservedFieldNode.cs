namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// A reserved name, "this": the candidate instance. A path that starts with it, such as
	/// this.name or x.name for the extent iterator x, has the rest of the path as its child and
	/// comes down to that child when normalized.
	/// </summary>
	public class ReservedFieldNode : Node
	{
		public const int TYPE_THIS = 1;

		public int type;
		public System.String name;
		/// <summary>
		/// The candidate class, once resolved.
		/// </summary>
		public com.valvirel.core.metadata.ClassMetaData cmd;

		public ReservedFieldNode(int type, System.String name)
		{
			this.type = type;
			this.name = name;
		}

		public override void resolve(QueryParser comp, com.valvirel.core.metadata.ClassMetaData cmd, bool ordering)
		{
			this.cmd = cmd;
			base.resolve(comp, cmd, ordering);
		}

		[com.ms.vjsharp.cor.JavaFlags(4)]
		public override void normalizeImp()
		{
			base.normalizeImp();
			if (this.childList != null && this.parent != null)
			{
				this.parent.replaceChild(this, this.childList);
			}
		}

		public override object arrive(NodeVisitor v, object msg)
		{
			object result = v.arriveReservedFieldNode(this, msg);
			return result;
		}

		public override System.String ToString()
		{
			System.String result = base.ToString() + " " + this.name;
			return result;
		}
	}
}
