/*
 * Edits the per-field options for a base-type or array field: membership in the default fetch
 * group, and whether the field is set to the current date on create or on update.
 * ActivateUserControl stores the metadata and field, releases any bindings from an earlier
 * activation and then calls CreateControls to build new ones. The two date check boxes work
 * through MdCheckBox bindings whose change event saves the project. The fetch-group check box
 * instead writes its attribute through metadata.UpdateAttribute. GetHelpProvider picks the help
 * file by field category so the hosting control can share it.
 */
namespace OpenAccess.Sdk.Addin.UserControls.Voa.Field
{
    #region Using Directives

    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    using EnvDTE;

    using OpenAccess.Sdk;
    using OpenAccess.Sdk.Addin;
    using OpenAccess.Sdk.Addin.UserControls.Voa.MdWrapper;
    using OpenAccess.Sdk.Addin.Model;
    using OpenAccess.Sdk.IDEMetaData;

    using ZenreTra.Sdk.Addin.Core;

    #endregion

    /// <summary>
    /// UserControl for base type and array fields.
    /// </summary>
    internal partial class BaseFieldUserControl : UserControl
    {
        #region Private Fields

        private System.Windows.Forms.GroupBox GroupBoxField;
        private System.Windows.Forms.CheckBox CheckBoxDefaultFetchGroup;
        private System.Windows.Forms.CheckBox CheckBoxCurrentDateUpdate;
        private MdCheckBox bindCurrentDateUpdate;
        private System.Windows.Forms.CheckBox CheckBoxCurrentDateCreate;
        private MdCheckBox bindCurrentDateCreate;

        /// <summary>
        /// Designer container; it stays null here, which is why Dispose checks it before disposing.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.HelpProvider helpProvider1;

        /// <summary>
        /// Both are set by ActivateUserControl and read by the handlers and helpers below; they
        /// always refer to the field activated last.
        /// </summary>
        private VSMetadata metadata;
        private IMdField mdField;

        #endregion

        #region Constructors

        /// <summary>
        /// constructor
        /// </summary>
        public BaseFieldUserControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true to release managed resources</param>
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
        #endregion

