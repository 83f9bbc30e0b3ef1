/*
 * A confirmation dialog shown before a new ObjectProvider helper type is generated. It shows a
 * read-only message, returns OK from Create and Abort from Back, and Escape also maps to Back.
 * SetError turns it into an error notice whose only button is labelled OK.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using OpenAccess;

namespace OpenAccess.RT.Design {
	/// <summary>
	/// Dialog zum Anlegen eines neuen ObjectProvider-Hilfstyps.
	/// </summary>
	public class FormObjectProviderNew : System.Windows.Forms.Form{
		private System.Windows.Forms.Button buttonFinish;
		private System.Windows.Forms.Button buttonBack;
		private System.Windows.Forms.TextBox textBoxInfo;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.HelpProvider helpProvider1;
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public FormObjectProviderNew(){
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();		
			// Set after InitializeComponent, so this value replaces the designer's namespace.
			helpProvider1.HelpNamespace = "ms-help://OpenAccess/VS-Wizards/html/ObjectProvider.htm";
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing ){
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent(){
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormObjectProviderNew));
            this.textBoxInfo = new System.Windows.Forms.TextBox();
            this.buttonFinish = new System.Windows.Forms.Button();
            this.buttonBack = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.SuspendLayout();
            // 
            // textBoxInfo
            // 
            this.textBoxInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxInfo.Location = new System.Drawing.Point(16, 8);
            this.textBoxInfo.Multiline = true;
            this.textBoxInfo.Name = "textBoxInfo";
            this.textBoxInfo.ReadOnly = true;
            this.textBoxInfo.Size = new System.Drawing.Size(392, 80);
            this.textBoxInfo.TabIndex = 0;
            this.textBoxInfo.Text = "";
            // 
            // buttonFinish
            // 
            this.buttonFinish.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonFinish.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.helpProvider1.SetHelpKeyword(this.buttonFinish, "CreateButton");
            this.helpProvider1.SetHelpNavigator(this.buttonFinish, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonFinish.Location = new System.Drawing.Point(332, 100);
            this.buttonFinish.Name = "buttonFinish";
            this.helpProvider1.SetShowHelp(this.buttonFinish, true);
            this.buttonFinish.TabIndex = 2;
            this.buttonFinish.Text = "Create";
            this.toolTip1.SetToolTip(this.buttonFinish, "Create file and build project");
            // 
            // buttonBack
            // 
            this.buttonBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonBack.DialogResult = System.Windows.Forms.DialogResult.Abort;
            this.helpProvider1.SetHelpKeyword(this.buttonBack, "BackButton");
            this.helpProvider1.SetHelpNavigator(this.buttonBack, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonBack.Location = new System.Drawing.Point(8, 100);
            this.buttonBack.Name = "buttonBack";
            this.helpProvider1.SetShowHelp(this.buttonBack, true);
            this.buttonBack.TabIndex = 4;
            this.buttonBack.Text = "<<< Back";
            this.toolTip1.SetToolTip(this.buttonBack, "back to previous");
            // 
            // helpProvider1
            // 
            this.helpProvider1.HelpNamespace = "ms-help://OpenAccess/VS-Wizards/html/ComponentsForGUI/ObjectProvider.htm";
            // 
            // FormObjectProviderNew
            // 
            this.AcceptButton = this.buttonFinish;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.buttonBack;
            this.ClientSize = new System.Drawing.Size(416, 133);
            this.Controls.Add(this.buttonBack);
            this.Controls.Add(this.buttonFinish);
            this.Controls.Add(this.textBoxInfo);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormObjectProviderNew";
            this.Text = "ObjectProvider - New";
            this.ResumeLayout(false);

        }
		#endregion

		internal void SetInfo(string text){
			textBoxInfo.Text = text;
			// Select(0,0) puts the caret at the start, so no text is highlighted when the dialog
			// opens.
			textBoxInfo.Select(0,0);
		}

		internal void SetError(string text){
			textBoxInfo.ForeColor = Color.Red;
			textBoxInfo.Text = text;
			textBoxInfo.Select(0,0);
			// Back is hidden after an error. The dialog can then be left through the relabelled
			// Create button, which still returns DialogResult.OK, or through the window's close
			// box.
			buttonBack.Enabled = false;
			buttonBack.Visible = false;
			buttonFinish.Text = "OK";
		}

	}  // end class FormObjectProviderNew
}
