namespace OpenAccess.Sdk.Addin.UserControls.Voa.Reverse
{
    using System;
    using System.Windows.Forms;
    using com.valvirel.core.jdo.tools.workbench.classgeneration.codegen;
    using com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type;
    using com.valvirel.core.jdo.tools.workbench.classgeneration.tree;

    /// <summary>
    /// Shows a table that becomes a map: the owner class, the key and value types and the
    /// column mapping of the map field.
    /// </summary>
    internal class TableMapCtrl : System.Windows.Forms.UserControl
    {
        private Label labelOwner;
        private Label labelOwnerClassName;
        private Label labelKey;
        private Label labelKeyType;
        private Label labelValue;
        private Label labelValueType;
        private FieldColumnMappingCtrl fieldColumnMappingCtrl1;
        private HelpProvider helpProvider1;

        public TableMapCtrl()
        {
            this.labelOwner = NewLabel("Owner Class:", 0, 8);
            this.labelOwnerClassName = NewLabel("", 128, 8);
            this.labelKey = NewLabel("Key Type:", 0, 32);
            this.labelKeyType = NewLabel("", 128, 32);
            this.labelValue = NewLabel("Value Type:", 0, 56);
            this.labelValueType = NewLabel("", 128, 56);
            this.fieldColumnMappingCtrl1 = new FieldColumnMappingCtrl();
            this.helpProvider1 = new HelpProvider();
            this.SuspendLayout();
            this.fieldColumnMappingCtrl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // Placed below the three label rows at 8, 32 and 56, each 20 high, so the labels end
            // at 76.
            this.fieldColumnMappingCtrl1.Location = new System.Drawing.Point(0, 84);
            this.fieldColumnMappingCtrl1.Name = "fieldColumnMappingCtrl1";
            this.fieldColumnMappingCtrl1.Size = new System.Drawing.Size(360, 372);
            this.Controls.Add(this.labelOwner);
            this.Controls.Add(this.labelOwnerClassName);
            this.Controls.Add(this.labelKey);
            this.Controls.Add(this.labelKeyType);
            this.Controls.Add(this.labelValue);
            this.Controls.Add(this.labelValueType);
            this.Controls.Add(this.fieldColumnMappingCtrl1);
            this.Name = "TableMapCtrl";
            // Height 460 leaves room for the mapping control: 84 + 372 = 456.
            this.Size = new System.Drawing.Size(360, 460);
            this.ResumeLayout(false);
        }

        private Label NewLabel(string text, int x, int y)
        {
            Label label = new Label();
            label.Text = text;
            label.Location = new System.Drawing.Point(x, y);
            // Captions at x 0 are 120 wide. Values at x 128 are 232 wide, so 128 + 232 = 360, the
            // control's width.
            label.Size = new System.Drawing.Size(x == 0 ? 120 : 232, 20);
            return label;
        }

        public string HelpNamespace
        {
            // One help namespace serves both this control and the nested mapping control.
            set { this.fieldColumnMappingCtrl1.HelpNamespace = this.helpProvider1.HelpNamespace = value; }
        }

        internal void CreateControls(TreeLevel2 treeLevel2)
        {
            // A null node is ignored, and the labels keep their previous text.
            if (treeLevel2 == null)
                return;
            GenField mapField = treeLevel2.getMapField();
            if (mapField == null)
            {
                // A node without a map field is reported, and the controls are left unchanged.
                Helper.Error("Field is null for tree node", treeLevel2);
                return;
            }
            CreateControls(mapField);
        }

        internal void CreateControls(GenField mapField)
        {
            if (mapField == null)
                return;
            GenClass owner = Helper.GetOwnerClass(mapField);
            // A missing owner, key type or value type shows an empty label.
            this.labelOwnerClassName.Text = owner == null ? "" : owner.ToString();
            GenType keyType = Helper.GetMapTableKeyType(mapField);
            GenType valueType = Helper.GetMapTableValueType(mapField);
            this.labelKeyType.Text = keyType == null ? "" : keyType.ToString();
            this.labelValueType.Text = valueType == null ? "" : valueType.ToString();
            this.fieldColumnMappingCtrl1.CreateControls(mapField);
        }
    }
}
