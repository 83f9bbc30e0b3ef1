/*
 * Edits how one field maps to its database column: name, type, SQL type, length, scale,
 * primary-key membership, the null check and a converter. ActivateUserControl stores the metadata
 * and field, releases the previous bindings and calls CreateControls to create new ones. Each Md
 * binding raises changedEventHandler. Most are wired to ControlChangedEvent, which saves the
 * project. The type binding goes to comboBoxType_ValueChanged, which also recompiles the metadata
 * and rebuilds this control for the re-read field. EnDisableControls switches the editable
 * controls together, and GetHelpProvider lets the host set the help namespace.
 */
namespace OpenAccess.Sdk.Addin.UserControls.Voa.Field
{
    #region Using Directives

    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    using OpenAccess.Sdk;
    using OpenAccess.Sdk.Addin;
    using OpenAccess.Sdk.Addin.UserControls.Voa.Class;
    using OpenAccess.Sdk.Addin.UserControls.Voa.MdWrapper;
    using OpenAccess.Sdk.Addin.Model;
    using OpenAccess.Sdk.IDEMetaData;

    using ZenreTra.Sdk.Addin.Core;

    #endregion

    /// <summary>
    /// UserControl for the database column of a field.
    /// </summary>
    internal partial class DBColumnUserControl : UserControl
    {
        #region Private Fields

        private System.Windows.Forms.GroupBox GroupBoxDBColumn;
        private System.Windows.Forms.Label LabelName;
        private System.Windows.Forms.Label LabelType;
        private System.Windows.Forms.Label LabelLength;
        private System.Windows.Forms.Label LabelScale;
        private System.Windows.Forms.Label LabelConverter;
        private System.Windows.Forms.Label LabelConverterValue;
        private System.Windows.Forms.TextBox TextBoxName;
        /// <summary>
        /// Each Md* field wraps the control declared just before it. DisposeControls disposes,
        /// unhooks and nulls each one, so the next activation starts with no bindings.
        /// </summary>
        private MdTextBox bindName;
        private System.Windows.Forms.ComboBox ComboBoxType;
        private MdComboBox bindType;
        private System.Windows.Forms.TextBox TextBoxLength;
        private MdTextBox bindLength;
        private System.Windows.Forms.TextBox TextBoxScale;
        private MdTextBox bindScale;
        private System.Windows.Forms.CheckBox CheckBoxPartOfPrimaryKey;
        private MdCheckBox bindPartOfPrimaryKey;
        private System.Windows.Forms.CheckBox CheckBoxNullable;
        private MdCheckBox bindNullable;
        /// <summary>
        /// Disabled by the designer; only EnDisableControls(true) turns it on.
        /// </summary>
        private System.Windows.Forms.Button ButtonConverter;

        /// <summary>
        /// Set by ActivateUserControl, and replaced after a type change recompiles the metadata.
        /// </summary>
        private IMdField mdField;
        private VSMetadata metadata;

        private System.Windows.Forms.HelpProvider helpProvider1;
        private System.Windows.Forms.Label LabelSQLType;
        /// <summary>
        /// The designer sets DropDownList, so only listed entries can be picked. ComboBoxType keeps
        /// the default editable style.
        /// </summary>
        private System.Windows.Forms.ComboBox ComboBoxSqlType;
        private MdComboBox bindSQLType;
        /// <summary>
        /// Null here; Dispose checks it before disposing.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #endregion

        #region Constructors

