/*
 * Presents one database table in the class-generation tree as a Swing TreeNode whose children come
 * from either the table's columns or its generated class, depending on the action constant.
 * setAction swaps the delegate node and keeps the parent TreeLevel1's class list in step. It also
 * detaches whichever link or map field is no longer in use, then asks the TreeGenModel to redraw.
 * When locked, the node shows no children and takes its text and XML element from the MdClass and
 * MdField metadata instead. saveToElement writes the table's columns, constraints and indexes plus
 * the chosen action's payload into a JDOM tree.
 */
namespace com.valvirel.core.jdo.tools.workbench.classgeneration.tree
{
	using System;
	using System.Text;
	using com.ms.vjsharp.cor;
	using com.valvirel.core.jdo.tools.workbench.classgeneration.codegen;
	using com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type;
	using TreeNode = javax.swing.tree.TreeNode;
	using TreeModelEvent = javax.swing.@event.TreeModelEvent;
	using TreeModelListener = javax.swing.@event.TreeModelListener;
	using JdbcColumn = com.valvirel.core.jdbc.metadata.JdbcColumn;
	using JdbcConstraint = com.valvirel.core.jdbc.metadata.JdbcConstraint;
	using JdbcIndex = com.valvirel.core.jdbc.metadata.JdbcIndex;
	using JdbcTable = com.valvirel.core.jdbc.metadata.JdbcTable;
	using MdClass = com.valvirel.core.jdo.tools.workbench.model.MdClass;
	using MdClassOrInterface = com.valvirel.core.jdo.tools.workbench.model.MdClassOrInterface;
	using MdField = com.valvirel.core.jdo.tools.workbench.model.MdField;

	[JavaInterfaces("2;javax/swing/tree/TreeNode;javax/swing/event/TreeModelListener;")]
	public class TreeLevel2 : TreeNode, TreeModelListener
	{
  	
		/// <summary>
		/// Action codes held in action and written as the numeric type attribute by saveToElement;
		/// the default of 0 means a new node starts as ignored and shows the table's columns.
		/// </summary>
		public const int ACTION_IGNORE = 0;
		public const int ACTION_CLASS = 1;
		public const int ACTION_LINK = 2;
		public const int ACTION_MAP = 3;
		private TreeLevel1 treeLevel1;
		/// <summary>
		/// Node that child queries are delegated to: the TreeTable for ignore, link and map, and
		/// the GenClass for class.
		/// </summary>
		private TreeNode treeNode;
		private TreeTable treeTable;
		private com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenClass genClass;
		private int action;
		private TreeGenModel model;
		/// <summary>
		/// Created lazily by getLinkField and getMapField; setAction clears a field's owner class
		/// whenever the action moves away from that field.
		/// </summary>
		private GenField linkField;
		private GenField mapField;
		private MdClass mdClass;

		private MdField mdField;
		/// <summary>
		/// While true the node reports itself as an empty leaf and takes its label and element from
		/// mdClass and mdField.
		/// </summary>
		private bool locked = false;

		public TreeLevel2(TreeGenModel model, TreeLevel1 treeLevel1, TreeTable treeTable, com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenClass treeClass)
		{
			this.model = model;
			this.treeLevel1 = treeLevel1;
			treeNode = treeTable;
			this.treeTable = treeTable; 
			genClass = treeClass;
			// Registers back-references on the class and table, and subscribes to the model so
			// that changes to the link or map field can relabel this node.
			treeClass.setTreeLevel2(this);
			treeTable.setTreeLevel2(this);
			model.addTreeModelListener(this);
		}

		/// <summary>
		/// Leaves model, parent and genClass unset; setModel can supply the model later.
		/// </summary>
		public TreeLevel2(TreeTable treeNode)
		{
			this.treeNode = treeNode;
			treeTable = treeNode;
		}

		public virtual TreeTable getTreeTable()
		{
			return treeTable;
		}

		public virtual void setTreeTable(TreeTable treeTable)
		{
			this.treeTable = treeTable;
		}

		public virtual GenClass getGenClass()
		{
			return genClass;
		}

		public virtual void setGenClass(GenClass genClass)
		{
			this.genClass = genClass;
		}

		public virtual TreeNode getTreeNode()
		{
			return treeNode;
		}

		public virtual void setTreeNode(TreeNode treeNode)
		{
			this.treeNode = treeNode;
		}

		public virtual int getAction()
		{
			return action;
		}

