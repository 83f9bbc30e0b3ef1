namespace com.valvirel.core.jdo.tools.workbench.model
{
	using System;

	/// <summary>
	/// Special field auto generated in classes that use version or timestamp optimistic locking
	/// without a field of their own: its element is the class's optimistic-locking extension and
	/// its column the version column of the class table.
	/// </summary>
	public class MdOptLockingField : MdSpecialField
	{
		public override void analyze()
		{
			base.analyze();
			category = 1;
		}

		public override String getName()
		{
			return "<opt-lock>";
		}

		public override String getTypeStr()
		{
			return "int";
		}

		public override String getShortTypeStr()
		{
			return "int";
		}

		public override String getDialogHelp()
		{
			return "Column used to detect concurrent updates (version or timestamp optimistic locking). "
				+ "Use the class properties window to change the optimistic locking mode of this class.";
		}

		public override String getGenericTypeStr()
		{
			return "Automatically added column for optimistic locking";
		}

		public override String getTreeIcon()
		{
			return ICON_VERSION;
		}
	}
}
