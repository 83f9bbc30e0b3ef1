namespace OpenAccess.Sdk.Addin.UserControls.Voa.Reverse
{
    using System;
    using System.Collections;
    using System.Windows.Forms;
    using com.valvirel.core.jdo.tools.workbench.classgeneration.codegen;

    /// <summary>
    /// Lists which column each part of a field is mapped to; a column is chosen from the
    /// table's columns.
    /// </summary>
    internal class FieldColumnMappingCtrl : System.Windows.Forms.UserControl
    {
        private ListView listViewMapping;
        private ColumnHeader columnField;
        private ColumnHeader columnColumn;
        private ComboBox comboBoxColumn;
        private HelpProvider helpProvider1;
        private IList mapping;

        public FieldColumnMappingCtrl()
        {
            this.listViewMapping = new ListView();
            this.columnField = new ColumnHeader();
            this.columnColumn = new ColumnHeader();
            this.comboBoxColumn = new ComboBox();
            this.helpProvider1 = new HelpProvider();
            this.SuspendLayout();
            this.columnField.Text = "Field";
            this.columnField.Width = 160;
            this.columnColumn.Text = "Column";
            this.columnColumn.Width = 160;
            this.listViewMapping.Columns.AddRange(new ColumnHeader[] { this.columnField, this.columnColumn });
            this.listViewMapping.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.listViewMapping.FullRowSelect = true;
            // Keeps the chosen row highlighted while focus is in the combo box.
            this.listViewMapping.HideSelection = false;
            // With a single selection, SelectedItems[0] is always the one row the combo edits.
            this.listViewMapping.MultiSelect = false;
            this.listViewMapping.View = View.Details;
            this.listViewMapping.Location = new System.Drawing.Point(0, 0);
            this.listViewMapping.Size = new System.Drawing.Size(360, 340);
            this.listViewMapping.Name = "listViewMapping";
            this.listViewMapping.SelectedIndexChanged += new EventHandler(this.listViewMapping_SelectedIndexChanged);
            this.comboBoxColumn.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // Columns can only be picked from the list, never typed.
            this.comboBoxColumn.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxColumn.Location = new System.Drawing.Point(0, 348);
            this.comboBoxColumn.Size = new System.Drawing.Size(360, 21);
            this.comboBoxColumn.Name = "comboBoxColumn";
            this.comboBoxColumn.SelectedIndexChanged += new EventHandler(this.comboBoxColumn_SelectedIndexChanged);
            this.Controls.Add(this.listViewMapping);
            this.Controls.Add(this.comboBoxColumn);
            this.Name = "FieldColumnMappingCtrl";
            this.Size = new System.Drawing.Size(360, 372);
            this.ResumeLayout(false);
        }

        public string HelpNamespace
        {
            set { this.helpProvider1.HelpNamespace = value; }
        }

        /// <summary>Shows the column mapping of the field.</summary>
        internal void CreateControls(GenField field)
        {
            // Both lists are cleared first. A null field leaves them empty, though the previous
            // mapping list is kept.
            this.listViewMapping.Items.Clear();
            this.comboBoxColumn.Items.Clear();
            if (field == null)
                return;
            this.mapping = Helper.GetFieldColumnMapping(field);
            foreach (FieldColMapper mapper in this.mapping)
            {
                ListViewItem item = new ListViewItem(mapper.getFieldName());
                item.SubItems.Add(mapper.getColumn().getText());
                // The row keeps its mapper, so a selection leads straight back to it.
                item.Tag = mapper;
                this.listViewMapping.Items.Add(item);
            }
            // With no mapping rows, the column list stays empty.
            if (this.mapping.Count > 0)
                this.comboBoxColumn.Items.AddRange(Helper.GetColumnPickList(field, this.mapping));
        }

        private FieldColMapper SelectedMapper
        {
            get
            {
                if (this.listViewMapping.SelectedItems.Count == 0)
                    return null;
                return (FieldColMapper)this.listViewMapping.SelectedItems[0].Tag;
            }
        }

        private void listViewMapping_SelectedIndexChanged(object sender, EventArgs e)
        {
            FieldColMapper mapper = SelectedMapper;
            if (mapper != null)
                this.comboBoxColumn.SelectedItem = mapper.getColumn().getText();
        }

        /// <summary>Maps the selected part of the field to the chosen column.</summary>
        private void comboBoxColumn_SelectedIndexChanged(object sender, EventArgs e)
        {
            FieldColMapper mapper = SelectedMapper;
            if (mapper == null || this.comboBoxColumn.SelectedItem == null)
                return;
            string column = this.comboBoxColumn.SelectedItem.ToString();
            com.valvirel.core.jdo.tools.workbench.model.MdValue value = mapper.getColumn();
            // No write when the selection did not really change, as happens when a row is
            // selected.
            if (column == value.getText())
                return;
            // The text is changed on the mapper's existing value object, which is then passed back
            // through setColumn.
            value.setText(column);
            mapper.setColumn(value);
            // A non-null mapper means a row is selected, so index 0 exists. Sub-item 1 is the
            // Column column.
            this.listViewMapping.SelectedItems[0].SubItems[1].Text = column;
        }
    }
}
