namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// An import: the full name of one class, or of a namespace when all is set (import a.b.*).
	/// </summary>
	public class ImportNode : Node
	{
		public System.String name;
		public bool all;

		public ImportNode()
		{
		}

		/// <summary>
		/// The name without its namespace, the part the query uses; null for an import of all.
		/// </summary>
		public virtual System.String getClassName()
		{
			if (this.all)
			{
				return null;
			}
			int i = this.name.LastIndexOf('.');
			System.String result = i < 0 ? this.name : this.name.Substring(i + 1);
			return result;
		}

		public override object arrive(NodeVisitor v, object msg)
		{
			object result = v.arriveImportNode(this, msg);
			return result;
		}

		public override System.String ToString()
		{
			System.String result = base.ToString() + " " + this.name + (this.all ? ".*" : "");
			return result;
		}
	}
}
