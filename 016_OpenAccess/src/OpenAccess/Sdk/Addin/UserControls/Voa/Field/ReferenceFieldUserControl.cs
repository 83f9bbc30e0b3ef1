/*
 * WinForms panel for editing a reference field's mapping options: cascading delete, default fetch
 * group, prefetch join kind and foreign-key constraint naming. ActivateUserControl must be called
 * before the handlers run, because it stores the metadata and field they use. It then rebuilds the
 * binding wrappers. Changes reach the metadata through UpdateAttribute, or through
 * ControlChangedEvent, which saves the project.
 */
#region using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using OpenAccess.Sdk.Addin.Model;
using OpenAccess.Sdk.Addin.UserControls.Voa.MdWrapper;
using OpenAccess.Sdk.IDEMetaData;

using ZenreTra.Sdk.Addin.Core;

#endregion

namespace OpenAccess.Sdk.Addin.UserControls.Voa.Field
{
	/// <summary>
	/// Summary description for ReferenceFieldUserControl.
	/// </summary>
	internal partial class ReferenceFieldUserControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.GroupBox GroupBoxField;
		private System.Windows.Forms.GroupBox GroupBoxPrefetch;
		private System.Windows.Forms.GroupBox GroupBoxConstraint;
		private System.Windows.Forms.CheckBox CheckBoxDefaultFetchGroup;
		private System.Windows.Forms.CheckBox CheckBoxCascadingDelete;
		/// <summary>
		/// Binding wrapper that is released and detached in DisposeControls; null until one is
		/// created.
		/// </summary>
		private OpenAccess.Sdk.Addin.UserControls.Voa.MdWrapper.MdCheckBox bindCascadingDelete;
		private System.Windows.Forms.RadioButton RadioButtonOuterJoin;
		private System.Windows.Forms.RadioButton RadioButtonInnerJoin;
		private System.Windows.Forms.RadioButton RadioButtonNoJoin;
		private OpenAccess.Sdk.Addin.UserControls.Voa.MdWrapper.MdRadioButton bindOuterJoin;
		private System.Windows.Forms.RadioButton RadioButtonDefaultName;
		private System.Windows.Forms.RadioButton RadioButtonNoConstraint;
		private System.Windows.Forms.RadioButton RadioButtonConstraintName;
		private OpenAccess.Sdk.Addin.UserControls.Voa.MdWrapper.MdRadioButton bindConstraint;
		private System.Windows.Forms.TextBox TextBoxCustomName;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.HelpProvider helpProvider1;
		private IMdField mdField;
		/// <summary>
		/// Set by ActivateUserControl; the handlers dereference it without a null check.
		/// </summary>
		private OpenAccess.Sdk.Addin.Model.VSMetadata metadata;

