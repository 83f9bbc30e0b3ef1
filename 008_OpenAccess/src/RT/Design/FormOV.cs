/*
 * A design-time dialog for choosing an ObjectProvider component and a persistent root type.
 * SetData fills both combo boxes from a FormOVParameters object, and GetData copies the chosen
 * indexes back into it. When the user picks a provider, the root type box jumps to that provider's
 * base type. The New button closes the dialog with DialogResult.Yes, and the caller decides what
 * that means.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using OpenAccess.RT;

namespace OpenAccess.RT.Design
{
  /// <summary>
  /// Summary description for FormOV.
  /// </summary>
	internal class FormOV : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonFinish;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox comboBoxObjectController;
		private System.Windows.Forms.ComboBox comboRootType;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.HelpProvider helpProvider1;
		private System.Windows.Forms.Button buttonNew;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Stays false while SetData binds the data sources. Setting DataSource and SelectedIndex
		/// fires SelectedIndexChanged, and the handler must ignore those events until both boxes
		/// are filled.
		/// </summary>
		private bool initialized = false;

		internal FormOV()
		{
			InitializeComponent();
			// This runs after InitializeComponent, so it replaces the help namespace set there.
			helpProvider1.HelpNamespace = "ms-help://OpenAccess/VS-Wizards/html/ObjectView.htm";
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormOV));
      this.buttonFinish = new System.Windows.Forms.Button();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.label2 = new System.Windows.Forms.Label();
      this.comboBoxObjectController = new System.Windows.Forms.ComboBox();
      this.comboRootType = new System.Windows.Forms.ComboBox();
      this.label1 = new System.Windows.Forms.Label();
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      this.buttonNew = new System.Windows.Forms.Button();
      this.helpProvider1 = new System.Windows.Forms.HelpProvider();
      this.SuspendLayout();
      // 
      // buttonFinish
      // 
      this.buttonFinish.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonFinish.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.helpProvider1.SetHelpKeyword(this.buttonFinish, "FinishButton");
      this.helpProvider1.SetHelpNavigator(this.buttonFinish, System.Windows.Forms.HelpNavigator.Topic);
      this.buttonFinish.Location = new System.Drawing.Point(357, 104);
      this.buttonFinish.Name = "buttonFinish";
      this.helpProvider1.SetShowHelp(this.buttonFinish, true);
      this.buttonFinish.TabIndex = 2;
      this.buttonFinish.Text = "Finish";
      this.toolTip1.SetToolTip(this.buttonFinish, "Complete the changes");
      // 
      // buttonCancel
      // 
      this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.helpProvider1.SetHelpKeyword(this.buttonCancel, "CancelButton");
      this.helpProvider1.SetHelpNavigator(this.buttonCancel, System.Windows.Forms.HelpNavigator.Topic);
      this.buttonCancel.Location = new System.Drawing.Point(16, 104);
      this.buttonCancel.Name = "buttonCancel";
      this.helpProvider1.SetShowHelp(this.buttonCancel, true);
      this.buttonCancel.TabIndex = 3;
      this.buttonCancel.Text = "Cancel";
      this.toolTip1.SetToolTip(this.buttonCancel, "Reject the changes");
      // 
      // label2
      // 
      this.label2.Location = new System.Drawing.Point(16, 16);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(88, 24);
      this.label2.TabIndex = 6;
      this.label2.Text = "ObjectProvider";
      this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // comboBoxObjectController
      // 
      this.comboBoxObjectController.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
      this.helpProvider1.SetHelpKeyword(this.comboBoxObjectController, "ObjectProvider");
      this.helpProvider1.SetHelpNavigator(this.comboBoxObjectController, System.Windows.Forms.HelpNavigator.Topic);
      this.comboBoxObjectController.Location = new System.Drawing.Point(120, 16);
      this.comboBoxObjectController.Name = "comboBoxObjectController";
      this.helpProvider1.SetShowHelp(this.comboBoxObjectController, true);
      this.comboBoxObjectController.Size = new System.Drawing.Size(248, 21);
      this.comboBoxObjectController.TabIndex = 5;
      this.comboBoxObjectController.Text = "Select an ObjectProvider";
      this.toolTip1.SetToolTip(this.comboBoxObjectController, "Selects where the persistent objects come from.");
      this.comboBoxObjectController.SelectedIndexChanged += new System.EventHandler(this.comboBoxObjectController_SelectedIndexChanged);
      // 
      // comboRootType
      // 
      this.comboRootType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
      this.helpProvider1.SetHelpKeyword(this.comboRootType, "RootType");
      this.helpProvider1.SetHelpNavigator(this.comboRootType, System.Windows.Forms.HelpNavigator.Topic);
      this.comboRootType.Location = new System.Drawing.Point(120, 56);
      this.comboRootType.Name = "comboRootType";
      this.helpProvider1.SetShowHelp(this.comboRootType, true);
      this.comboRootType.Size = new System.Drawing.Size(312, 21);
      this.comboRootType.TabIndex = 12;
      this.comboRootType.Text = "Select a root type";
      this.toolTip1.SetToolTip(this.comboRootType, "Persistent class type that this ObjectView will provide for data bound GUI element" +
        "s.");
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(16, 56);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(80, 17);
      this.label1.TabIndex = 11;
      this.label1.Text = "Root Type";
      // 
      // buttonNew
      // 
      this.buttonNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonNew.DialogResult = System.Windows.Forms.DialogResult.Yes;
      this.helpProvider1.SetHelpKeyword(this.buttonNew, "NewButton");
      this.helpProvider1.SetHelpNavigator(this.buttonNew, System.Windows.Forms.HelpNavigator.Topic);
      this.buttonNew.Location = new System.Drawing.Point(376, 16);
      this.buttonNew.Name = "buttonNew";
      this.helpProvider1.SetShowHelp(this.buttonNew, true);
      this.buttonNew.Size = new System.Drawing.Size(56, 23);
      this.buttonNew.TabIndex = 13;
      this.buttonNew.Text = "New";
      this.toolTip1.SetToolTip(this.buttonNew, "Create a new ObjectProvider");
      // 
      // helpProvider1
      // 
      this.helpProvider1.HelpNamespace = "ms-help://OpenAccess/VS-Wizards/html/ComponentsForGUI/ObjectView.htm";
      // 
      // FormOV
      // 
      this.AcceptButton = this.buttonFinish;
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.CancelButton = this.buttonCancel;
      this.ClientSize = new System.Drawing.Size(440, 141);
      this.Controls.Add(this.buttonNew);
      this.Controls.Add(this.comboRootType);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.comboBoxObjectController);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.buttonFinish);
      this.HelpButton = true;
      this.helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FormOV";
      this.helpProvider1.SetShowHelp(this, true);
      this.Text = "ObjectView Wizard";
      this.ResumeLayout(false);

    }
    #endregion

		/// <summary>
		/// The component list has to be bound before the class list, because the handler reads
		/// comboRootType when it syncs the two boxes.
		/// </summary>
		internal void SetData(FormOVParameters parms){
			initialized = false;
			comboBoxObjectController.DataSource  = parms.Components;  
			comboBoxObjectController.DisplayMember = "Key";  
			comboBoxObjectController.ValueMember = "Data";  
			comboBoxObjectController.SelectedIndex = parms.SelectedComponentIndex;
 			comboRootType.DataSource = parms.Persclasses;
			comboRootType.DisplayMember = "Key";
			comboRootType.ValueMember = "Value";
            comboRootType.SelectedIndex = parms.SelectedClassIndex;
			initialized = true;

			// In creation mode the root type is taken from the preselected provider. In updating
			// mode the stored class index stays as it is.
			if (!parms.Updating) 
				comboBoxObjectController_SelectedIndexChanged(null,null);
		}

		/// <summary>
		/// Only the indexes are returned. The parameters object turns them back into objects
		/// through SelectedComponent and SelectedClass.
		/// </summary>
		internal void GetData(FormOVParameters parms){
			parms.SelectedComponentIndex = comboBoxObjectController.SelectedIndex;
			parms.SelectedClassIndex = comboRootType.SelectedIndex;
		}

		private void comboBoxObjectController_SelectedIndexChanged(object sender, System.EventArgs e) {
 
 			// A SelectedIndex of -1 means nothing is selected, so there is nothing to sync.
 			if (initialized && comboBoxObjectController.SelectedIndex >= 0 && comboBoxObjectController.SelectedItem != null ) 
 				try { 
					// If the selected entry's Value is not an ObjectProvider with a BaseType, the
					// cast or the dereference throws. The empty catch then leaves the root type as
					// it was.
					object item = ((KeyDataAsStringAndObject)comboBoxObjectController.SelectedItem).Value;
					ObjectProvider op = (ObjectProvider)item;
 					// FindStringExact returns -1 when no display text equals the full name, and
 					// setting -1 clears the selection.
 					int i = comboRootType.FindStringExact( op.BaseType.FullName);
 					comboRootType.SelectedIndex = i;
 				}catch(Exception){} // should not happen
 		}
	}
}
