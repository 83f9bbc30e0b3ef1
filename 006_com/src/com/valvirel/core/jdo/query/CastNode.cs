namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// A cast to the persistent class named className, as in ((Employee)x).salary. Once resolved it
	/// is a step of a path: its child, the rest of the path, is evaluated in the class cast to.
	/// </summary>
	public class CastNode : Node
	{
		public System.String className;
		public com.valvirel.core.metadata.ClassMetaData cmd;

		public CastNode(System.String className)
		{
			this.className = className;
		}

		public override void resolve(QueryParser comp, com.valvirel.core.metadata.ClassMetaData cmd, bool ordering)
		{
			this.cmd = comp.findClassMetaData(this.className);
			if (this.cmd == null)
			{
				throw comp.queryException("Class \"" + this.className + "\" not found in meta data.");
			}
			base.resolve(comp, this.cmd, ordering);
		}

		public override object arrive(NodeVisitor v, object msg)
		{
			object result = v.arriveCastNode(this, msg);
			return result;
		}

		public override System.String ToString()
		{
			System.String result = base.ToString() + " " + this.className;
			return result;
		}
	}
}
