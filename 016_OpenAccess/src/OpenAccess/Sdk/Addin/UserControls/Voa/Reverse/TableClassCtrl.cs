/*
 * Provides a panel for editing the namespace and class name of a generated class, with a read-only
 * preview of that class's source code and mapping. The setters write into the shared GenClass held
 * in clazz and then regenerate the preview through Helper.GetClassCode, so the preview follows the
 * last edit. For VB output, the namespace shown to the user is relative to the default namespace
 * in properties, while the stored package value holds the full name. clazz and properties must be
 * assigned before any getter, setter or the Create Ref button is used.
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
    using OpenAccess.Sdk.Addin.UserControls.Voa.MdWrapper;
    using OpenAccess.Sdk.IDEMetaData;

	#endregion

    /// <summary>
    /// Summary description for TableClassCtrl.
    /// </summary>
    internal partial class TableClassCtrl : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.TextBox textBoxClassName;
        private System.Windows.Forms.TextBox textBoxNamespace;
        private System.Windows.Forms.Label labelNamespace;
        /// <summary>
        /// Wrappers paired with the namespace and class name text boxes; DisposeControls releases
        /// them when they exist.
        /// </summary>
        private MdTextBox textBoxNamespaceWrapper;
        private MdTextBox textBoxClassNameWrapper;
        private System.Windows.Forms.Button buttonCreateRef;
        private System.Windows.Forms.Label labelClassname;
        private System.Windows.Forms.RichTextBox richTextBoxCode;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.HelpProvider helpProvider1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// Supplies the output language and the default namespace used to translate between the
        /// displayed and the stored namespace.
        /// </summary>
        private ReverseProperties properties;

        /// <summary>
        /// The class being edited; the getter, both setters and the Create Ref handler read or
        /// change it.
        /// </summary>
        private GenClass clazz;
        private TreeLevel2 treeLevel2;
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public TableClassCtrl()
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
            // Managed children are released only on an explicit Dispose; components owns toolTip1,
            // so disposing it removes the tooltips as well.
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
            this.textBoxClassName = new System.Windows.Forms.TextBox();
            this.labelClassname = new System.Windows.Forms.Label();
            this.textBoxNamespace = new System.Windows.Forms.TextBox();
            this.labelNamespace = new System.Windows.Forms.Label();
            this.buttonCreateRef = new System.Windows.Forms.Button();
            this.richTextBoxCode = new System.Windows.Forms.RichTextBox();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxClassName
            // 
            this.textBoxClassName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right));
            this.helpProvider1.SetHelpKeyword(this.textBoxClassName, "Classname");
            this.helpProvider1.SetHelpNavigator(this.textBoxClassName, System.Windows.Forms.HelpNavigator.Topic);
            this.textBoxClassName.Location = new System.Drawing.Point(112, 32);
            this.textBoxClassName.Name = "textBoxClassName";
            this.helpProvider1.SetShowHelp(this.textBoxClassName, true);
            this.textBoxClassName.Size = new System.Drawing.Size(208, 20);
            this.textBoxClassName.TabIndex = 11;
            this.textBoxClassName.Text = "textBoxClassName";
            this.toolTip1.SetToolTip(this.textBoxClassName, "Define classname of generated class.");
            // 
            // labelClassname
            // 
            this.labelClassname.Location = new System.Drawing.Point(8, 32);
            this.labelClassname.Name = "labelClassname";
            this.labelClassname.TabIndex = 10;
            this.labelClassname.Text = "Classname:";
            // 
            // textBoxNamespace
            // 
            this.textBoxNamespace.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right));
            this.helpProvider1.SetHelpKeyword(this.textBoxNamespace, "Namespace");
            this.helpProvider1.SetHelpNavigator(this.textBoxNamespace, System.Windows.Forms.HelpNavigator.Topic);
            this.textBoxNamespace.Location = new System.Drawing.Point(112, 8);
            this.textBoxNamespace.Name = "textBoxNamespace";
            this.helpProvider1.SetShowHelp(this.textBoxNamespace, true);
            this.textBoxNamespace.Size = new System.Drawing.Size(208, 20);
            this.textBoxNamespace.TabIndex = 9;
            this.textBoxNamespace.Text = "textBoxNamespace";
            this.toolTip1.SetToolTip(this.textBoxNamespace, "Overwrite default namespace for this class.");
            // 
            // labelNamespace
            // 
            this.labelNamespace.Location = new System.Drawing.Point(8, 8);
            this.labelNamespace.Name = "labelNamespace";
            this.labelNamespace.TabIndex = 8;
            this.labelNamespace.Text = "Namespace:";
            // 
            // buttonCreateRef
            // 
            this.helpProvider1.SetHelpKeyword(this.buttonCreateRef, "CreateRef");
            this.helpProvider1.SetHelpNavigator(this.buttonCreateRef, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonCreateRef.Location = new System.Drawing.Point(16, 64);
            this.buttonCreateRef.Name = "buttonCreateRef";
            this.helpProvider1.SetShowHelp(this.buttonCreateRef, true);
            this.buttonCreateRef.Size = new System.Drawing.Size(80, 23);
            this.buttonCreateRef.TabIndex = 13;
            this.buttonCreateRef.Text = "Create Ref";
            this.toolTip1.SetToolTip(this.buttonCreateRef, "Create an additional reference field for the selected class.");
            this.buttonCreateRef.Click += new System.EventHandler(this.buttonCreateRef_Click);
            // 
            // richTextBoxCode
            // 
            this.richTextBoxCode.AcceptsTab = true;
            this.richTextBoxCode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpProvider1.SetHelpNavigator(this.richTextBoxCode, System.Windows.Forms.HelpNavigator.Topic);
            this.richTextBoxCode.Location = new System.Drawing.Point(3, 16);
            this.richTextBoxCode.Name = "richTextBoxCode";
            this.richTextBoxCode.ReadOnly = true;
            this.helpProvider1.SetShowHelp(this.richTextBoxCode, true);
            this.richTextBoxCode.Size = new System.Drawing.Size(322, 381);
            this.richTextBoxCode.TabIndex = 4;
            this.richTextBoxCode.Text = "richTextBoxCode";
            this.richTextBoxCode.WordWrap = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.richTextBoxCode);
            this.groupBox1.Location = new System.Drawing.Point(0, 96);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(328, 400);
            this.groupBox1.TabIndex = 15;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Source Code and Mapping for the complete class:";
            // 
            // TableClassCtrl
            // 
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.buttonCreateRef);
            this.Controls.Add(this.textBoxClassName);
            this.Controls.Add(this.labelClassname);
            this.Controls.Add(this.textBoxNamespace);
            this.Controls.Add(this.labelNamespace);
            this.Name = "TableClassCtrl";
            this.Size = new System.Drawing.Size(328, 496);
            this.groupBox1.ResumeLayout(false);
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
                // helpProvider1 pairs this help file with the keywords and Topic navigator set in
                // InitializeComponent, so F1 on a text box or button opens the topic named by its
                // keyword.
                helpProvider1.HelpNamespace = value;
            }
        }
        #endregion

        #region Clear Memory
        /// <summary>
        /// Remove all data from controls to prevent compact framework fails.
        /// </summary>
        private void DisposeControls()
        {
          
            // Either wrapper may not exist yet, so each is checked before it is disposed.
            if(textBoxNamespaceWrapper!=null)
            {
                textBoxNamespaceWrapper.Dispose();
            }
            if(textBoxClassNameWrapper!=null)
            {
                textBoxClassNameWrapper.Dispose();
            }  
        }
        #endregion

        #region Events
        private void buttonCreateRef_Click(object sender, System.EventArgs e)
        {
            // Adds a new reference field to the current class, then asks the main reverse control
            // to select that field.
            GenField genField = Helper.CreateRefField(clazz);
            ReverseMainCtrl.Get().Select(genField);
        }
        #endregion
       
        #region Getter Setter
        public string getNameSpace() 
        {
            IMdValue mdValue = clazz._getPackageValue();
            string value = mdValue.getText();
            // For VB the stored text carries the default namespace plus a dot, so that prefix is
            // cut off: default "Root" and stored "Root.Data" give "Data". Null or empty text, or
            // any other language, is returned unchanged. The cut relies on the text having been
            // stored by setNameSpace with the same default namespace.
            if (properties.Lang == "vb" && value != null && value != "")
            {
                // Remove default namespace from vb code
                value = value.Substring(properties.Namespace.Length+1);
            }
            return (value);
        }

        public void setNameSpace(string value) 
        {
            IMdValue mdValue = clazz._getPackageValue();
            // Mirror of getNameSpace: for VB a non-empty name is prefixed with the default
            // namespace, so "Data" under "Root" is stored as "Root.Data"; null, empty or non-VB
            // values are stored as given.
            if (properties.Lang == "vb" && value != null && value != "")
            {
                mdValue.setText(properties.Namespace + "."+value);
            }
            else
            {
                mdValue.setText(value);
            }
            // The value is written back before the preview is rebuilt, so the regenerated code
            // already uses the new namespace.
            clazz._setPackageValue(mdValue);
            richTextBoxCode.Text = Helper.GetClassCode(clazz, ReverseMainCtrl.PrintMeta, properties);
        }

        public void setClassName(string value) 
        {
            // A new name changes the generated code, so the preview is rebuilt right after.
            clazz.setName(value);
            richTextBoxCode.Text = Helper.GetClassCode(clazz, ReverseMainCtrl.PrintMeta, properties);
        }
        #endregion

    }
    
}
