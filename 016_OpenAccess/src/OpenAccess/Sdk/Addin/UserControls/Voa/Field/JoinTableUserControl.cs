/*
 * Edits the join table settings of a field in the metadata model: the table name, the
 * create/update flag, and the name, type, length and scale of one join table column at a time.
 * ActivateUserControl must be called first; it stores the metadata, field and link table, rebuilds
 * the table-level binders and fills the Columns list from the link table's column hashtable.
 * Picking an entry in that list looks the column up in the same hashtable and rebuilds the column
 * binders for it. Binders report edits through ControlChangedEvent, which saves the whole metadata
 * project.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using java.util;
using System.Windows.Forms;

using OpenAccess.Sdk.Addin.UserControls.Voa.MdWrapper;
using OpenAccess.Sdk.IDEMetaData;
using OpenAccess.Sdk.Addin.Model;
using ZenreTra.Sdk.Addin.Exceptions;

namespace OpenAccess.Sdk.Addin.UserControls.Voa.Field
{
	internal partial class JoinTableUserControl : System.Windows.Forms.UserControl
    {
        #region Controls

        private GroupBox GroupBoxJoinTable;
		private GroupBox GroupBoxJoinTableControls;
		private CheckBox CheckBoxCreateUpdateTable;
		/// <summary>
		/// Each Md field pairs with the plain control declared just before it; it is unhooked from
		/// ControlChangedEvent, disposed and set to null in DisposeControls or
		/// DisposeControlsForColumn before it is rebuilt.
		/// </summary>
		private MdCheckBox bindCreateUpdateTable;
		private Label LabelTableName;
		private TextBox TextBoxTableName;
		private MdTextBox bindTableName;
		private Label LabelScale;
		private TextBox TextBoxScale;
		private MdTextBox bindScale;
		private Label LabelLength;
		private TextBox TextBoxLength;
		private MdTextBox bindLength;
		private Label LabelType;
		private ComboBox ComboBoxType;
		private MdComboBox bindType;
		private Label LabelColumnName;
		private TextBox TextBoxColumnName;
		private MdTextBox bindColumnName;
        private Label LabelColumns;
        private ComboBox ComboBoxColumns;

        #endregion Controls
        #region Local data members

        private IMdField mdField = null;
        private IMdLinkTable mdLinkTable = null;
        private IMdColumn mdColumn = null;
        private VSMetadata metadata = null;
        private HelpProvider helpProvider1;
        /// <summary>
        /// Column hashtable of the current link table, keyed by the entries shown in
        /// ComboBoxColumns; it stays null until ActivateUserControl runs, and the selection handler
        /// checks for that.
        /// </summary>
        private java.util.Hashtable cols = null;

        #endregion Local data members

        #region Designer created local data members

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ToolTip joinTableToolTip;

        #endregion Designer created local data members

        #region Constructors/Destructor
       
        /// <summary>
        /// Constructor for JoinTableUserControl
        /// </summary>
		public JoinTableUserControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #endregion Constructors/Destructor
        #region System.Windows Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.GroupBoxJoinTable = new System.Windows.Forms.GroupBox();
            this.GroupBoxJoinTableControls = new System.Windows.Forms.GroupBox();
            this.LabelScale = new System.Windows.Forms.Label();
            this.TextBoxScale = new System.Windows.Forms.TextBox();
            this.LabelColumnName = new System.Windows.Forms.Label();
            this.TextBoxColumnName = new System.Windows.Forms.TextBox();
            this.LabelType = new System.Windows.Forms.Label();
            this.ComboBoxType = new System.Windows.Forms.ComboBox();
            this.LabelLength = new System.Windows.Forms.Label();
            this.TextBoxLength = new System.Windows.Forms.TextBox();
            this.CheckBoxCreateUpdateTable = new System.Windows.Forms.CheckBox();
            this.TextBoxTableName = new System.Windows.Forms.TextBox();
            this.LabelTableName = new System.Windows.Forms.Label();
            this.ComboBoxColumns = new System.Windows.Forms.ComboBox();
            this.LabelColumns = new System.Windows.Forms.Label();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.joinTableToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.GroupBoxJoinTable.SuspendLayout();
            this.GroupBoxJoinTableControls.SuspendLayout();
            this.SuspendLayout();
            // 
            // GroupBoxJoinTable
            // 
            this.GroupBoxJoinTable.Controls.Add(this.GroupBoxJoinTableControls);
            this.GroupBoxJoinTable.Controls.Add(this.CheckBoxCreateUpdateTable);
            this.GroupBoxJoinTable.Controls.Add(this.TextBoxTableName);
            this.GroupBoxJoinTable.Controls.Add(this.LabelTableName);
            this.GroupBoxJoinTable.Controls.Add(this.ComboBoxColumns);
            this.GroupBoxJoinTable.Controls.Add(this.LabelColumns);
            this.GroupBoxJoinTable.Location = new System.Drawing.Point(0, 0);
            this.GroupBoxJoinTable.Name = "GroupBoxJoinTable";
            this.GroupBoxJoinTable.Size = new System.Drawing.Size(312, 216);
            this.GroupBoxJoinTable.TabIndex = 0;
            this.GroupBoxJoinTable.TabStop = false;
            this.GroupBoxJoinTable.Text = "Join table";
            // 
            // GroupBoxJoinTableControls
            // 
            this.GroupBoxJoinTableControls.Controls.Add(this.LabelScale);
            this.GroupBoxJoinTableControls.Controls.Add(this.TextBoxScale);
            this.GroupBoxJoinTableControls.Controls.Add(this.LabelColumnName);
            this.GroupBoxJoinTableControls.Controls.Add(this.TextBoxColumnName);
            this.GroupBoxJoinTableControls.Controls.Add(this.LabelType);
            this.GroupBoxJoinTableControls.Controls.Add(this.ComboBoxType);
            this.GroupBoxJoinTableControls.Controls.Add(this.LabelLength);
            this.GroupBoxJoinTableControls.Controls.Add(this.TextBoxLength);
            this.GroupBoxJoinTableControls.Location = new System.Drawing.Point(8, 88);
            this.GroupBoxJoinTableControls.Name = "GroupBoxJoinTableControls";
            this.GroupBoxJoinTableControls.Size = new System.Drawing.Size(292, 120);
            this.GroupBoxJoinTableControls.TabIndex = 18;
            this.GroupBoxJoinTableControls.TabStop = false;
            this.GroupBoxJoinTableControls.Text = "Column";
            // 
            // LabelScale
            // 
            this.LabelScale.Location = new System.Drawing.Point(8, 88);
            this.LabelScale.Name = "LabelScale";
            this.LabelScale.Size = new System.Drawing.Size(48, 24);
            this.LabelScale.TabIndex = 14;
            this.LabelScale.Text = "Scale:";
            // 
            // TextBoxScale
            // 
            this.helpProvider1.SetHelpKeyword(this.TextBoxScale, "ColumnScale");
            this.helpProvider1.SetHelpNavigator(this.TextBoxScale, System.Windows.Forms.HelpNavigator.Topic);
            this.TextBoxScale.Location = new System.Drawing.Point(76, 88);
            this.TextBoxScale.Name = "TextBoxScale";
            this.helpProvider1.SetShowHelp(this.TextBoxScale, true);
            this.TextBoxScale.Size = new System.Drawing.Size(208, 20);
            this.TextBoxScale.TabIndex = 15;
            // 
            // LabelColumnName
            // 
            this.LabelColumnName.Location = new System.Drawing.Point(8, 16);
            this.LabelColumnName.Name = "LabelColumnName";
            this.LabelColumnName.Size = new System.Drawing.Size(48, 24);
            this.LabelColumnName.TabIndex = 8;
            this.LabelColumnName.Text = "Name:";
            // 
            // TextBoxColumnName
            // 
            this.helpProvider1.SetHelpKeyword(this.TextBoxColumnName, "ColumnName");
            this.helpProvider1.SetHelpNavigator(this.TextBoxColumnName, System.Windows.Forms.HelpNavigator.Topic);
            this.TextBoxColumnName.Location = new System.Drawing.Point(76, 16);
            this.TextBoxColumnName.Name = "TextBoxColumnName";
            this.helpProvider1.SetShowHelp(this.TextBoxColumnName, false);
            this.TextBoxColumnName.Size = new System.Drawing.Size(208, 20);
            this.TextBoxColumnName.TabIndex = 9;
            // 
            // LabelType
            // 
            this.LabelType.Location = new System.Drawing.Point(8, 40);
            this.LabelType.Name = "LabelType";
            this.LabelType.Size = new System.Drawing.Size(56, 24);
            this.LabelType.TabIndex = 10;
            this.LabelType.Text = "Type:";
            // 
            // ComboBoxType
            // 
            this.ComboBoxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.helpProvider1.SetHelpKeyword(this.ComboBoxType, "ColumnType");
            this.helpProvider1.SetHelpNavigator(this.ComboBoxType, System.Windows.Forms.HelpNavigator.Topic);
            this.ComboBoxType.Location = new System.Drawing.Point(76, 40);
            this.ComboBoxType.Name = "ComboBoxType";
            this.helpProvider1.SetShowHelp(this.ComboBoxType, true);
            this.ComboBoxType.Size = new System.Drawing.Size(208, 21);
            this.ComboBoxType.TabIndex = 11;
            // 
            // LabelLength
            // 
            this.LabelLength.Location = new System.Drawing.Point(8, 64);
            this.LabelLength.Name = "LabelLength";
            this.LabelLength.Size = new System.Drawing.Size(48, 24);
            this.LabelLength.TabIndex = 12;
            this.LabelLength.Text = "Length:";
            // 
            // TextBoxLength
            // 
            this.helpProvider1.SetHelpKeyword(this.TextBoxLength, "ColumnLength");
            this.helpProvider1.SetHelpNavigator(this.TextBoxLength, System.Windows.Forms.HelpNavigator.Topic);
            this.TextBoxLength.Location = new System.Drawing.Point(76, 64);
            this.TextBoxLength.Name = "TextBoxLength";
            this.helpProvider1.SetShowHelp(this.TextBoxLength, true);
            this.TextBoxLength.Size = new System.Drawing.Size(208, 20);
            this.TextBoxLength.TabIndex = 13;
            // 
            // CheckBoxCreateUpdateTable
            // 
            this.helpProvider1.SetHelpKeyword(this.CheckBoxCreateUpdateTable, "JoinTable");
            this.helpProvider1.SetHelpNavigator(this.CheckBoxCreateUpdateTable, System.Windows.Forms.HelpNavigator.Topic);
            this.CheckBoxCreateUpdateTable.Location = new System.Drawing.Point(8, 40);
            this.CheckBoxCreateUpdateTable.Name = "CheckBoxCreateUpdateTable";
            this.helpProvider1.SetShowHelp(this.CheckBoxCreateUpdateTable, true);
            this.CheckBoxCreateUpdateTable.Size = new System.Drawing.Size(288, 24);
            this.CheckBoxCreateUpdateTable.TabIndex = 2;
            this.CheckBoxCreateUpdateTable.Text = "Create/Update table";
            // 
            // TextBoxTableName
            // 
            this.helpProvider1.SetHelpKeyword(this.TextBoxTableName, "JoinTable");
            this.helpProvider1.SetHelpNavigator(this.TextBoxTableName, System.Windows.Forms.HelpNavigator.Topic);
            this.TextBoxTableName.Location = new System.Drawing.Point(84, 16);
            this.TextBoxTableName.Name = "TextBoxTableName";
            this.helpProvider1.SetShowHelp(this.TextBoxTableName, true);
            this.TextBoxTableName.Size = new System.Drawing.Size(216, 20);
            this.TextBoxTableName.TabIndex = 1;
            this.joinTableToolTip.SetToolTip(this.TextBoxTableName, "Join table holding the value for each element in the collection/map/array");
            // 
            // LabelTableName
            // 
            this.LabelTableName.Location = new System.Drawing.Point(8, 16);
            this.LabelTableName.Name = "LabelTableName";
            this.LabelTableName.Size = new System.Drawing.Size(80, 16);
            this.LabelTableName.TabIndex = 0;
            this.LabelTableName.Text = "Table name:";
            // 
            // ComboBoxColumns
            // 
            this.ComboBoxColumns.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.helpProvider1.SetHelpKeyword(this.ComboBoxColumns, "ColumnType");
            this.helpProvider1.SetHelpNavigator(this.ComboBoxColumns, System.Windows.Forms.HelpNavigator.Topic);
            this.ComboBoxColumns.Location = new System.Drawing.Point(84, 64);
            this.ComboBoxColumns.Name = "ComboBoxColumns";
            this.helpProvider1.SetShowHelp(this.ComboBoxColumns, true);
            this.ComboBoxColumns.Size = new System.Drawing.Size(216, 21);
            this.ComboBoxColumns.TabIndex = 17;
            this.joinTableToolTip.SetToolTip(this.ComboBoxColumns, "Column list of Join table created for collection/map/array.");
            this.ComboBoxColumns.SelectedIndexChanged += new System.EventHandler(this.ComboBoxColumns_SelectedIndexChanged);
            // 
            // LabelColumns
            // 
            this.LabelColumns.Location = new System.Drawing.Point(8, 64);
            this.LabelColumns.Name = "LabelColumns";
            this.LabelColumns.Size = new System.Drawing.Size(82, 24);
            this.LabelColumns.TabIndex = 16;
            this.LabelColumns.Text = "Columns:";
            // 
            // JoinTableUserControl
            // 
            this.Controls.Add(this.GroupBoxJoinTable);
            this.Name = "JoinTableUserControl";
            this.Size = new System.Drawing.Size(312, 224);
            this.GroupBoxJoinTable.ResumeLayout(false);
            this.GroupBoxJoinTable.PerformLayout();
            this.GroupBoxJoinTableControls.ResumeLayout(false);
            this.GroupBoxJoinTableControls.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion System.Windows Component Designer generated code

        #region OpenAccess.Sdk.Addin specific code 
        #region Methods

        /// <summary>
        /// Method to enable/disable controls
        /// </summary>
        /// <param name="enable">enable/disable</param>
        public void EnDisableControls(bool enable)
        {
            // Only the table-level controls are switched; the column list and the column group
            // keep their current state.
            this.TextBoxTableName.Enabled = enable;
            this.CheckBoxCreateUpdateTable.Enabled = enable;
        }

        /// <summary>
        /// Method to initialize controls.
        /// </summary>
        /// <param name="metadata"></param>
        /// <param name="_mdField"></param>
        /// <param name="_mdLinkTable"></param>
        public void ActivateUserControl(VSMetadata metadata, IMdField _mdField, IMdLinkTable _mdLinkTable)
        {
            this.metadata = metadata;
            this.mdField = _mdField;
            this.mdLinkTable = _mdLinkTable;
            // Clears the column of a previously shown field; the selection handler sets it again
            // when a column is picked.
            this.mdColumn = null;
            // Old binders are released and detached from ControlChangedEvent before new ones are
            // created, so edits from the previous field no longer trigger saves.
            this.DisposeControls();
            this.CreateControls();
            this.ComboBoxColumns.Items.Clear();

            cols = this.mdLinkTable._getLinkTableCols();

            // With no columns the whole column area is hidden and no column binders are created,
            // so mdColumn stays null.
            if(cols.size() != 0)
            {
                Enumeration colKeys = cols.keys();
                while(colKeys.hasMoreElements())
                {
                    // Keys are added as objects; the selection handler later looks them up again
                    // by their string form.
                    this.ComboBoxColumns.Items.Add(colKeys.nextElement());
                }

                this.ComboBoxColumns.Visible = true;
                this.GroupBoxJoinTableControls.Visible = true;
                this.LabelColumns.Visible = true;

                // Selecting the first entry raises SelectedIndexChanged, which builds the column
                // binders; the first entry follows the hashtable's key enumeration order, which is
                // not sorted.
                this.ComboBoxColumns.SelectedIndex = 0;
            }
            else
            {
                this.ComboBoxColumns.Visible = false;
                this.GroupBoxJoinTableControls.Visible = false;
                this.LabelColumns.Visible = false;
            }
        }


        /// <summary>
        /// Method to dispose the controls.
        /// </summary>
        private void DisposeControls()
        {
            if (this.bindTableName != null)
            {
                this.bindTableName.Dispose();
                // The handler is removed after Dispose but before the field is nulled; removing a
                // handler that was never added has no effect.
                this.bindTableName.changedEventHandler -= new EventHandler(this.ControlChangedEvent);
                this.bindTableName = null;
            }
            if (this.bindCreateUpdateTable != null)
            {
                this.bindCreateUpdateTable.Dispose();
                this.bindCreateUpdateTable.changedEventHandler -= new EventHandler(this.ControlChangedEvent);
                this.bindCreateUpdateTable = null;
            }

            // Column binders belong to the previously selected column, so they are released along
            // with the table-level ones.
            this.DisposeControlsForColumn();
        }

        /// <summary>
        /// This routine updates metadata file when a user does a TAB on a controller or does a checkbox toggle event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ControlChangedEvent(object sender, EventArgs e)
        {
            // Any exception from the save is not caught here and reaches the binder that raised
            // the event.
            MdProjectHelper.SaveMdProject(metadata);
        }

        /// <summary>
        /// Event trigged when Columns Combo box Index is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBoxColumns_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if(cols != null)
            {
                // The cast assumes every value in the hashtable is an IMdColumn; a null selected
                // item would throw at ToString.
                this.mdColumn = (IMdColumn)cols.get(this.ComboBoxColumns.SelectedItem.ToString());
                // Binders of the previously selected column are released first so that only the
                // new column's edits are bound.
                this.DisposeControlsForColumn();
                this.CreateControlsForColumn();
            }
        }

        /// <summary>
        /// Method to dispose controls for selected column.
        /// </summary>
        private void DisposeControlsForColumn()
        {
            if (this.bindColumnName != null)
            {
                this.bindColumnName.Dispose();
                this.bindColumnName.changedEventHandler -= new EventHandler(this.ControlChangedEvent);
                this.bindColumnName = null;
            }
            if (this.bindType != null)
            {
                this.bindType.Dispose();
                this.bindType.changedEventHandler -= new EventHandler(this.ControlChangedEvent);
                this.bindType = null;
            }
            if (this.bindLength != null)
            {
                this.bindLength.Dispose();
                this.bindLength.changedEventHandler -= new EventHandler(this.ControlChangedEvent);
                this.bindLength = null;
            }
            if (this.bindScale != null)
            {
                this.bindScale.Dispose();
                this.bindScale.changedEventHandler -= new EventHandler(this.ControlChangedEvent);
                this.bindScale = null;
            }
        }

        #endregion Methods
        #endregion OpenAccess.Sdk.Addin specific code 
	}
}
