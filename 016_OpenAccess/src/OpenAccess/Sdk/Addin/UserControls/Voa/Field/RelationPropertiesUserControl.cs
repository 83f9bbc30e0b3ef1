/*
 * Hosts four relation option check boxes for a metadata field and keeps them in step with the
 * project metadata. ActivateUserControl must run before use: it stores the metadata and field,
 * clears the previous wrapper check boxes and the last error, then calls CreateControls. Changes
 * reported by the wrappers save the project through ControlChangedEvent, and any add-in failure is
 * kept for the caller in ErrorText. The default fetch group box instead writes its attribute
 * directly through the metadata.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using OpenAccess.Sdk.Addin.UserControls.Voa.MdWrapper;
using System.Resources;
using OpenAccess.Sdk.IDEMetaData;
using ZenreTra.Sdk.Addin.Core;
using OpenAccess.Sdk.Addin.Model;

namespace OpenAccess.Sdk.Addin.UserControls.Voa.Field
{
	internal partial class RelationPropertiesUserControl : UserControl
	{
		IMdField mdField;
		VSMetadata metadata;

		private CheckBox manageCollectionCheckBox;
		private MdCheckBox manageCollectionMdCheckBox;
		private CheckBox preserveOrderCheckBox;
		private MdCheckBox preserveOrderMdCheckBox;
		private CheckBox defaultFetchGroupCheckBox;
		private CheckBox cascadingDeleteCheckBox;
		private MdCheckBox cascadingDeleteMdCheckBox;
		private ToolTip relationPropertiesToolTip;
		private System.ComponentModel.IContainer components;
		private HelpProvider helpProvider1;
		/// <summary>
		/// Holds the last save failure text; it is reset to null on each activation and stays null
		/// until a save fails.
		/// </summary>
		private string errorText;

		public RelationPropertiesUserControl()
		{
			InitializeComponent();
		}

#region Component Designer generated code
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.manageCollectionCheckBox = new System.Windows.Forms.CheckBox();
			this.preserveOrderCheckBox = new System.Windows.Forms.CheckBox();
			this.defaultFetchGroupCheckBox = new System.Windows.Forms.CheckBox();
			this.cascadingDeleteCheckBox = new System.Windows.Forms.CheckBox();
			this.relationPropertiesToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.SuspendLayout();
			//
			// manageCollectionCheckBox
			//
			this.manageCollectionCheckBox.Location = new System.Drawing.Point(173, 27);
			this.manageCollectionCheckBox.Name = "manageCollectionCheckBox";
			this.manageCollectionCheckBox.Size = new System.Drawing.Size(120, 17);
			this.manageCollectionCheckBox.TabIndex = 3;
			this.manageCollectionCheckBox.Text = "Managed collection";
			this.relationPropertiesToolTip.SetToolTip(this.manageCollectionCheckBox, "When one side of the relationship is changed automatically update the other side");
			//
			// preserveOrderCheckBox
			//
			this.helpProvider1.SetHelpKeyword(this.preserveOrderCheckBox, "Preserve Order");
			this.helpProvider1.SetHelpNavigator(this.preserveOrderCheckBox, System.Windows.Forms.HelpNavigator.Topic);
			this.preserveOrderCheckBox.Location = new System.Drawing.Point(173, 0);
			this.preserveOrderCheckBox.Name = "preserveOrderCheckBox";
			this.helpProvider1.SetShowHelp(this.preserveOrderCheckBox, true);
			this.preserveOrderCheckBox.Size = new System.Drawing.Size(120, 16);
			this.preserveOrderCheckBox.TabIndex = 1;
			this.preserveOrderCheckBox.Text = "Preserve order";
			this.relationPropertiesToolTip.SetToolTip(this.preserveOrderCheckBox, "Preserve index of each element by adding a sequence column to the join table ");
			//
			// defaultFetchGroupCheckBox
			//
			this.helpProvider1.SetHelpKeyword(this.defaultFetchGroupCheckBox, "DefaultFetchGroup");
			this.helpProvider1.SetHelpNavigator(this.defaultFetchGroupCheckBox, System.Windows.Forms.HelpNavigator.Topic);
			this.defaultFetchGroupCheckBox.Location = new System.Drawing.Point(0, 27);
			this.defaultFetchGroupCheckBox.Name = "defaultFetchGroupCheckBox";
			this.helpProvider1.SetShowHelp(this.defaultFetchGroupCheckBox, true);
			this.defaultFetchGroupCheckBox.Size = new System.Drawing.Size(120, 17);
			this.defaultFetchGroupCheckBox.TabIndex = 2;
			this.defaultFetchGroupCheckBox.Text = "Default fetch group";
			this.relationPropertiesToolTip.SetToolTip(this.defaultFetchGroupCheckBox, "Load field with other default fetch group fields when instance is populated");
			this.defaultFetchGroupCheckBox.CheckedChanged += new System.EventHandler(this.defaultFetchGroupCheckBox_CheckedChanged);
			//
			// cascadingDeleteCheckBox
			//
			this.helpProvider1.SetHelpKeyword(this.cascadingDeleteCheckBox, "CascadingDelete");
			this.helpProvider1.SetHelpNavigator(this.cascadingDeleteCheckBox, System.Windows.Forms.HelpNavigator.Topic);
			this.cascadingDeleteCheckBox.Location = new System.Drawing.Point(0, 0);
			this.cascadingDeleteCheckBox.Name = "cascadingDeleteCheckBox";
			this.helpProvider1.SetShowHelp(this.cascadingDeleteCheckBox, true);
			this.cascadingDeleteCheckBox.Size = new System.Drawing.Size(120, 17);
			this.cascadingDeleteCheckBox.TabIndex = 0;
			this.cascadingDeleteCheckBox.Text = "Cascading delete";
			this.relationPropertiesToolTip.SetToolTip(this.cascadingDeleteCheckBox, "Delete objects in collection when owning object is deleted");
			//
			// RelationPropertiesUserControl
			//
			this.Controls.Add(this.manageCollectionCheckBox);
			this.Controls.Add(this.preserveOrderCheckBox);
			this.Controls.Add(this.defaultFetchGroupCheckBox);
			this.Controls.Add(this.cascadingDeleteCheckBox);
			this.Name = "RelationPropertiesUserControl";
			this.Size = new System.Drawing.Size(296, 48);
			this.ResumeLayout(false);
		}

#endregion

		public void ActivateUserControl(VSMetadata _metadata, IMdField _mdField, Relationship collectionType)
		{
			metadata = _metadata;
			mdField = _mdField;
			errorText = null;

			DisposeControls();
			CreateControls();
			// Managed collection can only be toggled when the relationship is not one-to-many.
			this.manageCollectionCheckBox.Enabled = (collectionType != Relationship.OneToMany);
		}

		/// <summary>
		/// Each wrapper is disposed, detached from ControlChangedEvent and set to null, so repeated
		/// activations do not leave old handlers attached.
		/// </summary>
		void DisposeControls()
		{
			if (cascadingDeleteMdCheckBox != null)
			{
				cascadingDeleteMdCheckBox.Dispose();
				cascadingDeleteMdCheckBox.changedEventHandler -= new EventHandler(this.ControlChangedEvent);
				cascadingDeleteMdCheckBox = null;
			}
			if (preserveOrderMdCheckBox != null)
			{
				preserveOrderMdCheckBox.Dispose();
				preserveOrderMdCheckBox.changedEventHandler -= new EventHandler(this.ControlChangedEvent);
				preserveOrderMdCheckBox = null;
			}
			if (manageCollectionMdCheckBox != null)
			{
				manageCollectionMdCheckBox.Dispose();
				manageCollectionMdCheckBox.changedEventHandler -= new EventHandler(this.ControlChangedEvent);
				manageCollectionMdCheckBox = null;
			}
		}

		public void ControlChangedEvent(System.Object sender, EventArgs e)
		{
			try
			{
				MdProjectHelper.SaveMdProject(metadata);
			}
			catch (ZenreTra.Sdk.Addin.Exceptions.AddinException aEx)
			{
				// The suggested fix is appended directly after the message, with no separator.
				errorText = aEx.Message + aEx.SuggestedFix;
			}
		}

		private void defaultFetchGroupCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			// Nothing is written unless the field's parent type is persistent.
			if (metadata.CheckParentTypeIsPersistent())
			{
				bool newValue = defaultFetchGroupCheckBox.Checked;
				bool originalValue = false;

				// The original value is fixed at false, so checking the box passes "true" and
				// unchecking it passes null rather than "false".
				bool needSetMd = (newValue != originalValue);
				AddinDefs.AttributeCategory attributeCategory = AddinDefs.AttributeCategory.DFG_ATTRIBUTE;
				string fieldValue = needSetMd ? (newValue ? "true" : "false") : null;
				metadata.UpdateAttribute(attributeCategory, fieldValue);
			}
		}

		public string ErrorText
		{
			get { return this.errorText; }
		}

		public void SetHelpNamespace(string helpNamespace)
		{
			this.helpProvider1.HelpNamespace = helpNamespace;
		}
	}
}
