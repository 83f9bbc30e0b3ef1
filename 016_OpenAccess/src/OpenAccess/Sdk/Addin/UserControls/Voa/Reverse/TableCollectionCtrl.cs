/*
 * Edits a collection field of a generated class: its owner class, the type of its items, whether
 * it is many-to-many and the name of the inverse field, with an embedded FieldColumnMappingCtrl
 * that shows the column mapping. A CreateControls overload stores the field in linkField. The
 * private CreateControls then clears both combo boxes, refills them from Helper and refreshes the
 * other editors. A change made through a combo box, the many-to-many setter or the inverse-name
 * setter is written into the model through Helper or the GenField itself. The mapping control is
 * then rebuilt from linkField so it shows the new state.
 */
namespace OpenAccess.Sdk.Addin.UserControls.Voa.Reverse
{
	#region Using directives

	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
    using com.valvirel.core.jdo.tools.workbench.classgeneration.tree;
    using com.valvirel.core.jdo.tools.workbench.classgeneration.codegen;
    using com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type;
    using OpenAccess.Sdk.Addin.UserControls.Voa.MdWrapper;

	#endregion

    /// <summary>
    /// Summary description for TableCollectionCtrl.
    /// </summary>
    internal partial class TableCollectionCtrl : System.Windows.Forms.UserControl
    {
        private MdTextBox textBoxInverseListNameWrapper;
        private MdCheckBox checkManyToManyWrapper;
        private System.Windows.Forms.Label labelValueType;
        private System.Windows.Forms.TextBox textBoxInverseListName;
        private System.Windows.Forms.Label labelOwnerClass;
        private System.Windows.Forms.Label labelInverseListName;
        private System.Windows.Forms.Label labelManyToMany;
        private System.Windows.Forms.CheckBox checkManyToMany;
        private System.Windows.Forms.ComboBox comboBoxOwnerClass;
        private System.Windows.Forms.ComboBox comboBoxValueType;
        /// <summary>
        /// Rebuilt from linkField after each accepted change, so the mapping it shows matches the
        /// field.
        /// </summary>
        private FieldColumnMappingCtrl fieldColumnMappingCtrl1;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// The collection field being edited; a CreateControls overload sets it, and the instance
        /// methods below depend on it.
        /// </summary>
        private GenField linkField;
        /// <summary>
        /// The field on the opposite side, renamed by SetInverseFieldName; it must be set before
        /// that call.
        /// </summary>
        private GenField inverseField;

        private System.Windows.Forms.HelpProvider helpProvider1;
        private System.Windows.Forms.ToolTip toolTip1;

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public TableCollectionCtrl()
        {
            //
            // Required for Windows Form Designer support
            //																									
            InitializeComponent();
        }

        #endregion

