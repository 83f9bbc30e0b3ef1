/*
 * A modal dialog that shows a PropertyTable in a property grid, with OK, Cancel and Help buttons.
 * OK and Cancel close the dialog through their DialogResult values, and Enter and Escape trigger
 * them through AcceptButton and CancelButton. The caller reads the result from ShowDialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace OpenAccess.Sdk.Addin.BackendConfiguration
{
	/// <summary>
	/// Summary description for BackendPropertiesForm.
	/// </summary>
	public class BackendPropertiesForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button helpButton;
		private System.Windows.Forms.HelpProvider helpProvider1;
		private System.Windows.Forms.PropertyGrid backendPropertyGrid;
		private System.ComponentModel.Container components = null;
		


		public BackendPropertiesForm(PropertyTable properties)
		{
			InitializeComponent();
			// The grid edits the passed table in place, so the caller sees changes in that object
			// without any copy-back.
			this.backendPropertyGrid.SelectedObject = properties; 		
		}

		/// <summary>
		/// Handle the Help button Click event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnHelpButtonClick(object sender, EventArgs e)
		{
			// The help target is the namespace set on helpProvider1 in InitializeComponent.
			Help.ShowHelp((Control)this, helpProvider1.HelpNamespace);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// InitializeComponent never assigns components, so it is still null here unless other
			// code sets it.
			if ( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BackendPropertiesForm));
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.helpButton = new System.Windows.Forms.Button();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.backendPropertyGrid = new System.Windows.Forms.PropertyGrid();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(326, 376);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Cancel";
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(240, 376);
            this.okButton.Name = "okButton";
            this.okButton.TabIndex = 1;
            this.okButton.Text = "Ok";
            // 
            // helpButton
            // 
            this.helpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.helpButton.Location = new System.Drawing.Point(412, 376);
            this.helpButton.Name = "helpButton";
            this.helpButton.TabIndex = 3;
            this.helpButton.Text = "Help";
            this.helpButton.Click += new System.EventHandler(this.OnHelpButtonClick);
            // 
            // helpProvider1
            // 
            this.helpProvider1.HelpNamespace = "ms-help://OpenAccess/VS-Wizards/html/BackendConfig.htm";
            // 
            // backendPropertyGrid
            // 
            this.backendPropertyGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.backendPropertyGrid.CommandsVisibleIfAvailable = true;
            this.backendPropertyGrid.LargeButtons = false;
            this.backendPropertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
            this.backendPropertyGrid.Location = new System.Drawing.Point(12, 12);
            this.backendPropertyGrid.Name = "backendPropertyGrid";
            this.backendPropertyGrid.Size = new System.Drawing.Size(476, 339);
            this.backendPropertyGrid.TabIndex = 0;
            this.backendPropertyGrid.Text = "PropertyGrid";
            this.backendPropertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
            this.backendPropertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
            // 
            // BackendPropertiesForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(500, 411);
            this.Controls.Add(this.backendPropertyGrid);
            this.Controls.Add(this.helpButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(300, 300);
            this.Name = "BackendPropertiesForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Backend Configuration";
            this.ResumeLayout(false);

		}
		#endregion
	}
}
