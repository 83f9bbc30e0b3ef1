/*
 * Shows a reference field and its nested embedded fields as a tree, and shows the field editor for
 * the selected node. ActivateUserControl stores the metadata and root field, then rebuilds the
 * tree. Selecting the root node in the rebuild raises the selection handler, which picks what the
 * field editor and the checkbox show. The default-fetch-group checkbox is visible only for the
 * root and writes its state back through the stored metadata.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using OpenAccess.Sdk.Addin.Model;
using OpenAccess.Sdk.IDEMetaData;

using XmlCategory = ZenreTra.Sdk.Addin.Core.AddinDefs.AttributeCategory;

namespace OpenAccess.Sdk.Addin.UserControls.Voa.Field
{
    /// <summary>
    /// This user control belongs to the ReferenceRelationTypeUserControl and 
    /// shows the embedded fields.
    /// </summary>
    internal class EmbeddedReferenceUserControl : UserControl
    {
        TreeView embeddedFieldsTreeView;
        VSMetadata metadata;
        IMdField mdField;
        MainFieldUserControl mainFieldUserControl;
        System.Windows.Forms.Label embeddedFieldsLabel;
        CheckBox defaultFetchGroupCheckBox;
        System.ComponentModel.Container components = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public EmbeddedReferenceUserControl() : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Windows UI Designer generated code

        /// <summary>
        /// Initializes all Windows Controls.
        /// The contents of this method will be modified by the Windows UI Designer.
        /// </summary>
        private void InitializeComponent()
        {
            this.embeddedFieldsTreeView = new System.Windows.Forms.TreeView();
            this.mainFieldUserControl = new OpenAccess.Sdk.Addin.UserControls.Voa.Field.MainFieldUserControl();
            this.embeddedFieldsLabel = new System.Windows.Forms.Label();
            this.defaultFetchGroupCheckBox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();

            //
            // embedded fields TreeView
            //
            this.embeddedFieldsTreeView.Location = new System.Drawing.Point(10, 19);
            this.embeddedFieldsTreeView.Name = "embeddedFieldsTreeView";
            this.embeddedFieldsTreeView.Size = new System.Drawing.Size(350, 76);
            this.embeddedFieldsTreeView.TabIndex = 0;
            this.embeddedFieldsTreeView.AfterSelect += new TreeViewEventHandler(this.treeView_SelectionChanged);

            //
            // main field user control
            //
            this.mainFieldUserControl.Location = new System.Drawing.Point(0, 97);
            this.mainFieldUserControl.Name = "mainFieldUserControl";
            this.mainFieldUserControl.Size = new System.Drawing.Size(368, 686);
            this.mainFieldUserControl.TabIndex = 1;
            // 
            // embeddedFieldsLabel
            // 
            this.embeddedFieldsLabel.AutoSize = true;
            this.embeddedFieldsLabel.Location = new System.Drawing.Point(8, 4);
            this.embeddedFieldsLabel.Name = "embeddedFieldsLabel";
            this.embeddedFieldsLabel.Size = new System.Drawing.Size(88, 13);
            this.embeddedFieldsLabel.TabIndex = 2;
            this.embeddedFieldsLabel.Text = "Embedded Fields";
            this.embeddedFieldsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // checkBox
            // 
            this.defaultFetchGroupCheckBox.Location = new System.Drawing.Point(10, 105);
            this.defaultFetchGroupCheckBox.Name = "defaultFetchGroupCheckBox";
            this.defaultFetchGroupCheckBox.Size = new System.Drawing.Size(120, 17);
            this.defaultFetchGroupCheckBox.TabIndex = 3;
            this.defaultFetchGroupCheckBox.Text = "Default fetch group";
            this.defaultFetchGroupCheckBox.CheckedChanged += new System.EventHandler(this.defaultFetchGroupCheckBox_CheckedChanged);

            //
            // EmbeddedReferenceUserControl
            //
            this.Controls.Add(this.embeddedFieldsLabel);
            this.Controls.Add(this.mainFieldUserControl);
            this.Controls.Add(this.embeddedFieldsTreeView);
            this.Controls.Add(this.defaultFetchGroupCheckBox);
            this.Name = "EmbeddedReferenceUserControl";
            this.Size = new System.Drawing.Size(368, 786);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Activates the embedded field control
        /// </summary>
        /// <param name="_metadata">The metadata of the main field</param>
        /// <param name="_mdField">The root embedded field</param>
        public void ActivateUserControl(VSMetadata _metadata, IMdField _mdField)
        {
            // Both fields must be set before InitializeTreeView, because selecting the root node
            // there raises treeView_SelectionChanged, which reads them.
            metadata = _metadata;
            mdField = _mdField;

            // Hidden until the root selection below decides whether the field editor applies.
            mainFieldUserControl.Visible = false;
            InitializeTreeView();
            // WinForms raises CheckedChanged only when the value differs, so this can run the
            // handler and write the attribute.
            this.defaultFetchGroupCheckBox.Checked = metadata.ReferenceType_IsInDefaultFetchGroup();
            defaultFetchGroupCheckBox.Visible = true;
        }

        private void InitializeTreeView()
        {
            embeddedFieldsTreeView.Nodes.Clear();
            // Keeps the selected node highlighted when the tree loses focus.
            embeddedFieldsTreeView.HideSelection = false;

            if (mdField != null)
            {
                // Suppresses redrawing while the recursive adds build the whole subtree.
                embeddedFieldsTreeView.BeginUpdate();

                // Passing a null parent makes this field a top-level node.
                TreeNode rootTreeNode = AddEmbeddedField(mdField, null);
                embeddedFieldsTreeView.SelectedNode = rootTreeNode;

                embeddedFieldsTreeView.EndUpdate();
            }
        }

        private TreeNode AddEmbeddedField(IMdField embeddedField, TreeNode parentNode)
        {
            // Tag keeps the field so the selection handler can cast it back.
            TreeNode tempTreeNode = new TreeNode(embeddedField.getName());
            tempTreeNode.Tag = embeddedField;

            if (parentNode != null)
            {
                parentNode.Nodes.Add(tempTreeNode);
            }
            else
            {
                embeddedFieldsTreeView.Nodes.Add(tempTreeNode);
            }

            java.util.List embeddedChildren = embeddedField.getEmbeddedFields();

            if (embeddedChildren != null)
            {
                java.util.Iterator it = embeddedChildren.iterator();
                while (it.hasNext())
                {
                    IMdField child = (IMdField)it.next();
                    // Children whose category is 0 are left out, together with their whole
                    // subtrees.
                    if (child.getCategory() != 0)
                    {
                        // Recursion nests each kept child, and its own children, under this node.
                        AddEmbeddedField(child, tempTreeNode);
                    }
                }
            }
            return tempTreeNode;
        }

        private void treeView_SelectionChanged(object sender, TreeViewEventArgs e)
        {
            IMdField field = (IMdField)e.Node.Tag;

            // Embedded-reference nodes get no field editor. Other nodes get fresh metadata that
            // copies the project data from the root's metadata.
            if (!field.isEmbeddedRef())
            {
                VSMetadata tempMetadata = new VSMetadata();
                tempMetadata.IsEmbeddedField = true;
                tempMetadata.MdField = field;
                tempMetadata.MdProject = metadata.MdProject;
                tempMetadata.Project = metadata.Project;

                this.mainFieldUserControl.ActivateUserControl(tempMetadata, field, "");
                this.mainFieldUserControl.Visible = true;
            }
            else
            {
                mainFieldUserControl.Visible = false;
            }

            // Reference comparison, so the checkbox shows only while the root field is selected.
            defaultFetchGroupCheckBox.Visible = (field == mdField);
        }

        private void defaultFetchGroupCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            // Nothing is written unless the parent type is persistent.
            if (metadata.CheckParentTypeIsPersistent())
            {
                bool DFG_state_true_false = this.defaultFetchGroupCheckBox.Checked;
                bool DFG_state_default = false;
                bool atributeNeedsSet = (DFG_state_true_false != DFG_state_default);
                XmlCategory in_dfg_attrib_cat = XmlCategory.DFG_ATTRIBUTE;
                string attribValue;

                // The default is false, so checked gives "true" (true differs from false) and
                // unchecked gives null. The "false" branch cannot be reached here.
                attribValue = (atributeNeedsSet) ? ((DFG_state_true_false) ? "true" : "false") : null;
                this.metadata.UpdateAttribute(in_dfg_attrib_cat, attribValue);
            }
        }
    }
}
