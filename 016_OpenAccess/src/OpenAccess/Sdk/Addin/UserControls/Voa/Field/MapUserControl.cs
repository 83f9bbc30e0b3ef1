/*
 * Edits a map field of the metadata model by combining a foreign-key reference panel, a join table
 * panel and three option checkboxes. ActivateUserControl creates a new link table, lets the field
 * fill it, and hands that same instance to both child panels, so both edit the same link table.
 * Save failures reported through ControlChangedEvent are kept as text and exposed through
 * ErrorText instead of being thrown.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using java.util;
using System.Windows.Forms;

using OpenAccess.Sdk.Addin.UserControls.Voa.MdWrapper;
using OpenAccess.Sdk.Addin.Utils;
using ZenreTra.Sdk.Addin.Core;
using OpenAccess.Sdk.IDEMetaData;
using OpenAccess.Sdk.Addin.Model;
using ZenreTra.Sdk.Addin.Exceptions;

namespace OpenAccess.Sdk.Addin.UserControls.Voa.Field
{
	internal partial class MapUserControl : System.Windows.Forms.UserControl
    {
        #region Controls

		private ForeignKeyReferenceUserControl foreignKeyReferenceUserControl;
		private JoinTableUserControl joinTableUserControl; 
        private CheckBox deleteRefValueCheckBox;
        private MdCheckBox deleteRefValueMdCheckBox;
        private CheckBox deleteRefKeyCheckBox;
        private MdCheckBox deleteRefKeyMdCheckBox;
        private CheckBox defaultFetchGroupCheckBox;
		private MdCheckBox defaultFetchGroupMdCheckBox;

		#endregion Controls

		#region Local data members

		private VSMetadata metadata = null;
		private IMdField mdField = null;
		private IMdLinkTable mdLinkTable = null;
		/// <summary>
		/// Message and suggested fix of the last failed save; reset to null on each activation, so
		/// null means no save has failed since then.
		/// </summary>
		string errorText=null;

        #endregion Local data members
 
        #region Designer created local data members

        /// <summary> 
        /// Required designer variable.
        /// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip mapUserControlToolTip;
		private HelpProvider helpProvider1;

        #endregion Designer created local data members

        #region Constructors/Destructor
       
        /// <summary>
        /// Constructor for MapUserControl.
        /// </summary>
		public MapUserControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #endregion Constructors/Destructor
        #region System.Windows Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.foreignKeyReferenceUserControl = new ForeignKeyReferenceUserControl();
            this.joinTableUserControl = new JoinTableUserControl();
			this.deleteRefValueCheckBox = new System.Windows.Forms.CheckBox();
			this.deleteRefKeyCheckBox = new System.Windows.Forms.CheckBox();
			this.defaultFetchGroupCheckBox = new System.Windows.Forms.CheckBox();
			this.mapUserControlToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.SuspendLayout();
			// 
			// foreignKeyReferenceUserControl
			// 
			this.foreignKeyReferenceUserControl.Location = new System.Drawing.Point(2, 53);
			this.foreignKeyReferenceUserControl.Name = "foreignKeyReferenceUserControl";
			this.foreignKeyReferenceUserControl.Size = new System.Drawing.Size(312, 285);
			this.foreignKeyReferenceUserControl.TabIndex = 3;
			// 
			// joinTableUserControl
			// 
			this.joinTableUserControl.Location = new System.Drawing.Point(2, 342);
			this.joinTableUserControl.Name = "joinTableUserControl";
			this.joinTableUserControl.Size = new System.Drawing.Size(312, 224);
			this.joinTableUserControl.TabIndex = 4;
			// 
			// deleteRefValueCheckBox
			// 
			this.deleteRefValueCheckBox.Location = new System.Drawing.Point(3, 5);
			this.deleteRefValueCheckBox.Name = "deleteRefValueCheckBox";
			this.deleteRefValueCheckBox.Size = new System.Drawing.Size(181, 17);
			this.deleteRefValueCheckBox.TabIndex = 0;
			this.deleteRefValueCheckBox.Text = "Cascading delete value object";
			this.mapUserControlToolTip.SetToolTip(this.deleteRefValueCheckBox, "Delete referenced value object when referencing object is deleted");
			// 
			// deleteRefKeyCheckBox
			// 
			this.deleteRefKeyCheckBox.Location = new System.Drawing.Point(3, 26);
			this.deleteRefKeyCheckBox.Name = "deleteRefKeyCheckBox";
			this.deleteRefKeyCheckBox.Size = new System.Drawing.Size(165, 17);
			this.deleteRefKeyCheckBox.TabIndex = 1;
			this.deleteRefKeyCheckBox.Text = "Cascading delete key object";
			this.mapUserControlToolTip.SetToolTip(this.deleteRefKeyCheckBox, "Delete referenced key object when referencing object is deleted");
			// 
			// defaultFetchGroupCheckBox
			// 
			this.defaultFetchGroupCheckBox.Location = new System.Drawing.Point(192, 5);
			this.defaultFetchGroupCheckBox.Name = "defaultFetchGroupCheckBox";
			this.defaultFetchGroupCheckBox.Size = new System.Drawing.Size(120, 17);
			this.defaultFetchGroupCheckBox.TabIndex = 2;
			this.defaultFetchGroupCheckBox.Text = "Default fetch group";
			this.mapUserControlToolTip.SetToolTip(this.defaultFetchGroupCheckBox, "Load field with other default fetch group fields when instance is populated");
			this.defaultFetchGroupCheckBox.CheckedChanged += new System.EventHandler(this.defaultFetchGroupCheckBox_CheckedChanged);
			// 
			// helpProvider1
			// 
			this.helpProvider1.HelpNamespace = "ms-help://OpenAccess/VS-Wizards/html/mappingwizards/MapMapping.htm";
			// 
			// MapUserControl
			// 
			this.Controls.Add(this.defaultFetchGroupCheckBox);
			this.Controls.Add(this.deleteRefKeyCheckBox);
			this.Controls.Add(this.deleteRefValueCheckBox);
			this.Controls.Add(this.joinTableUserControl);
			this.Controls.Add(this.foreignKeyReferenceUserControl);
			this.Name = "MapUserControl";
			this.Size = new System.Drawing.Size(322, 579);
			this.ResumeLayout(false);

		}
		#endregion System.Windows Component Designer generated code

        #region OpenAccess.Sdk.Addin specific code 
        #region Methods

        /// <summary>
        /// Init method to pass required parameters to this usercontrol.
        /// </summary>
        /// <param name="_metadata"></param>
        /// <param name="_mdField"></param>
        public void ActivateUserControl(VSMetadata _metadata, IMdField _mdField)
        {
            metadata        = _metadata;
            mdField         = _mdField;
            // Clears an error left over from a previously shown field.
            errorText		= null;
            CreateControls();

			// A fresh link table is built on every activation; the field fills it in the next
			// call, before either child panel reads it.
			mdLinkTable = new com.valvirel.core.jdo.tools.workbench.model.MdLinkTable();
			mdField._initMdLinkTable(mdLinkTable);

			foreignKeyReferenceUserControl.ActivateUserControl(metadata , mdField, mdLinkTable);
			joinTableUserControl.ActivateUserControl(metadata, mdField, mdLinkTable);
        }

		/// <summary>
		/// This routine updates metadata file when a user does a TAB on a controller or does a checkbox toggle event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void ControlChangedEvent(object sender, EventArgs e) 
		{
			try 
			{
				MdProjectHelper.SaveMdProject(metadata);
			}
			catch(AddinException ex) 
			{
				// Message and suggested fix are joined with no separator, and the failure does not
				// propagate to the caller.
				errorText = ex.Message + ex.SuggestedFix;
			}
		}


		private void defaultFetchGroupCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			// When the parent type is not persistent the checkbox changes on screen but nothing is
			// written to the metadata.
			if(metadata.CheckParentTypeIsPersistent()) 
			{
                // Checked writes "true"; unchecked passes null rather than "false".
                string value = defaultFetchGroupCheckBox.Checked ? "true" : null;
                metadata.UpdateAttribute(AddinDefs.AttributeCategory.DFG_ATTRIBUTE, value);
			}
		}

        #endregion Methods
        #region Properties

		public string ErrorText { get {return errorText; } }

        /// <summary>
        /// Returns the help provider whose HelpNamespace is set in InitializeComponent.
        /// </summary>
        public HelpProvider GetHelpProvider()
        {
            return helpProvider1;
        }
		#endregion Properties
        #endregion OpenAccess.Sdk.Addin specific code 
	}
}
