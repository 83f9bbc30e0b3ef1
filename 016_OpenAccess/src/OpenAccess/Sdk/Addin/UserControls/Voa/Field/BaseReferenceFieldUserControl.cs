/*
 * Stacks the column editor on top and one field editor beneath it, chosen by the field's category.
 * ActivateUserControl always activates the column editor, then activates either the base-field or
 * the reference-field editor and hides the other. Both field editors sit at the same position
 * below the column editor, so visibility alone decides which one the user sees. The chosen
 * editor's help namespace is copied into this control's help provider and into the column
 * editor's, so help from either part opens the same file. GetControlSize reports the extent down
 * to whichever field editor is visible.
 */
namespace OpenAccess.Sdk.Addin.UserControls.Voa.Field
{
    #region Using Directives

    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    using OpenAccess.Sdk;
    using OpenAccess.Sdk.Addin;
    using OpenAccess.Sdk.Addin.UserControls.Voa.MdWrapper;
    using OpenAccess.Sdk.Addin.Model;
    using OpenAccess.Sdk.IDEMetaData;

    #endregion

    /// <summary>
    /// UserControl for fields.
    /// </summary>
    internal class BaseReferenceFieldUserControl : UserControl
    {
        #region Private Fields

        /// <summary>
        /// Placed at the top with height 208, which is exactly where both field editors start.
        /// </summary>
        private DBColumnUserControl dbColumnUserControl;
        private BaseFieldUserControl baseFieldUserControl;
        /// <summary>
        /// Shares location (0, 208) with baseFieldUserControl, so only one of the two may be
        /// visible at a time.
        /// </summary>
        private ReferenceFieldUserControl referenceFieldUserControl;

        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.HelpProvider helpProvider1;

        private VSMetadata metadata;
        #endregion

        #region Constructors

        /// <summary>
        /// constructor
        /// </summary>
        public BaseReferenceFieldUserControl()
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
            dbColumnUserControl = new DBColumnUserControl();
            baseFieldUserControl = new BaseFieldUserControl();
            referenceFieldUserControl = new ReferenceFieldUserControl();
            helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.SuspendLayout();
            // 
            // dbColumnUserControl
            // 
            dbColumnUserControl.Location = new System.Drawing.Point(0, 0);
            dbColumnUserControl.Name = "dbColumnUserControl";
            dbColumnUserControl.Size = new System.Drawing.Size(352, 208);
            dbColumnUserControl.TabIndex = 0;
            // 
            // baseFieldUserControl
            // 
            baseFieldUserControl.Location = new System.Drawing.Point(0, 208);
            baseFieldUserControl.Name = "baseFieldUserControl";
            baseFieldUserControl.Size = new System.Drawing.Size(352, 96);
            baseFieldUserControl.TabIndex = 1;
            // 
            // referenceFieldUserControl
            // 
            referenceFieldUserControl.Location = new System.Drawing.Point(0, 208);
            referenceFieldUserControl.Name = "referenceFieldUserControl";
            referenceFieldUserControl.Size = new System.Drawing.Size(352, 272);
            referenceFieldUserControl.TabIndex = 2;
            // 
            // BaseReferenceFieldUserControl
            // 
            this.Controls.Add(baseFieldUserControl);
            this.Controls.Add(dbColumnUserControl);
            this.Controls.Add(referenceFieldUserControl);
            this.Name = "BaseReferenceFieldUserControl";
            this.Size = new System.Drawing.Size(352, 480);
            this.ResumeLayout(false);

        }
        #endregion

        #region independent Methods

        /// <summary>
        /// Initialize the controls
        /// </summary>
        /// <param name="metadata">VSMetadata</param>
        /// <param name="mdField">IDE-managed field</param>
        public void ActivateUserControl(VSMetadata metadata, IMdField mdField)
        {
            this.metadata = metadata;
            // The column editor is activated and shown for every category, including unknown ones.
            dbColumnUserControl.ActivateUserControl(metadata, mdField);
            dbColumnUserControl.Visible = true;

            int fieldCategory = 0;
            // The categories compared below are plain integers that correspond to the constants
            // named in the case comments.
            fieldCategory = mdField.getCategory();

            switch (fieldCategory)
            {
                // Base Datatypes Type
                case 4: //fieldCategory==OpenAccessMetaDataXmlTags.FieldCategoryBasetype
                case 8: //fieldCategory==OpenAccessMetaDataXmlTags.FieldCategoryArray
                    // The other editor is hidden first, so the two overlapping editors are never
                    // shown together.
                    referenceFieldUserControl.Visible = false;
                    baseFieldUserControl.ActivateUserControl(metadata, mdField);
                    baseFieldUserControl.Visible = true;
                    helpProvider1.HelpNamespace = baseFieldUserControl.GetHelpProvider().HelpNamespace;
                    // GetHelpProvider returns the column editor's own HelpProvider instance, so
                    // setting its namespace changes help for all controls registered on it.
                    dbColumnUserControl.GetHelpProvider().HelpNamespace = helpProvider1.HelpNamespace;
                    break;

                // Reference Type
                case 5: //fieldCategory==OpenAccessMetaDataXmlTags.FieldCategoryReference
                case 6: //fieldCategory==OpenAccessMetaDataXmlTags.FieldCategoryCollection
                    baseFieldUserControl.Visible = false;
                    referenceFieldUserControl.ActivateUserControl(metadata, mdField);
                    referenceFieldUserControl.Visible = true;
                    helpProvider1.HelpNamespace = referenceFieldUserControl.GetHelpProvider().HelpNamespace;
                    dbColumnUserControl.GetHelpProvider().HelpNamespace = helpProvider1.HelpNamespace;
                    break;

                // no defined field
                default:
                    // Passing false keeps the column editor visible and hides only the field
                    // editors. Both help namespaces keep the values from the previous activation.
                    DontShowAnyFieldUserControls(false);
                    break;
            }
        }

        /// <summary>
        /// Hides the field controls.
        /// </summary>
        /// <param name="dbColumn">true (dbcolumn is not shown)</param>
        private void DontShowAnyFieldUserControls(bool dbColumn)
        {
            referenceFieldUserControl.Visible = false;
            baseFieldUserControl.Visible = false;

            // Only this flag hides the column editor; the one caller in this class passes false.
            if (dbColumn)
                dbColumnUserControl.Visible = false;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the size reaching to the last visible field control.
        /// </summary>
        /// <returns>the current usercontrol size</returns>
        public System.Drawing.Size GetControlSize()
        {
            // Falls back to the reference editor when neither is visible. Control.Visible also
            // reads false while this control itself is hidden, so the fallback applies then too.
            UserControl lastVisibleControl = referenceFieldUserControl;

            if (baseFieldUserControl.Visible)
            {
                lastVisibleControl = baseFieldUserControl;
                
            }
            else if (referenceFieldUserControl.Visible)
            {
                lastVisibleControl = referenceFieldUserControl;
            }

            // With the designer sizes, the base editor gives (352, 208 + 96 = 304), while the
            // reference editor or the fallback gives (352, 208 + 272 = 480). Right and Bottom are
            // in this control's coordinates, so the column editor above is included.
            return new System.Drawing.Size(lastVisibleControl.Right, lastVisibleControl.Bottom);            
        }

        /// <summary>
        /// Returns HelpProvider
        /// </summary>
        /// <returns>HelpProvider</returns>
        public HelpProvider GetHelpProvider()
        {
            // This is the same instance whose HelpNamespace ActivateUserControl sets for the
            // chosen category.
            return helpProvider1;
        }
        #endregion

        #endregion
    }
}
