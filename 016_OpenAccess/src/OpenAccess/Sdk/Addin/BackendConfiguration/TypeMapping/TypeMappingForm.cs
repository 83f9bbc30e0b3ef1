using System;
using System.Collections;
using System.Windows.Forms;

namespace OpenAccess.Sdk.Addin.BackendConfiguration.TypeMapping
{
	/// <summary>
	/// Shows the CLR or the ADO.NET type mappings of the project's backend in a grid where
	/// they can be edited; the edits go into the project's mapping, and OK has them saved with
	/// the backend configuration.
	/// </summary>
	internal class TypeMappingForm : Form
	{
		private DataGridView dataGridView;
		private Button buttonOK;
		private Button buttonCancel;

		public TypeMappingForm(ArrayList mappings, bool clrMappings)
		{
			this.dataGridView = new DataGridView();
			this.buttonOK = new Button();
			this.buttonCancel = new Button();
			this.SuspendLayout();
			this.dataGridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.dataGridView.Location = new System.Drawing.Point(12, 12);
			this.dataGridView.Size = new System.Drawing.Size(560, 340);
			this.dataGridView.AllowUserToAddRows = false;
			this.dataGridView.AllowUserToDeleteRows = false;
			this.dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			this.dataGridView.Name = "dataGridView";
			this.dataGridView.DataSource = mappings;
			this.dataGridView.DataBindingComplete += delegate(object sender, DataGridViewBindingCompleteEventArgs e)
			{
				// The CLR mappings show the CLR type and may change its ADO.NET type; the ADO.NET
				// mappings do not have a CLR type.
				if (this.dataGridView.Columns.Contains("CLRType"))
				{
					this.dataGridView.Columns["CLRType"].Visible = clrMappings;
					this.dataGridView.Columns["CLRType"].ReadOnly = true;
				}
				if (this.dataGridView.Columns.Contains("ADOType"))
					this.dataGridView.Columns["ADOType"].ReadOnly = !clrMappings;
			};
			this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonOK.DialogResult = DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(416, 362);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Text = "OK";
			this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(497, 362);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Text = "Cancel";
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(584, 397);
			this.Controls.Add(this.dataGridView);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Name = "TypeMappingForm";
			this.Text = clrMappings ? "CLR Type Mapping" : "ADO Type Mapping";
			this.ResumeLayout(false);
		}
	}
}
