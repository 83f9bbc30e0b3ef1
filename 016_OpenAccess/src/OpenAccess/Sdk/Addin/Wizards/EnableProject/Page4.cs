/*
 * Final page of the enable-project wizard: it shows a read-only summary of what enabling will do,
 * and it starts the wizard's work when the user finishes. Initialize stores the owning Wizard.
 * InitializeParam then rebuilds the summary text from that wizard's active project, parameters and
 * the project's item extension through enabler.GetInfo, and it runs both on the Load event and on
 * every PageEntered. PerformWork2 hands control to Wizard.RunWork, and the page icon is taken from
 * the first wizard page.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using InsideVSNet.WizardLibrary;
using OpenAccess.Sdk.Addin.Model;
using ZenreTra.Sdk.Addin.Model;

namespace OpenAccess.Sdk.Addin.Wizards.EnableProject
{
	[ComVisible (false)]
	internal class Page4 : System.Windows.Forms.UserControl, InsideVSNet.WizardLibrary.IWizardPage
	{
		#region Fields

		/// <summary>
		/// Set only by Initialize, which must run before the page loads or is entered; until then
		/// every member that reads it throws NullReferenceException.
		/// </summary>
		private Wizard theWizard;
		private System.Windows.Forms.HelpProvider helpProvider1;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.TextBox textBoxInfo;
		private System.ComponentModel.IContainer components;

		#endregion

		public Page4 ()
		{
			InitializeComponent ();
		}

		#region IDisposable

		/// <summary>
		/// The components container owns toolTip1, because it was created with that container, so
		/// disposing the container also releases the tooltip.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose ();
			}
			base.Dispose (disposing);
		}

		#endregion

		#region Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent ()
		{
			this.components = new System.ComponentModel.Container();
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.textBoxInfo = new System.Windows.Forms.TextBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// helpProvider1
			// 
			this.helpProvider1.HelpNamespace = "ms-help://OpenAccess/VS-Wizards/html/EnableProject/EnableProject_p4_Final.htm";
			// 
			// textBoxInfo
			// 
			this.textBoxInfo.AcceptsReturn = true;
			this.textBoxInfo.AcceptsTab = true;
			this.textBoxInfo.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right);
			this.textBoxInfo.BackColor = System.Drawing.Color.White;
			this.textBoxInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBoxInfo.Font = new System.Drawing.Font("Courier New", 9.25F);
			this.textBoxInfo.ForeColor = System.Drawing.Color.Navy;
			this.helpProvider1.SetHelpKeyword(this.textBoxInfo, "");
			this.helpProvider1.SetHelpNavigator(this.textBoxInfo, System.Windows.Forms.HelpNavigator.Topic);
			this.textBoxInfo.Location = new System.Drawing.Point(8, 8);
			this.textBoxInfo.Multiline = true;
			this.textBoxInfo.Name = "textBoxInfo";
			this.textBoxInfo.ReadOnly = true;
			this.helpProvider1.SetShowHelp(this.textBoxInfo, true);
			this.textBoxInfo.Size = new System.Drawing.Size(480, 240);
			this.textBoxInfo.TabIndex = 1;
			this.textBoxInfo.TabStop = false;
			this.textBoxInfo.Text = "Click \'Finish\' to enable the project.";
			this.toolTip1.SetToolTip(this.textBoxInfo, "Click \'Finish\' to enable the project");
			this.textBoxInfo.WordWrap = false;
			// 
			// Page4
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.textBoxInfo);
			this.helpProvider1.SetHelpKeyword(this, "XXX");
			this.helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.Name = "Page4";
			this.helpProvider1.SetShowHelp(this, true);
			this.Size = new System.Drawing.Size(496, 256);
			// Hooking Load means the summary is filled the first time the control is shown, even
			// before the wizard calls PageEntered.
			this.Load += new System.EventHandler(this.PageLoaded);
			this.ResumeLayout(false);

		}
		#endregion

		#region IWizardPage Members

		public void Initialize (InsideVSNet.WizardLibrary.WizardLibrary baseWizard)
		{
			// The cast throws InvalidCastException if the wizard library passes any other
			// WizardLibrary subtype.
			theWizard = (Wizard) baseWizard;
		}


		public void InitializeParam ()
		{
			// With no active project the text box keeps its previous content, which on first
			// display is the designer text asking the user to click Finish.
			VAProject p = theWizard.theActiveProject;
			if (p != null)
			{
				string extension = p.GetProjectItemExtension ();
				textBoxInfo.Text = theWizard.enabler.GetInfo 
					(p, theWizard.parameters, extension);
			}

		}


		private void PageLoaded (object sender, System.EventArgs e)
		{
			InitializeParam ();
		}


		public void PageEntered ()
		{
			InitializeParam ();
			// Copies this page's help namespace into the wizard's shared help provider, so help
			// invoked from the wizard opens this page's topic while it is current.
			theWizard.helpProvider1.HelpNamespace = helpProvider1.HelpNamespace;
		}


		public void PageLeaved ()
		{
		}


		public bool VerifyNext ()
		{
			// The summary page has nothing to validate, so moving on is never blocked.
			return true;
		}


		public void PerformWork1 (InsideVSNet.WizardLibrary.WizardLibrary baseWizard)
		{
		}


		public void PerformWork2 (InsideVSNet.WizardLibrary.WizardLibrary baseWizard)
		{
			// This page does nothing in the first work phase; the actual enabling is delegated to
			// the wizard in the second phase.
			theWizard.RunWork ();
		}


		public void ShowHelp ()
		{
		}


		public string HeadingLabel 
		{
			get 
			{
				return "Summary";
			}
		}


		public string DescriptionLabel
		{
			get 
			{
				return "Enable the Project for using the OpenAccess .NET API.";
			}
		}


		public Image Icon 
		{
			get 
			{
				try 
				{
					Page1 p1 = null;
					// Any failure here is swallowed and the icon becomes null, so the page simply
					// shows no icon; that includes a null wizard, a page that is not a Page1, or a
					// null page.
					p1 = (Page1) theWizard.getPage (null, 0);
					return p1.Icon;
				} 
				catch (Exception ) 
				{
				}
				return null;
			}
		}

		#endregion
	}
}
