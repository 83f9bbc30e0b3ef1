namespace com.valvirel.core.jdo.tools.workbench.model
{
	using System;

	/// <summary>
	/// Special field auto generated in the base class of a hierarchy that stores a class-id
	/// (descriminator) column: its element is the class's db-class-id extension.
	/// </summary>
	public class MdClassIdField : MdSpecialField
	{
		public override void analyze()
		{
			base.analyze();
			category = 1;
		}

		public override String getName()
		{
			return "<class-id>";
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
			return "Column holding the class-id of each row, so that instances of subclasses stored in "
				+ "the base class table can be told apart. Use the class properties window to change "
				+ "the class-id of each class.";
		}

		public override String getGenericTypeStr()
		{
			return "Automatically added class-id column";
		}

		public override String getTreeIcon()
		{
			return ICON_CLASS_ID;
		}
	}
}