		public ReferenceFieldUserControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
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
			this.GroupBoxField = new System.Windows.Forms.GroupBox();
			this.GroupBoxConstraint = new System.Windows.Forms.GroupBox();
			this.TextBoxCustomName = new System.Windows.Forms.TextBox();
			this.RadioButtonConstraintName = new System.Windows.Forms.RadioButton();
			this.RadioButtonNoConstraint = new System.Windows.Forms.RadioButton();
			this.RadioButtonDefaultName = new System.Windows.Forms.RadioButton();
			this.GroupBoxPrefetch = new System.Windows.Forms.GroupBox();
			this.RadioButtonNoJoin = new System.Windows.Forms.RadioButton();
			this.RadioButtonInnerJoin = new System.Windows.Forms.RadioButton();
			this.RadioButtonOuterJoin = new System.Windows.Forms.RadioButton();
			this.CheckBoxCascadingDelete = new System.Windows.Forms.CheckBox();
			this.CheckBoxDefaultFetchGroup = new System.Windows.Forms.CheckBox();
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.GroupBoxField.SuspendLayout();
			this.GroupBoxConstraint.SuspendLayout();
			this.GroupBoxPrefetch.SuspendLayout();
			this.SuspendLayout();
			// 
			// GroupBoxField
			// 
			this.GroupBoxField.Controls.Add(this.GroupBoxConstraint);
			this.GroupBoxField.Controls.Add(this.GroupBoxPrefetch);
			this.GroupBoxField.Controls.Add(this.CheckBoxCascadingDelete);
			this.GroupBoxField.Controls.Add(this.CheckBoxDefaultFetchGroup);
			this.GroupBoxField.Location = new System.Drawing.Point(0, 0);
			this.GroupBoxField.Name = "GroupBoxField";
			this.GroupBoxField.Size = new System.Drawing.Size(352, 272);
			this.GroupBoxField.TabIndex = 1;
			this.GroupBoxField.TabStop = false;
			this.GroupBoxField.Text = "Field";
			// 
			// GroupBoxConstraint
			// 
			this.GroupBoxConstraint.Controls.Add(this.TextBoxCustomName);
			this.GroupBoxConstraint.Controls.Add(this.RadioButtonConstraintName);
			this.GroupBoxConstraint.Controls.Add(this.RadioButtonNoConstraint);
			this.GroupBoxConstraint.Controls.Add(this.RadioButtonDefaultName);
			this.GroupBoxConstraint.Location = new System.Drawing.Point(8, 144);
			this.GroupBoxConstraint.Name = "GroupBoxConstraint";
			this.GroupBoxConstraint.Size = new System.Drawing.Size(336, 120);
			this.GroupBoxConstraint.TabIndex = 3;
			this.GroupBoxConstraint.TabStop = false;
			this.GroupBoxConstraint.Text = "Generate SQL Foreign Key Constraint";
			// 
			// TextBoxCustomName
			// 
			this.helpProvider1.SetHelpKeyword(this.TextBoxCustomName, "KeyConstrains");
			this.helpProvider1.SetHelpNavigator(this.TextBoxCustomName, System.Windows.Forms.HelpNavigator.Topic);
			this.TextBoxCustomName.Location = new System.Drawing.Point(32, 88);
			this.TextBoxCustomName.Name = "TextBoxCustomName";
			this.helpProvider1.SetShowHelp(this.TextBoxCustomName, true);
			this.TextBoxCustomName.Size = new System.Drawing.Size(296, 22);
			this.TextBoxCustomName.TabIndex = 3;
			this.TextBoxCustomName.Text = "";
			// 
			// RadioButtonConstraintName
			// 
			this.helpProvider1.SetHelpKeyword(this.RadioButtonConstraintName, "KeyConstrains");
			this.helpProvider1.SetHelpNavigator(this.RadioButtonConstraintName, System.Windows.Forms.HelpNavigator.Topic);
			this.RadioButtonConstraintName.Location = new System.Drawing.Point(16, 64);
			this.RadioButtonConstraintName.Name = "RadioButtonConstraintName";
			this.helpProvider1.SetShowHelp(this.RadioButtonConstraintName, true);
			this.RadioButtonConstraintName.Size = new System.Drawing.Size(312, 24);
			this.RadioButtonConstraintName.TabIndex = 2;
			this.RadioButtonConstraintName.Tag = "CustomName";
			this.RadioButtonConstraintName.Text = "Generate with custom name:";
			// 
			// RadioButtonNoConstraint
			// 
			this.helpProvider1.SetHelpKeyword(this.RadioButtonNoConstraint, "KeyConstrains");
			this.helpProvider1.SetHelpNavigator(this.RadioButtonNoConstraint, System.Windows.Forms.HelpNavigator.Topic);
			this.RadioButtonNoConstraint.Location = new System.Drawing.Point(16, 40);
			this.RadioButtonNoConstraint.Name = "RadioButtonNoConstraint";
			this.helpProvider1.SetShowHelp(this.RadioButtonNoConstraint, true);
			this.RadioButtonNoConstraint.Size = new System.Drawing.Size(312, 24);
			this.RadioButtonNoConstraint.TabIndex = 1;
			this.RadioButtonNoConstraint.Tag = "{no}";
			this.RadioButtonNoConstraint.Text = "Do not generate constraint";
			// 
			// RadioButtonDefaultName
			// 
			this.helpProvider1.SetHelpKeyword(this.RadioButtonDefaultName, "KeyConstrains");
			this.helpProvider1.SetHelpNavigator(this.RadioButtonDefaultName, System.Windows.Forms.HelpNavigator.Topic);
			this.RadioButtonDefaultName.Checked = true;
			this.RadioButtonDefaultName.Location = new System.Drawing.Point(16, 16);
			this.RadioButtonDefaultName.Name = "RadioButtonDefaultName";
			this.helpProvider1.SetShowHelp(this.RadioButtonDefaultName, true);
			this.RadioButtonDefaultName.Size = new System.Drawing.Size(312, 24);
			this.RadioButtonDefaultName.TabIndex = 0;
			this.RadioButtonDefaultName.TabStop = true;
			this.RadioButtonDefaultName.Tag = "auto";
			this.RadioButtonDefaultName.Text = "Generate with default name";
			// 
			// GroupBoxPrefetch
			// 
			this.GroupBoxPrefetch.Controls.Add(this.RadioButtonNoJoin);
			this.GroupBoxPrefetch.Controls.Add(this.RadioButtonInnerJoin);
			this.GroupBoxPrefetch.Controls.Add(this.RadioButtonOuterJoin);
			this.GroupBoxPrefetch.Location = new System.Drawing.Point(8, 48);
			this.GroupBoxPrefetch.Name = "GroupBoxPrefetch";
			this.GroupBoxPrefetch.Size = new System.Drawing.Size(336, 96);
			this.GroupBoxPrefetch.TabIndex = 2;
			this.GroupBoxPrefetch.TabStop = false;
			this.GroupBoxPrefetch.Text = "Prefetch with";
			// 
			// RadioButtonNoJoin
			// 
			this.helpProvider1.SetHelpKeyword(this.RadioButtonNoJoin, "Join");
			this.helpProvider1.SetHelpNavigator(this.RadioButtonNoJoin, System.Windows.Forms.HelpNavigator.Topic);
			this.RadioButtonNoJoin.Location = new System.Drawing.Point(16, 64);
			this.RadioButtonNoJoin.Name = "RadioButtonNoJoin";
			this.helpProvider1.SetShowHelp(this.RadioButtonNoJoin, true);
			this.RadioButtonNoJoin.Size = new System.Drawing.Size(312, 24);
			this.RadioButtonNoJoin.TabIndex = 2;
			this.RadioButtonNoJoin.Tag = "no";
			this.RadioButtonNoJoin.Text = "No join";
			// 
			// RadioButtonInnerJoin
			// 
			this.helpProvider1.SetHelpKeyword(this.RadioButtonInnerJoin, "Join");
			this.helpProvider1.SetHelpNavigator(this.RadioButtonInnerJoin, System.Windows.Forms.HelpNavigator.Topic);
			this.RadioButtonInnerJoin.Location = new System.Drawing.Point(16, 40);
			this.RadioButtonInnerJoin.Name = "RadioButtonInnerJoin";
			this.helpProvider1.SetShowHelp(this.RadioButtonInnerJoin, true);
			this.RadioButtonInnerJoin.Size = new System.Drawing.Size(312, 24);
			this.RadioButtonInnerJoin.TabIndex = 1;
			this.RadioButtonInnerJoin.Tag = "inner";
			this.RadioButtonInnerJoin.Text = "Inner join";
			// 
			// RadioButtonOuterJoin
			// 
			this.helpProvider1.SetHelpKeyword(this.RadioButtonOuterJoin, "Join");
			this.helpProvider1.SetHelpNavigator(this.RadioButtonOuterJoin, System.Windows.Forms.HelpNavigator.Topic);
			this.RadioButtonOuterJoin.Checked = true;
			this.RadioButtonOuterJoin.Location = new System.Drawing.Point(16, 16);
			this.RadioButtonOuterJoin.Name = "RadioButtonOuterJoin";
			this.helpProvider1.SetShowHelp(this.RadioButtonOuterJoin, true);
			this.RadioButtonOuterJoin.Size = new System.Drawing.Size(312, 24);
			this.RadioButtonOuterJoin.TabIndex = 0;
			this.RadioButtonOuterJoin.TabStop = true;
			this.RadioButtonOuterJoin.Tag = "outer";
			this.RadioButtonOuterJoin.Text = "Outer join";
			// 
			// CheckBoxCascadingDelete
			// 
			this.helpProvider1.SetHelpKeyword(this.CheckBoxCascadingDelete, "CascadingDelete");
			this.helpProvider1.SetHelpNavigator(this.CheckBoxCascadingDelete, System.Windows.Forms.HelpNavigator.Topic);
			this.CheckBoxCascadingDelete.Location = new System.Drawing.Point(16, 16);
			this.CheckBoxCascadingDelete.Name = "CheckBoxCascadingDelete";
			this.helpProvider1.SetShowHelp(this.CheckBoxCascadingDelete, true);
			this.CheckBoxCascadingDelete.Size = new System.Drawing.Size(144, 24);
			this.CheckBoxCascadingDelete.TabIndex = 1;
			this.CheckBoxCascadingDelete.Text = "Cascading delete";
			// 
			// CheckBoxDefaultFetchGroup
			// 
			this.helpProvider1.SetHelpKeyword(this.CheckBoxDefaultFetchGroup, "DefaultFetchGroup");
			this.helpProvider1.SetHelpNavigator(this.CheckBoxDefaultFetchGroup, System.Windows.Forms.HelpNavigator.Topic);
			this.CheckBoxDefaultFetchGroup.Location = new System.Drawing.Point(168, 16);
			this.CheckBoxDefaultFetchGroup.Name = "CheckBoxDefaultFetchGroup";
			this.helpProvider1.SetShowHelp(this.CheckBoxDefaultFetchGroup, true);
			this.CheckBoxDefaultFetchGroup.Size = new System.Drawing.Size(168, 24);
			this.CheckBoxDefaultFetchGroup.TabIndex = 0;
			this.CheckBoxDefaultFetchGroup.Text = "Default fetch group";
			// 
			// helpProvider1
			// 
			this.helpProvider1.HelpNamespace = "ms-help://OpenAccess/VS-Wizards/html/mappingwizards/SimpleReference.htm";
			// 
			// ReferenceFieldUserControl
			// 
			this.Controls.Add(this.GroupBoxField);
			this.Name = "ReferenceFieldUserControl";
			this.Size = new System.Drawing.Size(352, 272);
			this.GroupBoxField.ResumeLayout(false);
			this.GroupBoxConstraint.ResumeLayout(false);
			this.GroupBoxPrefetch.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Can be called again for another field: the old cascading-delete binding is torn down
		/// before CreateControls runs, so the old binding stops triggering saves.
		/// </summary>
		public void ActivateUserControl(VSMetadata metadata, IMdField _mdField)
		{
			this.metadata = metadata;
			this.mdField = _mdField;

			DisposeControls();
			CreateControls();
		}

