namespace com.valvirel.core.jdo.tools.workbench.model
{
	using System;

	/// <summary>
	/// One field of a fetch group: a field-name extension nested in the fetch group's element.
	/// </summary>
	public class MdFetchGroupField
	{
		private MdFetchGroup fetchGroup;
		private MdElement element;

		public MdFetchGroupField(MdFetchGroup fetchGroup, MdElement element)
		{
			this.fetchGroup = fetchGroup;
			this.element = element;
		}

		public virtual MdFetchGroup getFetchGroup()
		{
			return fetchGroup;
		}

		public virtual MdElement getElement()
		{
			return element;
		}

		public virtual String getName()
		{
			return element.getAttributeValue("value");
		}

		public override String ToString()
		{
			return getName();
		}
	}
}