        /// <summary>
        /// constructor
        /// </summary>
        public DBColumnUserControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true to release managed resources</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Private Methods

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated according to Form.")]
        private void InitializeComponent()
        {
            GroupBoxDBColumn = new System.Windows.Forms.GroupBox();
            ComboBoxSqlType = new System.Windows.Forms.ComboBox();
            LabelSQLType = new System.Windows.Forms.Label();
            CheckBoxNullable = new System.Windows.Forms.CheckBox();
            CheckBoxPartOfPrimaryKey = new System.Windows.Forms.CheckBox();
            ButtonConverter = new System.Windows.Forms.Button();
            LabelConverterValue = new System.Windows.Forms.Label();
            LabelConverter = new System.Windows.Forms.Label();
            TextBoxScale = new System.Windows.Forms.TextBox();
            LabelScale = new System.Windows.Forms.Label();
            TextBoxLength = new System.Windows.Forms.TextBox();
            LabelLength = new System.Windows.Forms.Label();
            ComboBoxType = new System.Windows.Forms.ComboBox();
            LabelType = new System.Windows.Forms.Label();
            TextBoxName = new System.Windows.Forms.TextBox();
            LabelName = new System.Windows.Forms.Label();
            helpProvider1 = new System.Windows.Forms.HelpProvider();
            GroupBoxDBColumn.SuspendLayout();
            this.SuspendLayout();

            // 
            // GroupBoxDBColumn
            // 
            GroupBoxDBColumn.Controls.Add(ComboBoxSqlType);
            GroupBoxDBColumn.Controls.Add(LabelSQLType);
            GroupBoxDBColumn.Controls.Add(CheckBoxNullable);
            GroupBoxDBColumn.Controls.Add(CheckBoxPartOfPrimaryKey);
            GroupBoxDBColumn.Controls.Add(ButtonConverter);
            GroupBoxDBColumn.Controls.Add(LabelConverterValue);
            GroupBoxDBColumn.Controls.Add(LabelConverter);
            GroupBoxDBColumn.Controls.Add(TextBoxScale);
            GroupBoxDBColumn.Controls.Add(LabelScale);
            GroupBoxDBColumn.Controls.Add(TextBoxLength);
            GroupBoxDBColumn.Controls.Add(LabelLength);
            GroupBoxDBColumn.Controls.Add(ComboBoxType);
            GroupBoxDBColumn.Controls.Add(LabelType);
            GroupBoxDBColumn.Controls.Add(TextBoxName);
            GroupBoxDBColumn.Controls.Add(LabelName);
            GroupBoxDBColumn.Location = new System.Drawing.Point(0, 0);
            GroupBoxDBColumn.Name = "GroupBoxDBColumn";
            GroupBoxDBColumn.Size = new System.Drawing.Size(352, 214);
            GroupBoxDBColumn.TabIndex = 0;
            GroupBoxDBColumn.TabStop = false;
            GroupBoxDBColumn.Text = "DB Column";

            // 
            // comboBoxSqlType
            //
            ComboBoxSqlType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            helpProvider1.SetHelpKeyword(ComboBoxSqlType, "SqlType");
            helpProvider1.SetHelpNavigator(ComboBoxSqlType, System.Windows.Forms.HelpNavigator.Topic);
            ComboBoxSqlType.Location = new System.Drawing.Point(112, 62);
            ComboBoxSqlType.Name = "ComboBoxSqlType";
            helpProvider1.SetShowHelp(ComboBoxSqlType, true);
            ComboBoxSqlType.Size = new System.Drawing.Size(232, 21);
            ComboBoxSqlType.TabIndex = 14;

            // 
            // LabelSqlType
            //
            LabelSQLType.Location = new System.Drawing.Point(16, 62);
            LabelSQLType.Name = "LabelSQLType";
            LabelSQLType.Size = new System.Drawing.Size(96, 24);
            LabelSQLType.TabIndex = 13;
            LabelSQLType.Text = "SQL Type:";

            // 
            // checkBoxNullable
            // 
            helpProvider1.SetHelpKeyword(CheckBoxNullable, "ColumnsNull");
            helpProvider1.SetHelpNavigator(CheckBoxNullable, System.Windows.Forms.HelpNavigator.Topic);
            CheckBoxNullable.Location = new System.Drawing.Point(18, 180);
            CheckBoxNullable.Name = "CheckBoxNullable";
            helpProvider1.SetShowHelp(CheckBoxNullable, true);
            CheckBoxNullable.Size = new System.Drawing.Size(328, 24);
            CheckBoxNullable.TabIndex = 12;
            CheckBoxNullable.Text = "Throw an exception on commit if field is null";

            // 
            // checkBoxPartOfPrimaryKey
            // 
            helpProvider1.SetHelpKeyword(CheckBoxPartOfPrimaryKey, "ColumnPrimaryKey");
            helpProvider1.SetHelpNavigator(CheckBoxPartOfPrimaryKey, System.Windows.Forms.HelpNavigator.Topic);
            CheckBoxPartOfPrimaryKey.Location = new System.Drawing.Point(18, 160);
            CheckBoxPartOfPrimaryKey.Name = "CheckBoxPartOfPrimaryKey";
            helpProvider1.SetShowHelp(CheckBoxPartOfPrimaryKey, true);
            CheckBoxPartOfPrimaryKey.Size = new System.Drawing.Size(328, 24);
            CheckBoxPartOfPrimaryKey.TabIndex = 11;
            CheckBoxPartOfPrimaryKey.Text = "Part of primary key";

            // 
            // ButtonConverter
            // 
            ButtonConverter.Enabled = false;
            helpProvider1.SetHelpKeyword(ButtonConverter, "ColumnConverter");
            helpProvider1.SetHelpNavigator(ButtonConverter, System.Windows.Forms.HelpNavigator.Topic);
            ButtonConverter.Location = new System.Drawing.Point(320, 134);
            ButtonConverter.Name = "ButtonConverter";
            helpProvider1.SetShowHelp(ButtonConverter, true);
            ButtonConverter.Size = new System.Drawing.Size(24, 24);
            ButtonConverter.TabIndex = 10;
            ButtonConverter.Text = "...";

            // 
            // LabelConverterValue
            // 
            LabelConverterValue.Location = new System.Drawing.Point(104, 152);
            LabelConverterValue.Name = "LabelConverterValue";
            LabelConverterValue.Size = new System.Drawing.Size(208, 16);
            LabelConverterValue.TabIndex = 9;

            // 
            // LabelConverter
            // 
            LabelConverter.Location = new System.Drawing.Point(16, 134);
            LabelConverter.Name = "LabelConverter";
            LabelConverter.Size = new System.Drawing.Size(88, 24);
            LabelConverter.TabIndex = 8;
            LabelConverter.Text = "Converter:";

            // 
            // textBoxScale
            // 
            helpProvider1.SetHelpKeyword(TextBoxScale, "ColumnScale");
            helpProvider1.SetHelpNavigator(TextBoxScale, System.Windows.Forms.HelpNavigator.Topic);
            TextBoxScale.Location = new System.Drawing.Point(112, 110);
            TextBoxScale.Name = "TextBoxScale";
            helpProvider1.SetShowHelp(TextBoxScale, true);
            TextBoxScale.Size = new System.Drawing.Size(232, 20);
            TextBoxScale.TabIndex = 7;

            // 
            // LabelScale
            // 
            LabelScale.Location = new System.Drawing.Point(16, 110);
            LabelScale.Name = "LabelScale";
            LabelScale.Size = new System.Drawing.Size(96, 24);
            LabelScale.TabIndex = 6;
            LabelScale.Text = "Scale:";

            // 
            // textBoxLength
            // 
            helpProvider1.SetHelpKeyword(TextBoxLength, "ColumnLength");
            helpProvider1.SetHelpNavigator(TextBoxLength, System.Windows.Forms.HelpNavigator.Topic);
            TextBoxLength.Location = new System.Drawing.Point(112, 86);
            TextBoxLength.Name = "TextBoxLength";
            helpProvider1.SetShowHelp(TextBoxLength, true);
            TextBoxLength.Size = new System.Drawing.Size(232, 20);
            TextBoxLength.TabIndex = 5;

            // 
            // LabelLength
            // 
            LabelLength.Location = new System.Drawing.Point(16, 86);
            LabelLength.Name = "LabelLength";
            LabelLength.Size = new System.Drawing.Size(96, 24);
            LabelLength.TabIndex = 4;
            LabelLength.Text = "Length:";

            // 
            // comboBoxType
            // 
            helpProvider1.SetHelpKeyword(ComboBoxType, "ColumnType");
            helpProvider1.SetHelpNavigator(ComboBoxType, System.Windows.Forms.HelpNavigator.Topic);
            ComboBoxType.Location = new System.Drawing.Point(112, 38);
            ComboBoxType.Name = "ComboBoxType";
            helpProvider1.SetShowHelp(ComboBoxType, true);
            ComboBoxType.Size = new System.Drawing.Size(232, 21);
            ComboBoxType.TabIndex = 3;

            // 
            // LabelType
            // 
            LabelType.Location = new System.Drawing.Point(16, 38);
            LabelType.Name = "LabelType";
            LabelType.Size = new System.Drawing.Size(96, 24);
            LabelType.TabIndex = 2;
            LabelType.Text = "Type:";

            // 
            // textBoxName
            // 
            helpProvider1.SetHelpKeyword(TextBoxName, "ColumnName");
            helpProvider1.SetHelpNavigator(TextBoxName, System.Windows.Forms.HelpNavigator.Topic);
            TextBoxName.Location = new System.Drawing.Point(112, 14);
            TextBoxName.Name = "TextBoxName";
            helpProvider1.SetShowHelp(TextBoxName, true);
            TextBoxName.Size = new System.Drawing.Size(232, 20);
            TextBoxName.TabIndex = 1;

            // 
            // LabelName
            // 
            LabelName.Location = new System.Drawing.Point(16, 14);
            LabelName.Name = "LabelName";
            LabelName.Size = new System.Drawing.Size(96, 24);
            LabelName.TabIndex = 0;
            LabelName.Text = "Name:";

            // 
            // DBColumnUserControl
            // 
            this.Controls.Add(GroupBoxDBColumn);
            this.Name = "DBColumnUserControl";
            this.Size = new System.Drawing.Size(352, 220);
            GroupBoxDBColumn.ResumeLayout(false);
            GroupBoxDBColumn.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        #region independent Methods

        /// <summary>
        /// Initialize the controls
        /// </summary>
        /// <param name="metadata">VSMetadata</param>
        /// <param name="_mdField">IDE-managed field</param>
        public void ActivateUserControl(VSMetadata metadata, IMdField _mdField)
        {
            this.metadata = metadata;
            mdField = _mdField;
            // Old bindings are released before new ones are made. Re-activation, including the
            // call from comboBoxType_ValueChanged, therefore never leaves two bindings per control
            // saving the project.
            DisposeControls();
            CreateControls();
        }

        /// <summary>
        /// Dispose the control bindings
        /// </summary>
        private void DisposeControls()
        {
            if (bindName != null) {
                bindName.Dispose();
                bindName.changedEventHandler -= new System.EventHandler(ControlChangedEvent);
                bindName = null;
            }

            // This binding is hooked to comboBoxType_ValueChanged rather than ControlChangedEvent,
            // so that is the handler it must remove.
            if (bindType != null) {
                bindType.Dispose();
                bindType.changedEventHandler -= new System.EventHandler(comboBoxType_ValueChanged);
                bindType = null;
            }

            if (bindLength != null) {
                bindLength.Dispose();
                bindLength.changedEventHandler -= new System.EventHandler(ControlChangedEvent);
                bindLength = null;
            }

            if (bindScale != null) {
                bindScale.Dispose();
                bindScale.changedEventHandler -= new System.EventHandler(ControlChangedEvent);
                bindScale = null;
            }

            if (bindPartOfPrimaryKey != null) {
                bindPartOfPrimaryKey.Dispose();
                bindPartOfPrimaryKey.changedEventHandler -= new System.EventHandler(ControlChangedEvent);
                bindPartOfPrimaryKey = null;
            }

            if (bindNullable != null) {
                bindNullable.Dispose();
                bindNullable.changedEventHandler -= new System.EventHandler(ControlChangedEvent);
                bindNullable = null;
            }

            if (bindSQLType != null) {
                bindSQLType.Dispose();
                bindSQLType.changedEventHandler -= new System.EventHandler(ControlChangedEvent);
                bindSQLType = null;
            }

        }
        #endregion

        #region callback

        public void comboBoxType_ValueChanged(object sender, EventArgs e)
        {
            // Saving before compiling lets the compile see the new type. Afterwards the field is
            // read again from metadata instead of reusing the old reference.
            MdProjectHelper.SaveMdProject(metadata);
            MdProjectHelper.CompileProjectMetadata(metadata, true, false);
            mdField = metadata.GetMdField();
            // Re-activation disposes every binding, including the one raising this event, and
            // builds new ones from the re-read field.
            ActivateUserControl(metadata, mdField);
        }

        #endregion

        #region bind Event

        public void ControlChangedEvent(object sender, EventArgs e)
        {
            // Saves the project on every change of a bound control except the type combo box,
            // which has its own handler.
            MdProjectHelper.SaveMdProject(metadata);
        }

        /// <summary>
        /// Enable or Disable the user controls.
        /// </summary>
        /// <param name="enable">true==enabled, false==disabled</param>
        public void EnDisableControls(bool enable)
        {
            // Seven controls follow one flag. ComboBoxSqlType is not included and keeps its
            // current Enabled state.
            TextBoxName.Enabled = enable;
            ComboBoxType.Enabled = enable;
            TextBoxLength.Enabled = enable;
            TextBoxScale.Enabled = enable;
            CheckBoxPartOfPrimaryKey.Enabled = enable;
            CheckBoxNullable.Enabled = enable;
            // Passing true also enables the converter button, which the designer leaves disabled.
            ButtonConverter.Enabled = enable;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns HelpProvider
        /// </summary>
        /// <returns>HelpProvider</returns>
        public HelpProvider GetHelpProvider()
        {
            // Returns the instance itself, so a caller that sets HelpNamespace, as the composite
            // field control does, changes help for every control registered on it.
            return helpProvider1;
        }
        #endregion

        #endregion
    }
}
