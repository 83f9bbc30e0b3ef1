namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// A declared query variable: its type name and identifier, and once resolved the class it
	/// ranges over.
	/// </summary>
	public class VarNode : LeafNode, VarNodeIF
	{
		private System.String type;
		private System.String identifier;
		private OpenAccess.Reflect.Class cls;
		private com.valvirel.core.metadata.ClassMetaData cmd;
		private bool usedInProjection;

		public VarNode()
		{
		}

		public virtual System.String getType()
		{
			return this.type;
		}

		public virtual void setType(System.String type)
		{
			this.type = type;
		}

		public virtual System.String getIdentifier()
		{
			return this.identifier;
		}

		public virtual void setIdentifier(System.String identifier)
		{
			this.identifier = identifier;
		}

		public virtual OpenAccess.Reflect.Class getCls()
		{
			return this.cls;
		}

		public virtual com.valvirel.core.metadata.ClassMetaData getCmd()
		{
			return this.cmd;
		}

		public virtual bool isUsedInProjection()
		{
			return this.usedInProjection;
		}

		/// <summary>
		/// A variable of a persistent class gets its ClassMetaData, any other its class.
		/// </summary>
		public override void resolve(QueryParser comp, com.valvirel.core.metadata.ClassMetaData cmd, bool ordering)
		{
			// Resolution runs once: after cmd or cls is set, later calls do nothing. The cmd
			// argument is not used.
			if (this.cmd == null && (object) this.cls == null)
			{
				// A persistent class is looked up by the declared type name first.
				this.cmd = comp.findClassMetaData(this.type);
				if (this.cmd == null)
				{
					// For a non-persistent type cmd stays null. If this also finds nothing, both
					// stay null and the next resolve tries again.
					this.cls = comp.resolveParamType(this.type);
				}
				else
				{
					this.cls = this.cmd.cls;
				}
			}
		}

		public override object accept(NodeVisitor visitor, object[] results)
		{
			object result = visitor.visitVarNode(this, results);
			return result;
		}

		public override object arrive(NodeVisitor v, object msg)
		{
			object result = v.arriveVarNode(this, msg);
			return result;
		}

		public override System.String ToString()
		{
			System.String result = base.ToString() + " " + this.type + " " + this.identifier;
			return result;
		}
	}
}
