namespace com.valvirel.core.jdo.tools.workbench.model
{
	/// <summary>
	/// Event sent to MdClassChangeListener instances when the fields, fetch groups, indexes or
	/// queries of a class have been changed or re-analyzed.
	/// </summary>
	public class MdClassChangeEvent : MdEvent
	{
		private MdClass mdClass;

		public MdClassChangeEvent(System.Object source, MdProject project, MdDataStore dataStore, MdClass mdClass) : base(source, project, dataStore)
		{
			this.mdClass = mdClass;
		}

		public virtual MdClass getMdClass()
		{
			return mdClass;
		}
	}
}
