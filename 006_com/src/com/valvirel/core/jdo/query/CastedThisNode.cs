namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// The candidate instance seen as the subclass cmd.
	/// </summary>
	public class CastedThisNode : Node
	{
		public com.valvirel.core.metadata.ClassMetaData cmd;

		public CastedThisNode(com.valvirel.core.metadata.ClassMetaData cmd)
		{
			this.cmd = cmd;
		}

		public override object arrive(NodeVisitor v, object msg)
		{
			object result = v.arriveCastedThisNode(this, msg);
			return result;
		}
	}
}
