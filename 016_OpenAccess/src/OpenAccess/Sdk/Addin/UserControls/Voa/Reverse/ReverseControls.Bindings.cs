namespace OpenAccess.Sdk.Addin.UserControls.Voa.Reverse
{
    using System;
    using System.Windows.Forms;
    using com.valvirel.core.jdo.tools.workbench.classgeneration.codegen;
    using com.valvirel.core.jdo.tools.workbench.classgeneration.tree;
    using OpenAccess.Sdk.Addin.UserControls.Voa.MdWrapper;

    internal partial class TableClassCtrl
    {
        /// <summary>Shows the class a table becomes: its name, namespace and code.</summary>
        internal void CreateControls(TreeLevel2 _treeLevel2, ReverseProperties _properties)
        {
            this.treeLevel2 = _treeLevel2;
            this.properties = _properties;
            this.clazz = _treeLevel2.getGenClass();
            // The old wrappers are released before new ones attach to the same text boxes.
            DisposeControls();
            textBoxClassNameWrapper = new MdTextBox(textBoxClassName, clazz.getName(), this, "setClassName");
            textBoxNamespaceWrapper = new MdTextBox(textBoxNamespace, getNameSpace(), this, "setNameSpace");
            richTextBoxCode.Text = Helper.GetClassCode(clazz, ReverseMainCtrl.PrintMeta, properties);
        }
    }

    partial class ColumnSimpleCtrl
    {
        /// <summary>Shows a column's field: its name, type, primary key and version flags and code.</summary>
        internal void CreateControls(GenField _field)
        {
            // A null field leaves the previous field and its controls in place.
            if (_field == null)
                return;
            this.field = _field;
            DisposeControls();
            // A field without a JDBC column shows an empty column name.
            labelColumnName.Text = field.getJdbcColumn() != null ? field.getJdbcColumn().name : "";
            textBoxFieldNameWrapper = new MdTextBox(textBoxFieldName, field.getName(), this, "SetFieldName");
            // The primary key flag goes straight to the field, while the version flag goes through
            // this control's SetVersion.
            checkPrimaryKeyWrapper = new MdCheckBox(checkBoxPrimaryKey, field.isPk(), field, "setPk");
            checkVersionWrapper = new MdCheckBox(checkBoxVersion, field.isVersion(), this, "SetVersion");
            // Disabled when the field cannot be a version field. The binding above still shows its
            // current value.
            checkBoxVersion.Enabled = field.canSetVersion();
            comboBoxType.Items.Clear();
            comboBoxType.Items.AddRange(Helper.GetPickList(field));
            // Select runs only when the pick list has items.
            if (comboBoxType.Items.Count > 0)
                Select(field.getGenType());
            richTextBoxFieldCode.Text = Helper.GetFieldCode(field, ReverseMainCtrl.PrintMeta);
        }
    }

    partial class ColumnRefCtrl
    {
        /// <summary>Shows a reference field: its name, type, inverse list and column mapping.</summary>
        internal void CreateControls(GenField _field)
        {
            if (_field == null)
                return;
            this.field = _field;
            DisposeControls();
            GenClass owner = Helper.GetOwnerClass(field);
            // A field without an owner class shows an empty label.
            labelOwnerClassName.Text = owner == null ? "" : owner.ToString();
            textBoxFieldNameWrapper = new MdTextBox(textBoxFieldName, field.getName(), this, "SetFieldName");
            comboBoxType.Items.Clear();
            comboBoxType.Items.AddRange(Helper.GetPickList(field));
            if (comboBoxType.Items.Count > 0)
                Select(field.getGenType());
            checkBoxCreateInverseWrapper = new MdCheckBox(checkBoxCreateInverse, field.isCreateOne2Many(), this, "SetCheckCreateInverseList");
            checkBoxCreateInverse.Enabled = field.canCreateO2M();
            // Must follow the create-inverse binding; the inverse name's enabled state depends on
            // isCreateOne2Many.
            SetTextBoxInverseFieldName();
            fieldColumnMappingCtrl1.CreateControls(field);
        }

        /// <summary>Shows the name of the inverse list; it can be edited while one is created.</summary>
        private void SetTextBoxInverseFieldName()
        {
            // May run repeatedly, so the previous wrapper is disposed before a new one is bound to
            // the same text box.
            if (textBoxInverseFieldNameWrapper != null)
                textBoxInverseFieldNameWrapper.Dispose();
            inverseField = Helper.GetLinkTableInverseField(field);
            textBoxInverseFieldNameWrapper = new MdTextBox(textBoxInverseFieldName,
                inverseField != null ? inverseField.getName() : "", this, "SetInverseFieldName");
            // Editable only while an inverse list is being created and one exists; otherwise an
            // empty name is shown.
            textBoxInverseFieldName.Enabled = field.isCreateOne2Many() && inverseField != null;
        }
    }

    internal partial class TableCollectionCtrl
    {
        /// <summary>Shows whether the link table becomes a many-to-many relationship.</summary>
        private void SetCheckManyToMany()
        {
            // The previous wrapper is disposed so that only one binding drives the check box.
            if (checkManyToManyWrapper != null)
                checkManyToManyWrapper.Dispose();
            checkManyToManyWrapper = new MdCheckBox(checkManyToMany, linkField.isCreateMany2Many(), this, "SetCheckManyToMany");
            // Disabled when the link table cannot become many-to-many.
            checkManyToMany.Enabled = linkField.canCreateM2M();
        }

        /// <summary>Shows the name of the list on the other side; it can be edited for many-to-many.</summary>
        private void SetTextBoxInverseListName()
        {
            if (textBoxInverseListNameWrapper != null)
                textBoxInverseListNameWrapper.Dispose();
            inverseField = Helper.GetLinkTableInverseField(linkField);
            textBoxInverseListNameWrapper = new MdTextBox(textBoxInverseListName,
                inverseField != null ? inverseField.getName() : "", this, "SetInverseFieldName");
            // Editable only for many-to-many with an existing inverse field.
            textBoxInverseListName.Enabled = linkField.isCreateMany2Many() && inverseField != null;
        }
    }
}
