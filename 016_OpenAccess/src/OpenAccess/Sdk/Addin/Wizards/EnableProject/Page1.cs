/*
 * Serves as the welcome page of a wizard: when the page loads it checks the wizard's active
 * project and fills a read-only text box. If the check fails, the text is a red error message.
 * Otherwise it is a dark blue list of steps, worded for re-enabling when the project reports it is
 * already enabled. The outcome is kept in canWork and returned by VerifyNext. Initialize must run
 * before the page loads, or the null wizard reference throws inside InitializeParam's try and its
 * exception message is shown instead.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using InsideVSNet.WizardLibrary;
using System.Reflection;
using System.IO;
using ZenreTra.Sdk.Addin.Model;

namespace OpenAccess.Sdk.Addin.Wizards.EnableProject 
{
	/// <summary>
	/// Summary description for Page1.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	internal class Page1 : System.Windows.Forms.UserControl,IWizardPage
	{
		/// <summary>
		/// Recomputed by every InitializeParam call and left false after any failed check.
		/// </summary>
		private bool canWork = true;
		private Wizard theWizard;
		private HelpProvider helpProvider1;
		private ToolTip toolTip1;
		private PictureBox pictureBox1;
		private System.ComponentModel.IContainer components;
		private PictureBox pictureBox2;
		private TextBox textBoxInfo;

		public Page1()
		{
			InitializeComponent();
	
			try
			{
#region load images
				// A missing resource yields null and leaves that picture box blank; any other
				// failure is swallowed so the page still constructs.
				Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream("OpenAccess.Sdk.Addin.Wizards.Images.pic_gelaender.bmp");
				if (s != null)
					pictureBox1.BackgroundImage = new System.Drawing.Bitmap(s);

				s = Assembly.GetExecutingAssembly().GetManifestResourceStream("OpenAccess.Sdk.Addin.Wizards.Images.footer.bmp");
				if (s != null)
					pictureBox2.BackgroundImage = new System.Drawing.Bitmap(s);
#endregion
			} catch (Exception) {}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null) components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.textBoxInfo = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// helpProvider1
			// 
			this.helpProvider1.HelpNamespace = "ms-help://OpenAccess/VS-Wizards/html/EnableProject/EnableProject_Intro.htm";
			// 
			// pictureBox1
			// 
			this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(78, 244);
			this.pictureBox1.TabIndex = 3;
			this.pictureBox1.TabStop = false;
			// 
			// pictureBox2
			// 
			this.pictureBox2.Location = new System.Drawing.Point(0, 245);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(498, 10);
			this.pictureBox2.TabIndex = 5;
			this.pictureBox2.TabStop = false;
			// 
			// textBoxInfo
			// 
			this.textBoxInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxInfo.BackColor = System.Drawing.Color.White;
			this.textBoxInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBoxInfo.ForeColor = System.Drawing.SystemColors.WindowText;
			this.textBoxInfo.Location = new System.Drawing.Point(104, 24);
			this.textBoxInfo.Multiline = true;
			this.textBoxInfo.Name = "textBoxInfo";
			this.textBoxInfo.ReadOnly = true;
			this.textBoxInfo.Size = new System.Drawing.Size(362, 208);
			this.textBoxInfo.TabIndex = 0;
			this.textBoxInfo.TabStop = false;
			this.textBoxInfo.Text = "";
			// 
			// Page1
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.pictureBox2);
			this.Controls.Add(this.textBoxInfo);
			this.Controls.Add(this.pictureBox1);
			this.helpProvider1.SetHelpKeyword(this, "XXX");
			this.helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.Name = "Page1";
			this.helpProvider1.SetShowHelp(this, true);
			this.Size = new System.Drawing.Size(498, 256);
			this.Load += new System.EventHandler(this.PageLoaded);
			this.ResumeLayout(false);

		}
		#endregion

		#region IWizardPage Members

		public void Initialize(WizardLibrary baseWizard)
		{
			// Throws if baseWizard is not a Wizard.
			this.theWizard = (Wizard) baseWizard;		}

		public void InitializeParam()
		{
			string message = "";
			VAProject project = null;
			// Reset first so a later call can recover after an earlier failure.
			canWork = true;

			try 
			{
				project = theWizard.theActiveProject;
				canWork = project != null;
				if(!canWork) 
				{
					message = "No current project. Please select a project before.";
				}
				else 
				{
					// An empty item extension is treated as an unsupported project.
					if(project.GetProjectItemExtension().Length == 0) 
					{
						canWork = false;
						message = "Unsupported project type.";
					}
				}
			} 
			catch (Exception ex)
			{
				// Any exception, including one from a null wizard or project query, becomes the
				// displayed message.
				canWork = false;
				message = ex.Message;
			}

			if(!canWork)
				textBoxInfo.ForeColor = Color.Red;
			else
			{
				textBoxInfo.ForeColor = Color.DarkBlue;

				string newLine = Environment.NewLine;
				// Safe to dereference here, since canWork is only true when project is non-null.
				bool alreadyEnabled = project.IsEnabled();

				// With alreadyEnabled true this reads "re-enable"; with false, plain "enable".
				message = 
					"The wizard will perform the following steps to " + (alreadyEnabled ? "re-" : "") + "enable " + newLine +
					"the use of the OpenAccess .NET API in your project:" + newLine;
			
				message += 
					"- Adds the required OpenAccess assemblies to the" + newLine +
					"  project references" + (alreadyEnabled ? " if neccessary" : "") + "." + newLine;

				// With alreadyEnabled false this yields "Sets the required"; with true, "Updates
				// the required".
				message +=
					"- " + (alreadyEnabled ? "Updates " : "Sets") + " the required Project Properties used by the" + newLine + 
					"  OpenAccess Enhancer." + newLine +
					"- Adds " + (alreadyEnabled ? "or updates " : "") + "a new Class to your project to simplify" + newLine +
					"  database access" + newLine;

				message +=
					"- Adds or updates a .config file to your project that is" + newLine + 
					"  used by your application and OpenAccess .NET tools." + newLine + newLine;

				message += 
					"Please also read the online OpenAccess Visual Studio" + newLine +
					"Integration help (Help button) for more information" + newLine;
			}
			
			textBoxInfo.Text = message;
			// Puts the caret at the start with nothing selected.
			textBoxInfo.Select(0, 0);
			textBoxInfo.Invalidate();
		}

		private void PageLoaded(object sender, System.EventArgs e)
		{
			InitializeParam();
		}

		public void PageEntered()
		{
			// Makes the wizard's shared help provider open this page's intro topic.
			theWizard.helpProvider1.HelpNamespace = this.helpProvider1.HelpNamespace;
		}

		public void PageLeaved()
		{
		}

		public bool VerifyNext()
		{
			// Reports the result of the last InitializeParam check.
			return this.canWork;
		}

		public void PerformWork1(WizardLibrary baseWizard)
		{
		}

		public void PerformWork2(WizardLibrary baseWizard)
		{
		}

		public void ShowHelp()
		{
		}

		public string HeadingLabel
		{
			get { return "Welcome"; }
		}

		public string DescriptionLabel
		{
			get { return "Welcome to the OpenAccess Enable Project Wizard.";}
		}

		public Image Icon
		{
			get { return pictureBox2.Image; }
		}
		#endregion
	}


}
