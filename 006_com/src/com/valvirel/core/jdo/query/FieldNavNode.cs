namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// Navigation through the reference field fmd of cmd: the child is evaluated in the class the
	/// field refers to, as in address.city.
	/// </summary>
	public class FieldNavNode : Node
	{
		public System.String lexeme;
		public com.valvirel.core.metadata.FieldMetaData fmd;
		public com.valvirel.core.metadata.ClassMetaData cmd;

		public FieldNavNode(System.String lexeme, com.valvirel.core.metadata.FieldMetaData fmd, com.valvirel.core.metadata.ClassMetaData cmd)
		{
			this.lexeme = lexeme;
			this.fmd = fmd;
			this.cmd = cmd;
		}

		/// <summary>
		/// The class navigated to.
		/// </summary>
		public virtual com.valvirel.core.metadata.ClassMetaData getTargetClass()
		{
			// This is null when the field does not refer to a persistent class, which
			// resolveChildren rejects.
			com.valvirel.core.metadata.ClassMetaData result = this.fmd.typeMetaData;
			return result;
		}

		public virtual void resolveChildren(QueryParser comp, bool ordering)
		{
			// Checked before resolving, so a navigation through a plain field fails with the
			// field's name rather than somewhere further down.
			if (getTargetClass() == null)
			{
				throw comp.queryException("Field '" + this.lexeme + "' of " + this.cmd.qname + " is not a reference to a persistent class.");
			}
			base.resolve(comp, getTargetClass(), ordering);
		}

		/// <summary>
		/// The cmd argument is ignored. The children resolve against the field's target class, so
		/// address.city finds city in the class of address.
		/// </summary>
		public override void resolve(QueryParser comp, com.valvirel.core.metadata.ClassMetaData cmd, bool ordering)
		{
			resolveChildren(comp, ordering);
		}

		public override object accept(NodeVisitor visitor, object[] results)
		{
			object result = visitor.visitFieldNavNode(this, results);
			return result;
		}

		public override object arrive(NodeVisitor v, object msg)
		{
			object result = v.arriveFieldNavNode(this, msg);
			return result;
		}

		public override System.String ToString()
		{
			System.String result = base.ToString() + " " + this.lexeme;
			return result;
		}
	}
}
