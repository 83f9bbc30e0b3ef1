using System;
using com.valvirel.core.metadata;

namespace com.valvirel.core.jdo
{
	/// <summary>
	/// Reads the fields of a managed instance for queries evaluated in memory, through its
	/// state manager.
	/// </summary>
	public class QueryStateWrapper
	{
		private readonly PCStateMan sm;
		private readonly PMProxy pm;
		private ClassMetaData cmd;

		public QueryStateWrapper(PCStateMan sm, PMProxy pm)
		{
			this.sm = sm;
			this.pm = pm;
		}

		public virtual void setCmd(ClassMetaData cmd)
		{
			this.cmd = cmd;
		}
	}
}
