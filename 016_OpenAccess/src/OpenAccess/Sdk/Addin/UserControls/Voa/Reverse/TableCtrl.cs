/*
 * Shows one table node of the reverse-engineering tree and lets the user pick Ignore, Class,
 * Collection or Map for it. CreateControls reads the node's action and checks the matching radio
 * button. It then sets the table label and help namespace and hosts the matching detail control in
 * groupBox1. Each radio button's CheckedChanged handler writes the selection back to the node
 * through SetType, then rebuilds the view with CreateControls. The handlers rely on treeLevel2 and
 * properties having been set by an earlier CreateControls call.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using com.valvirel.core.jdo.tools.workbench.classgeneration.tree;

namespace OpenAccess.Sdk.Addin.UserControls.Voa.Reverse
{
  internal class TableCtrl : UserControl
  {
    /// <summary>
    /// These action codes are the values exchanged with TreeLevel2.getAction and setAction. Any
    /// value from getAction outside 0 to 2 falls through to the Map view.
    /// </summary>
    private const int ActionIgnore = 0;
    private const int ActionClass = 1;
    private const int ActionCollection = 2;
    private const int ActionMap = 3;

    private System.Windows.Forms.Label labelTableName;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.RadioButton radioButtonIgnore;
    private System.Windows.Forms.RadioButton radioButtonClass;
    private OpenAccess.Sdk.Addin.UserControls.Voa.Reverse.TableClassCtrl tableClassCtrl;
    private OpenAccess.Sdk.Addin.UserControls.Voa.Reverse.TableCollectionCtrl tableCollectionCtrl;
    private OpenAccess.Sdk.Addin.UserControls.Voa.Reverse.TableMapCtrl tableMapCtrl;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.RadioButton radioButtonCollection;
    private System.Windows.Forms.RadioButton radioButtonMap;
    private OpenAccess.Sdk.Addin.UserControls.Voa.Reverse.ReverseProperties properties;
    private System.Windows.Forms.HelpProvider helpProvider1;
    private ToolTip toolTip1;
    private IContainer components;
    private ReverseMainCtrl mainForm;
    private TreeLevel2 treeLevel2;

    /// <summary>
    /// The main form is kept so that CreateControls can push the current help namespace to it.
    /// </summary>
    public TableCtrl(ReverseMainCtrl mainForm)
    {
      this.mainForm = mainForm;
      InitializeComponent();
    }

    /// <summary>
    /// Releases the designer container; DisposeControls is called afterwards.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
        DisposeControls();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// radioButtonClass is set to checked before its CheckedChanged handler is attached.
    /// Construction therefore raises no handler, which matters because treeLevel2 is still null
    /// then.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.labelTableName = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.radioButtonIgnore = new System.Windows.Forms.RadioButton();
      this.radioButtonClass = new System.Windows.Forms.RadioButton();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.radioButtonCollection = new System.Windows.Forms.RadioButton();
      this.radioButtonMap = new System.Windows.Forms.RadioButton();
      this.helpProvider1 = new System.Windows.Forms.HelpProvider();
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      this.SuspendLayout();
      // 
      // labelTableName
      // 
      this.labelTableName.Anchor =
        ((AnchorStyles)
         ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
      this.labelTableName.Location = new System.Drawing.Point(72, 8);
      this.labelTableName.Name = "labelTableName";
      this.labelTableName.Size = new System.Drawing.Size(280, 23);
      this.labelTableName.TabIndex = 0;
      this.labelTableName.Text = "labelTableName";
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(8, 8);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(64, 23);
      this.label1.TabIndex = 1;
      this.label1.Text = "Table:";
      // 
      // radioButtonIgnore
      // 
      this.helpProvider1.SetHelpKeyword(this.radioButtonIgnore, "Kind");
      this.helpProvider1.SetHelpNavigator(this.radioButtonIgnore, System.Windows.Forms.HelpNavigator.Topic);
      this.radioButtonIgnore.Location = new System.Drawing.Point(8, 32);
      this.radioButtonIgnore.Name = "radioButtonIgnore";
      this.helpProvider1.SetShowHelp(this.radioButtonIgnore, true);
      this.radioButtonIgnore.TabIndex = 2;
      this.radioButtonIgnore.Text = "Ignore";
      this.toolTip1.SetToolTip(this.radioButtonIgnore, "Should the table be ignored?");
      this.radioButtonIgnore.CheckedChanged += new System.EventHandler(this.radioButtonIgnore_CheckedChanged);
      // 
      // radioButtonClass
      // 
      this.radioButtonClass.Checked = true;
      this.helpProvider1.SetHelpKeyword(this.radioButtonClass, "Kind");
      this.helpProvider1.SetHelpNavigator(this.radioButtonClass, System.Windows.Forms.HelpNavigator.Topic);
      this.radioButtonClass.Location = new System.Drawing.Point(96, 32);
      this.radioButtonClass.Name = "radioButtonClass";
      this.helpProvider1.SetShowHelp(this.radioButtonClass, true);
      this.radioButtonClass.TabIndex = 3;
      this.radioButtonClass.TabStop = true;
      this.radioButtonClass.Text = "Class";
      this.toolTip1.SetToolTip(this.radioButtonClass, "Defines the table a class?");
      this.radioButtonClass.CheckedChanged += new System.EventHandler(this.radioButtonClass_CheckedChanged);
      // 
      // groupBox1
      // 
      this.groupBox1.Anchor =
        ((AnchorStyles)
         ((((AnchorStyles.Top | AnchorStyles.Bottom)
             | AnchorStyles.Left)
            | AnchorStyles.Right)));
      this.groupBox1.Location = new System.Drawing.Point(0, 56);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(352, 264);
      this.groupBox1.TabIndex = 4;
      this.groupBox1.TabStop = false;
      // 
      // radioButtonCollection
      // 
      this.helpProvider1.SetHelpKeyword(this.radioButtonCollection, "Kind");
      this.helpProvider1.SetHelpNavigator(this.radioButtonCollection, System.Windows.Forms.HelpNavigator.Topic);
      this.radioButtonCollection.Location = new System.Drawing.Point(184, 32);
      this.radioButtonCollection.Name = "radioButtonCollection";
      this.helpProvider1.SetShowHelp(this.radioButtonCollection, true);
      this.radioButtonCollection.TabIndex = 5;
      this.radioButtonCollection.Text = "Collection";
      this.toolTip1.SetToolTip(this.radioButtonCollection, "Defines the table a collection of a class?");
      this.radioButtonCollection.CheckedChanged += new System.EventHandler(this.radioButtonCollection_CheckedChanged);
      // 
      // radioButtonMap
      // 
      this.helpProvider1.SetHelpKeyword(this.radioButtonMap, "Kind");
      this.helpProvider1.SetHelpNavigator(this.radioButtonMap, System.Windows.Forms.HelpNavigator.Topic);
      this.radioButtonMap.Location = new System.Drawing.Point(272, 32);
      this.radioButtonMap.Name = "radioButtonMap";
      this.helpProvider1.SetShowHelp(this.radioButtonMap, true);
      this.radioButtonMap.TabIndex = 6;
      this.radioButtonMap.Text = "Map";
      this.toolTip1.SetToolTip(this.radioButtonMap, "Defines the table a map of a class?");
      this.radioButtonMap.CheckedChanged += new System.EventHandler(this.radioButtonMap_CheckedChanged);
      // 
      // TableCtrl
      // 
      this.Controls.Add(this.radioButtonMap);
      this.Controls.Add(this.radioButtonCollection);
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.radioButtonClass);
      this.Controls.Add(this.radioButtonIgnore);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.labelTableName);
      this.Name = "TableCtrl";
      this.Size = new System.Drawing.Size(352, 320);
      this.ResumeLayout(false);

    }

    /// <summary>
    /// Passes straight through to helpProvider1's namespace.
    /// </summary>
    public String HelpNamespace
    {
      get { return helpProvider1.HelpNamespace; }
      set { helpProvider1.HelpNamespace = value; }

    }

    /// <summary>
    /// Called from both Dispose and CreateControls, but has no body.
    /// </summary>
    private void DisposeControls()
    {
    }

    /// <summary>
    /// With a null node only properties is stored; the displayed controls stay as they were.
    /// </summary>
    internal void CreateControls(TreeLevel2 _treeLevel2, ReverseProperties properties) 
    {
      this.properties = properties;
      DisposeControls();     
      if (_treeLevel2 != null)
      {
        treeLevel2 = _treeLevel2;  
        int action = treeLevel2.getAction();
        
        // Clear only detaches the previous detail control. The cached field keeps the instance so
        // it can be reused on a later switch.
        groupBox1.Controls.Clear();
        if (action == ActionIgnore) 
        {         
          // Setting Checked can raise the CheckedChanged handlers, so CreateControls may re-enter
          // itself through SetType. The same applies in the other branches.
          radioButtonIgnore.Checked = true;
          // The ignore branch also sets the table name label, so it shows the current table.
          labelTableName.Text = Helper.GetNodeName(treeLevel2);
          this.mainForm.HelpNamespace = helpProvider1.HelpNamespace = Helper.HelpClassIgnoreCtrl;
        }
        else if (action == ActionClass) 
        {
          // Each detail control is created at most once per TableCtrl and reused after that.
          if (tableClassCtrl == null)
          {
            tableClassCtrl = new TableClassCtrl();
            tableClassCtrl.Location = new System.Drawing.Point(8, 16);
            tableClassCtrl.Name = "tableClassCtrl";
            tableClassCtrl.TabIndex = 0;
            tableClassCtrl.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right));            
          }
          // The chained assignment gives the detail control, the main form and this control's help
          // provider the same help namespace.
          this.tableClassCtrl.HelpNamespace = this.mainForm.HelpNamespace = helpProvider1.HelpNamespace = Helper.HelpClassClassCtrl;

          radioButtonClass.Checked = true;
          // Only the class view also receives the reverse properties.
          tableClassCtrl.CreateControls(treeLevel2, properties);
          labelTableName.Text = Helper.GetNodeName(treeLevel2);                    
          groupBox1.Controls.Add(tableClassCtrl);          
          // The size leaves an inset matching the 8,16 location. At design size, 352x264 gives
          // 336x240.
          tableClassCtrl.Size = new System.Drawing.Size(groupBox1.Size.Width - 16, groupBox1.Size.Height - 24);
        }        
        else if (action == ActionCollection) 
        {
          if (tableCollectionCtrl == null)
          {
            tableCollectionCtrl = new TableCollectionCtrl();
            tableCollectionCtrl.Location = new System.Drawing.Point(8, 16);
            tableCollectionCtrl.Name = "tableCollectionCtrl";
            tableCollectionCtrl.TabIndex = 0;
            tableCollectionCtrl.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right));            
          }
          this.tableCollectionCtrl.HelpNamespace = this.mainForm.HelpNamespace = helpProvider1.HelpNamespace = Helper.HelpClassCollectionCtrl;

          radioButtonCollection.Checked = true;
          tableCollectionCtrl.CreateControls(treeLevel2);
          labelTableName.Text = Helper.GetNodeName(treeLevel2);                    
          groupBox1.Controls.Add(tableCollectionCtrl);          
          tableCollectionCtrl.Size = new System.Drawing.Size(groupBox1.Size.Width - 16, groupBox1.Size.Height - 24);
        }
        else 
        {
          if (tableMapCtrl == null) 
          {
            tableMapCtrl = new TableMapCtrl();
            tableMapCtrl.Location = new System.Drawing.Point(8, 16);
            tableMapCtrl.Name = "tableMapCtrl";
            tableMapCtrl.TabIndex = 0;
            tableMapCtrl.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right));
          }
          this.tableMapCtrl.HelpNamespace = this.mainForm.HelpNamespace = helpProvider1.HelpNamespace = Helper.HelpClassMapCtrl;          
          radioButtonMap.Checked = true;
          tableMapCtrl.CreateControls(treeLevel2);
          labelTableName.Text = Helper.GetNodeName(treeLevel2);
          groupBox1.Controls.Add(tableMapCtrl);          
          tableMapCtrl.Size = new System.Drawing.Size(groupBox1.Size.Width - 16, groupBox1.Size.Height - 24);
        }
      }
    }

    /// <summary>
    /// Maps the checked radio button to an action code. Map is chosen whenever none of the first
    /// three are checked.
    /// </summary>
    private void SetType() 
    {
      if (radioButtonIgnore.Checked) 
      {
        treeLevel2.setAction(ActionIgnore);
      }
      else if (radioButtonClass.Checked) 
      {
        treeLevel2.setAction(ActionClass);
      }
      else if (radioButtonCollection.Checked) 
      {
        treeLevel2.setAction(ActionCollection);
      }
      else 
      {
        treeLevel2.setAction(ActionMap);
      }
    }

    /// <summary>
    /// All four handlers do the same thing: store the selection on the node, then rebuild the view
    /// from the node's action.
    /// </summary>
    private void radioButtonIgnore_CheckedChanged(object sender, EventArgs e) 
    {
      SetType();
      CreateControls(treeLevel2, properties);
    }

    private void radioButtonClass_CheckedChanged(object sender, EventArgs e) 
    {
      SetType();
      CreateControls(treeLevel2, properties);
    }

    private void radioButtonCollection_CheckedChanged(object sender, EventArgs e) 
    {
      SetType();
      CreateControls(treeLevel2, properties);
    }

    private void radioButtonMap_CheckedChanged(object sender, EventArgs e) 
    {
      SetType();
      CreateControls(treeLevel2, properties);
    }    
  }
}
