namespace OpenAccess.Sdk.Addin.UserControls.Voa.Class
{
	using System;
	using System.Windows.Forms;
	using OpenAccess.Sdk.Addin.UserControls.Voa.MdWrapper;
	using OpenAccess.Sdk.IDEMetaData;

	internal partial class ClassMappingUserControl
	{
		/// <summary>Binds the dialog's controls to the settings of the class's mapping.</summary>
		private void CreateControls()
		{
			bindTableName = new MdTextBox(textBoxTableName, mdclass, "JdbcTableName");
			bindTableName.changedEventHandler += new EventHandler(this.ControlChangedEvent);
			bindIdClass = new MdComboBox(comboBoxIdClass, mdclass, "ObjectIdClass");
			bindIdClass.changedEventHandler += new EventHandler(this.comboBoxIdClass_ValueChanged);
			bindBaseClass = new MdTextBox(textBoxBaseClass, mdclass, "PcSuperclass");
			bindBaseClass.changedEventHandler += new EventHandler(this.ControlChangedEvent);
			bindIdentityType = new MdComboBox(comboBoxIdentityType, mdclass, "IdentityType");
			// Identity type and id class share one handler, so a change to either runs the same
			// logic.
			bindIdentityType.changedEventHandler += new EventHandler(this.comboBoxIdClass_ValueChanged);
			bindKeyGenerator = new MdComboBox(comboBoxKeyGenerator, mdclass, "JdbcKeyGenerator");
			bindKeyGenerator.changedEventHandler += new EventHandler(this.ControlChangedEvent);
			bindCCVerifyBy = new MdComboBox(comboBoxCCVerifyBy, mdclass, "JdbcOptimisticLocking");
			// Concurrency checking has its own handler, separate from the field combo it works
			// with.
			bindCCVerifyBy.changedEventHandler += new EventHandler(this.CCVerifyChangedEvent);
			bindCCField = new MdComboBox(comboBoxCCField, mdclass, "JdbcOptimsticLockingField");
			bindCCField.changedEventHandler += new EventHandler(this.ControlChangedEvent);
			bindStrategy = new MdComboBox(comboBoxStrategy, mdclass, "JdbcInheritance");
			bindStrategy.changedEventHandler += new EventHandler(this.comboBoxStrategy_ValueChanged);
			bindClassId = new MdComboBox(comboBoxClassId, mdclass, "JdbcClassId");
			bindClassId.changedEventHandler += new EventHandler(this.ControlChangedEvent);
			// checked: the table is created / updated, i.e. not "do not create"
			bindCreateUpdateTable = new MdCheckBox(checkBoxCreateUpdateTable, mdclass, "JdbcDoNotCreateTable", "false", "true");
			bindCreateUpdateTable.changedEventHandler += new EventHandler(this.ControlChangedEvent);
			// checked: the class id column is used, i.e. not "{no}"
			bindClassIdColumn = new MdCheckBox(checkBoxClassIdColumn, mdclass, "isJdbcClassIdNo", "setJdbcClassIdNo", true);
			bindClassIdColumn.changedEventHandler += new EventHandler(this.ControlChangedEvent);
			// Runs after every binding is built, so it sees the values the bindings have loaded.
			ChangeDialogStatus();
		}
	}
}