		[JavaThrownExceptions("1;java/lang/Exception;")]
		public virtual void  setAction(int action, bool update)
		{
			bool updateUI = true;
			// Re-selecting the current action returns early, so no list changes or UI events
			// happen.
			if (this.action == action)
			{
				return ;
			}
			this.action = action;
			switch (action)
			{
				
				case ACTION_IGNORE:  treeNode = treeTable;
					treeLevel1.getAllClasses().remove(genClass);
					if (linkField != null)
						linkField.setGenClass(null);
					if (mapField != null)
						mapField.setGenClass(null);
					break;
				
				
				case ACTION_CLASS:  treeNode = genClass;
					java.util.List allClasses = treeLevel1.getAllClasses();
					// The contains check keeps the class from being listed twice; for example,
					// switching from link to class adds it once and clears both fields' owner
					// classes.
					if (!allClasses.contains(genClass))
						allClasses.add(genClass);
					if (linkField != null)
						linkField.setGenClass(null);
					if (mapField != null)
						mapField.setGenClass(null);
					break;
				
				
				// Link keeps linkField's owner class and detaches only mapField; map does the
				// reverse.
				case ACTION_LINK:  treeNode = treeTable;
					treeLevel1.getAllClasses().remove(genClass);
					if (mapField != null)
						mapField.setGenClass(null);
					break;
				
				
				case ACTION_MAP:  treeNode = treeTable;
					treeLevel1.getAllClasses().remove(genClass);
					if (linkField != null)
						linkField.setGenClass(null);
					break;
				
				default: 
					throw new java.lang.Exception("Invalid action");
				
			}
			// Notifications fire only when update is true, so passing false changes the action
			// without redrawing the tree.
			if (update == updateUI)
			{
				model.nodeChanged(this);
				model.nodeStructureChanged(this);
			}
		}

		[JavaThrownExceptions("1;java/lang/Exception;")]
		public virtual void  setAction(int action)
		{
			setAction(action, true);
		}

		public virtual void  setModel(TreeGenModel treeGenModel)
		{
			this.model = treeGenModel;
		}

		public override System.String ToString()
		{
			// The label is the table name plus the target in parentheses for non-ignored actions:
			// table orders with class Order gives orders (Order), and a link field f owned by
			// class Customer gives orders (Customer.f).
			System.Text.StringBuilder buf = new System.Text.StringBuilder(treeTable.getJdbcTable().name);
			switch (action)
			{
				
				case ACTION_IGNORE:  break;
				
				case ACTION_CLASS:  buf.Append(" (");
					buf.Append(genClass.getName());
					buf.Append(")");
					break;
				
				case ACTION_LINK:  buf.Append(" (");
					// getLinkField creates the field on demand, so a link node's label is built
					// from an existing field.
					if (getLinkField().getGenClass() != null)
					{
						buf.Append(getLinkField().getGenClass().getName());
						buf.Append('.');
					}
					buf.Append(getLinkField().getName());
					buf.Append(")");
					break;
				
				case ACTION_MAP:  buf.Append(" (");
					if (getMapField().getGenClass() != null)
					{
						buf.Append(getMapField().getGenClass().getName());
						buf.Append('.');
					}
					buf.Append(getMapField().getName());
					buf.Append(")");
					break;
				
			}
			return buf.ToString();
		}

		public  override bool Equals(System.Object obj)
		{
			// Falls through to the base reference equality.
			return base.Equals(obj);
		}

		public virtual GenField getLinkField()
		{
			if (linkField == null)
			{
				// Created once and cached as a list-typed field over a default element type; later
				// calls return the same instance.
				linkField = new GenField(this, "link");
				linkField.setGenType(new GenListType(linkField, new GenDefaultType(new System.Object())));
				linkField.setAction(4);
			}
			return linkField;
		}

		public virtual GenField getMapField()
		{
			if (mapField == null)
			{
				// Same lazy, cached pattern as getLinkField, with a map type.
				mapField = new GenField(this, "map");
				mapField.setGenType(new GenMapType(mapField));
				mapField.setAction(6);
			}
			return mapField;
		}

		public virtual TreeNode getChildAt(int childIndex)
		{
			// Locked nodes answer every child query as an empty leaf: null child, zero count,
			// index -1 and no children allowed.
			if (locked)
				return null;
			// Delegates to the current treeNode, so the children switch between table columns and
			// the GenClass's children when the action changes.
			return treeNode.getChildAt(childIndex);
		}