        #region Dislose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if( disposing )
            {
                if (components != null) 
                    components.Dispose();
            }
            base.Dispose (disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelValueType = new System.Windows.Forms.Label();
            this.textBoxInverseListName = new System.Windows.Forms.TextBox();
            this.labelOwnerClass = new System.Windows.Forms.Label();
            this.labelInverseListName = new System.Windows.Forms.Label();
            this.labelManyToMany = new System.Windows.Forms.Label();
            this.checkManyToMany = new System.Windows.Forms.CheckBox();
            this.comboBoxOwnerClass = new System.Windows.Forms.ComboBox();
            this.comboBoxValueType = new System.Windows.Forms.ComboBox();
            this.fieldColumnMappingCtrl1 = new OpenAccess.Sdk.Addin.UserControls.Voa.Reverse.FieldColumnMappingCtrl();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // labelValueType
            // 
            this.labelValueType.Location = new System.Drawing.Point(8, 32);
            this.labelValueType.Name = "labelValueType";
            this.labelValueType.TabIndex = 10;
            this.labelValueType.Text = "Value Type:";
            // 
            // textBoxInverseListName
            // 
            this.textBoxInverseListName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right));
            this.helpProvider1.SetHelpKeyword(this.textBoxInverseListName, "InverseListName");
            this.helpProvider1.SetHelpNavigator(this.textBoxInverseListName, System.Windows.Forms.HelpNavigator.Topic);
            this.textBoxInverseListName.Location = new System.Drawing.Point(128, 80);
            this.textBoxInverseListName.Name = "textBoxInverseListName";
            this.helpProvider1.SetShowHelp(this.textBoxInverseListName, true);
            this.textBoxInverseListName.Size = new System.Drawing.Size(224, 22);
            this.textBoxInverseListName.TabIndex = 9;
            this.textBoxInverseListName.Text = "textBoxInverseListName";
            this.toolTip1.SetToolTip(this.textBoxInverseListName, "Define the field name that is generated on the opposite side for the One to Many" +
                    " relation.");
            // 
            // labelOwnerClass
            // 
            this.labelOwnerClass.Location = new System.Drawing.Point(8, 8);
            this.labelOwnerClass.Name = "labelOwnerClass";
            this.labelOwnerClass.TabIndex = 8;
            this.labelOwnerClass.Text = "Owner Class:";
            // 
            // labelInverseListName
            // 
            this.labelInverseListName.Location = new System.Drawing.Point(8, 80);
            this.labelInverseListName.Name = "labelInverseListName";
            this.labelInverseListName.Size = new System.Drawing.Size(120, 23);
            this.labelInverseListName.TabIndex = 11;
            this.labelInverseListName.Text = "Inverse List Name:";
            // 
            // labelManyToMany
            // 
            this.labelManyToMany.Location = new System.Drawing.Point(8, 56);
            this.labelManyToMany.Name = "labelManyToMany";
            this.labelManyToMany.TabIndex = 12;
            this.labelManyToMany.Text = "Many to many:";
            // 
            // checkManyToMany
            // 
            this.helpProvider1.SetHelpKeyword(this.checkManyToMany, "ManyToMany");
            this.helpProvider1.SetHelpNavigator(this.checkManyToMany, System.Windows.Forms.HelpNavigator.Topic);
            this.checkManyToMany.Location = new System.Drawing.Point(112, 56);
            this.checkManyToMany.Name = "checkManyToMany";
            this.helpProvider1.SetShowHelp(this.checkManyToMany, true);
            this.checkManyToMany.TabIndex = 13;
            this.toolTip1.SetToolTip(this.checkManyToMany, "Is the collection a many to many collection?");
            // 
            // comboBoxOwnerClass
            // 
            this.helpProvider1.SetHelpKeyword(this.comboBoxOwnerClass, "OwnerClass");
            this.helpProvider1.SetHelpNavigator(this.comboBoxOwnerClass, System.Windows.Forms.HelpNavigator.Topic);
            this.comboBoxOwnerClass.Location = new System.Drawing.Point(112, 8);
            this.comboBoxOwnerClass.Name = "comboBoxOwnerClass";
            this.helpProvider1.SetShowHelp(this.comboBoxOwnerClass, true);
            this.comboBoxOwnerClass.Size = new System.Drawing.Size(121, 24);
            this.comboBoxOwnerClass.TabIndex = 14;
            this.comboBoxOwnerClass.Text = "comboBoxOwnerClass";
            this.toolTip1.SetToolTip(this.comboBoxOwnerClass, "Choose the class that ownes the many to many collection.");
            this.comboBoxOwnerClass.SelectedIndexChanged += new System.EventHandler(this.comboBoxOwnerClass_SelectedIndexChanged);
            // 
            // comboBoxValueType
            // 
            this.helpProvider1.SetHelpKeyword(this.comboBoxValueType, "ValueType");
            this.helpProvider1.SetHelpNavigator(this.comboBoxValueType, System.Windows.Forms.HelpNavigator.Topic);
            this.comboBoxValueType.Location = new System.Drawing.Point(112, 32);
            this.comboBoxValueType.Name = "comboBoxValueType";
            this.helpProvider1.SetShowHelp(this.comboBoxValueType, true);
            this.comboBoxValueType.Size = new System.Drawing.Size(121, 24);
            this.comboBoxValueType.TabIndex = 15;
            this.comboBoxValueType.Text = "comboBoxValueType";
            this.toolTip1.SetToolTip(this.comboBoxValueType, "Choose the type of the collection items.");
            this.comboBoxValueType.SelectedIndexChanged += new System.EventHandler(this.comboBoxValueType_SelectedIndexChanged);
            // 
            // fieldColumnMappingCtrl1
            // 
            this.fieldColumnMappingCtrl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.fieldColumnMappingCtrl1.Location = new System.Drawing.Point(0, 104);
            this.fieldColumnMappingCtrl1.Name = "fieldColumnMappingCtrl1";
            this.fieldColumnMappingCtrl1.Size = new System.Drawing.Size(360, 392);
            this.fieldColumnMappingCtrl1.TabIndex = 0;
            // 
            // TableCollectionCtrl
            // 
            this.Controls.Add(this.fieldColumnMappingCtrl1);
            this.Controls.Add(this.comboBoxValueType);
            this.Controls.Add(this.comboBoxOwnerClass);
            this.Controls.Add(this.checkManyToMany);
            this.Controls.Add(this.labelManyToMany);
            this.Controls.Add(this.labelInverseListName);
            this.Controls.Add(this.labelValueType);
            this.Controls.Add(this.textBoxInverseListName);
            this.Controls.Add(this.labelOwnerClass);
            this.Name = "TableCollectionCtrl";
            this.Size = new System.Drawing.Size(360, 496);
            this.ResumeLayout(false);

        }
        #endregion

        #region HelpIndex
        /// <summary>
        /// Declare an indexfile for help.
        /// </summary>
        public string HelpNamespace
        {
            set
            {
                // The same help file is passed to the nested mapping control so its editors get
                // help too.
                fieldColumnMappingCtrl1.HelpNamespace = helpProvider1.HelpNamespace = value;
            }
        }
        #endregion

        #region Clear Memory
        /// <summary>
        /// Remove all data from controls to prevent compact framework fails.
        /// </summary>
        private void DisposeControls()
        {
            // SelectedItem is reset before the lists are cleared because CreateComboBox refills a
            // combo box only when nothing is selected; without this, a newly shown field would
            // keep the previous field's entries.
            comboBoxOwnerClass.SelectedItem = null;
            comboBoxOwnerClass.Items.Clear();
            comboBoxValueType.SelectedItem = null;
            comboBoxValueType.Items.Clear();
        }
        #endregion

        #region Fill ComboBox
        private void CreateComboBox(ComboBox comboBox, GenClass current)
        {
            if (comboBox.SelectedItem == null)
            {
                comboBox.Items.Clear();
                // The blank first entry stands for no choice; selecting it changes nothing,
                // because the event handler ignores anything that is not a GenClass.
                comboBox.Items.Add("");
                comboBox.Items.AddRange(Helper.GetClasses(this.linkField));
                if (current != null && comboBox.Items.Contains(current))
                {
                    // Setting SelectedItem raises SelectedIndexChanged, so the handler runs and
                    // writes the choice back through Helper.SetOwnerClass.
                    comboBox.SelectedItem = comboBox.Items[comboBox.Items.IndexOf(current)];
                    return;
                }
                // With no match, the first entry of the owner combo box, the blank one, is
                // selected.
                comboBox.SelectedItem = comboBoxOwnerClass.Items[0];
            }
        }

        private void CreateComboBox(ComboBox comboBox)
        {
            // The current value type is read before the list is rebuilt so it can be found again
            // in the new pick list.
            GenType current = Helper.GetLinkTableValueType(this.linkField);
            if (comboBox.SelectedItem == null)
            {
                comboBox.Items.Clear();
                comboBox.Items.AddRange(Helper.GetPickList(this.linkField));
                // A result of -1 means the current type is null or absent, and GetDefaultItem
                // picks the fallback.
                int index = GetComboBoxIndex(current, comboBox);
                if (index >=0)
                {
                    comboBox.SelectedItem = comboBox.Items[index];
                    return;
                }
                comboBox.SelectedItem = GetDefaultItem(comboBox);
            }
        }  
        #endregion

        #region Create Controls
        internal void CreateControls(TreeLevel2 treeLevel2)
        {
            if (treeLevel2 != null)
            {
                GenField field = treeLevel2.getGenField();
                if (field == null)
                {
                    // A node without a field is reported, and the control keeps its previous field
                    // and contents.
                    Helper.Error("Field is null for tree node", treeLevel2);
                    return;
                }
                this.linkField = field;
                CreateControls();
            }
        }

        internal void CreateControls(GenField field)
        {
            // A null field is ignored and the previous contents stay.
            if (field != null)
            {
                this.linkField = field;
                CreateControls();
            }
        }

        private void CreateControls()
        {
            // Clearing comes first so both CreateComboBox calls refill their lists for the new
            // field.
            DisposeControls();
            CreateComboBox(comboBoxOwnerClass, Helper.GetOwnerClass(this.linkField));
            CreateComboBox(comboBoxValueType);
            SetCheckManyToMany();
            SetTextBoxInverseListName();
            fieldColumnMappingCtrl1.CreateControls(this.linkField);
        }        
        #endregion

        #region Events
        private void comboBoxOwnerClass_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            object tmpObject = comboBoxOwnerClass.SelectedItem;
            GenClass current = tmpObject is GenClass ?(GenClass)tmpObject : null;
            // The blank entry yields null and is skipped; the mapping is rebuilt only when
            // Helper.SetOwnerClass reports that it accepted the class.
            if (current != null && Helper.SetOwnerClass(this.linkField, current))
            {
                fieldColumnMappingCtrl1.CreateControls(this.linkField);
            }
        }

        private void comboBoxValueType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The cast expects every entry to be a GenType; a cleared selection gives null and is
            // skipped.
            GenType current = (GenType)comboBoxValueType.SelectedItem;
            // An accepted type change can affect the many-to-many state and the inverse name, so
            // those editors are refreshed along with the mapping.
            if (current != null && Helper.SetLinkTableValueType(this.linkField, current))
            {
                fieldColumnMappingCtrl1.CreateControls(this.linkField);
                SetCheckManyToMany();
                SetTextBoxInverseListName();
            }
        }

        public void SetCheckManyToMany(bool value)
        {
            // An unchanged value returns early and avoids rebuilding the mapping control, for
            // example when the check box is set to the value the field already has.
            if (this.linkField.isCreateMany2Many() == value)
            {
                return;
            }
            // The new flag is stored first so that the inverse-name box and the mapping control
            // are rebuilt from the updated field.
            this.linkField.setCreateMany2Many(value);
            this.SetTextBoxInverseListName();
            fieldColumnMappingCtrl1.CreateControls(this.linkField);
        }

        public void SetInverseFieldName(string value)
        {
            // The mapping is rebuilt from linkField after the rename.
            this.inverseField.setName(value);
            fieldColumnMappingCtrl1.CreateControls(this.linkField);
        }
        #endregion

        #region GetComboBoxIndex
        internal static int GetComboBoxIndex(GenType genType, ComboBox comboBox)
        {
            if (genType == null)
            {
                // -1 tells the caller that no matching item exists.
                return -1;
            }
            if (!(genType is GenDefaultType))
            {
                return comboBox.Items.IndexOf(genType);
            }
            else
            {
                // Default types are compared by ToString text against the default-type entries
                // only, so an entry with the same text counts as a match whether or not Equals
                // agrees. The index counts every entry, so with items [A, int, string] a default
                // type reading "string" returns 2.
                string genName = genType.ToString();
                int index = 0;
                foreach (object o in comboBox.Items)
                {
                    if (o is GenDefaultType)
                    {
                        if (genName.Equals(o.ToString()))
                        {
                            return index;
                        }
                    }
                    index++;
                }
                return -1;
            }
        }

        internal static object GetDefaultItem(ComboBox comboBox)
        {
            // Requires every entry to be a GenType and the list to be non-empty. The first type
            // named "object" or "Object" is returned; otherwise the first entry is returned.
            foreach (GenType type in comboBox.Items)
            {
                if (type.getName().Equals("object") || type.getName().Equals("Object"))
                {
                    return type;
                }
            }
            return comboBox.Items[0];
        }
        #endregion
    }
}
