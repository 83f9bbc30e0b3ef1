/*
 * Provides an editor panel for a field's foreign-key reference settings: which join to use when
 * pre-fetching data, and whether and how to name a generated SQL foreign key constraint. The
 * designer code lays out two groups of radio buttons. ActivateUserControl binds the panel to the
 * metadata, field and link table, then tears down and rebuilds the two metadata-bound radio
 * groups. ControlChangedEvent saves the project metadata each time it is raised, and keeps any
 * add-in error for callers to read through ErrorText.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

using OpenAccess.Sdk.IDEMetaData;
using OpenAccess.Sdk.Addin.Model;
using OpenAccess.Sdk.Addin.Utility;
using OpenAccess.Sdk.Addin.UserControls.Voa.MdWrapper;

using ZenreTra.Sdk.Addin.Exceptions;

using VSLangProj2;
using VSLangProj80;
using EnvDTE80;

#endregion

namespace OpenAccess.Sdk.Addin.UserControls.Voa.Field
{
	/// <summary>
	/// User Control for the ForeignKeyReference proeprty editor.
	/// </summary>
	internal partial class ForeignKeyReferenceUserControl : System.Windows.Forms.UserControl
	{
		#region private data fields 

		private IMdField mdField;

		private IMdLinkTable mdLinkTable;

		/// <summary>
		/// Project metadata that ControlChangedEvent saves; it stays null until ActivateUserControl
		/// has run.
		/// </summary>
		private VSMetadata metadata;

		private System.Windows.Forms.GroupBox foreignKeyReferenceGroupBox;
		private System.Windows.Forms.GroupBox fkConstraintGroupBox;
		private System.Windows.Forms.TextBox customNameTextBox;
		private System.Windows.Forms.GroupBox joinToUseGroupBox;
		private System.Windows.Forms.RadioButton noConstraintRadioButton;
		private System.Windows.Forms.RadioButton defaultNameRadioButton;
		private System.Windows.Forms.RadioButton customNameRadioButton;
		private OpenAccess.Sdk.Addin.UserControls.Voa.MdWrapper.MdRadioButton constraintMdRadioButton;
		private System.Windows.Forms.RadioButton noJoinRadioButton;
		private System.Windows.Forms.RadioButton innerJoinRadioButton;
		private System.Windows.Forms.RadioButton outerJoinRadioButton;
		private OpenAccess.Sdk.Addin.UserControls.Voa.MdWrapper.MdRadioButton useJoinMdRadioButton;

		private System.Windows.Forms.ToolTip fkReferenceToolTip;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.HelpProvider helpProvider1;

		/// <summary>
		/// Holds the last save failure as message plus suggested fix; null means no failure since
		/// activation.
		/// </summary>
		private string errorText;

		#endregion

		#region constructors/initialization

		public ForeignKeyReferenceUserControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any used resources
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.foreignKeyReferenceGroupBox = new System.Windows.Forms.GroupBox();
			this.fkConstraintGroupBox = new System.Windows.Forms.GroupBox();
			this.customNameTextBox = new System.Windows.Forms.TextBox();
			this.customNameRadioButton = new System.Windows.Forms.RadioButton();
			this.noConstraintRadioButton = new System.Windows.Forms.RadioButton();
			this.defaultNameRadioButton = new System.Windows.Forms.RadioButton();
			this.joinToUseGroupBox = new System.Windows.Forms.GroupBox();
			this.noJoinRadioButton = new System.Windows.Forms.RadioButton();
			this.innerJoinRadioButton = new System.Windows.Forms.RadioButton();
			this.outerJoinRadioButton = new System.Windows.Forms.RadioButton();
			this.fkReferenceToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.foreignKeyReferenceGroupBox.SuspendLayout();
			this.fkConstraintGroupBox.SuspendLayout();
			this.joinToUseGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// foreignKeyReferenceGroupBox
			// 
			this.foreignKeyReferenceGroupBox.Controls.Add(this.fkConstraintGroupBox);
			this.foreignKeyReferenceGroupBox.Controls.Add(this.joinToUseGroupBox);
			this.foreignKeyReferenceGroupBox.Location = new System.Drawing.Point(0, 0);
			this.foreignKeyReferenceGroupBox.Name = "foreignKeyReferenceGroupBox";
			this.foreignKeyReferenceGroupBox.Size = new System.Drawing.Size(312, 280);
			this.foreignKeyReferenceGroupBox.TabIndex = 0;
			this.foreignKeyReferenceGroupBox.TabStop = false;
			this.foreignKeyReferenceGroupBox.Text = "Foreign Key reference";
			// 
			// fkConstraintGroupBox
			// 
			this.fkConstraintGroupBox.Controls.Add(this.customNameTextBox);
			this.fkConstraintGroupBox.Controls.Add(this.customNameRadioButton);
			this.fkConstraintGroupBox.Controls.Add(this.noConstraintRadioButton);
			this.fkConstraintGroupBox.Controls.Add(this.defaultNameRadioButton);
			this.fkConstraintGroupBox.Location = new System.Drawing.Point(8, 128);
			this.fkConstraintGroupBox.Name = "fkConstraintGroupBox";
			this.fkConstraintGroupBox.Size = new System.Drawing.Size(288, 144);
			this.fkConstraintGroupBox.TabIndex = 1;
			this.fkConstraintGroupBox.TabStop = false;
			this.fkConstraintGroupBox.Text = "Generate SQL Foreign Key Constraint";
			// 
			// customNameTextBox
			// 
			this.helpProvider1.SetHelpKeyword(this.customNameTextBox, "KeyConstrains");
			this.helpProvider1.SetHelpNavigator(this.customNameTextBox, System.Windows.Forms.HelpNavigator.Topic);
			this.customNameTextBox.Location = new System.Drawing.Point(32, 111);
			this.customNameTextBox.Name = "customNameTextBox";
			this.helpProvider1.SetShowHelp(this.customNameTextBox, true);
			this.customNameTextBox.Size = new System.Drawing.Size(232, 20);
			this.customNameTextBox.TabIndex = 3;
			this.fkReferenceToolTip.SetToolTip(this.customNameTextBox, "Name for constraint");
			// 
			// customNameRadioButton
			// 
			this.helpProvider1.SetHelpKeyword(this.customNameRadioButton, "KeyConstrains");
			this.helpProvider1.SetHelpNavigator(this.customNameRadioButton, System.Windows.Forms.HelpNavigator.Topic);
			this.customNameRadioButton.Location = new System.Drawing.Point(16, 82);
			this.customNameRadioButton.Name = "customNameRadioButton";
			this.helpProvider1.SetShowHelp(this.customNameRadioButton, true);
			this.customNameRadioButton.Size = new System.Drawing.Size(168, 15);
			this.customNameRadioButton.TabIndex = 2;
			this.customNameRadioButton.Tag = "CustomName";
			this.customNameRadioButton.Text = "Generate with custom name";
			this.fkReferenceToolTip.SetToolTip(this.customNameRadioButton, "Generate a constraint with user specified name");
			// 
			// noConstraintRadioButton
			// 
			this.helpProvider1.SetHelpKeyword(this.noConstraintRadioButton, "KeyConstrains");
			this.helpProvider1.SetHelpNavigator(this.noConstraintRadioButton, System.Windows.Forms.HelpNavigator.Topic);
			this.noConstraintRadioButton.Location = new System.Drawing.Point(16, 52);
			this.noConstraintRadioButton.Name = "noConstraintRadioButton";
			this.helpProvider1.SetShowHelp(this.noConstraintRadioButton, true);
			this.noConstraintRadioButton.Size = new System.Drawing.Size(168, 18);
			this.noConstraintRadioButton.TabIndex = 1;
			this.noConstraintRadioButton.Tag = "{no}";
			this.noConstraintRadioButton.Text = "Do not generate constraint";
			this.fkReferenceToolTip.SetToolTip(this.noConstraintRadioButton, "Do not generate a foreign key constraint");
			// 
			// defaultNameRadioButton
			// 
			this.helpProvider1.SetHelpKeyword(this.defaultNameRadioButton, "KeyConstrains");
			this.helpProvider1.SetHelpNavigator(this.defaultNameRadioButton, System.Windows.Forms.HelpNavigator.Topic);
			this.defaultNameRadioButton.Location = new System.Drawing.Point(16, 25);
			this.defaultNameRadioButton.Name = "defaultNameRadioButton";
			this.helpProvider1.SetShowHelp(this.defaultNameRadioButton, true);
			this.defaultNameRadioButton.Size = new System.Drawing.Size(168, 15);
			this.defaultNameRadioButton.TabIndex = 0;
			this.defaultNameRadioButton.Tag = "auto";
			this.defaultNameRadioButton.Text = "Generate with default name";
			this.fkReferenceToolTip.SetToolTip(this.defaultNameRadioButton, "Generate with an automatically assigned name");
			// 
			// joinToUseGroupBox
			// 
			this.joinToUseGroupBox.Controls.Add(this.noJoinRadioButton);
			this.joinToUseGroupBox.Controls.Add(this.innerJoinRadioButton);
			this.joinToUseGroupBox.Controls.Add(this.outerJoinRadioButton);
			this.joinToUseGroupBox.Location = new System.Drawing.Point(8, 16);
			this.joinToUseGroupBox.Name = "joinToUseGroupBox";
			this.joinToUseGroupBox.Size = new System.Drawing.Size(288, 104);
			this.joinToUseGroupBox.TabIndex = 0;
			this.joinToUseGroupBox.TabStop = false;
			this.joinToUseGroupBox.Text = "Join to use when pre-fetching data";
			// 
			// noJoinRadioButton
			// 
			this.helpProvider1.SetHelpKeyword(this.noJoinRadioButton, "Join");
			this.helpProvider1.SetHelpNavigator(this.noJoinRadioButton, System.Windows.Forms.HelpNavigator.Topic);
			this.noJoinRadioButton.Location = new System.Drawing.Point(16, 74);
			this.noJoinRadioButton.Name = "noJoinRadioButton";
			this.helpProvider1.SetShowHelp(this.noJoinRadioButton, true);
			this.noJoinRadioButton.Size = new System.Drawing.Size(104, 15);
			this.noJoinRadioButton.TabIndex = 2;
			this.noJoinRadioButton.Tag = "no";
			this.noJoinRadioButton.Text = "No join";
			this.fkReferenceToolTip.SetToolTip(this.noJoinRadioButton, "This is a good choice if the instance will be in the level 2 cache");
			// 
			// innerJoinRadioButton
			// 
			this.helpProvider1.SetHelpKeyword(this.innerJoinRadioButton, "Join");
			this.helpProvider1.SetHelpNavigator(this.innerJoinRadioButton, System.Windows.Forms.HelpNavigator.Topic);
			this.innerJoinRadioButton.Location = new System.Drawing.Point(16, 49);
			this.innerJoinRadioButton.Name = "innerJoinRadioButton";
			this.helpProvider1.SetShowHelp(this.innerJoinRadioButton, true);
			this.innerJoinRadioButton.Size = new System.Drawing.Size(104, 15);
			this.innerJoinRadioButton.TabIndex = 1;
			this.innerJoinRadioButton.Tag = "inner";
			this.innerJoinRadioButton.Text = "INNER join";
			this.fkReferenceToolTip.SetToolTip(this.innerJoinRadioButton, "Do not use INNER unless you are sure of your database referential integrity");
			// 
			// outerJoinRadioButton
			// 
			this.helpProvider1.SetHelpKeyword(this.outerJoinRadioButton, "Join");
			this.helpProvider1.SetHelpNavigator(this.outerJoinRadioButton, System.Windows.Forms.HelpNavigator.Topic);
			this.outerJoinRadioButton.Location = new System.Drawing.Point(16, 24);
			this.outerJoinRadioButton.Name = "outerJoinRadioButton";
			this.helpProvider1.SetShowHelp(this.outerJoinRadioButton, true);
			this.outerJoinRadioButton.Size = new System.Drawing.Size(104, 15);
			this.outerJoinRadioButton.TabIndex = 0;
			this.outerJoinRadioButton.Tag = "outer";
			this.outerJoinRadioButton.Text = "OUTER join";
			this.fkReferenceToolTip.SetToolTip(this.outerJoinRadioButton, "Safe option usually offering the best performance");
			// 
			// ForeignKeyReferenceUserControl
			// 
			this.Controls.Add(this.foreignKeyReferenceGroupBox);
			this.helpProvider1.SetHelpKeyword(this, "KeyReference");
			this.helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.Name = "ForeignKeyReferenceUserControl";
			this.helpProvider1.SetShowHelp(this, true);
			this.Size = new System.Drawing.Size(312, 285);
			this.foreignKeyReferenceGroupBox.ResumeLayout(false);
			this.fkConstraintGroupBox.ResumeLayout(false);
			this.fkConstraintGroupBox.PerformLayout();
			this.joinToUseGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region code associated with reads and writes of XML for the mappings
		public void ActivateUserControl(
			VSMetadata _metadata,
			IMdField _mdField, 
			IMdLinkTable _mdLinkTable
			)
		{
			metadata = _metadata;
			mdField = _mdField;
			mdLinkTable = _mdLinkTable;

			// Clears any error left from a previous activation, so ErrorText only reports failures
			// for the current binding.
			errorText = null;

			// Start from scratch, even if the control objects already exist.
			// ... this resets the saved values to the most recently written metadata values.
			DisposeControls();
			CreateControls();
		}

		/// <summary>
		/// Releases the metadata-bound radio groups so a new activation does not keep handlers from
		/// the previous field.
		/// </summary>
		void DisposeControls()
		{
			if( useJoinMdRadioButton != null)
			{
				useJoinMdRadioButton.Dispose();
				// Unhooking the save handler stops a discarded button from triggering project
				// saves.
				useJoinMdRadioButton.changedEventHandler -= new System.EventHandler(this.ControlChangedEvent);
				useJoinMdRadioButton = null;
			}
			if ( constraintMdRadioButton != null)
			{
				constraintMdRadioButton.Dispose();
				constraintMdRadioButton.changedEventHandler -= new System.EventHandler(this.ControlChangedEvent);
			}
		}

		// The 'changed' event handler.
		//
		public  void ControlChangedEvent( object sender, System.EventArgs e)
		{
			// Every change saves the whole project right away, not only the edited value.
			try
			{
				MdProjectHelper.SaveMdProject( metadata); 
			}
			catch ( AddinException addinException )
			{
				// Only AddinException is caught here; other exceptions reach the caller. A later
				// successful save does not clear this text.
				errorText = addinException.Message + addinException.SuggestedFix;
			}
		}
		#endregion
		#endregion


		#region public methods
		/// <summary>
		/// Callers read this after a change to learn whether the last save failed.
		/// </summary>
		public string ErrorText
		{
			get
			{
				return errorText;
			}
		}
		/// <summary>
		/// Points the help provider at a help file, so the help keywords set in InitializeComponent
		/// can open their topics.
		/// </summary>
		public void SetHelpNamespace(String helpNamespace)
		{
			helpProvider1.HelpNamespace = helpNamespace;
		}
		#endregion
	}
}