		public virtual int getChildCount()
		{
			if (locked)
				return 0;
			return treeNode.getChildCount();
		}

		public virtual TreeNode getParent()
		{
			// The parent is always the TreeLevel1, whichever node is delegated to.
			return treeLevel1;
		}

		public virtual int getIndex(TreeNode node)
		{
			if (locked)
				return -1;
			return treeNode.getIndex(node);
		}

		public virtual bool getAllowsChildren()
		{
			if (locked)
				return false;
			return treeNode.getAllowsChildren();
		}

		public virtual bool isLeaf()
		{
			if (locked)
				return true;
			return treeNode.isLeaf();
		}

		public virtual java.util.Enumeration children()
		{
			if (locked)
				return null;
			return treeNode.children();
		}

		public virtual TreeGenModel getTreeModel()
		{
			return model;
		}

		public virtual void  treeNodesChanged(TreeModelEvent e)
		{
			System.Object[] children = e.getChildren();
			// Events without children are ignored, and only the first changed child is examined.
			if (children == null || children.Length == 0)
			{
                return;
			}
			System.Object child = children[0];
			// Only this node's own link or map field triggers a relabel, because the field's owner
			// class appears in the label; a null child or any other node is ignored.
			if (child == null)
			{
			}
			else if (child == linkField)
			{
				model.nodeChanged(this);
			}
			else if (child == mapField)
			{
				model.nodeChanged(this);
			}
		}

		public virtual void  treeNodesInserted(TreeModelEvent e)
		{
		}

		public virtual void  treeNodesRemoved(TreeModelEvent e)
		{
		}

		public virtual void  treeStructureChanged(TreeModelEvent e)
		{
		}

		public virtual System.String getText()
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder();
			// Locked text is Class.field from metadata, dropping the dot and any part that is
			// null; unlocked text is the ToString suffix without the table name or parentheses.
			if (locked)
			{
				if (mdClass != null)
					buf.Append(mdClass.getName());
				if (mdClass != null && mdField != null)
					buf.Append('.');
				if (mdField != null)
					buf.Append(mdField.getName());
				return buf.ToString();
			}
			switch (action)
			{
				
				case ACTION_IGNORE:  break;
				
				case ACTION_CLASS:  buf.Append(genClass.getName());
                                    break;
				
				case ACTION_LINK:  if (getLinkField().getGenClass() != null)
					{
                        buf.Append(getLinkField().getGenClass().getName());
						buf.Append('.');
					}
					buf.Append(getLinkField().getName());
                    break;
				
				case ACTION_MAP:  if (getMapField().getGenClass() != null)
					{
                        buf.Append(getMapField().getGenClass().getName());
						buf.Append('.');
					}
					buf.Append(getMapField().getName());
					break;
				
			}
			return buf.ToString();
		}

		public virtual MdClass getMdClass()
		{
			return mdClass;
		}

		public virtual void  setMdClass(MdClass mdClass)
		{
			this.mdClass = mdClass;
		}

		public virtual MdField getMdField()
		{
			return mdField;
		}

		public virtual void  setMdField(MdField mdField)
		{
			this.mdField = mdField;
		}

		public virtual bool isLocked()
		{
			return locked;
		}

		public virtual void  setLocked(bool locked)
		{
			this.locked = locked;
			// The lock state is pushed to the generated class, then a structure change makes the
			// tree re-read this node's children, which now appear empty or come back.
			genClass.setLocked(locked);
			model.nodeStructureChanged(this);
		}

		public virtual org.jdom.Element getElement()
		{
			if (locked)
			{
				// Field metadata takes priority over class metadata; if both are null, the action
				// decides as it does for an unlocked node.
				if (mdField != null)
				{
					return mdField.getElement();
				}
				if (mdClass != null)
				{
					return ((MdClassOrInterface) mdClass).getElement();
				}
			}
			switch (action)
			{
				
				case ACTION_IGNORE:  break;
				
				case ACTION_CLASS:  return genClass.getElement();
				
				case ACTION_LINK:  return getLinkField().getElement();
				
				case ACTION_MAP:  return getMapField().getElement();
				
			}
			return null;
		}