		/// <summary>
		/// Detaches ControlChangedEvent from the wrapper, then nulls the field so a repeat call
		/// does nothing.
		/// </summary>
		private void DisposeControls()
		{
			if (bindCascadingDelete != null)
			{
				bindCascadingDelete.Dispose();
				bindCascadingDelete.changedEventHandler -= new EventHandler(ControlChangedEvent);
				bindCascadingDelete = null;
			}
		}

		private void CheckBoxDefaultFetchGroup_CheckedChanged(object sender, System.EventArgs e)
		{
			if (metadata.CheckParentTypeIsPersistent())
			{
				// A checked box gives the value "true"; an unchecked one makes the ternary give
				// null.
				bool check = this.CheckBoxDefaultFetchGroup.Checked;
				bool cause = false;
				// To remove check specific it to false or to true cause
				string value = (check != cause) ? (check) ? "true" : "false" : null;
				// Runs only when the parent type is persistent; otherwise the click changes
				// nothing in the metadata.
				metadata.UpdateAttribute(AddinDefs.AttributeCategory.DFG_ATTRIBUTE, value);
			}
		}

		/// <summary>
		/// Saves the whole metadata project on each bound-control change.
		/// </summary>
		public void ControlChangedEvent(object sender, System.EventArgs e)
		{
			MdProjectHelper.SaveMdProject(this.metadata);
		}

		/// <summary>
		/// Exposes the help provider so a host can reuse the keywords set in InitializeComponent.
		/// </summary>
		public HelpProvider GetHelpProvider()
		{
			return helpProvider1;
		}
	}
}
