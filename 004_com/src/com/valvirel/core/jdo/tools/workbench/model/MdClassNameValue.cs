namespace com.valvirel.core.jdo.tools.workbench.model
{
	using System;

	/// <summary>
	/// A value holding a fully qualified class name (for example the class of a pluggable
	/// component); callers set the default text and pick list.
	/// </summary>
	public class MdClassNameValue : MdValue
	{
		public MdClassNameValue(String text) : base(text)
		{
		}
	}
}