		public virtual void  saveToElement(org.jdom.Element parent)
		{
			// Writes a table element with the name, numeric action type and lock flag, then one
			// child per column, constraint and index, then the action's own payload.
			org.jdom.Element element = new org.jdom.Element("table");
			parent.addContent(element);
			JdbcTable table = getTreeTable().getJdbcTable();
			element.setAttribute("name", table.name);
			element.setAttribute("type", com.ms.vjsharp.lang.StringImpl.valueOf(action));
			element.setAttribute("locked", com.ms.vjsharp.lang.StringImpl.valueOf(isLocked()));
			for (int i = 0; i < table.cols.Length; i++)
			{
				JdbcColumn col = table.cols[i];
				org.jdom.Element element2 = new org.jdom.Element("column");
				element.addContent(element2);
				element2.setAttribute("name", col.name);
				element2.setAttribute("isPk", com.ms.vjsharp.lang.StringImpl.valueOf(col.pk));
				element2.setAttribute("isAutoInc", com.ms.vjsharp.lang.StringImpl.valueOf(col.autoinc));
				element2.setAttribute("jdbcType", com.ms.vjsharp.lang.StringImpl.valueOf(col.jdbcType));
				element2.setAttribute("sqlType", col.sqlType);
				element2.setAttribute("length", com.ms.vjsharp.lang.StringImpl.valueOf(col.length));
			}
			// Constraints and indexes may be null and are then omitted.
			if (table.constraints != null)
			{
				for (int i = 0; i < table.constraints.Length; i++)
				{
					JdbcConstraint constraint = table.constraints[i];
					org.jdom.Element element2 = new org.jdom.Element("constraint");
					element.addContent(element2);
					element2.setAttribute("name", constraint.name);
					// Each constraint records only its source table and source column names.
					element2.setAttribute("table", constraint.src.name);
					for (int j = 0; j < constraint.srcCols.Length; j++)
					{
						JdbcColumn col = constraint.srcCols[j];
						org.jdom.Element element3 = new org.jdom.Element("column");
						element2.addContent(element3);
						element3.setAttribute("name", col.name);
					}
				}
			}
			if (table.indexes != null)
			{
				for (int i = 0; i < table.indexes.Length; i++)
				{
					JdbcIndex index = table.indexes[i];
					org.jdom.Element element2 = new org.jdom.Element("index");
					element.addContent(element2);
					element2.setAttribute("name", index.name);
					element2.setAttribute("unique", com.ms.vjsharp.lang.StringImpl.valueOf(index.unique));
					element2.setAttribute("clustered", com.ms.vjsharp.lang.StringImpl.valueOf(index.clustered));
					for (int j = 0; j < index.cols.Length; j++)
					{
						JdbcColumn col = index.cols[j];
						org.jdom.Element element3 = new org.jdom.Element("column");
						element2.addContent(element3);
						element3.setAttribute("name", col.name);
					}
				}
			}
			switch (action)
			{
				
				case ACTION_CLASS:  genClass.saveToElement(element);
					break;
				
				// Link and map payloads are written only if the field was created; ignore writes
				// no payload.
				case ACTION_LINK:  if (linkField != null)
					{
						linkField.saveToElement(element);
					}
					break;
				
				case ACTION_MAP:  if (mapField != null)
					{
						mapField.saveToElement(element);
					}
					break;
				
			}
		}

		public virtual GenField getGenField()
		{
			// Only the link and map actions have a field, which getLinkField or getMapField
			// creates if needed.
			switch (action)
			{
				
				case ACTION_LINK:  return getLinkField();
				
				case ACTION_MAP:  return getMapField();
				
				default:  return null;
				
			}
		}

		public virtual System.String getClassCode()
		{
			switch (action)
			{
				
				case ACTION_CLASS:  return genClass.getClassCode();
				
				// Link and map show the code of the class that owns the field; with no owner, or
				// for ignore, the fallback text is returned.
				case ACTION_LINK:  if (linkField != null)
					{
						GenClass ownerClass = linkField.getGenClass();
						if (ownerClass != null)
						{
							return ownerClass.getClassCode();
						}
					}
                                   break;
				
				case ACTION_MAP:  if (mapField != null)
					{
						GenClass ownerClass = mapField.getGenClass();
						if (ownerClass != null)
						{
							return ownerClass.getClassCode();
						}
					}
                                  break;
				
			}
			return "No code found";
		}

		public virtual void toggleLock()
		{
			bool toggle = true;
			// XOR with true flips the flag, and going through setLocked keeps the class and tree
			// updated.
			setLocked(isLocked() ^ toggle);
		}

		[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		[JavaFlags(4227076)]
		public virtual System.Object MemberwiseClone()
		{
			// Returns a shallow copy from the base MemberwiseClone, so the copy shares its table,
			// class, fields and model.
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}
	}
}
