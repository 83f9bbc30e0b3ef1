using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using OpenAccess.Sdk.Addin.UserControls.Voa.MdWrapper;
using EnvDTE;

namespace OpenAccess.Sdk.Addin.UserControls.Voa.Class
{
    /// <summary>
    /// Edits the mapping settings of a persistent class.
    /// </summary>
    internal partial class ClassMappingUserControl : UserControl
    {
        private Label label1;
        private TextBox textBoxTableName;
        private Label label2;
        private GroupBox Identity;
        private GroupBox groupBox1;
        private ComboBox comboBoxIdentityType;
        private Label label3;
        private GroupBox groupBox2;
        private Label label5;
        private ComboBox comboBoxCCVerifyBy;
        private ComboBox comboBoxIdClass;
        private ComboBox comboBoxKeyGenerator;
        private Label label4;
        private ComboBox comboBoxCCField;
        private Label label6;
        private GroupBox groupBox3;
        private GroupBox groupBox4;

        private TextBox textBoxBaseClass;
        private Label label7;
        private ComboBox comboBoxStrategy;
        private Label label8;
        private ComboBox comboBoxClassId;
        private Label label9;
        private GroupBox groupBox5;

        private MdTextBox bindTableName;
        private MdComboBox bindIdClass;
        private MdTextBox bindBaseClass;
        private MdComboBox bindIdentityType;
        private MdComboBox bindKeyGenerator;
        private MdComboBox bindCCVerifyBy;
        private MdComboBox bindCCField;
        private MdComboBox bindStrategy;
        private MdComboBox bindClassId;
        private MdCheckBox bindCreateUpdateTable;
        private CheckBox checkBoxCreateUpdateTable;
        private MdCheckBox bindClassIdColumn;
        private CheckBox checkBoxClassIdColumn;


        public event EventHandler changedEventHandler;
        public event EventHandler AppIdClassNameChanged;

        private OpenAccess.Sdk.IDEMetaData.IMdClass mdclass;

        private System.Windows.Forms.ErrorProvider errorProvider1;
        private HelpProvider helpProvider1;
        private ToolTip toolTip1;
        private IContainer components;

