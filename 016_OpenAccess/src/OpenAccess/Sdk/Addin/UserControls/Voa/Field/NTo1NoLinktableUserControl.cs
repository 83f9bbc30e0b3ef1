/*
 * Provides the editing panel for a 1:n collection field that has no link table: an inverse-field
 * combo box plus checkboxes for cascading delete, default fetch group and collection management.
 * ActivateUserControl must run before any handler that touches metadata. It stores the metadata,
 * field and item type, clears the error text, then replaces the previous metadata wrappers with
 * new ones. ControlChangedEvent, the handler those wrappers are detached from on teardown, saves
 * the project and keeps any add-in failure message for the host to read through ErrorText.
 */
using System;
using OpenAccess.Sdk.Addin.UserControls.Voa.MdWrapper;
using OpenAccess.Sdk.IDEMetaData;
using OpenAccess.Sdk.Addin.Model;
using ZenreTra.Sdk.Addin.Core;
using System.Windows.Forms;

namespace OpenAccess.Sdk.Addin.UserControls.Voa.Field
{
	/// <summary>
	/// Summary description for NTo1NoLinktableUserControl.
	/// </summary>
	internal partial class NTo1NoLinktableUserControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label LabelReferenceField;
		private IMdField mdField;
		private System.Windows.Forms.CheckBox CheckBoxDefaultFetchGroup;
		private string fullItemType;
		private System.Windows.Forms.ComboBox ComboBoxReferenceField;
		/// <summary>
		/// Wrapper for the inverse-field combo box; null until the first activation and replaced on
		/// every later one.
		/// </summary>
		private MdComboBox bindReferenceField;
		private System.Windows.Forms.CheckBox CheckBoxCascadingDelete;
		private MdCheckBox bindCascadingDelete;
		private System.Windows.Forms.CheckBox CheckBoxUpdate1SideWhenElementsAddedRemoved;
		private MdCheckBox bindUpdate1SideWhenElementsAddedRemoved;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.HelpProvider helpProvider1;
		private VSMetadata metadata;
		/// <summary>
		/// Message from the last failed save. It is reset to null only by ActivateUserControl.
		/// </summary>
		private string errorText;

		private System.ComponentModel.Container components = null;

