/*
 * Shows a two-level tree built from a Java tree-generation model in a WinForms tree view, with an
 * editor control beside it chosen by the type of the selected node. Setting Model rebuilds the
 * tree and binds the namespace box to the model's root. Selecting a node raises AfterSelect, which
 * goes through RefreshControlsForNode to put the matching cached editor into groupBox1.
 * TreeModelListener callbacks and the lock button both end in UpdateTreeView, which resyncs one
 * node and, for a TreeLevel2, its children in place. The last constructed control is kept
 * statically for Get, and SelectionEntry pairs any object with a selection flag.
 */
namespace OpenAccess.Sdk.Addin.UserControls.Voa.Reverse
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using java.util;
	using java.sql;
	using javax.swing.@event;
	using com.valvirel.core.jdo.tools.workbench.classgeneration.codegen;
	using com.valvirel.core.jdo.tools.workbench.classgeneration.tree;
	using VOA = OpenAccess.Sdk.Addin.UserControls.Voa;
	using OpenAccess.Sdk.Addin.UserControls.Voa.MdWrapper;

  /// <summary>
  /// The fixed GUID gives this control a stable COM class identity.
  /// </summary>
  [System.Runtime.InteropServices.GuidAttribute("0A789A2F-7B99-42da-8D0E-336A41962E52")]
	/// <summary>
	/// Summary description for ReverseMainCtrl.
	/// </summary>
  public class ReverseMainCtrl : UserControl, TreeModelListener
	{

    internal static bool PrintMeta = true;

    /// <summary>
    /// Overwritten by each constructor call, so Get returns the most recently created control, or
    /// null before any exists.
    /// </summary>
    private static  ReverseMainCtrl instance = null;
    private TreeView tableTreeView;
    private Splitter splitter1;
    private Panel panel1;
    private Button buttonLockUnlock;
    private TextBox textBoxPackageName;
    private Label labelDefaultPackageName;
    /// <summary>
    /// Created per model by the Model setter and disposed when the model is replaced; null while no
    /// model is set.
    /// </summary>
    private MdTextBox textBoxPackageNameWrapper;
		private GroupBox groupBox1;
    private ToolTip toolTip1;
		private HelpProvider helpProvider1;
		/// <summary>
		/// These editors are created on first use by RefreshControlsForNode and reused afterwards;
		/// groupBox1 holds at most one of them at a time.
		/// </summary>
		private TableCtrl tableCtrl;
		private ColumnSimpleCtrl columnSimpleCtrl;
		private ColumnRefCtrl columnRefCtrl;
		private TableCollectionCtrl columnCollectionCtrl;
		private TableMapCtrl columnMapCtrl;
		/// <summary>
		/// Passed on to TableCtrl.CreateControls whenever a TreeLevel2 node is shown.
		/// </summary>
		private ReverseProperties properties;
		private TreeGenModel model;
	  
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;        

    public ReverseMainCtrl()
    {
      InitializeComponent();
      instance = this;
      // Runs after InitializeComponent because helpProvider1 is created there.
      helpProvider1.HelpNamespace = Helper.HelpTreeView;
    }

    public TreeView TableTreeView
    {
      get { return tableTreeView; }
    }

    public ReverseProperties Properties
    {
	    get { return properties; }
	    set 
      {
		    properties = value;
        // Only the vb case changes the label and makes the box read-only; any other value leaves
        // the designer defaults, and a later non-vb value does not undo an earlier vb one.
        if (properties.Lang == "vb")
        {
          labelDefaultPackageName.Text = "Root Namespace:";
          textBoxPackageName.ReadOnly = true;
        }
	    }
    }

    public string HelpNamespace
    {
	    get { return helpProvider1.HelpNamespace; }
	    set { helpProvider1.HelpNamespace = value; }
    }


    public TreeGenModel Model
    {
      get { return model;  }
      // A new model replaces the tree's content.
      set
      {
        model = value;
        // Clearing and disposing first means a replaced model leaves no nodes and no bound wrapper
        // behind, even when the new value is null.
        tableTreeView.Nodes.Clear();
        if (textBoxPackageNameWrapper != null)
          textBoxPackageNameWrapper.Dispose();
        textBoxPackageNameWrapper = null;
        if (model != null)
        {
          // the namespace of all classes, written back to the model when the box is left
          textBoxPackageNameWrapper = new MdTextBox(textBoxPackageName, model.getTreeLevel1().getDefaultPackageName(),
            model.getTreeLevel1(), "setDefaultPackageName");
          // Passing null starts at the model's root as level 1.
          FillTreeLevel(null, 1);
        }
      }
    }


    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if(components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.tableTreeView = new System.Windows.Forms.TreeView();
      this.splitter1 = new System.Windows.Forms.Splitter();
      this.panel1 = new System.Windows.Forms.Panel();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.buttonLockUnlock = new System.Windows.Forms.Button();
      this.textBoxPackageName = new System.Windows.Forms.TextBox();
      this.labelDefaultPackageName = new System.Windows.Forms.Label();
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      this.helpProvider1 = new System.Windows.Forms.HelpProvider();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // tableTreeView
      // 
      this.tableTreeView.Dock = System.Windows.Forms.DockStyle.Left;
      this.helpProvider1.SetHelpNavigator(this.tableTreeView, System.Windows.Forms.HelpNavigator.KeywordIndex);
      this.tableTreeView.HideSelection = false;
      this.tableTreeView.Location = new System.Drawing.Point(0, 0);
      this.tableTreeView.Name = "tableTreeView";
      this.helpProvider1.SetShowHelp(this.tableTreeView, true);
      this.tableTreeView.Size = new System.Drawing.Size(200, 672);
      this.tableTreeView.TabIndex = 0;
      this.tableTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tableTreeView_AfterSelect);
      // 
      // splitter1
      // 
      this.splitter1.Location = new System.Drawing.Point(200, 0);
      this.splitter1.Name = "splitter1";
      this.splitter1.Size = new System.Drawing.Size(3, 672);
      this.splitter1.TabIndex = 1;
      this.splitter1.TabStop = false;
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.groupBox1);
      this.panel1.Controls.Add(this.buttonLockUnlock);
      this.panel1.Controls.Add(this.textBoxPackageName);
      this.panel1.Controls.Add(this.labelDefaultPackageName);
      this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel1.Location = new System.Drawing.Point(203, 0);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(485, 672);
      this.panel1.TabIndex = 2;
      // 
      // groupBox1
      // 
      this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
      this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.groupBox1.Location = new System.Drawing.Point(0, 40);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(488, 632);
      this.groupBox1.TabIndex = 12;
      this.groupBox1.TabStop = false;
      // 
      // buttonLockUnlock
      // 
      this.buttonLockUnlock.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
      this.helpProvider1.SetHelpKeyword(this.buttonLockUnlock, "LockUnlock");
      this.helpProvider1.SetHelpNavigator(this.buttonLockUnlock, System.Windows.Forms.HelpNavigator.KeywordIndex);
      this.buttonLockUnlock.Location = new System.Drawing.Point(392, 8);
      this.buttonLockUnlock.Name = "buttonLockUnlock";
      this.helpProvider1.SetShowHelp(this.buttonLockUnlock, true);
      this.buttonLockUnlock.Size = new System.Drawing.Size(88, 23);
      this.buttonLockUnlock.TabIndex = 9;
      this.buttonLockUnlock.Text = "Lock/Unlock";
      this.toolTip1.SetToolTip(this.buttonLockUnlock, "Prevent unwanted changes by locking this item.");
      this.buttonLockUnlock.Click += new System.EventHandler(this.buttonLockUnlock_Click);
      // 
      // textBoxPackageName
      // 
      this.helpProvider1.SetHelpKeyword(this.textBoxPackageName, "DefaultNamespace");
      this.helpProvider1.SetHelpNavigator(this.textBoxPackageName, System.Windows.Forms.HelpNavigator.KeywordIndex);
      this.textBoxPackageName.Location = new System.Drawing.Point(136, 8);
      this.textBoxPackageName.Name = "textBoxPackageName";
      this.helpProvider1.SetShowHelp(this.textBoxPackageName, true);
      this.textBoxPackageName.Size = new System.Drawing.Size(136, 20);
      this.textBoxPackageName.TabIndex = 8;
      this.textBoxPackageName.Text = "textBoxPackageName";
      this.toolTip1.SetToolTip(this.textBoxPackageName, "Choose the namespace for all generated classes.");
      // 
      // labelDefaultPackageName
      // 
      this.labelDefaultPackageName.Location = new System.Drawing.Point(8, 8);
      this.labelDefaultPackageName.Name = "labelDefaultPackageName";
      this.labelDefaultPackageName.Size = new System.Drawing.Size(120, 23);
      this.labelDefaultPackageName.TabIndex = 7;
      this.labelDefaultPackageName.Text = "Default Namespace:";
      // 
      // ReverseMainCtrl
      // 
      this.Controls.Add(this.panel1);
      this.Controls.Add(this.splitter1);
      this.Controls.Add(this.tableTreeView);
      this.Name = "ReverseMainCtrl";
      this.Size = new System.Drawing.Size(688, 672);
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion



    /// <summary>
    /// Adds one tree node per child of the Java node behind parent, or of the model's root when
    /// parent is null, storing the Java node in Tag so later lookups can match by reference. Level
    /// 1 recurses once into each new node as level 2, so the tree is two levels deep and deeper
    /// Java children are not shown.
    /// </summary>
    private void FillTreeLevel(TreeNode parent, int level)
    {	    
      javax.swing.tree.TreeNode treeParent;
      if (parent == null)
      {
        treeParent = model.getTreeLevel1();
      }
      else
      {
        treeParent = (javax.swing.tree.TreeNode)parent.Tag;
      }

      java.util.Enumeration enumeration1 = treeParent.children();
      TreeNode prev = null;
      while (enumeration1 != null && enumeration1.hasMoreElements())
      {
        javax.swing.tree.TreeNode treeChild = (javax.swing.tree.TreeNode)enumeration1.nextElement();

        TreeNode node1 = new TreeNode();
        node1.Tag = treeChild;
        // Icon and text come from the Java node; UpdateTreeView recomputes both the same way when
        // the node changes.
        node1.ImageIndex = Icons.GetImage(node1.Tag);
        node1.SelectedImageIndex = node1.ImageIndex;
        node1.Text = Helper.GetNodeName(treeChild);
        if (parent == null)
        {
          tableTreeView.Nodes.Add(node1);
        }
        else
        {
          parent.Nodes.Add(node1);
        }
        if (level == 1)
        {
          this.FillTreeLevel(node1, level + 1);
        }
        if (prev != null)
        {
          prev = node1;
        }
      }
      if (level == 1 && prev != null)
      {
        tableTreeView.SelectedNode = prev;
      }
    }


    /// <summary>
    /// Finds the WinForms node whose Tag is the given Java node. A GenField is looked for under the
    /// node of its class's TreeLevel2 and a TreeColumn under its parent's node; anything else,
    /// including a GenField with no class, is searched for among top-level nodes only. Tags are
    /// compared by reference, and a miss is reported through Helper.Error and returns null.
    /// </summary>
    private TreeNode FindNode(javax.swing.tree.TreeNode tag)
    {
      javax.swing.tree.TreeNode parent = null;
      if (tag is GenField)
      {
        GenField field = (GenField)tag;
        if (field.getGenClass() != null)
        {
          parent = field.getGenClass().getTreeLevel2();
        }
      }
      else if (tag is TreeColumn)
      {
        parent = ((TreeColumn)tag).getParent();
      }

      System.Windows.Forms.TreeNodeCollection nodes1 = tableTreeView.Nodes;
      TreeNode node;
      if (parent != null)
      {
        node = null;
        foreach (TreeNode child in nodes1)
        {
          if (child.Tag == parent)
          {
            node = child;
            break;
          }
        }
        if (node == null)
        {
          Helper.Error("Node not found in tree view", tag);
          return null;
        }
        nodes1 = node.Nodes;
      }

      foreach (TreeNode child in nodes1)
      {
        if (child.Tag == tag)
        {
          return child;
        }
      }

      Helper.Error("Node not found in tree view", tag);
      return null;
    }


    internal void UpdateTreeView(javax.swing.tree.TreeNode node)
    {
      // The selected node and its Tag are captured first because rebinding and removal below can
      // change what the selection points at.
      TreeNode selected = tableTreeView.SelectedNode;
      object selectedTag = selected == null ? null : selected.Tag;
      TreeNode retSelected = null;

      TreeNode nodeSel = FindNode(node);
      if (nodeSel == null)
      {
        return;
      }
      nodeSel.ImageIndex = Icons.GetImage(nodeSel.Tag);
      nodeSel.SelectedImageIndex = nodeSel.ImageIndex;

      nodeSel.Text = Helper.GetNodeName(node);

      // Only TreeLevel2 nodes have children in this tree, so other nodes stop after their own icon
      // and text refresh.
      if (!(node is TreeLevel2))
      {
        return;
      }

      int k = 0;
      java.util.Enumeration children = node.children();
      if (children != null)
      {
        while (children.hasMoreElements())
        {          
		      javax.swing.tree.TreeNode child = (javax.swing.tree.TreeNode)children.nextElement();

          TreeNode u = null;
          // Index k walks the existing child nodes in step with the Java children: existing nodes
          // are reused, and once they run out new ones are appended. Example: with 3 tree children
          // and 5 Java children, indexes 0 to 2 are reused and 3 and 4 are added.
          if (k < nodeSel.Nodes.Count)
          {
            u = nodeSel.Nodes[k];
          }
          else
          {
            u = new TreeNode();
            nodeSel.Nodes.Add(u);
          }
          // A node whose Tag already matches only needs its text checked; otherwise it is rebound,
          // and if its new Java node was the previously selected one it is remembered for
          // reselection.
          if (u.Tag != child)
          {
            u.Tag = child;
            if (selectedTag == child)
            {
              retSelected = u;
            }

            u.Text= Helper.GetNodeName(child);
          }
          else if (!u.Text.Equals(Helper.GetNodeName(child)))
          {
            u.Text= Helper.GetNodeName(child);
          }
          u.ImageIndex = Icons.GetImage(u.Tag);
          u.SelectedImageIndex = u.ImageIndex;          
		      k++;
        }
      }

      // Nodes past the last Java child are surplus and are removed from the end so the remaining
      // indexes stay valid. Example: 4 tree children and 2 Java children leave k at 2, and indexes
      // 3 then 2 are removed.
      int count = nodeSel.Nodes.Count;
      for (int i = count - 1; i >= k; i--)
      {
        // Removing the selected node clears the selection and falls back to the TreeLevel2 node;
        // this runs after the loop, so it overrides a reselection chosen there.
        if (nodeSel.Nodes[i] == selected)
        {
          tableTreeView.SelectedNode = null;
          retSelected = nodeSel;
        }
        nodeSel.Nodes.RemoveAt(i);
      }

      // Setting SelectedNode raises AfterSelect, which refreshes the editor area for the new
      // selection.
      if (retSelected != null)
      {
        tableTreeView.SelectedNode = retSelected;
      }
    }


    /// <summary>
    /// Selects the tree node for the given Java node, expanding its parent first so it is visible;
    /// the selection raises AfterSelect and with it the editor refresh. A node FindNode cannot
    /// locate is ignored beyond the error FindNode reports.
    /// </summary>
    public void Select(javax.swing.tree.TreeNode node)
    {
      TreeNode treeNode = FindNode(node);
      if (treeNode != null)
      {
        if (treeNode.Parent != null)        
        {
          treeNode.Parent.Expand();
        }
        tableTreeView.SelectedNode = treeNode;
      }        
    }


    private void tableTreeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
    {
	    // A Tag that is not a Java tree node gives null here, leaving the editor area unchanged.
	    javax.swing.tree.TreeNode treeNode = tableTreeView.SelectedNode.Tag as javax.swing.tree.TreeNode;
      if (treeNode != null)
      {
        RefreshControlsForNode(treeNode);
      }
    }

    /// <summary>
    /// Refreshed the right side of the tool suite corresponding to the selected node.
    /// </summary>
    internal void RefreshControlsForNode(javax.swing.tree.TreeNode node)
    {
	    // A null argument means the current selection; if there is none either, node stays null
	    // and falls through to clearing the editor area.
	    if (node == null && tableTreeView.SelectedNode != null)
	    {
		    node = tableTreeView.SelectedNode.Tag as javax.swing.tree.TreeNode;
        
	    }    
	    if (node is TreeLevel2) {		    

		    // A TreeLevel2 node gets the single TableCtrl, created on first use with this control
		    // passed in, and the help namespace is then taken from it.
		    if (tableCtrl == null) 
            tableCtrl = new TableCtrl(this);

		    groupBox1.Controls.Clear();
		    groupBox1.Controls.Add(tableCtrl);
		    tableCtrl.Location = new System.Drawing.Point(8, 16);
		    tableCtrl.Name = "TableCtrl";
		    // The editor fills the group box less 8 pixels left and right, 16 at the top and 8 at
		    // the bottom, and the four-side anchor keeps it filling the box on resize. Example: a
		    // 488 by 632 box gives a 472 by 608 editor.
		    tableCtrl.Size = new System.Drawing.Size(groupBox1.Size.Width - 16, groupBox1.Size.Height -24);
		    tableCtrl.TabIndex = 0;      
		    tableCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top 
			    | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) 
			    | System.Windows.Forms.AnchorStyles.Right);

		    tableCtrl.CreateControls((TreeLevel2)node, properties);
			
		    helpProvider1.HelpNamespace = tableCtrl.HelpNamespace;
		    return;		    
	    }
	    if (node is GenField) {	      		
		    GenField field = (GenField)node;
		    groupBox1.Controls.Clear();		   	  
		    // The field's action code picks the editor: 1 uses ColumnSimpleCtrl, 2 or 3
		    // ColumnRefCtrl, 4 TableCollectionCtrl and 6 TableMapCtrl. The box was cleared just
		    // before, so any other code leaves it empty.
		    if (field.getAction() == 1) {
			    if (columnSimpleCtrl == null)			      
				    columnSimpleCtrl = new ColumnSimpleCtrl();
			    groupBox1.Controls.Add(columnSimpleCtrl);
			    // The chained assignment sets the same help namespace on the editor and on this
			    // control's help provider.
			    columnSimpleCtrl.HelpNamespace = helpProvider1.HelpNamespace = Helper.HelpFieldSimple;
			    columnSimpleCtrl.Location = new System.Drawing.Point(8, 16);
			    columnSimpleCtrl.Name = "ColumnSimpleCtrl";			    
			    columnSimpleCtrl.Size = new System.Drawing.Size(groupBox1.Size.Width - 16, groupBox1.Size.Height - 24);			    
			    columnSimpleCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top 
				    | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) 
				    | System.Windows.Forms.AnchorStyles.Right);
			    columnSimpleCtrl.TabIndex = 0;			      
			    columnSimpleCtrl.CreateControls(field);
		    }
		    else if (field.getAction() == 2 || field.getAction() == 3) {
			    if (columnRefCtrl == null)			      
				    columnRefCtrl = new ColumnRefCtrl();
			    groupBox1.Controls.Add(columnRefCtrl);
			    columnRefCtrl.HelpNamespace = helpProvider1.HelpNamespace = Helper.HelpFieldReference;
			    columnRefCtrl.Location = new System.Drawing.Point(8, 16);
			    columnRefCtrl.Name = "ColumnRefCtrl";			    
			    columnRefCtrl.Size = new System.Drawing.Size(groupBox1.Size.Width - 16, groupBox1.Size.Height - 24);			    
			    columnRefCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top 
				    | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) 
				    | System.Windows.Forms.AnchorStyles.Right);
			    columnRefCtrl.TabIndex = 0;			      
			    columnRefCtrl.CreateControls(field);
		    }
		    else if (field.getAction() == 4) {
			    if (columnCollectionCtrl == null)			      
				    columnCollectionCtrl = new TableCollectionCtrl();
			    groupBox1.Controls.Add(columnCollectionCtrl);
			    columnCollectionCtrl.HelpNamespace = helpProvider1.HelpNamespace = Helper.HelpFieldManyToMany;
			    columnCollectionCtrl.Location = new System.Drawing.Point(8, 16);
			    columnCollectionCtrl.Name = "ColumnCollectionCtrl";			    
			    columnCollectionCtrl.Size = new System.Drawing.Size(groupBox1.Size.Width - 16, groupBox1.Size.Height - 24);			    
			    columnCollectionCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top 
				    | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) 
				    | System.Windows.Forms.AnchorStyles.Right);
			    columnCollectionCtrl.TabIndex = 0;			      
			    columnCollectionCtrl.CreateControls(field);
		    }
		    else if (field.getAction() == 6) {
			    if (columnMapCtrl == null)
				    columnMapCtrl = new TableMapCtrl();
			    groupBox1.Controls.Add(columnMapCtrl);
			    columnMapCtrl.HelpNamespace = helpProvider1.HelpNamespace = Helper.HelpFieldMap;
			    columnMapCtrl.Location = new System.Drawing.Point(8, 16);
			    columnMapCtrl.Name = "ColumnCollectionCtrl";
			    columnMapCtrl.Size = new System.Drawing.Size(groupBox1.Size.Width - 16, groupBox1.Size.Height - 24);
			    columnMapCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top 
				    | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) 
				    | System.Windows.Forms.AnchorStyles.Right);
			    columnMapCtrl.TabIndex = 0;
			    columnMapCtrl.CreateControls(field);
		    }
	    } else {
		    // Any other node type, such as a TreeColumn, or a null node empties the editor area.
		    groupBox1.Controls.Clear();
	    }
    }


    /// <summary>
    /// Toggles the lock flag of the selected TreeLevel2 and refreshes its tree node so the change
    /// shows; other selections are ignored.
    /// </summary>
    private void buttonLockUnlock_Click(object sender, System.EventArgs e)
    {
	    object selected = tableTreeView.SelectedNode == null ? null : tableTreeView.SelectedNode.Tag;
	    
	    if (selected != null && selected is TreeLevel2) 
        {
		    TreeLevel2 tl2 = (TreeLevel2) selected;
		    tl2.setLocked(!tl2.isLocked());
		    UpdateTreeView(tl2);
	    }
    }


	
	/// <summary>
	/// Every change, removal and insertion notification is handled exactly like a structure change.
	/// </summary>
	public virtual void treeNodesChanged(TreeModelEvent e)
	{
    this.treeStructureChanged(e);
	}


	public virtual void treeNodesRemoved(TreeModelEvent e)
	{
		this.treeStructureChanged(e);
	}

	
	public virtual void treeNodesInserted(TreeModelEvent e)
	{
		this.treeStructureChanged(e);
	}



	public virtual void treeStructureChanged(TreeModelEvent e)
	{	  
	  // Only the first element of the event's children is refreshed; UpdateTreeView then resyncs
	  // that node and, for a TreeLevel2, its children.
	  javax.swing.tree.TreeNode node1 = (javax.swing.tree.TreeNode) e.getChildren()[0];
    this.UpdateTreeView(node1);
	}
	

	/// <summary>
	/// Returns the control last constructed, or null if none has been.
	/// </summary>
	internal static ReverseMainCtrl Get()
	{
  	return instance;
	}
  }

	//--------------------------------------------------------------

	internal class SelectionEntry
	{
	  /// <summary>
	  /// Holds an arbitrary object together with a selection flag that starts true; Name exposes
	  /// the object's ToString text.
	  /// </summary>
	  private object entry;
	  private bool selection = true;

	  internal SelectionEntry(object _entry)
	  {
	    entry = _entry;
	  }

	  internal object GetEntry()
	  {
	    return entry;
	  }

	  public string Name 
	  {
	    get
	    {
		    return entry.ToString();
      }
	  }

	  public bool Selection 
    {
	    get
	    {
        return selection;
	    }
      set
      {
		      selection = value;
      }
	  }		
	}
}
