/*
 * Edits one reference field (a GenField) of a generated class: its name, its type from a combo
 * box, whether a one-to-many list is made on the other side and that side's name, with a
 * FieldColumnMappingCtrl below showing its column mapping. The public setters and the type combo
 * write straight into the shared field and inverseField objects and then rebuild the mapping
 * control from field, so those objects must be assigned before any of them run. The Remove button
 * drops the field through Helper and then selects its owner class's tree node in ReverseMainCtrl.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using com.valvirel.core.jdo.tools.workbench.classgeneration.codegen;
using com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type;

namespace OpenAccess.Sdk.Addin.UserControls.Voa.Reverse
{
    /// <summary>
    /// Summary description for ColumnRefCtrl.
    /// </summary>
    partial class ColumnRefCtrl : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.TextBox textBoxFieldName;
        /// <summary>
        /// MdWrapper objects for the field name, inverse name and one-to-many check box; they are
        /// released in DisposeControls rather than through the components container.
        /// </summary>
        private OpenAccess.Sdk.Addin.UserControls.Voa.MdWrapper.MdTextBox textBoxFieldNameWrapper;
        private OpenAccess.Sdk.Addin.UserControls.Voa.MdWrapper.MdTextBox textBoxInverseFieldNameWrapper;
        private OpenAccess.Sdk.Addin.UserControls.Voa.MdWrapper.MdCheckBox checkBoxCreateInverseWrapper;

        private System.Windows.Forms.Label labelType;
        private System.Windows.Forms.ComboBox comboBoxType;
        private System.Windows.Forms.Label labelFieldName;
        private System.Windows.Forms.Label labelOwnerClass;
        private System.Windows.Forms.Label labelOwnerClassName;
        private System.Windows.Forms.Button buttonRemove;
        private System.Windows.Forms.Label labelCreateInverse;
        private System.Windows.Forms.Label labelInverseFieldName;
        private System.Windows.Forms.TextBox textBoxInverseFieldName;
        private System.Windows.Forms.CheckBox checkBoxCreateInverse;
        private FieldColumnMappingCtrl fieldColumnMappingCtrl1;

        private System.Windows.Forms.HelpProvider helpProvider1;
        private System.Windows.Forms.ToolTip toolTip1;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The reference field being edited; it is null until assigned, and every public setter and
        /// the type handler dereference it.
        /// </summary>
        private GenField field = null;

        /// <summary>
        /// Field on the opposite side of a one-to-many relation; only SetInverseFieldName reads it,
        /// and it is null until assigned.
        /// </summary>
        private GenField inverseField = null;

        public ColumnRefCtrl()
        {
            // Must run first: it creates helpProvider1 and fieldColumnMappingCtrl1, which the next
            // two lines configure.
            InitializeComponent();
            this.helpProvider1.HelpNamespace = Helper.HelpFieldReference;
            this.fieldColumnMappingCtrl1.HelpNamespace = Helper.HelpFieldReference;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container holds only the ToolTip here; when disposing is false, no
            // managed objects are released.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.textBoxFieldName = new System.Windows.Forms.TextBox();
            this.labelFieldName = new System.Windows.Forms.Label();
            this.labelType = new System.Windows.Forms.Label();
            this.comboBoxType = new System.Windows.Forms.ComboBox();
            this.labelOwnerClass = new System.Windows.Forms.Label();
            this.labelOwnerClassName = new System.Windows.Forms.Label();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.labelCreateInverse = new System.Windows.Forms.Label();
            this.labelInverseFieldName = new System.Windows.Forms.Label();
            this.textBoxInverseFieldName = new System.Windows.Forms.TextBox();
            this.checkBoxCreateInverse = new System.Windows.Forms.CheckBox();
            this.fieldColumnMappingCtrl1 = new FieldColumnMappingCtrl();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // textBoxFieldName
            // 
            this.textBoxFieldName.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.helpProvider1.SetHelpKeyword(this.textBoxFieldName, "FieldName");
            this.helpProvider1.SetHelpNavigator(this.textBoxFieldName, HelpNavigator.Topic);
            this.textBoxFieldName.Location = new System.Drawing.Point(112, 32);
            this.textBoxFieldName.Name = "textBoxFieldName";
            this.helpProvider1.SetShowHelp(this.textBoxFieldName, true);
            this.textBoxFieldName.Size = new System.Drawing.Size(288, 22);
            this.textBoxFieldName.TabIndex = 11;
            this.textBoxFieldName.Text = "textBoxFieldName";
            this.toolTip1.SetToolTip(this.textBoxFieldName, "Define the name of the generated field.");
            // 
            // labelFieldName
            // 
            this.labelFieldName.Location = new System.Drawing.Point(8, 32);
            this.labelFieldName.Name = "labelFieldName";
            this.labelFieldName.TabIndex = 10;
            this.labelFieldName.Text = "Field Name:";
            // 
            // labelType
            // 
            this.labelType.Location = new System.Drawing.Point(8, 56);
            this.labelType.Name = "labelType";
            this.labelType.TabIndex = 16;
            this.labelType.Text = "Type";
            // 
            // comboBoxType
            // 
            this.helpProvider1.SetHelpKeyword(this.comboBoxType, "Type");
            this.helpProvider1.SetHelpNavigator(this.comboBoxType, HelpNavigator.Topic);
            this.comboBoxType.Location = new System.Drawing.Point(112, 56);
            this.comboBoxType.Name = "comboBoxType";
            this.helpProvider1.SetShowHelp(this.comboBoxType, true);
            this.comboBoxType.Size = new System.Drawing.Size(121, 24);
            this.comboBoxType.TabIndex = 17;
            this.comboBoxType.Text = "comboBoxType";
            this.toolTip1.SetToolTip(this.comboBoxType, "Define the type of the reference.");
            this.comboBoxType.SelectedIndexChanged += new System.EventHandler(this.comboBoxType_SelectedIndexChanged);
            // 
            // labelOwnerClass
            // 
            this.labelOwnerClass.Location = new System.Drawing.Point(8, 8);
            this.labelOwnerClass.Name = "labelOwnerClass";
            this.labelOwnerClass.TabIndex = 18;
            this.labelOwnerClass.Text = "Owner Class";
            // 
            // labelOwnerClassName
            // 
            this.labelOwnerClassName.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.labelOwnerClassName.Location = new System.Drawing.Point(112, 8);
            this.labelOwnerClassName.Name = "labelOwnerClassName";
            this.labelOwnerClassName.Size = new System.Drawing.Size(208, 23);
            this.labelOwnerClassName.TabIndex = 19;
            this.labelOwnerClassName.Text = "labelOwnerClassName";
            // 
            // buttonRemove
            // 
            this.buttonRemove.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.helpProvider1.SetHelpKeyword(this.buttonRemove, "Remove");
            this.helpProvider1.SetHelpNavigator(this.buttonRemove, HelpNavigator.Topic);
            this.buttonRemove.Location = new System.Drawing.Point(328, 8);
            this.buttonRemove.Name = "buttonRemove";
            this.helpProvider1.SetShowHelp(this.buttonRemove, true);
            this.buttonRemove.TabIndex = 20;
            this.buttonRemove.Text = "Remove";
            this.toolTip1.SetToolTip(this.buttonRemove, "Remove Reference from Class.");
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // labelCreateInverse
            // 
            this.labelCreateInverse.Location = new System.Drawing.Point(8, 88);
            this.labelCreateInverse.Name = "labelCreateInverse";
            this.labelCreateInverse.Size = new System.Drawing.Size(152, 23);
            this.labelCreateInverse.TabIndex = 21;
            this.labelCreateInverse.Text = "Create one-to-many list";
            // 
            // labelInverseFieldName
            // 
            this.labelInverseFieldName.Location = new System.Drawing.Point(8, 112);
            this.labelInverseFieldName.Name = "labelInverseFieldName";
            this.labelInverseFieldName.Size = new System.Drawing.Size(128, 23);
            this.labelInverseFieldName.TabIndex = 22;
            this.labelInverseFieldName.Text = "Inverse Field Name";
            // 
            // textBoxInverseFieldName
            // 
            this.helpProvider1.SetHelpKeyword(this.textBoxInverseFieldName, "InverseFieldName");
            this.helpProvider1.SetHelpNavigator(this.textBoxInverseFieldName, HelpNavigator.Topic);
            this.textBoxInverseFieldName.Location = new System.Drawing.Point(168, 112);
            this.textBoxInverseFieldName.Name = "textBoxInverseFieldName";
            this.helpProvider1.SetShowHelp(this.textBoxInverseFieldName, true);
            this.textBoxInverseFieldName.Size = new System.Drawing.Size(96, 22);
            this.textBoxInverseFieldName.TabIndex = 23;
            this.textBoxInverseFieldName.Text = "textBoxInverseFieldName";
            this.toolTip1.SetToolTip(this.textBoxInverseFieldName, "Define the field name that is generated on the opposite side for the One to Many " +
                    "relation.");
            // 
            // checkBoxCreateInverse
            // 
            this.helpProvider1.SetHelpKeyword(this.checkBoxCreateInverse, "OneToMany");
            this.helpProvider1.SetHelpNavigator(this.checkBoxCreateInverse, HelpNavigator.Topic);
            this.checkBoxCreateInverse.Location = new System.Drawing.Point(168, 88);
            this.checkBoxCreateInverse.Name = "checkBoxCreateInverse";
            this.helpProvider1.SetShowHelp(this.checkBoxCreateInverse, true);
            this.checkBoxCreateInverse.TabIndex = 24;
            this.toolTip1.SetToolTip(this.checkBoxCreateInverse, "Is the Reference part of a One to Many relation?");
            // 
            // fieldColumnMappingCtrl1
            // 
            this.fieldColumnMappingCtrl1.Anchor = ((AnchorStyles)(((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right))));
            this.fieldColumnMappingCtrl1.Location = new System.Drawing.Point(0, 136);
            this.fieldColumnMappingCtrl1.Name = "fieldColumnMappingCtrl1";
            this.fieldColumnMappingCtrl1.Size = new System.Drawing.Size(406, 368);
            this.fieldColumnMappingCtrl1.TabIndex = 25;
            // 
            // ColumnRefCtrl
            // 
            this.Controls.Add(this.checkBoxCreateInverse);
            this.Controls.Add(this.textBoxInverseFieldName);
            this.Controls.Add(this.labelInverseFieldName);
            this.Controls.Add(this.labelCreateInverse);
            this.Controls.Add(this.buttonRemove);
            this.Controls.Add(this.labelOwnerClassName);
            this.Controls.Add(this.labelOwnerClass);
            this.Controls.Add(this.comboBoxType);
            this.Controls.Add(this.labelType);
            this.Controls.Add(this.textBoxFieldName);
            this.Controls.Add(this.labelFieldName);
            this.Controls.Add(this.fieldColumnMappingCtrl1);
            this.Name = "ColumnRefCtrl";
            this.Size = new System.Drawing.Size(408, 504);
            this.ResumeLayout(false);
        }
        #endregion


        /// <summary>
        /// Write-only; it changes helpProvider1 alone, while the constructor also points
        /// fieldColumnMappingCtrl1 at Helper.HelpFieldReference.
        /// </summary>
        public string HelpNamespace
        {
            set
            {
                this.helpProvider1.HelpNamespace = value;
            }
        }


        private void DisposeControls()
        {
            if (this.textBoxFieldNameWrapper != null) this.textBoxFieldNameWrapper.Dispose();
            if (this.textBoxInverseFieldNameWrapper != null) this.textBoxInverseFieldNameWrapper.Dispose();
            if (this.checkBoxCreateInverseWrapper != null) this.checkBoxCreateInverseWrapper.Dispose();
        }


        /// <summary>
        /// Picks the combo item whose ToString text equals the type's: for example, text "Int32"
        /// against items "String", "Int32" stops at index 1. A null type or no match selects item
        /// 0, so the list must not be empty. Changing the selection raises SelectedIndexChanged.
        /// </summary>
        private void Select(GenType toBeSelected)
        {
            if (toBeSelected == null)
            {
                this.comboBoxType.SelectedItem = this.comboBoxType.Items[0];
                return;
            }

            int index = 0;
            foreach (object item in this.comboBoxType.Items)
            {
                if (item.ToString().Equals(toBeSelected.ToString()))
                {
                    this.comboBoxType.SelectedItem = this.comboBoxType.Items[index];
                    return;
                }
                index++;
            }
            this.comboBoxType.SelectedItem = this.comboBoxType.Items[0];
        }

        private void comboBoxType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            object o = this.comboBoxType.SelectedItem;
            if (o is GenType)
            {

                // Compared by reference, so a different object with the same text still counts as
                // a change, and only a change rebuilds the mapping controls.
                if ((object)field.getGenType() != o)
                {
                    field.setGenType((GenType)o);
                    fieldColumnMappingCtrl1.CreateControls(field);
                }
            }
        }

        public void SetCheckCreateInverseList(bool value)
        {
            // An unchanged flag returns early, so the mapping controls are rebuilt only on a real
            // toggle.
            if (this.field.isCreateOne2Many() == value)
            {
                return;
            }
            this.field.setCreateOne2Many(value);
            this.SetTextBoxInverseFieldName();

            this.fieldColumnMappingCtrl1.CreateControls(this.field);
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            // The owner is looked up before removal so the class can be reselected afterwards;
            // with no owner or no tree node, nothing is selected.
            GenClass genClass = Helper.GetOwnerClass(this.field);

            Helper.RemoveRefField(this.field);

            if (genClass == null) return;
            if (genClass.getTreeLevel2() == null) return;
            ReverseMainCtrl.Get().Select(genClass.getTreeLevel2());
        }

        public void SetFieldName(string value)
        {
            this.field.setName(value);
            this.fieldColumnMappingCtrl1.CreateControls(this.field);
        }

        public void SetInverseFieldName(string value)
        {
            this.inverseField.setName(value);
            // The mapping is rebuilt from field, not from inverseField.
            this.fieldColumnMappingCtrl1.CreateControls(this.field);
        }
    }
}
