/*
 * Combines three sub-panels into a single editor for a 1:n field stored through a link table:
 * relation properties, foreign-key reference and join table, stacked vertically.
 * ActivateUserControl builds one MdLinkTable from the field and gives that same instance to the
 * foreign-key and join-table panels, so both work on one link table. ErrorText gathers messages
 * from the sub-panels.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using com.valvirel.core.jdo.tools.workbench.model;
using java.util;
using OpenAccess.Sdk.IDEMetaData;
using OpenAccess.Sdk.Addin.Model;
using ZenreTra.Sdk.Addin.Core;

namespace OpenAccess.Sdk.Addin.UserControls.Voa.Field
{
	/// <summary>
	/// Summary description for NTo1WithLinktableUserControl.
	/// </summary>
	internal class NTo1WithLinktableUserControl : System.Windows.Forms.UserControl
	{
		private IMdField mdField;
		private VSMetadata metadata;
		/// <summary>
		/// Replaced with a fresh instance on every activation and filled by the field itself.
		/// </summary>
		private IMdLinkTable mdLinkTable;

		private RelationPropertiesUserControl relationPropertiesUserControl;
		private ForeignKeyReferenceUserControl foreignKeyReferenceUserControl;
		private HelpProvider helpProvider1;
		private JoinTableUserControl joinTableUserControl;

		private System.ComponentModel.Container components = null;

		public NTo1WithLinktableUserControl()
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
			this.relationPropertiesUserControl = new RelationPropertiesUserControl();
			this.foreignKeyReferenceUserControl = new ForeignKeyReferenceUserControl();
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.joinTableUserControl = new JoinTableUserControl();
			this.SuspendLayout();
			// 
			// relationPropertiesUserControl
			// 
			this.relationPropertiesUserControl.Location = new System.Drawing.Point(10, 0);
			this.relationPropertiesUserControl.Name = "relationPropertiesUserControl";
			this.relationPropertiesUserControl.Size = new System.Drawing.Size(296, 48);
			this.relationPropertiesUserControl.TabIndex = 0;
			// 
			// foreignKeyReferenceUserControl
			// 
			this.foreignKeyReferenceUserControl.Location = new System.Drawing.Point(0, 52);
			this.foreignKeyReferenceUserControl.Name = "foreignKeyReferenceUserControl";
			this.foreignKeyReferenceUserControl.Size = new System.Drawing.Size(328, 285);
			this.foreignKeyReferenceUserControl.TabIndex = 1;
			// 
			// joinTableUserControl
			// 
			this.joinTableUserControl.Location = new System.Drawing.Point(5, 343);
			this.joinTableUserControl.Name = "joinTableUserControl";
			this.joinTableUserControl.Size = new System.Drawing.Size(328, 224);
			this.joinTableUserControl.TabIndex = 0;
			// 
			// NTo1WithLinktableUserControl
			// 
			this.Controls.Add(this.joinTableUserControl);
			this.Controls.Add(this.foreignKeyReferenceUserControl);
			this.Controls.Add(this.relationPropertiesUserControl);
			this.Name = "NTo1WithLinktableUserControl";
			this.Size = new System.Drawing.Size(336, 568);
			this.ResumeLayout(false);

		}
		#endregion

		public string ErrorText
		{
			get
			{
				// This may be null; C# concatenation treats null as empty, so null plus "x" yields
				// "x". Only the first two sub-panels contribute.
				String result = this.relationPropertiesUserControl.ErrorText;
				if (this.foreignKeyReferenceUserControl.ErrorText != null)
					result += this.foreignKeyReferenceUserControl.ErrorText;
				return result;
			}
		}

		public void ActivateUserControl(VSMetadata _metadata, IMdField _mdField)
		{
			this.metadata = _metadata;
			this.mdField = _mdField;
			this.mdLinkTable = new MdLinkTable();
			// The field fills the link table before either sub-panel receives it.
			mdField._initMdLinkTable(mdLinkTable);

			this.relationPropertiesUserControl.ActivateUserControl(metadata, mdField, Relationship.OneToMany);
			this.relationPropertiesUserControl.Visible = true;
			// The sub-panels get a copy of the namespace string at activation.
			this.relationPropertiesUserControl.SetHelpNamespace(this.helpProvider1.HelpNamespace);

			this.foreignKeyReferenceUserControl.ActivateUserControl(this.metadata, this.mdField, this.mdLinkTable);
			this.foreignKeyReferenceUserControl.Visible = true;
			this.foreignKeyReferenceUserControl.SetHelpNamespace(this.helpProvider1.HelpNamespace);

			this.joinTableUserControl.ActivateUserControl(metadata, mdField, mdLinkTable);
			this.joinTableUserControl.Visible = true;
		}

		/// <summary>
		/// Affects only this control's provider. Sub-panels pick the value up on the next
		/// ActivateUserControl, so call this first.
		/// </summary>
		public void SetHelpNamespace(string helpNamespace)
		{
			this.helpProvider1.HelpNamespace = helpNamespace;
		}
	}
}