        public ClassMappingUserControl()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxTableName = new System.Windows.Forms.TextBox();
            this.Identity = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.comboBoxKeyGenerator = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.comboBoxIdClass = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBoxIdentityType = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.comboBoxCCField = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.comboBoxCCVerifyBy = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.checkBoxCreateUpdateTable = new System.Windows.Forms.CheckBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.checkBoxClassIdColumn = new System.Windows.Forms.CheckBox();
            this.comboBoxClassId = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.comboBoxStrategy = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.textBoxBaseClass = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(128, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "DB Table Name:";
            // 
            // textBoxTableName
            // 
            this.helpProvider1.SetHelpKeyword(this.textBoxTableName, "TableName");
            this.helpProvider1.SetHelpNavigator(this.textBoxTableName, System.Windows.Forms.HelpNavigator.Topic);
            this.textBoxTableName.Location = new System.Drawing.Point(152, 16);
            this.textBoxTableName.Name = "textBoxTableName";
            this.helpProvider1.SetShowHelp(this.textBoxTableName, true);
            this.textBoxTableName.Size = new System.Drawing.Size(176, 20);
            this.textBoxTableName.TabIndex = 1;
            this.textBoxTableName.Text = "TableName";
            // 
            // Identity
            // 
            this.Identity.Location = new System.Drawing.Point(80, 80);
            this.Identity.Name = "Identity";
            this.Identity.TabIndex = 2;
            this.Identity.TabStop = false;
            this.Identity.Text = "groupBox1";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.comboBoxKeyGenerator);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.comboBoxIdClass);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.comboBoxIdentityType);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Location = new System.Drawing.Point(8, 40);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(328, 96);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Identity";
            // 
            // comboBoxKeyGenerator
            // 
            this.errorProvider1.SetError(this.comboBoxKeyGenerator, "test");
            this.helpProvider1.SetHelpKeyword(this.comboBoxKeyGenerator, "KeyGenerator");
            this.helpProvider1.SetHelpNavigator(this.comboBoxKeyGenerator, System.Windows.Forms.HelpNavigator.Topic);
            this.errorProvider1.SetIconAlignment(this.comboBoxKeyGenerator, System.Windows.Forms.ErrorIconAlignment.TopLeft);
            this.comboBoxKeyGenerator.Location = new System.Drawing.Point(144, 64);
            this.comboBoxKeyGenerator.Name = "comboBoxKeyGenerator";
            this.helpProvider1.SetShowHelp(this.comboBoxKeyGenerator, true);
            this.comboBoxKeyGenerator.Size = new System.Drawing.Size(176, 21);
            this.comboBoxKeyGenerator.TabIndex = 6;
            this.comboBoxKeyGenerator.Text = "KeyGenerator";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 64);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(128, 23);
            this.label4.TabIndex = 5;
            this.label4.Text = "Key Generator:";
            // 
            // comboBoxIdClass
            // 
            this.errorProvider1.SetError(this.comboBoxIdClass, "test");
            this.helpProvider1.SetHelpKeyword(this.comboBoxIdClass, "IdClass");
            this.helpProvider1.SetHelpNavigator(this.comboBoxIdClass, System.Windows.Forms.HelpNavigator.Topic);
            this.errorProvider1.SetIconAlignment(this.comboBoxIdClass, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.comboBoxIdClass.Location = new System.Drawing.Point(144, 40);
            this.comboBoxIdClass.Name = "comboBoxIdClass";
            this.helpProvider1.SetShowHelp(this.comboBoxIdClass, true);
            this.comboBoxIdClass.Size = new System.Drawing.Size(176, 21);
            this.comboBoxIdClass.TabIndex = 3;
            this.comboBoxIdClass.Text = "IdClass";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 40);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(128, 23);
            this.label3.TabIndex = 2;
            this.label3.Text = "ID Class:";
            // 
            // comboBoxIdentityType
            // 
            this.helpProvider1.SetHelpKeyword(this.comboBoxIdentityType, "Type");
            this.helpProvider1.SetHelpNavigator(this.comboBoxIdentityType, System.Windows.Forms.HelpNavigator.Topic);
            this.comboBoxIdentityType.Location = new System.Drawing.Point(144, 16);
            this.comboBoxIdentityType.Name = "comboBoxIdentityType";
            this.helpProvider1.SetShowHelp(this.comboBoxIdentityType, true);
            this.comboBoxIdentityType.Size = new System.Drawing.Size(176, 21);
            this.comboBoxIdentityType.TabIndex = 1;
            this.comboBoxIdentityType.Text = "IdentityType";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(128, 23);
            this.label2.TabIndex = 0;
            this.label2.Text = "Type:";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.comboBoxCCField);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.comboBoxCCVerifyBy);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Location = new System.Drawing.Point(8, 136);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(328, 72);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Concurrency Control";
            // 
            // comboBoxCCField
            // 
            this.errorProvider1.SetError(this.comboBoxCCField, "test");
            this.helpProvider1.SetHelpKeyword(this.comboBoxCCField, "Field");
            this.helpProvider1.SetHelpNavigator(this.comboBoxCCField, System.Windows.Forms.HelpNavigator.Topic);
            this.errorProvider1.SetIconAlignment(this.comboBoxCCField, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.comboBoxCCField.Location = new System.Drawing.Point(144, 40);
            this.comboBoxCCField.Name = "comboBoxCCField";
            this.helpProvider1.SetShowHelp(this.comboBoxCCField, true);
            this.comboBoxCCField.Size = new System.Drawing.Size(176, 21);
            this.comboBoxCCField.TabIndex = 3;
            this.comboBoxCCField.Text = "CCField";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(8, 40);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(128, 23);
            this.label6.TabIndex = 2;
            this.label6.Text = "Field:";
            // 
            // comboBoxCCVerifyBy
            // 
            this.helpProvider1.SetHelpKeyword(this.comboBoxCCVerifyBy, "VerifyBy");
            this.helpProvider1.SetHelpNavigator(this.comboBoxCCVerifyBy, System.Windows.Forms.HelpNavigator.Topic);
            this.comboBoxCCVerifyBy.Location = new System.Drawing.Point(144, 16);
            this.comboBoxCCVerifyBy.Name = "comboBoxCCVerifyBy";
            this.helpProvider1.SetShowHelp(this.comboBoxCCVerifyBy, true);
            this.comboBoxCCVerifyBy.Size = new System.Drawing.Size(176, 21);
            this.comboBoxCCVerifyBy.TabIndex = 1;
            this.comboBoxCCVerifyBy.Text = "CCVerifyBy";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(8, 16);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(128, 23);
            this.label5.TabIndex = 0;
            this.label5.Text = "Verify by:";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.checkBoxCreateUpdateTable);
            this.groupBox3.Location = new System.Drawing.Point(8, 208);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(328, 48);
            this.groupBox3.TabIndex = 4;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Misc";
            // 
            // checkBoxCreateUpdateTable
            // 
            this.helpProvider1.SetHelpKeyword(this.checkBoxCreateUpdateTable, "CreateUpdateTable");
            this.helpProvider1.SetHelpNavigator(this.checkBoxCreateUpdateTable, System.Windows.Forms.HelpNavigator.Topic);
            this.checkBoxCreateUpdateTable.Location = new System.Drawing.Point(8, 16);
            this.checkBoxCreateUpdateTable.Name = "checkBoxCreateUpdateTable";
            this.helpProvider1.SetShowHelp(this.checkBoxCreateUpdateTable, true);
            this.checkBoxCreateUpdateTable.Size = new System.Drawing.Size(288, 24);
            this.checkBoxCreateUpdateTable.TabIndex = 0;
            this.checkBoxCreateUpdateTable.Text = "Create / Update Table";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.checkBoxClassIdColumn);
            this.groupBox4.Controls.Add(this.comboBoxClassId);
            this.groupBox4.Controls.Add(this.label9);
            this.groupBox4.Controls.Add(this.comboBoxStrategy);
            this.groupBox4.Controls.Add(this.label8);
            this.groupBox4.Controls.Add(this.textBoxBaseClass);
            this.groupBox4.Controls.Add(this.label7);
            this.groupBox4.Location = new System.Drawing.Point(8, 256);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(328, 120);
            this.groupBox4.TabIndex = 5;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Inheritance";
            // 
            // checkBoxClassIdColumn
            // 
            this.helpProvider1.SetHelpKeyword(this.checkBoxClassIdColumn, "ClassIdColumn");
            this.helpProvider1.SetHelpNavigator(this.checkBoxClassIdColumn, System.Windows.Forms.HelpNavigator.Topic);
            this.checkBoxClassIdColumn.Location = new System.Drawing.Point(8, 64);
            this.checkBoxClassIdColumn.Name = "checkBoxClassIdColumn";
            this.helpProvider1.SetShowHelp(this.checkBoxClassIdColumn, true);
            this.checkBoxClassIdColumn.Size = new System.Drawing.Size(296, 24);
            this.checkBoxClassIdColumn.TabIndex = 6;
            this.checkBoxClassIdColumn.Text = "Class Id Column";
            // 
            // comboBoxClassId
            // 
            this.helpProvider1.SetHelpKeyword(this.comboBoxClassId, "Class Id");
            this.helpProvider1.SetHelpNavigator(this.comboBoxClassId, System.Windows.Forms.HelpNavigator.Topic);
            this.comboBoxClassId.Location = new System.Drawing.Point(144, 88);
            this.comboBoxClassId.Name = "comboBoxClassId";
            this.helpProvider1.SetShowHelp(this.comboBoxClassId, true);
            this.comboBoxClassId.Size = new System.Drawing.Size(176, 21);
            this.comboBoxClassId.TabIndex = 5;
            this.comboBoxClassId.Text = "ClassId";
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(8, 88);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(128, 23);
            this.label9.TabIndex = 4;
            this.label9.Text = "Class ID:";
            // 
            // comboBoxStrategy
            // 
            this.helpProvider1.SetHelpKeyword(this.comboBoxStrategy, "Strategy");
            this.helpProvider1.SetHelpNavigator(this.comboBoxStrategy, System.Windows.Forms.HelpNavigator.Topic);
            this.comboBoxStrategy.Location = new System.Drawing.Point(144, 40);
            this.comboBoxStrategy.Name = "comboBoxStrategy";
            this.helpProvider1.SetShowHelp(this.comboBoxStrategy, true);
            this.comboBoxStrategy.Size = new System.Drawing.Size(176, 21);
            this.comboBoxStrategy.TabIndex = 3;
            this.comboBoxStrategy.Text = "Strategy";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(8, 40);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(128, 23);
            this.label8.TabIndex = 2;
            this.label8.Text = "Strategy:";
            // 
            // textBoxBaseClass
            // 
            this.textBoxBaseClass.Enabled = false;
            this.helpProvider1.SetHelpKeyword(this.textBoxBaseClass, "BaseClass");
            this.helpProvider1.SetHelpNavigator(this.textBoxBaseClass, System.Windows.Forms.HelpNavigator.Topic);
            this.textBoxBaseClass.Location = new System.Drawing.Point(144, 16);
            this.textBoxBaseClass.Name = "textBoxBaseClass";
            this.textBoxBaseClass.ReadOnly = true;
            this.helpProvider1.SetShowHelp(this.textBoxBaseClass, true);
            this.textBoxBaseClass.Size = new System.Drawing.Size(176, 20);
            this.textBoxBaseClass.TabIndex = 1;
            this.textBoxBaseClass.Text = "BaseClass";
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(8, 16);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(128, 23);
            this.label7.TabIndex = 0;
            this.label7.Text = "PC Base Class:";
            // 
            // groupBox5
            // 
            this.groupBox5.Location = new System.Drawing.Point(0, 0);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(344, 384);
            this.groupBox5.TabIndex = 6;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Mapping";
            // 
            // errorProvider1
            // 
            this.errorProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider1.ContainerControl = this;
            // 
            // helpProvider1
            // 
            this.helpProvider1.HelpNamespace = "ms-help://OpenAccess/VS-Wizards/html/mappingwizards/Class.htm";
            // 
            // ClassMappingUserControl
            // 
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.textBoxTableName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox5);
            this.Name = "ClassMappingUserControl";
            this.Size = new System.Drawing.Size(344, 384);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #region Code for linking dialog to MetaData

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
        }

        public void ActivateUserControl(OpenAccess.Sdk.IDEMetaData.IMdClass mdclass)
        {
            this.mdclass = mdclass;
            DisposeControls();
            CreateControls();
        }

        private void DisposeControls()
        {
            if (bindTableName != null)
            {
                bindTableName.changedEventHandler -= new EventHandler(ControlChangedEvent);
                bindTableName.Dispose();
                bindTableName = null;
            }
            if (bindIdClass != null)
            {
                bindIdClass.Dispose();
                bindIdClass.changedEventHandler -= new EventHandler(this.comboBoxIdClass_ValueChanged);
                bindIdClass = null;
            }
            if (bindBaseClass != null)
            {
                bindBaseClass.Dispose();
                bindBaseClass.changedEventHandler -= new EventHandler(ControlChangedEvent);
                bindBaseClass = null;
            }
            if (bindIdentityType != null)
            {
                bindIdentityType.Dispose();
                bindIdentityType.changedEventHandler -= new EventHandler(this.comboBoxIdClass_ValueChanged);
                bindIdentityType = null;
            }
            if (bindKeyGenerator != null)
            {
                bindKeyGenerator.Dispose();
                bindKeyGenerator.changedEventHandler -= new EventHandler(ControlChangedEvent);
                bindKeyGenerator = null;
            }
            if (bindCCVerifyBy != null)
            {
                bindCCVerifyBy.Dispose();
                bindCCVerifyBy.changedEventHandler -= new EventHandler(this.ControlChangedEvent);
                bindCCVerifyBy = null;
            }
            if (bindCCField != null)
            {
                bindCCField.Dispose();
                bindCCField.changedEventHandler -= new EventHandler(ControlChangedEvent);
                bindCCField = null;
            }
            if (bindStrategy != null)
            {
                bindStrategy.Dispose();
                bindStrategy.changedEventHandler -= new EventHandler(this.comboBoxStrategy_ValueChanged);
                bindStrategy = null;
            }
            if (bindClassId != null)
            {
                bindClassId.Dispose();
                bindClassId.changedEventHandler -= new EventHandler(ControlChangedEvent);
                bindClassId = null;
            }
            if (bindCreateUpdateTable != null)
            {
                bindCreateUpdateTable.Dispose();
                bindCreateUpdateTable.changedEventHandler -= new EventHandler(ControlChangedEvent);
                bindCreateUpdateTable = null;
            }
            if (bindClassIdColumn != null)
            {
                bindClassIdColumn.Dispose();
                bindClassIdColumn.changedEventHandler -= new EventHandler(ControlChangedEvent);
                bindClassIdColumn = null;
            }
        }

        public void ControlChangedEvent(Object sender, EventArgs e)
        {
            if (changedEventHandler != null)
            {
                changedEventHandler(sender, e);
            }
            ChangeDialogStatus();
        }

        private void CCVerifyChangedEvent(Object sender, EventArgs e)
        {
            ControlChangedEvent(sender, e);
            if (bindCCField != null)
            {
                bindCCField.Update();
            }
            ChangeDialogStatus();
        }

        public void comboBoxIdClass_ValueChanged(Object sender, EventArgs e)
        {
            if (sender == this.comboBoxIdClass || sender == this.comboBoxIdentityType)
            {
                if (AppIdClassNameChanged != null)
                {
                    AppIdClassNameChanged(this, EventArgs.Empty);
                }
            }
            ControlChangedEvent(sender, e);
        }

        public void comboBoxStrategy_ValueChanged(Object sender, EventArgs e)
        {
            if (bindTableName != null)
            {
                bindTableName.ResetMdValue();
                bindTableName.Update();
            }
            ControlChangedEvent(sender, e);
        }

        /// <summary>
        /// Returns the Id class if the class uses application identity; otherwise returns an empty string.
        /// </summary>
        internal string AppIdClassName
        {
            get
            {
                string returnValue = "";
                if (comboBoxIdentityType.Text != "application")
                    return returnValue;
                if (comboBoxIdClass.SelectedItem == null)
                    returnValue = comboBoxIdClass.Text;
                else
                    returnValue = comboBoxIdClass.SelectedItem.ToString();
                return returnValue;
            }
        }

        /// <summary>
        /// This is not part of the common controls so handle it here
        ///			handling Identity Widgets - KEY word is when
        ///			the option type is application then the id class
        ///			should be enabled, otherwise it is disabled and
        ///			its value cleared
        /// </summary>
        private void ChangeDialogStatus()
        {
            if (comboBoxIdentityType.Text == "application")
            {
                comboBoxIdClass.Enabled = true;
            }
            else
            {
                comboBoxIdClass.Enabled = false;
                comboBoxKeyGenerator.Enabled = true;
                if (comboBoxIdClass.Text != "")
                {
                    comboBoxIdClass.Text = null;
                }
            }
            if (!bindIdClass.GetMetaDataEnabled())
                comboBoxIdClass.Enabled = false;

            if (!this.bindKeyGenerator.GetMetaDataEnabled())
                comboBoxKeyGenerator.Enabled = false;

            this.checkBoxClassIdColumn.Enabled = this.mdclass.hasSubclasses() && this.mdclass.isNoPCSuperclass();

            //error-handling/validation
            if (this.comboBoxIdClass.Enabled && this.comboBoxIdClass.Text == "")
                errorProvider1.SetError(this.comboBoxIdClass, "Error");
            else
                errorProvider1.SetError(this.comboBoxIdClass, "");

            if (this.comboBoxKeyGenerator.Enabled && this.comboBoxKeyGenerator.Text == "")
                errorProvider1.SetError(this.comboBoxKeyGenerator, "Error");
            else
                errorProvider1.SetError(this.comboBoxKeyGenerator, "");

            if (this.comboBoxCCField.Enabled && this.comboBoxCCField.Text == "" && this.comboBoxCCVerifyBy.Text != "version")
                errorProvider1.SetError(this.comboBoxCCField, "Error");
            else
                errorProvider1.SetError(this.comboBoxCCField, "");
        }

        #endregion

    }
}
