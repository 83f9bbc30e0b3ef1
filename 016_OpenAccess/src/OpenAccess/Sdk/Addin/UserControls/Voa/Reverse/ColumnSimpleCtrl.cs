/*
 * Edits one plain column-backed field (a GenField): its name, its type from a combo box,
 * primary-key and version check boxes, and a read-only preview of the field's generated source and
 * mapping fragments. Each setter and the type handler write into the shared field and then replace
 * the whole preview with Helper.GetFieldCode(field, ReverseMainCtrl.PrintMeta), so field must be
 * assigned before any of them run. The Create Ref button adds a reference field to the field's
 * class and passes it to ReverseMainCtrl for selection.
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
    /// Summary description for ColumnSimpleCtrl.
    /// </summary>
    partial class ColumnSimpleCtrl : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.TextBox textBoxFieldName;
        private OpenAccess.Sdk.Addin.UserControls.Voa.MdWrapper.MdTextBox textBoxFieldNameWrapper;
        /// <summary>
        /// MdWrapper objects for the name, version and primary-key inputs; DisposeControls releases
        /// them when they are present.
        /// </summary>
        private OpenAccess.Sdk.Addin.UserControls.Voa.MdWrapper.MdCheckBox checkVersionWrapper;
        private OpenAccess.Sdk.Addin.UserControls.Voa.MdWrapper.MdCheckBox checkPrimaryKeyWrapper;

        private System.Windows.Forms.Label labelColumnName;
        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.CheckBox checkBoxPrimaryKey;
        private System.Windows.Forms.CheckBox checkBoxVersion;
        private System.Windows.Forms.Label labelType;
        private System.Windows.Forms.ComboBox comboBoxType;
        private System.Windows.Forms.Button buttonCreateRef;
        private System.Windows.Forms.Label labelFieldName;
        private System.Windows.Forms.Label labelColumn;
        private System.Windows.Forms.Label labelPrimaryKey;
        /// <summary>
        /// Read-only, unwrapped and docked to fill groupBox1; its text is replaced whole on every
        /// field change.
        /// </summary>
        private System.Windows.Forms.RichTextBox richTextBoxFieldCode;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.HelpProvider helpProvider1;
        private System.Windows.Forms.GroupBox groupBox1;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The field being edited; it is null until assigned.
        /// </summary>
        private GenField field = null;

        public ColumnSimpleCtrl()
        {
            InitializeComponent();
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
            this.labelColumn = new System.Windows.Forms.Label();
            this.labelColumnName = new System.Windows.Forms.Label();
            this.labelPrimaryKey = new System.Windows.Forms.Label();
            this.labelVersion = new System.Windows.Forms.Label();
            this.checkBoxPrimaryKey = new System.Windows.Forms.CheckBox();
            this.checkBoxVersion = new System.Windows.Forms.CheckBox();
            this.labelType = new System.Windows.Forms.Label();
            this.comboBoxType = new System.Windows.Forms.ComboBox();
            this.buttonCreateRef = new System.Windows.Forms.Button();
            this.richTextBoxFieldCode = new System.Windows.Forms.RichTextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxFieldName
            // 
            this.textBoxFieldName.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.helpProvider1.SetHelpKeyword(this.textBoxFieldName, "FieldName");
            this.helpProvider1.SetHelpNavigator(this.textBoxFieldName, HelpNavigator.Topic);
            this.textBoxFieldName.Location = new System.Drawing.Point(112, 32);
            this.textBoxFieldName.Name = "textBoxFieldName";
            this.helpProvider1.SetShowHelp(this.textBoxFieldName, true);
            this.textBoxFieldName.Size = new System.Drawing.Size(344, 20);
            this.textBoxFieldName.TabIndex = 11;
            this.textBoxFieldName.Text = "textBoxFieldName";
            this.toolTip1.SetToolTip(this.textBoxFieldName, "Define the name of the field.");
            // 
            // labelFieldName
            // 
            this.labelFieldName.Location = new System.Drawing.Point(8, 32);
            this.labelFieldName.Name = "labelFieldName";
            this.labelFieldName.TabIndex = 10;
            this.labelFieldName.Text = "Field Name:";
            // 
            // labelColumn
            // 
            this.labelColumn.Location = new System.Drawing.Point(8, 8);
            this.labelColumn.Name = "labelColumn";
            this.labelColumn.Size = new System.Drawing.Size(64, 23);
            this.labelColumn.TabIndex = 9;
            this.labelColumn.Text = "Column:";
            // 
            // labelColumnName
            // 
            this.labelColumnName.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.labelColumnName.Location = new System.Drawing.Point(112, 8);
            this.labelColumnName.Name = "labelColumnName";
            this.labelColumnName.Size = new System.Drawing.Size(264, 23);
            this.labelColumnName.TabIndex = 8;
            this.labelColumnName.Text = "labelColumnName";
            // 
            // labelPrimaryKey
            // 
            this.labelPrimaryKey.Location = new System.Drawing.Point(8, 88);
            this.labelPrimaryKey.Name = "labelPrimaryKey";
            this.labelPrimaryKey.TabIndex = 12;
            this.labelPrimaryKey.Text = "Primary Key:";
            // 
            // labelVersion
            // 
            this.labelVersion.Location = new System.Drawing.Point(8, 112);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.TabIndex = 13;
            this.labelVersion.Text = "Version:";
            // 
            // checkBoxPrimaryKey
            // 
            this.helpProvider1.SetHelpKeyword(this.checkBoxPrimaryKey, "PrimaryKey");
            this.helpProvider1.SetHelpNavigator(this.checkBoxPrimaryKey, HelpNavigator.Topic);
            this.checkBoxPrimaryKey.Location = new System.Drawing.Point(112, 80);
            this.checkBoxPrimaryKey.Name = "checkBoxPrimaryKey";
            this.helpProvider1.SetShowHelp(this.checkBoxPrimaryKey, true);
            this.checkBoxPrimaryKey.TabIndex = 14;
            this.toolTip1.SetToolTip(this.checkBoxPrimaryKey, "Is this column a primary key column?");
            // 
            // checkBoxVersion
            // 
            this.helpProvider1.SetHelpKeyword(this.checkBoxVersion, "Version");
            this.helpProvider1.SetHelpNavigator(this.checkBoxVersion, HelpNavigator.Topic);
            this.checkBoxVersion.Location = new System.Drawing.Point(112, 104);
            this.checkBoxVersion.Name = "checkBoxVersion";
            this.helpProvider1.SetShowHelp(this.checkBoxVersion, true);
            this.checkBoxVersion.TabIndex = 15;
            this.toolTip1.SetToolTip(this.checkBoxVersion, "Is this column an optimistic concurrency control column?");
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
            this.comboBoxType.Size = new System.Drawing.Size(121, 21);
            this.comboBoxType.TabIndex = 17;
            this.comboBoxType.Text = "comboBoxType";
            this.toolTip1.SetToolTip(this.comboBoxType, "Define the .NET type of the base type field.");
            this.comboBoxType.SelectedIndexChanged += new System.EventHandler(this.comboBoxType_SelectedIndexChanged);
            // 
            // buttonCreateRef
            // 
            this.buttonCreateRef.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.helpProvider1.SetHelpKeyword(this.buttonCreateRef, "CreatRef");
            this.helpProvider1.SetHelpNavigator(this.buttonCreateRef, HelpNavigator.Topic);
            this.buttonCreateRef.Location = new System.Drawing.Point(376, 8);
            this.buttonCreateRef.Name = "buttonCreateRef";
            this.helpProvider1.SetShowHelp(this.buttonCreateRef, true);
            this.buttonCreateRef.Size = new System.Drawing.Size(80, 23);
            this.buttonCreateRef.TabIndex = 18;
            this.buttonCreateRef.Text = "Create Ref";
            this.toolTip1.SetToolTip(this.buttonCreateRef, "Create Reference for this database column.");
            this.buttonCreateRef.Click += new System.EventHandler(this.buttonCreateRef_Click);
            // 
            // richTextBoxFieldCode
            // 
            this.richTextBoxFieldCode.AcceptsTab = true;
            this.richTextBoxFieldCode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpProvider1.SetHelpKeyword(this.richTextBoxFieldCode, "SourceCode");
            this.helpProvider1.SetHelpNavigator(this.richTextBoxFieldCode, HelpNavigator.Topic);
            this.richTextBoxFieldCode.Location = new System.Drawing.Point(3, 16);
            this.richTextBoxFieldCode.Name = "richTextBoxFieldCode";
            this.richTextBoxFieldCode.ReadOnly = true;
            this.helpProvider1.SetShowHelp(this.richTextBoxFieldCode, true);
            this.richTextBoxFieldCode.Size = new System.Drawing.Size(458, 181);
            this.richTextBoxFieldCode.TabIndex = 19;
            this.richTextBoxFieldCode.Text = "richTextBoxFieldCode";
            this.richTextBoxFieldCode.WordWrap = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.richTextBoxFieldCode);
            this.groupBox1.Location = new System.Drawing.Point(0, 136);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(464, 200);
            this.groupBox1.TabIndex = 21;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Source Code and Mapping Fragments for the Field:";
            // 
            // ColumnSimpleCtrl
            // 
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.buttonCreateRef);
            this.Controls.Add(this.comboBoxType);
            this.Controls.Add(this.labelType);
            this.Controls.Add(this.checkBoxVersion);
            this.Controls.Add(this.checkBoxPrimaryKey);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.labelPrimaryKey);
            this.Controls.Add(this.textBoxFieldName);
            this.Controls.Add(this.labelFieldName);
            this.Controls.Add(this.labelColumn);
            this.Controls.Add(this.labelColumnName);
            this.Name = "ColumnSimpleCtrl";
            this.Size = new System.Drawing.Size(464, 336);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion


        public string HelpNamespace
        {
            set
            {
                this.helpProvider1.HelpNamespace = value;
            }
        }


        /// <summary>
        /// Disposes only the wrappers that were created and skips unassigned ones.
        /// </summary>
        private void DisposeControls()
        {
            if (this.textBoxFieldNameWrapper != null) this.textBoxFieldNameWrapper.Dispose();
            if (this.checkVersionWrapper != null) this.checkVersionWrapper.Dispose();
            if (this.checkPrimaryKeyWrapper != null) this.checkPrimaryKeyWrapper.Dispose();
        }

        /// <summary>
        /// Matches by ToString text, as in the reference control: a null type or no match selects
        /// item 0. For example, "Decimal" absent from the list falls back to item 0, and an empty
        /// list makes Items[0] throw.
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
                // Any GenType selection regenerates the code and mapping preview from the field;
                // other items leave the preview unchanged. Only a type other than the field's (by
                // text, as Select matches it) is written, so showing the field does not change it.
                GenType current = this.field.getGenType();
                if (current == null || !o.ToString().Equals(current.ToString()))
                    this.field.setGenType((GenType)o);
                this.richTextBoxFieldCode.Text = Helper.GetFieldCode(this.field, ReverseMainCtrl.PrintMeta);
            }
        }

        private void buttonCreateRef_Click(object sender, EventArgs e)
        {
            // The reference is created on the class that owns this column's field, not on the
            // field itself, and the new field is then selected.
            GenField genField = Helper.CreateRefField(this.field.getGenClass());
            ReverseMainCtrl.Get().Select(genField);
        }

        public void SetFieldName(string value)
        {
            // The name is passed through as given, including an empty string, before the preview
            // is rebuilt.
            this.field.setName(value);
            this.richTextBoxFieldCode.Text = Helper.GetFieldCode(this.field, ReverseMainCtrl.PrintMeta);
        }

        public void SetVersion(bool value)
        {
            // There is no equality check, so the preview is regenerated even when the flag is
            // unchanged.
            this.field.setVersion(value);
            this.richTextBoxFieldCode.Text = Helper.GetFieldCode(this.field, ReverseMainCtrl.PrintMeta);
        }
    }
}