		public NTo1NoLinktableUserControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.LabelReferenceField = new System.Windows.Forms.Label();
			this.ComboBoxReferenceField = new System.Windows.Forms.ComboBox();
			this.CheckBoxCascadingDelete = new System.Windows.Forms.CheckBox();
			this.CheckBoxDefaultFetchGroup = new System.Windows.Forms.CheckBox();
			this.CheckBoxUpdate1SideWhenElementsAddedRemoved = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.helpProvider1 = new HelpProvider();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// LabelReferenceField
			// 
			this.LabelReferenceField.Location = new System.Drawing.Point(8, 24);
			this.LabelReferenceField.Name = "LabelReferenceField";
			this.LabelReferenceField.Size = new System.Drawing.Size(88, 24);
			this.LabelReferenceField.TabIndex = 0;
			this.LabelReferenceField.Text = "Inverse Field:";
			// 
			// ComboBoxReferenceField
			// 
			this.helpProvider1.SetHelpKeyword(this.ComboBoxReferenceField, "InverseField");
			this.helpProvider1.SetHelpNavigator(this.ComboBoxReferenceField, System.Windows.Forms.HelpNavigator.Topic);
			this.ComboBoxReferenceField.Location = new System.Drawing.Point(104, 24);
			this.ComboBoxReferenceField.Name = "ComboBoxReferenceField";
			this.helpProvider1.SetShowHelp(this.ComboBoxReferenceField, true);
			this.ComboBoxReferenceField.Size = new System.Drawing.Size(216, 24);
			this.ComboBoxReferenceField.TabIndex = 1;
			this.ComboBoxReferenceField.SelectedIndexChanged += new System.EventHandler(this.ComboBoxReferenceField_SelectedIndexChanged);
			// 
			// CheckBoxCascadingDelete
			// 
			this.helpProvider1.SetHelpKeyword(this.CheckBoxCascadingDelete, "CascadingDelete");
			this.helpProvider1.SetHelpNavigator(this.CheckBoxCascadingDelete, System.Windows.Forms.HelpNavigator.Topic);
			this.CheckBoxCascadingDelete.Location = new System.Drawing.Point(16, 56);
			this.CheckBoxCascadingDelete.Name = "CheckBoxCascadingDelete";
			this.helpProvider1.SetShowHelp(this.CheckBoxCascadingDelete, true);
			this.CheckBoxCascadingDelete.Size = new System.Drawing.Size(304, 24);
			this.CheckBoxCascadingDelete.TabIndex = 3;
			this.CheckBoxCascadingDelete.Text = "Cascading delete";
			// 
			// CheckBoxDefaultFetchGroup
			// 
			this.helpProvider1.SetHelpKeyword(this.CheckBoxDefaultFetchGroup, "DefaultFetchGroup");
			this.helpProvider1.SetHelpNavigator(this.CheckBoxDefaultFetchGroup, System.Windows.Forms.HelpNavigator.Topic);
			this.CheckBoxDefaultFetchGroup.Location = new System.Drawing.Point(16, 80);
			this.CheckBoxDefaultFetchGroup.Name = "CheckBoxDefaultFetchGroup";
			this.helpProvider1.SetShowHelp(this.CheckBoxDefaultFetchGroup, true);
			this.CheckBoxDefaultFetchGroup.Size = new System.Drawing.Size(304, 24);
			this.CheckBoxDefaultFetchGroup.TabIndex = 2;
			this.CheckBoxDefaultFetchGroup.Text = "Default fetch group";
			this.CheckBoxDefaultFetchGroup.CheckedChanged += new System.EventHandler(this.CheckBoxDefaultFetchGroup_CheckedChanged);
			// 
			// CheckBoxUpdate1SideWhenElementsAddedRemoved
			// 
			this.helpProvider1.SetHelpKeyword(this.CheckBoxUpdate1SideWhenElementsAddedRemoved, "ManageCollection");
			this.helpProvider1.SetHelpNavigator(this.CheckBoxUpdate1SideWhenElementsAddedRemoved, System.Windows.Forms.HelpNavigator.Topic);
			this.CheckBoxUpdate1SideWhenElementsAddedRemoved.Location = new System.Drawing.Point(16, 104);
			this.CheckBoxUpdate1SideWhenElementsAddedRemoved.Name = "CheckBoxUpdate1SideWhenElementsAddedRemoved";
			this.helpProvider1.SetShowHelp(this.CheckBoxUpdate1SideWhenElementsAddedRemoved, true);
			this.CheckBoxUpdate1SideWhenElementsAddedRemoved.Size = new System.Drawing.Size(304, 24);
			this.CheckBoxUpdate1SideWhenElementsAddedRemoved.TabIndex = 4;
			this.CheckBoxUpdate1SideWhenElementsAddedRemoved.Text = "Manage Collection";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.CheckBoxUpdate1SideWhenElementsAddedRemoved);
			this.groupBox1.Controls.Add(this.LabelReferenceField);
			this.groupBox1.Controls.Add(this.ComboBoxReferenceField);
			this.groupBox1.Controls.Add(this.CheckBoxCascadingDelete);
			this.groupBox1.Controls.Add(this.CheckBoxDefaultFetchGroup);
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(328, 136);
			this.groupBox1.TabIndex = 5;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "1:n Collection";
			// 
			// helpProvider1
			// 
			this.helpProvider1.HelpNamespace = "ms-help://OpenAccess/VS-Wizards/html/mappingwizards/OneToManyReference_withoutJo" +
				"inTable.htm";
			// 
			// NTo1NoLinktableUserControl
			// 
			this.Controls.Add(this.groupBox1);
			this.Name = "NTo1NoLinktableUserControl";
			this.Size = new System.Drawing.Size(328, 136);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Order matters: the fields are assigned before the wrappers are rebuilt, so new wrappers
		/// see the current metadata and field.
		/// </summary>
		public void ActivateUserControl(VSMetadata metadata, IMdField _mdField, string _fullItemType)
		{
			this.metadata = metadata;
			mdField = _mdField;
			fullItemType = _fullItemType;
			errorText = null;

			// Old wrappers go first so the previous field's wrappers can no longer trigger saves.
			DisposeControls();
			CreateControls();
		}

		private void DisposeControls()
		{
			if (bindCascadingDelete != null)
			{
				bindCascadingDelete.Dispose();
				// Unsubscribing with a fresh delegate works because delegates compare equal by
				// target and method.
				bindCascadingDelete.changedEventHandler -= new EventHandler(ControlChangedEvent);
				bindCascadingDelete = null;
			}

			if (bindReferenceField != null)
			{
				bindReferenceField.Dispose();
				bindReferenceField.changedEventHandler -= new EventHandler(ControlChangedEvent);
				bindReferenceField = null;
			}

			if(bindUpdate1SideWhenElementsAddedRemoved != null)
			{
				bindUpdate1SideWhenElementsAddedRemoved.Dispose();
				bindUpdate1SideWhenElementsAddedRemoved.changedEventHandler -= new EventHandler(ControlChangedEvent);
				bindUpdate1SideWhenElementsAddedRemoved = null;
			}
		}

		/// <summary>
		/// This event-function is called, when the user changes some controls
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void ControlChangedEvent(System.Object sender, System.EventArgs e)
		{
			try
			{
				// Every change in a bound control saves the whole project.
				MdProjectHelper.SaveMdProject(metadata);
			}
			catch(ZenreTra.Sdk.Addin.Exceptions.AddinException ex)
			{
				// Message and suggested fix are joined with no separator. A later failure
				// overwrites this text, and a later successful save does not clear it.
				errorText = ex.Message + ex.SuggestedFix;
			}
		}

		private void CheckBoxDefaultFetchGroup_CheckedChanged(object sender, System.EventArgs e)
		{
			// Prompt user if parent class not persistent
			if (metadata.CheckParentTypeIsPersistent())
			{
				// Unchecking passes null rather than "false". Nothing is written when
				// CheckParentTypeIsPersistent returns false.
				String value = CheckBoxDefaultFetchGroup.Checked ? "true" : null;
				metadata.UpdateAttribute(AddinDefs.AttributeCategory.DFG_ATTRIBUTE, value);
			}
		}

		private void ComboBoxReferenceField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// "{auto}" and empty text both hide the manage-collection checkbox; any other text,
			// such as a field name, shows it.
			string comboText = ComboBoxReferenceField.Text;

			if(comboText == "{auto}")
			{
				this.CheckBoxUpdate1SideWhenElementsAddedRemoved.Visible = false;
			}

			else if(comboText.Length > 0)
			{
				this.CheckBoxUpdate1SideWhenElementsAddedRemoved.Visible = true;
			}

			else
			{
				this.CheckBoxUpdate1SideWhenElementsAddedRemoved.Visible = false;
			}
		}

		public HelpProvider GetHelpProvider()
		{
			return helpProvider1;
		}
		public string ErrorText
		{
			get { return errorText; }
		}
	}
}
