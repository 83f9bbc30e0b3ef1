namespace OpenAccess.Sdk.Addin.UserControls.Voa.Field
{
	using System;
	using System.Windows.Forms;
	using OpenAccess.Sdk.Addin.UserControls.Voa.MdWrapper;
	using OpenAccess.Sdk.IDEMetaData;

	internal partial class BaseFieldUserControl
	{
		/// <summary>Binds the field's automatic date settings and shows its fetch group membership.</summary>
		private void CreateControls()
		{
			bindCurrentDateUpdate = new MdCheckBox(CheckBoxCurrentDateUpdate, mdField, "isAutoSetModified", "setAutoSetModified", false);
			bindCurrentDateUpdate.changedEventHandler += new System.EventHandler(ControlChangedEvent);
			bindCurrentDateCreate = new MdCheckBox(CheckBoxCurrentDateCreate, mdField, "isAutoSetCreated", "setAutoSetCreated", false);
			bindCurrentDateCreate.changedEventHandler += new System.EventHandler(ControlChangedEvent);
			// This check box is set once and is not bound. Changes to it are not written back
			// here.
			CheckBoxDefaultFetchGroup.Checked = IsInDefaultFetchGroup();
		}
	}

	internal partial class DBColumnUserControl
	{
		/// <summary>Binds the controls to the column settings of the field.</summary>
		private void CreateControls()
		{
			bindName = new MdTextBox(TextBoxName, mdField, "ColumnName");
			bindName.changedEventHandler += new System.EventHandler(ControlChangedEvent);
			bindType = new MdComboBox(ComboBoxType, mdField, "JdbcType");
			bindType.changedEventHandler += new System.EventHandler(comboBoxType_ValueChanged);
			bindLength = new MdTextBox(TextBoxLength, mdField, "Length");
			bindLength.changedEventHandler += new System.EventHandler(ControlChangedEvent);
			bindScale = new MdTextBox(TextBoxScale, mdField, "Scale");
			bindScale.changedEventHandler += new System.EventHandler(ControlChangedEvent);
			// Unlike the text and combo bindings, this one reads and writes through a named getter
			// and setter pair.
			bindPartOfPrimaryKey = new MdCheckBox(CheckBoxPartOfPrimaryKey, mdField, "isPrimaryKeyField", "setIsPrimaryKeyField", false);
			bindPartOfPrimaryKey.changedEventHandler += new System.EventHandler(ControlChangedEvent);
			// a nullable column stores null as it is; otherwise null is refused
			bindNullable = new MdCheckBox(CheckBoxNullable, mdField, "NullValue", "none", "exception");
			bindNullable.changedEventHandler += new System.EventHandler(ControlChangedEvent);
			bindSQLType = new MdComboBox(ComboBoxSqlType, mdField, "SqlType");
			bindSQLType.changedEventHandler += new System.EventHandler(ControlChangedEvent);
		}
	}

	internal partial class ForeignKeyReferenceUserControl
	{
		/// <summary>Binds the join and constraint choices of the link table.</summary>
		private void CreateControls()
		{
			useJoinMdRadioButton = new MdRadioButton(
				new RadioButton[] { noJoinRadioButton, innerJoinRadioButton, outerJoinRadioButton },
				new string[] { "no", "inner", "outer" }, null, mdLinkTable, "JdbcUseJoin");
			useJoinMdRadioButton.changedEventHandler += new System.EventHandler(this.ControlChangedEvent);
			constraintMdRadioButton = new MdRadioButton(
				new RadioButton[] { defaultNameRadioButton, noConstraintRadioButton, customNameRadioButton },
				new string[] { null, "{no}", MdRadioButton.CustomValue }, customNameTextBox, mdLinkTable, "JdbcConstraint");
			constraintMdRadioButton.changedEventHandler += new System.EventHandler(this.ControlChangedEvent);
		}
	}

	internal partial class JoinTableUserControl
	{
		/// <summary>Binds the link table's settings.</summary>
		private void CreateControls()
		{
			this.bindTableName = new MdTextBox(this.TextBoxTableName, this.mdField, "JdbcLinkTableName");
			this.bindTableName.changedEventHandler += new EventHandler(this.ControlChangedEvent);
			// The table name is read from the field, but the create flag is read from the link
			// table object.
			this.bindCreateUpdateTable = new MdCheckBox(this.CheckBoxCreateUpdateTable, this.mdLinkTable, "JdbcDoNotCreateTable", "false", "true");
			this.bindCreateUpdateTable.changedEventHandler += new EventHandler(this.ControlChangedEvent);
		}

		/// <summary>Binds the settings of the column chosen in the column list.</summary>
		private void CreateControlsForColumn()
		{
			// With no column chosen, the column controls keep whatever bindings they had before.
			if (this.mdColumn == null)
				return;
			this.bindColumnName = new MdTextBox(this.TextBoxColumnName, this.mdColumn, "ColumnName");
			this.bindColumnName.changedEventHandler += new EventHandler(this.ControlChangedEvent);
			this.bindType = new MdComboBox(this.ComboBoxType, this.mdColumn, "JdbcType");
			this.bindType.changedEventHandler += new EventHandler(this.ControlChangedEvent);
			this.bindLength = new MdTextBox(this.TextBoxLength, this.mdColumn, "Length");
			this.bindLength.changedEventHandler += new EventHandler(this.ControlChangedEvent);
			this.bindScale = new MdTextBox(this.TextBoxScale, this.mdColumn, "Scale");
			this.bindScale.changedEventHandler += new EventHandler(this.ControlChangedEvent);
		}
	}

	internal partial class MapUserControl
	{
		/// <summary>Binds the cascading deletes of the map's keys and values.</summary>
		private void CreateControls()
		{
			// This can run more than once. The old bindings are disposed first so they stop
			// listening to the same check boxes.
			if (deleteRefValueMdCheckBox != null)
			{
				deleteRefValueMdCheckBox.Dispose();
				deleteRefValueMdCheckBox.changedEventHandler -= new EventHandler(this.ControlChangedEvent);
			}
			if (deleteRefKeyMdCheckBox != null)
			{
				deleteRefKeyMdCheckBox.Dispose();
				deleteRefKeyMdCheckBox.changedEventHandler -= new EventHandler(this.ControlChangedEvent);
			}
			// Values and keys have separate cascade settings: "Dependent" and "KeysDependent".
			deleteRefValueMdCheckBox = new MdCheckBox(deleteRefValueCheckBox, mdField, "Dependent", "true", "false");
			deleteRefValueMdCheckBox.changedEventHandler += new EventHandler(this.ControlChangedEvent);
			deleteRefKeyMdCheckBox = new MdCheckBox(deleteRefKeyCheckBox, mdField, "KeysDependent", "true", "false");
			deleteRefKeyMdCheckBox.changedEventHandler += new EventHandler(this.ControlChangedEvent);
			defaultFetchGroupCheckBox.Checked = metadata.ReferenceType_IsInDefaultFetchGroup();
		}
	}

	internal partial class NTo1NoLinktableUserControl
	{
		/// <summary>Binds the inverse field, its cascading delete and its managed flag.</summary>
		private void CreateControls()
		{
			// The inverse field is stored under "InverseOneToMany".
			bindReferenceField = new MdComboBox(ComboBoxReferenceField, mdField, "InverseOneToMany");
			bindReferenceField.changedEventHandler += new EventHandler(ControlChangedEvent);
			bindCascadingDelete = new MdCheckBox(CheckBoxCascadingDelete, mdField, "Dependent", "true", "false");
			bindCascadingDelete.changedEventHandler += new EventHandler(ControlChangedEvent);
			// Read and written through the "isManaged" and "setManaged" pair.
			bindUpdate1SideWhenElementsAddedRemoved = new MdCheckBox(CheckBoxUpdate1SideWhenElementsAddedRemoved, mdField, "isManaged", "setManaged", false);
			bindUpdate1SideWhenElementsAddedRemoved.changedEventHandler += new EventHandler(ControlChangedEvent);
			CheckBoxDefaultFetchGroup.Checked = metadata.ReferenceType_IsInDefaultFetchGroup();
		}
	}

	internal partial class NToMUserControl
	{
		/// <summary>Binds the collection of the other side.</summary>
		private void CreateControls()
		{
			bindCollectionFieldOfOtherSide = new MdComboBox(ComboBoxCollectionFieldOfOtherSide, mdField, "OtherSideOfManyToMany");
			bindCollectionFieldOfOtherSide.changedEventHandler += new EventHandler(ControlChangedEvent);
		}
	}

	internal partial class ReferenceFieldUserControl
	{
		/// <summary>Binds the reference's cascading delete, join and constraint.</summary>
		private void CreateControls()
		{
			bindCascadingDelete = new MdCheckBox(CheckBoxCascadingDelete, mdField, "Dependent", "true", "false");
			bindCascadingDelete.changedEventHandler += new EventHandler(ControlChangedEvent);
			bindOuterJoin = new MdRadioButton(
				new RadioButton[] { RadioButtonNoJoin, RadioButtonInnerJoin, RadioButtonOuterJoin },
				new string[] { "no", "inner", "outer" }, null, mdField, "JdbcUseJoin");
			bindOuterJoin.changedEventHandler += new EventHandler(ControlChangedEvent);
			bindConstraint = new MdRadioButton(
				new RadioButton[] { RadioButtonDefaultName, RadioButtonNoConstraint, RadioButtonConstraintName },
				new string[] { null, "{no}", MdRadioButton.CustomValue }, TextBoxCustomName, mdField, "JdbcConstraint");
			bindConstraint.changedEventHandler += new EventHandler(ControlChangedEvent);
			CheckBoxDefaultFetchGroup.Checked = metadata.ReferenceType_IsInDefaultFetchGroup();
		}
	}

	internal partial class RelationPropertiesUserControl
	{
		/// <summary>Binds the collection's managed, ordered and cascading delete settings.</summary>
		private void CreateControls()
		{
			manageCollectionMdCheckBox = new MdCheckBox(manageCollectionCheckBox, mdField, "isManaged", "setManaged", false);
			manageCollectionMdCheckBox.changedEventHandler += new EventHandler(this.ControlChangedEvent);
			// Ordering is stored as the text "true" or "false" under "Ordered".
			preserveOrderMdCheckBox = new MdCheckBox(preserveOrderCheckBox, mdField, "Ordered", "true", "false");
			preserveOrderMdCheckBox.changedEventHandler += new EventHandler(this.ControlChangedEvent);
			cascadingDeleteMdCheckBox = new MdCheckBox(cascadingDeleteCheckBox, mdField, "Dependent", "true", "false");
			cascadingDeleteMdCheckBox.changedEventHandler += new EventHandler(this.ControlChangedEvent);
			defaultFetchGroupCheckBox.Checked = metadata.ReferenceType_IsInDefaultFetchGroup();
		}
	}
}
