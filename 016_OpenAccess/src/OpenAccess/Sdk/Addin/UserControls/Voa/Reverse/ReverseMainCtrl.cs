/*
 * Edits the classes generated from database tables in a form with two panes. The left tree view
 * mirrors a Java-style generation tree model, and the right group box shows the editor that suits
 * the selected node. FillTreeLevel builds the WinForms nodes, and each one keeps its model node in
 * Tag. FindNode finds a node again by comparing Tag references. UpdateTreeView brings one node and
 * its children back in line with the model. Model change events and the lock button both lead to
 * UpdateTreeView, and a change of selection swaps the editor through RefreshControlsForNode.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using com.valvirel.core.jdo.tools.workbench.classgeneration.tree;
using com.valvirel.core.jdo.tools.workbench.classgeneration.codegen;

namespace OpenAccess.Sdk.Addin.UserControls.Voa.Reverse
{
	/// <summary>
	/// A tree-model listener, so the model can push node changes into the view; the constructor
	/// also records itself as the static instance that Get returns.
	/// </summary>
	[System.Runtime.InteropServices.Guid("0A889A2F-7B99-42da-8D0E-336A41962E52")]
	public class ReverseMainCtrl : System.Windows.Forms.UserControl, javax.swing.@event.TreeModelListener
	{
		private System.Windows.Forms.TreeView		tableTreeView;
		private System.Windows.Forms.Splitter		splitter1;
		private System.Windows.Forms.Panel			panel1;
		private System.Windows.Forms.Button			buttonLockUnlock;
		private System.Windows.Forms.TextBox			textBoxPackageName;
		private System.Windows.Forms.Label			labelDefaultPackageName;
		private System.Windows.Forms.GroupBox		groupBox1;
		private System.Windows.Forms.ToolTip			toolTip1;
		private System.Windows.Forms.HelpProvider	helpProvider1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private OpenAccess.Sdk.Addin.UserControls.Voa.MdWrapper.MdTextBox		textBoxPackageNameWrapper;

		/// <summary>
		/// Editors are created lazily on first need and then reused, and RefreshControlsForNode
		/// keeps at most one of them in groupBox1 at a time.
		/// </summary>
		private TableCtrl						tableCtrl					= null;
		private ColumnSimpleCtrl					columnSimpleCtrl			= null;
		private ColumnRefCtrl					columnRefCtrl				= null;
		private TableCollectionCtrl				columnCollectionCtrl		= null;
		private TableMapCtrl					columnMapCtrl				= null;
		/// <summary>
		/// Handed to TableCtrl.CreateControls whenever a table node is shown.
		/// </summary>
		private ReverseProperties			properties					= null;

		private com.valvirel.core.jdo.tools.workbench.classgeneration.tree.TreeGenModel	model;

		public ReverseMainCtrl()
		{
			// This call is required by the Windows.Forms Designer.

			InitializeComponent();


			// Each construction overwrites this static, so Get returns the most recently
			// constructed control.
			instance	= this;
			// Starts on the tree view's help topic; RefreshControlsForNode later replaces it with
			// the help namespace of the editor being shown.
			helpProvider1.HelpNamespace	= Helper.HelpTreeView;
		}

		public System.Windows.Forms.TreeView TableTreeView	{	get { return tableTreeView;		}	}

		/// <summary>
		/// The setter reads value.Lang at once, so value must not be null.
		/// </summary>
		public OpenAccess.Sdk.Addin.UserControls.Voa.Reverse.ReverseProperties Properties
		{
			get 
			{
				return properties;
			}
			set
			{
				properties	= value;

				// Only the exact lowercase "vb" switches to the root-namespace label and makes the
				// box read-only; nothing switches it back for other languages.
				if(properties.Lang == "vb")
				{
					labelDefaultPackageName.Text				= "Root Namespace:";
					textBoxPackageName.ReadOnly		= true;
				}
			}
		}

		public string HelpNamespace
		{
			get
			{
				return helpProvider1.HelpNamespace;
			}
			set
			{
				helpProvider1.HelpNamespace	= value;
			}
		}

		public com.valvirel.core.jdo.tools.workbench.classgeneration.tree.TreeGenModel Model	{	get { return model; }	}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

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
			this.helpProvider1.SetHelpNavigator(this.tableTreeView, System.Windows.Forms.HelpNavigator.Topic);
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
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.groupBox1.Location = new System.Drawing.Point(0, 40);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(488, 632);
			this.groupBox1.TabIndex = 12;
			this.groupBox1.TabStop = false;
			// 
			// buttonLockUnlock
			// 
			this.buttonLockUnlock.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.helpProvider1.SetHelpKeyword(this.buttonLockUnlock, "LockUnlock");
			this.helpProvider1.SetHelpNavigator(this.buttonLockUnlock, System.Windows.Forms.HelpNavigator.Topic);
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
			this.helpProvider1.SetHelpNavigator(this.textBoxPackageName, System.Windows.Forms.HelpNavigator.Topic);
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

		/// <summary>
		/// Builds the tree in two levels. A null parent starts from the model's level-1 root and
		/// adds nodes at the top. Recursion happens only when level is 1, so it goes one level
		/// deeper and no further. For example, FillTreeLevel(null, 1) with a root holding tables A
		/// and B, each with two fields, gives two top nodes with two children each. It then selects
		/// A, which raises AfterSelect.
		/// </summary>
		private void FillTreeLevel(System.Windows.Forms.TreeNode parent, int level)
		{
			javax.swing.tree.TreeNode parentNode	= null;
			if(parent == null)
				parentNode = model.getTreeLevel1();
			else
				parentNode = (javax.swing.tree.TreeNode)parent.Tag; 

			java.util.Enumeration	children		= parentNode.children();
			System.Windows.Forms.TreeNode			selectFirst		= null;
			// A null enumeration counts as having no children.
			while((object)children != null && children.hasMoreElements())
			{
				javax.swing.tree.TreeNode	child		= (javax.swing.tree.TreeNode)children.nextElement();
				System.Windows.Forms.TreeNode					newNode		= new System.Windows.Forms.TreeNode();
				newNode.Tag					= child;
				newNode.ImageIndex			= Icons.GetImage(newNode.Tag);
				// The selected image is the same as the normal one, so the icon does not change
				// when a node is selected.
				newNode.SelectedImageIndex	= newNode.ImageIndex;
				newNode.Text				= Helper.GetNodeName(child);
				if(parent == null)
					tableTreeView.Nodes.Add(newNode);
				else
					parent.Nodes.Add(newNode);

				if(level == 1)
					FillTreeLevel(newNode, level + 1);
				if(selectFirst == null)
					selectFirst = newNode;
			}
			
			if(level == 1 && selectFirst != null)
				tableTreeView.SelectedNode	= selectFirst;
		}

		/// <summary>
		/// Searches at most two levels. For a GenField it first finds the top node of its class's
		/// level-2 node, and for a TreeColumn the top node of its parent. Any other tag, or a
		/// GenField without a class, is looked up among the top nodes only. When nothing matches it
		/// reports through Helper.Error and returns null.
		/// </summary>
		private System.Windows.Forms.TreeNode FindNode(javax.swing.tree.TreeNode tag)
		{
			javax.swing.tree.TreeNode	parent = null;
			if(tag is GenField)
			{
				if((object)((GenField)tag).getGenClass() != null)
				{
					parent = ((GenField)tag).getGenClass().getTreeLevel2();
				}
			}
			else if(tag is TreeColumn)
			{
				parent = ((TreeColumn)tag).getParent();
			}
			
			System.Windows.Forms.TreeNodeCollection	nodes		= tableTreeView.Nodes;
			System.Windows.Forms.TreeNode			parentNode	= null;
			if((object)parent != null)
			{
				parentNode	= null;
				foreach(System.Windows.Forms.TreeNode node in nodes) 
				{
					// Tags are compared by reference, not by value.
					if(node.Tag == parent)
					{
						parentNode = node;
						break;
					}
				}
				if(parentNode == null)
				{
					Helper.Error("Node not found in tree view", tag );
					return null;
				}
				nodes	= parentNode.Nodes;
			}

			foreach(System.Windows.Forms.TreeNode node in nodes) 
			{
				if(node.Tag == tag)
					return node;
			}
			Helper.Error("Node not found in tree view", tag );
			return null;
		}

		/// <summary>
		/// Refreshes the text and icon of the node that shows the given model node. For a
		/// TreeLevel2 it also matches the children by position: existing child nodes are reused and
		/// given new tags where needed, missing ones are appended, and extra ones are removed from
		/// the end. Example: with three child nodes and two model children, i ends at 2 and only
		/// index 2 is removed.
		/// </summary>
		internal void UpdateTreeView(javax.swing.tree.TreeNode node)
		{
			System.Windows.Forms.TreeNode			selected	= tableTreeView.SelectedNode;
			// Takes the selected model object before any retagging, so the selection can follow it
			// to a new position.
			object			sel	= (selected == null)?null:selected.Tag;
			System.Windows.Forms.TreeNode			select		= null;

			System.Windows.Forms.TreeNode			found		= FindNode(node);
			if(found == null)
				return;
			found.ImageIndex			= Icons.GetImage(found.Tag);
			found.SelectedImageIndex	= found.ImageIndex;
			found.Text					= Helper.GetNodeName(node);

			if((object)node is TreeLevel2)
			{
				int i = 0;
				java.util.Enumeration	children	= node.children();
				if((object)children != null)
				{
					while(children.hasMoreElements())
					{
						javax.swing.tree.TreeNode	child		= (javax.swing.tree.TreeNode)children.nextElement();
						System.Windows.Forms.TreeNode				childNode	= null;
						if(i < found.GetNodeCount(false))
						{
							childNode = found.Nodes[i];
						}
						else
						{
							childNode = new System.Windows.Forms.TreeNode();
							found.Nodes.Add(childNode);
						}
						if(childNode.Tag != child)
						{
							childNode.Tag = child;
							// If the selected model object now sits at this position, the
							// selection moves here at the end.
							if(sel == child)
								select = childNode;
							childNode.Text			= Helper.GetNodeName(child);
						}
						else
						{
							if(!childNode.Text.Equals(Helper.GetNodeName(child)))
								childNode.Text		= Helper.GetNodeName(child);
						}
						childNode.ImageIndex			= Icons.GetImage(childNode.Tag);
						childNode.SelectedImageIndex	= childNode.ImageIndex;
						++i;
					}
				}
				for(int j = found.GetNodeCount(false) - 1; j >= i; j--)
				{
					// When the selected child is removed, its parent table node is selected
					// instead.
					if(found.Nodes[j] == selected)
					{
						tableTreeView.SelectedNode = null;
						select			= found;
					}
					found.Nodes.RemoveAt(j);
				}
			}
			if(select != null)
				tableTreeView.SelectedNode = select;
		}

		/// <summary>
		/// Expands the parent so the node can be seen; setting SelectedNode raises AfterSelect,
		/// which refreshes the editor.
		/// </summary>
		public void Select(javax.swing.tree.TreeNode node)
		{
			System.Windows.Forms.TreeNode	found	= FindNode(node);
			if(found != null)
			{
				if(found.Parent != null)
					found.Parent.Expand();
				tableTreeView.SelectedNode	= found;
			}
		}

		private void tableTreeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Tags that are not model tree nodes are ignored.
			javax.swing.tree.TreeNode	node	= tableTreeView.SelectedNode.Tag as javax.swing.tree.TreeNode;
			if(node != null)
				RefreshControlsForNode(node);
		}

		/// <summary>
		/// Given null, it falls back to the selected node's tag. A TreeLevel2 shows TableCtrl. A
		/// GenField is shown by its getAction value: 1 simple, 2 or 3 reference, 4 collection, 6
		/// map, and any other value leaves the box empty. Other nodes just clear the box.
		/// </summary>
		internal void RefreshControlsForNode(javax.swing.tree.TreeNode node)
		{
			if(node == null && tableTreeView.SelectedNode != null)
				node = tableTreeView.SelectedNode.Tag as javax.swing.tree.TreeNode;

			if(node is TreeLevel2)
			{
				if(tableCtrl == null)
				{
					tableCtrl = new TableCtrl(this);
				}
				groupBox1.Controls.Clear();
				groupBox1.Controls.Add(tableCtrl);
				tableCtrl.Location				= new System.Drawing.Point(8, 16);
				tableCtrl.Name					= "TableCtrl";
				// Fills the group box with an 8-pixel inset at each side and 16 at the top, so
				// 488x632 gives 472x608; the anchors keep that fit when the box resizes.
				tableCtrl.Size					= new System.Drawing.Size(groupBox1.Size.Width - 16, groupBox1.Size.Height - 24);
				tableCtrl.TabIndex				= 0;
				tableCtrl.Anchor				= ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
					| System.Windows.Forms.AnchorStyles.Left) 
					| System.Windows.Forms.AnchorStyles.Right)));

				tableCtrl.CreateControls((TreeLevel2)node, properties);
				// TableCtrl provides its own help namespace after building its controls, while the
				// field editors are given one from Helper.
				helpProvider1.HelpNamespace	= tableCtrl.HelpNamespace;
			}
			else
			{
				if(node is GenField)
				{
					GenField	genField	= (GenField)node;
					groupBox1.Controls.Clear();

					if(genField.getAction() == 1)
					{
						if(columnSimpleCtrl == null)
						{
							columnSimpleCtrl = new ColumnSimpleCtrl();
						}

						groupBox1.Controls.Add(columnSimpleCtrl);
						// The chained assignment sets the editor's help and the form's help to the
						// same namespace.
						columnSimpleCtrl.HelpNamespace	= helpProvider1.HelpNamespace	= Helper.HelpFieldSimple;
						columnSimpleCtrl.Location		= new System.Drawing.Point(8, 16);
						columnSimpleCtrl.Name			= "ColumnSimpleCtrl";
						columnSimpleCtrl.Size			= new System.Drawing.Size(groupBox1.Size.Width - 16, groupBox1.Size.Height - 24);
						columnSimpleCtrl.Anchor			= ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
							| System.Windows.Forms.AnchorStyles.Left) 
							| System.Windows.Forms.AnchorStyles.Right)));
						columnSimpleCtrl.TabIndex		= 0;
					
						columnSimpleCtrl.CreateControls(genField);
					}
					else if(genField.getAction() == 2 || genField.getAction() == 3 )
					{
						if(columnRefCtrl == null)
						{
							columnRefCtrl = new ColumnRefCtrl();
						}
						groupBox1.Controls.Add(columnRefCtrl);
						columnRefCtrl.HelpNamespace		= helpProvider1.HelpNamespace	= Helper.HelpFieldReference;
						columnRefCtrl.Location			= new System.Drawing.Point(8, 16);
						columnRefCtrl.Name				= "ColumnRefCtrl";
						columnRefCtrl.Size				= new System.Drawing.Size(groupBox1.Size.Width - 16, groupBox1.Size.Height - 24);
						columnRefCtrl.Anchor			= ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
							| System.Windows.Forms.AnchorStyles.Left) 
							| System.Windows.Forms.AnchorStyles.Right)));
						columnRefCtrl.TabIndex			= 0;
						columnRefCtrl.CreateControls(genField);
					}
					else if(genField.getAction() == 4)
					{
						if(columnCollectionCtrl == null)
						{
							columnCollectionCtrl = new TableCollectionCtrl();
						}
						groupBox1.Controls.Add(columnCollectionCtrl);
						columnCollectionCtrl.HelpNamespace			= helpProvider1.HelpNamespace	= Helper.HelpFieldManyToMany;
						columnCollectionCtrl.Location				= new System.Drawing.Point(8, 16);
						columnCollectionCtrl.Name					= "ColumnCollectionCtrl";
						columnCollectionCtrl.Size					= new System.Drawing.Size(groupBox1.Size.Width - 16, groupBox1.Size.Height - 24);
						columnCollectionCtrl.Anchor					= ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
							| System.Windows.Forms.AnchorStyles.Left) 
							| System.Windows.Forms.AnchorStyles.Right)));
						columnCollectionCtrl.TabIndex				= 0;
						columnCollectionCtrl.CreateControls(genField);
					}
					else if(genField.getAction() == 6)
					{
						if(columnMapCtrl == null)
						{
							columnMapCtrl = new TableMapCtrl();
						}
						groupBox1.Controls.Add(columnMapCtrl);
						columnMapCtrl.HelpNamespace			= helpProvider1.HelpNamespace	= Helper.HelpFieldMap;
						columnMapCtrl.Location				= new System.Drawing.Point(8, 16);
						columnMapCtrl.Name					= "ColumnCollectionCtrl";
						columnMapCtrl.Size					= new System.Drawing.Size(groupBox1.Size.Width - 16, groupBox1.Size.Height - 24);
						columnMapCtrl.Anchor				= ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
							| System.Windows.Forms.AnchorStyles.Left) 
							| System.Windows.Forms.AnchorStyles.Right)));
						columnMapCtrl.TabIndex				= 0;
						columnMapCtrl.CreateControls(genField);
					}
				}
				else
					groupBox1.Controls.Clear();
			}
		}

		/// <summary>
		/// Only a selected table node is toggled; UpdateTreeView then redraws its icon and text to
		/// show the new lock state.
		/// </summary>
		private void buttonLockUnlock_Click(object sender, System.EventArgs e)
		{
			object tag = (tableTreeView.SelectedNode == null)?null : tableTreeView.SelectedNode.Tag;
			if(tag != null && tag is TreeLevel2)
			{
				TreeLevel2 level2	= (TreeLevel2)tag;
				level2.setLocked( !level2.isLocked() );
				UpdateTreeView(level2);
			}
		}

		/// <summary>
		/// Every kind of model notification goes through treeStructureChanged.
		/// </summary>
		public void treeNodesChanged(javax.swing.@event.TreeModelEvent e)
		{
			treeStructureChanged(e);		
		}

		public void treeNodesRemoved(javax.swing.@event.TreeModelEvent e)
		{
			treeStructureChanged(e);		
		}

		public void treeNodesInserted(javax.swing.@event.TreeModelEvent e)
		{
			treeStructureChanged(e);		
		}

		/// <summary>
		/// Only the first changed child is redrawn, so the event must carry at least one child in
		/// an object array.
		/// </summary>
		public void treeStructureChanged(javax.swing.@event.TreeModelEvent e)
		{
			javax.swing.tree.TreeNode	table	= (javax.swing.tree.TreeNode)((System.Object[])e.getChildren())[0];
			UpdateTreeView(table);
		}

		/// <summary>
		/// Returns null if no control has been constructed yet.
		/// </summary>
		internal static ReverseMainCtrl Get()
		{
			return instance;
		}

		internal static bool		PrintMeta	= true;
		static ReverseMainCtrl	instance	= null;
	}
}
