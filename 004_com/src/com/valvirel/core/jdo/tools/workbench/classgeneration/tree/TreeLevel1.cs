namespace com.valvirel.core.jdo.tools.workbench.classgeneration.tree
{
	using System;
	using ArrayList = java.util.ArrayList;
	using Collections = java.util.Collections;
	using Comparator = java.util.Comparator;
	using Enumeration = java.util.Enumeration;
	using Iterator = java.util.Iterator;
	using List = java.util.List;
	using Map = java.util.Map;
	using TreeNode = javax.swing.tree.TreeNode;
	using Element = org.jdom.Element;
	using GenClass = com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenClass;
	
	/// <summary> This is the workbench generation tree for settings concerning packages the whole classes.
	/// Setting the language and the mapping file and so on.
	/// </summary>
	[com.ms.vjsharp.cor.JavaInterfaces("1;javax/swing/tree/TreeNode;")]
	public class TreeLevel1:TreeNode
	{
		
		/// <summary> The model
		/// 
		/// </summary>
		private TreeGenModel model;
		
		/// <summary> List of all classes from ANY {@link TreeClass} in {@link TreeLevel2}
		/// </summary>
		private List classes;
		
		/// <summary>Maps containing translation maps. We hereby just relocate the maps 
		/// declared in TreeGenModel
		/// </summary>
		private Map tableClasses;
		private Map colFields;
		private System.String defaultPackageName = null;
        private ArrayList nodes = null;
		
		
		/// <summary> Creates an instance of a TreeLevel1
		/// 
		/// </summary>
		public TreeLevel1()
		{
            nodes = new ArrayList();
            
            /* Vector for holding the class representations */
			classes = new ArrayList();
		}
		
		/// <summary> Sets the table class translation map.
		/// 
		/// </summary>
		/// <param name="tableClasses">The table class map
		/// </param>
		public virtual void  setTableClasses(Map tableClasses)
		{
			this.tableClasses = tableClasses;
		}
		
		/// <summary> Sets the column {@link GenField} holder map.
		/// 
		/// </summary>
		/// <param name="colFields">The column genfield map
		/// </param>
		public virtual void  setColFields(Map colFields)
		{
			this.colFields = colFields;
		}
		
		/// <summary> Gets the table class translation map.
		/// 
		/// </summary>
		/// <returns> tableClasses
		/// </returns>
		public virtual Map getTableClasses()
		{
			return tableClasses;
		}
		
		/// <summary> Gets the column {@link GenField} holder map.
		/// 
		/// </summary>
		/// <returns> colFields
		/// </returns>
		public virtual Map getColFields()
		{
			return colFields;
		}
		
		/// <summary> Returns the index of {@link TreeNode} node.
		/// 
		/// </summary>
		/// <param name="node">The node to search for
		/// </param>
		/// <returns> index
		/// </returns>
		public virtual int getIndex(TreeNode node)
		{
			int index = nodes.indexOf(node);
			return index;
		}
		
		/// <summary> Returns the {@link TreeNode} at index specified by childIndex.
		/// 
		/// </summary>
		/// <param name="childIndex">The index
		/// </param>
		/// <returns> treeLevel2Node
		/// </returns>
		public virtual TreeNode getChildAt(int childIndex)
		{
			TreeNode treeLevel2Node = (TreeNode) nodes.get(childIndex);
			return treeLevel2Node;
		}
		
        /**
        * Returns the number of children TreeNodes 
        * the receiver pane contains.
        * 
        * @returns The child pane count
        */        
		public virtual int getChildCount()
		{
			int count = nodes.size();
			return count;
		}
		
		/// <summary> Returns the {@link TreeNode} parent.
		/// 
		/// </summary>
		/// <returns> parent
		/// </returns>
		public virtual TreeNode getParent()
		{
			TreeNode parent = null;
			return parent;
		}

        /**
        * Returns true, since it can hold TreeNodes from 
        * its TreeLevel2.
        * 
        * @returns The answer
        */       
		public virtual bool getAllowsChildren()
		{
			bool answer = true;
			return answer;
		}

        /**
        * Returns false, it can not be leafs.
        * 
        * @returns The answer
        */       
		public virtual bool isLeaf()
		{
			bool answer = false;
			return answer;
		}
		
		/// <summary> Returns an enumerator of all its children.
		/// 
		/// </summary>
		/// <returns> enum
		/// </returns>
		public virtual Enumeration children()
		{
			Enumeration enum_Renamed = (Enumeration) Collections.enumeration(nodes);
			return enum_Renamed;
		}

        /// <summary> Adds an level 2 node to the tree and adds 
		/// tablenode adnd classnode to it 
        /// </summary>
        public virtual TreeLevel2 addTreeNode(TreeTable tablenode, GenClass classNode)
        {
            // The model must already be set through setModel, since the insert is reported to it
            // right away with the new node's index.
            TreeLevel2 treeLevel2Node = new TreeLevel2(model, this, tablenode, classNode);
			nodes.add(treeLevel2Node);
            // The new node is always appended, so its index is the last position in the list.
            this.model.nodesWereInserted(this, new int[] {nodes.size()-1});
            return treeLevel2Node;
        }

		/// <summary> Sets the TreeModel this TreeLevel1 should use.
		/// 
		/// </summary>
		/// <param name="treeGenModel">The model
		/// </param>
		public virtual void  setModel(TreeGenModel treeGenModel)
		{
			this.model = treeGenModel;
		}
		
		/// <summary> Returns the list with all classes which the mapping file consists of.
		/// 
		/// </summary>
		/// <returns> classes
		/// </returns>
		public virtual List getAllClasses()
		{
			return classes;
		}
		
		/// <summary> Returns the list with all classes which the mapping file consists of.
		/// 
		/// </summary>
		/// <returns> classes
		/// </returns>
		public virtual List getGenClasses()
		{
			// Works on a copy, so removing locked classes leaves the shared classes list
			// untouched.
			List list = new ArrayList(classes);
			for (Iterator iter = list.iterator(); iter.hasNext(); )
			{
				GenClass genClass = (GenClass) iter.next();
				if (genClass.isLocked())
					iter.remove();
			}
			return list;
		}


		public class TreeLevel2Comparator:Comparator
		{
			private TreeLevel1 owner;
			public virtual int compare(System.Object o1, System.Object o2)
			{
				int compare;
				TreeLevel2 treeLevel2Node1 = (TreeLevel2) o1;
				TreeLevel2 treeLevel2Node2 = (TreeLevel2) o2;
				// A null node sorts first; when both are null the first branch already applies, so
				// the later both-null branch is never reached.
				if (treeLevel2Node1 == null)
				{
					compare = - 1;
				}
				else if (treeLevel2Node2 == null)
				{
					compare = 1;
				}
				else if (treeLevel2Node2 == null && treeLevel2Node1 == null)
				{
					compare = 0;
				}
				else
				{
					
					// Nodes group by action first, e.g. action 0 before action 1, and only within
					// the same action by table name.
					int actionCompare = treeLevel2Node1.getAction() - treeLevel2Node2.getAction();
					if (actionCompare != 0)
					{
						compare = actionCompare;
					}
					else
					{
						System.String name1 = treeLevel2Node1.getTreeTable().getJdbcTable().name;
						System.String name2 = treeLevel2Node2.getTreeTable().getJdbcTable().name;
						if (name1 == null)
						{
							compare = - 1;
						}
						else if (name2 == null)
						{
							compare = 1;
						}
						else if (name2 == null && name1 == null)
						{
							compare = 0;
						}
						else
						{
							// Names compare ordinally, so uppercase letters sort before lowercase
							// ones.
							compare = System.String.CompareOrdinal(name1, name2);
						}
					}
				}
				
				return compare;
			}
			
			public TreeLevel2Comparator(TreeLevel1 owner)
			{
				this.owner = owner;
			}
		}
		
		/// <summary> Sorts the nodes inside itself, by calling {@link Collections#sort}
		/// 
		/// </summary>
		public virtual void  sortNodes()
		{
			// The model is told the whole structure changed, because sorting moves nodes to new
			// indexes that views may still hold.
			Collections.sort(nodes, new TreeLevel1.TreeLevel2Comparator(this));
			this.model.nodeStructureChanged(this);
		}
		
		public virtual void  setDefaultPackageName(System.String defaultPackageName)
		{
			this.defaultPackageName = defaultPackageName;
		}
		public virtual System.String getDefaultPackageName()
		{
			return defaultPackageName;
		}

        /// <summary>Returns true if generation wizard has produced any generation objects</summary>
        public virtual bool hasMappingChanged()
        {
            for (Iterator iter = nodes.iterator(); iter.hasNext(); )
            {
                TreeLevel2 treeLevel2 = (TreeLevel2)iter.next();
                // Locked nodes never count as changes, whatever their action.
                if (!treeLevel2.isLocked() && treeLevel2.getAction() > 0)
                    return true;
            }
            return false;
        }

		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/Exception;")]
        public virtual void  saveToElement(Element parent)
		{
			if (defaultPackageName != null)
			{
				parent.setAttribute("defaultPackageName", defaultPackageName);
			}
			for (Iterator iter = nodes.iterator(); iter.hasNext(); )
			{
				TreeLevel2 treeLevel2 = (TreeLevel2)iter.next();
                treeLevel2.saveToElement(parent);
			}
		}

		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/Exception;")]
        public virtual void  loadFromElement(Element element)
		{
			// A missing attribute sets the package name back to null, matching saveToElement,
			// which writes it only when set.
			defaultPackageName = element.getAttributeValue("defaultPackageName");
		}

        /// <summary>clear all data</summary>
        public virtual void  clearAll()
        {
            // New lists are assigned instead of clearing the old ones, so lists given out earlier
            // by getAllClasses keep their old contents.
            nodes = new ArrayList();
            /* Vector for holding the class representations */
            classes = new ArrayList();
            defaultPackageName = null;
        }
	}
}