        #region Private Methods

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated according to Form.")]
        private void InitializeComponent()
        {
            GroupBoxField = new System.Windows.Forms.GroupBox();
            CheckBoxCurrentDateCreate = new System.Windows.Forms.CheckBox();
            CheckBoxCurrentDateUpdate = new System.Windows.Forms.CheckBox();
            CheckBoxDefaultFetchGroup = new System.Windows.Forms.CheckBox();
            helpProvider1 = new System.Windows.Forms.HelpProvider();
            GroupBoxField.SuspendLayout();
            this.SuspendLayout();

            // 
            // groupBoxField
            // 
            GroupBoxField.Controls.Add(CheckBoxCurrentDateCreate);
            GroupBoxField.Controls.Add(CheckBoxCurrentDateUpdate);
            GroupBoxField.Controls.Add(CheckBoxDefaultFetchGroup);
            GroupBoxField.Location = new System.Drawing.Point(0, 0);
            GroupBoxField.Name = "GroupBoxField";
            GroupBoxField.Size = new System.Drawing.Size(352, 96);
            GroupBoxField.TabIndex = 0;
            GroupBoxField.TabStop = false;
            GroupBoxField.Text = "Field";

            // 
            // checkBoxCurrentDateCreate
            //
            helpProvider1.SetHelpKeyword(CheckBoxCurrentDateCreate, "SetFieldCreate");
            helpProvider1.SetHelpNavigator(CheckBoxCurrentDateCreate, System.Windows.Forms.HelpNavigator.Topic);
            CheckBoxCurrentDateCreate.Location = new System.Drawing.Point(16, 40);
            CheckBoxCurrentDateCreate.Name = "CheckBoxCurrentDateCreate";
            helpProvider1.SetShowHelp(CheckBoxCurrentDateCreate, true);
            CheckBoxCurrentDateCreate.Size = new System.Drawing.Size(328, 24);
            CheckBoxCurrentDateCreate.TabIndex = 2;
            CheckBoxCurrentDateCreate.Text = "Set field to current date during create";

            // 
            // checkBoxCurrentDateUpdate
            // 
            helpProvider1.SetHelpKeyword(CheckBoxCurrentDateUpdate, "SetFieldUpdate");
            helpProvider1.SetHelpNavigator(CheckBoxCurrentDateUpdate, System.Windows.Forms.HelpNavigator.Topic);
            CheckBoxCurrentDateUpdate.Location = new System.Drawing.Point(16, 64);
            CheckBoxCurrentDateUpdate.Name = "CheckBoxCurrentDateUpdate";
            helpProvider1.SetShowHelp(CheckBoxCurrentDateUpdate, true);
            CheckBoxCurrentDateUpdate.Size = new System.Drawing.Size(328, 24);
            CheckBoxCurrentDateUpdate.TabIndex = 1;
            CheckBoxCurrentDateUpdate.Text = "Set field to current date during update";

            // 
            // checkBoxDefaultFetchGroup
            // 
            helpProvider1.SetHelpKeyword(CheckBoxDefaultFetchGroup, "DefaultFetchGroup");
            helpProvider1.SetHelpNavigator(CheckBoxDefaultFetchGroup, System.Windows.Forms.HelpNavigator.Topic);
            CheckBoxDefaultFetchGroup.Location = new System.Drawing.Point(16, 16);
            CheckBoxDefaultFetchGroup.Name = "CheckBoxDefaultFetchGroup";
            helpProvider1.SetShowHelp(CheckBoxDefaultFetchGroup, true);
            CheckBoxDefaultFetchGroup.Size = new System.Drawing.Size(328, 24);
            CheckBoxDefaultFetchGroup.TabIndex = 0;
            CheckBoxDefaultFetchGroup.Text = "Default fetch group";

            // 
            // BaseFieldUserControl
            // 
            this.Controls.Add(GroupBoxField);
            this.Name = "BaseFieldUserControl";
            this.Size = new System.Drawing.Size(352, 96);
            GroupBoxField.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region independent Methods

        /// <summary>
        /// Initialize the controls
        /// </summary>
        /// <param name="metadata">metadata</param>
        /// <param name="_mdField">IDE-managed field</param>
        public void ActivateUserControl(VSMetadata metadata, IMdField _mdField)
        {
            // The fields are assigned before the rebuild. DisposeControls first unhooks and drops
            // the previous bindings, so activating again for another field does not leave the old
            // ones saving on change.
            this.metadata = metadata;
            mdField = _mdField;
            DisposeControls();
            CreateControls();
        }

        /// <summary>
        /// Dispose UserControls
        /// </summary>
        private void DisposeControls()
        {
            // Removing a handler that was never added is a no-op, so this also works on the first
            // activation, when nothing is subscribed yet.
            CheckBoxDefaultFetchGroup.CheckedChanged -= new EventHandler(CheckBoxDefaultFetchGroup_CheckedChanged);
            
            if (bindCurrentDateUpdate != null) {
                bindCurrentDateUpdate.Dispose();
                // Delegate removal matches by target and method, so a freshly created delegate
                // detaches the one added earlier. Nulling the field afterwards makes the check
                // above skip it next time.
                bindCurrentDateUpdate.changedEventHandler -= new System.EventHandler(ControlChangedEvent);
                bindCurrentDateUpdate = null;
            }

            if (bindCurrentDateCreate != null) {
                bindCurrentDateCreate.Dispose();
                bindCurrentDateCreate.changedEventHandler -= new System.EventHandler(ControlChangedEvent);
                bindCurrentDateCreate = null;
            }
        }

        #endregion

        #region callback

        /// <summary>
        /// Updates the default fetch group attribute of the field
        /// </summary>
        private void CheckBoxDefaultFetchGroup_CheckedChanged(object sender, EventArgs e)
        {
            // When the parent type is not persistent, the change is ignored and no attribute is
            // written.
            if(metadata.CheckParentTypeIsPersistent()) {
                bool isChecked = CheckBoxDefaultFetchGroup.Checked;
                bool checkedValue = true;

                bool isOff = (isChecked != checkedValue);
                AddinDefs.AttributeCategory category = AddinDefs.AttributeCategory.DFG_ATTRIBUTE;

                // Because isOff equals !isChecked, a checked box leads to isOff false and passes
                // null, while an unchecked box leads to isOff true and passes "false". This lines
                // up with IsInDefaultFetchGroup, which treats only "false" as outside the group.
                string value = !isOff ? null : isChecked ? "true" : "false";

                metadata.UpdateAttribute(category, value);
            }
        }

        /// <summary>
        /// Check if field is in default fetch-group
        /// </summary>
        private bool IsInDefaultFetchGroup()
        {
            //Embedded fields always use the DFG
            if(metadata.IsEmbeddedField) {
                return true;
            }

            string valDFGAttribute = metadata.GetDefaultFetchGroupValue();

            // The comparison ignores case, so "False" or "FALSE" return false. Any other string,
            // including empty or "true", counts as inside the group.
            if(valDFGAttribute.ToLower() == "false") {
                return false;
            }
            return true;
        }
        #endregion

        #region bind Event

        /// <summary>
        /// Public so the MdCheckBox bindings can attach it to changedEventHandler; every change of
        /// a bound check box saves the whole project.
        /// </summary>
        public void ControlChangedEvent(object sender, EventArgs e)
        {
            MdProjectHelper.SaveMdProject(metadata);
        }

        #endregion

        #region helper methods

        private bool FieldIsDateTime()
        {
            string datatype = mdField.getField().getType().getName();
            // Compares against the fully qualified name without regard to case, so
            // "system.datetime" matches but a short name such as "DateTime" does not.
            if (datatype.ToUpper() == "System.DateTime".ToUpper())
                return true;
            else
                return false;
        }
        #endregion

        /// <summary>
        /// Returns HelpProvider
        /// </summary>
        /// <returns>HelpProvider</returns>
        public HelpProvider GetHelpProvider()
        {
            int fieldCategory = mdField.getCategory();

            // For any category other than 4 or 8, HelpNamespace keeps whatever value it held
            // before this call.
            if (fieldCategory == 4) { //base type field
                helpProvider1.HelpNamespace = "ms-help://OpenAccess/VS-Wizards/html/mappingwizards/BaseTypeField.htm";
            } else if(fieldCategory == 8) { //array field
                helpProvider1.HelpNamespace = "ms-help://OpenAccess/VS-Wizards/html/mappingwizards/BasicDatatypeArrays.htm";
            }
            return helpProvider1;
        }

        #endregion
    }
}
