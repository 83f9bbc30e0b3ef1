/*
 * Wraps one database table as a second-level node of a Swing tree and records what code to
 * generate from it: nothing, a class, a link field or a map field. The chosen action decides which
 * node the TreeNode methods delegate to: the generated class, or the table, whose children are its
 * columns. It also keeps the first-level node's shared class list in step and unbinds the unused
 * link or map field from its class. While locked, the node shows no children and reports existing
 * metadata instead of generated code. It listens to the tree model so that edits to its link or
 * map field refresh its label. It also writes the table's columns, constraints, indexes and chosen
 * mapping out as JDOM elements.
 */
using com.valvirel.core.jdbc.metadata;
using com.valvirel.core.jdo.tools.workbench.classgeneration.codegen;
using com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type;
using com.valvirel.core.jdo.tools.workbench.model;
using com.ms.vjsharp.lang;
using java.lang;
using java.util;
using javax.swing.@event;
using javax.swing.tree;

namespace com.valvirel.core.jdo.tools.workbench.classgeneration.tree
{
    public class TreeLevel2 : TreeNode, TreeModelListener
    {
        /// <summary>
        /// Action codes held in the action field. saveToElement writes the same numbers as the
        /// table element's type attribute, so changing a value changes saved output.
        /// </summary>
        public const int ACTION_IGNORE = 0;
        public const int ACTION_CLASS = 1;
        public const int ACTION_LINK = 2;
        public const int ACTION_MAP = 3;

        /// <summary>
        /// Parent node; its getAllClasses list is the shared list that setAction adds this node's
        /// class to or removes it from.
        /// </summary>
        private TreeLevel1 treeLevel1;
        /// <summary>
        /// Node that the child queries delegate to: the GenClass under ACTION_CLASS, the table
        /// otherwise.
        /// </summary>
        private TreeNode treeNode;
        private TreeTable treeTable;
        private GenClass genClass;
        private int action;
        private TreeGenModel model;
        /// <summary>
        /// Created lazily by getLinkField and getMapField and null until first requested. For that
        /// reason setAction, saveToElement and getClassCode test the raw fields for null instead of
        /// calling the getters.
        /// </summary>
        private GenField linkField;
        private GenField mapField;
        /// <summary>
        /// Existing metadata that getText and getElement report while locked, in place of the
        /// generated class or field.
        /// </summary>
        private MdClass mdClass;
        private MdField mdField;
        /// <summary>
        /// When true, every child query answers as for an empty leaf.
        /// </summary>
        private bool locked;

        /// <summary>
        /// Registers this node with both the class and the table so each can reach it, and
        /// subscribes to the model so field changes refresh the label. The action starts at 0,
        /// ACTION_IGNORE, which matches treeNode pointing at the table.
        /// </summary>
        public TreeLevel2(TreeGenModel model, TreeLevel1 treeLevel1, TreeTable treeTable, GenClass treeClass)
        {
            this.model = model;
            this.treeLevel1 = treeLevel1;
            this.treeNode = treeTable;
            this.treeTable = treeTable;
            genClass = treeClass;
            treeClass.setTreeLevel2(this);
            treeTable.setTreeLevel2(this);
            model.addTreeModelListener(this);
        }

        /// <summary>
        /// Sets only the table; the model, parent and class stay null and nothing is registered.
        /// </summary>
        public TreeLevel2(TreeTable treeNode)
        {
            this.treeNode = treeNode;
            this.treeTable = treeNode;
        }

        public virtual TreeTable getTreeTable()
        {
            TreeTable ret = treeTable;
            return ret;
        }

        public virtual void setTreeTable(TreeTable treeTable)
        {
            this.treeTable = treeTable;
        }

        public virtual GenClass getGenClass()
        {
            GenClass ret = genClass;
            return ret;
        }

        public virtual void setGenClass(GenClass genClass)
        {
            this.genClass = genClass;
        }

        public virtual TreeNode getTreeNode()
        {
            TreeNode ret = treeNode;
            return ret;
        }

        public virtual void setTreeNode(TreeNode treeNode)
        {
            this.treeNode = treeNode;
        }

        public virtual int getAction()
        {
            int ret = action;
            return ret;
        }

        /// <summary>
        /// Switches what this table generates. An unchanged action returns at once, so no model
        /// events fire. The update flag lets callers change the action without notifying the tree.
        /// </summary>
        public virtual void setAction(int action, bool update)
        {
            if (this.action == action) return;

            this.action = action;
            switch (action)
            {
                // Ignoring drops the class from the shared list and unbinds both fields from any
                // class they were bound to.
                case ACTION_IGNORE:
                    treeNode = treeTable;
                    treeLevel1.getAllClasses().remove(genClass);
                    if (linkField != null)
                    {
                        linkField.setGenClass(null);
                    }
                    if (mapField != null)
                    {
                        mapField.setGenClass(null);
                    }
                    break;

                // The class becomes the delegated node, so its members appear as children. The
                // contains check keeps the shared list free of duplicates when the class is
                // already listed.
                case ACTION_CLASS:
                    treeNode = genClass;
                    List allGenClasses = treeLevel1.getAllClasses();
                    if (!allGenClasses.contains(genClass))
                    {
                        allGenClasses.add(genClass);
                    }
                    if (linkField != null)
                    {
                        linkField.setGenClass(null);
                    }
                    if (mapField != null)
                    {
                        mapField.setGenClass(null);
                    }
                    break;

                // Link and map exclude each other: choosing one unbinds the other field, while the
                // chosen field keeps its current class.
                case ACTION_LINK:
                    treeNode = treeTable;
                    treeLevel1.getAllClasses().remove(genClass);
                    if (mapField != null)
                    {
                        mapField.setGenClass(null);
                    }
                    break;

                case ACTION_MAP:
                    treeNode = treeTable;
                    treeLevel1.getAllClasses().remove(genClass);
                    if (linkField != null)
                    {
                        linkField.setGenClass(null);
                    }
                    break;

                default:
                    throw new Exception("Invalid action");
            }
            // nodeChanged refreshes the label and nodeStructureChanged reloads the children; the
            // reload matters because treeNode may have swapped between the class and the table.
            if (update)
            {
                model.nodeChanged(this);
                model.nodeStructureChanged(this);
            }
        }

        public virtual void setAction(int action)
        {
            setAction(action, true);
        }

        public virtual void setModel(TreeGenModel treeGenModel)
        {
            this.model = treeGenModel;
        }

        /// <summary>
        /// Builds the label from the table name plus its mapping. For example, table ORDERS under
        /// ACTION_LINK, with the link field still named "link" and bound to class Customer, gives
        /// "ORDERS (Customer.link)", and under ACTION_IGNORE it gives just "ORDERS". The link and
        /// map cases create the field through its getter if needed.
        /// </summary>
        public override string ToString()
        {
            StringBuffer buf = new StringBuffer(treeTable.getJdbcTable().name);
            switch (action)
            {
                case ACTION_IGNORE:
                    break;

                case ACTION_CLASS:
                    buf.append(" (");
                    buf.append(genClass.getName());
                    buf.append(")");
                    break;

                case ACTION_LINK:
                    buf.append(" (");
                    if (getLinkField().getGenClass() != null)
                    {
                        buf.append(getLinkField().getGenClass().getName());
                        buf.append('.');
                    }
                    buf.append(getLinkField().getName());
                    buf.append(")");
                    break;

                case ACTION_MAP:
                    buf.append(" (");
                    if (getMapField().getGenClass() != null)
                    {
                        buf.append(getMapField().getGenClass().getName());
                        buf.append('.');
                    }
                    buf.append(getMapField().getName());
                    buf.append(")");
                    break;
            }
            string ret = buf.ToString();
            return ret;
        }

        public override bool Equals(object obj)
        {
            bool ret = base.Equals(obj);
            return ret;
        }

        /// <summary>
        /// Creates the link field on first call, named "link", with a list type and owned by this
        /// node; later calls return the same instance.
        /// </summary>
        public virtual GenField getLinkField()
        {
            if (linkField == null)
            {
                linkField = new GenField(this, "link");
                linkField.setGenType(new GenListType(linkField, new GenDefaultType(new object())));
                linkField.setAction(4);
            }
            GenField ret = linkField;
            return ret;
        }

        /// <summary>
        /// Creates the map field on first call, named "map", with a map type; later calls return
        /// the same instance.
        /// </summary>
        public virtual GenField getMapField()
        {
            if (mapField == null)
            {
                mapField = new GenField(this, "map");
                mapField.setGenType(new GenMapType(mapField));
                mapField.setAction(6);
            }
            GenField ret = mapField;
            return ret;
        }

        /// <summary>
        /// While locked, these child queries report a leaf with nothing below it: no child, count
        /// 0, index -1, no children allowed. Otherwise they pass through to the class or table
        /// chosen by the action.
        /// </summary>
        public virtual TreeNode getChildAt(int childIndex)
        {
            TreeNode ret = !locked ? treeNode.getChildAt(childIndex) : null;
            return ret;
        }

        public virtual int getChildCount()
        {
            int ret = !locked ? treeNode.getChildCount() : 0;
            return ret;
        }

        /// <summary>
        /// The parent is always the first-level node, whatever the action or lock.
        /// </summary>
        public virtual TreeNode getParent()
        {
            TreeNode ret = treeLevel1;
            return ret;
        }

        public virtual int getIndex(TreeNode node)
        {
            int ret = !locked ? treeNode.getIndex(node) : -1;
            return ret;
        }

        public virtual bool getAllowsChildren()
        {
            bool ret = !locked ? treeNode.getAllowsChildren() : false;
            return ret;
        }

        public virtual bool isLeaf()
        {
            bool ret = !locked ? treeNode.isLeaf() : true;
            return ret;
        }

        public virtual Enumeration children()
        {
            Enumeration ret = !locked ? treeNode.children() : null;
            return ret;
        }

        public virtual TreeGenModel getTreeModel()
        {
            TreeGenModel ret = model;
            return ret;
        }

        /// <summary>
        /// Reacts only when the first changed child is this node's link or map field. It re-fires
        /// nodeChanged for this node, since the label shows that field's class and name. Events
        /// with no children, or with other nodes, are ignored.
        /// </summary>
        public virtual void treeNodesChanged(TreeModelEvent e)
        {
            object[] children1 = e.getChildren();
            if (children1 == null || children1.Length == 0) return;
            object obj = children1[0];
            if(obj == null)
                return;
            if (obj == linkField)
            {
                model.nodeChanged(this);
            }
            else if (obj == mapField)
            {
                model.nodeChanged(this);
            }
        }

        /// <summary>
        /// Left empty: this node reacts only to changed nodes.
        /// </summary>
        public virtual void treeNodesInserted(TreeModelEvent e)
        {
        }

        public virtual void treeNodesRemoved(TreeModelEvent e)
        {
        }

        public virtual void treeStructureChanged(TreeModelEvent e)
        {
        }

        /// <summary>
        /// Gives the part of ToString inside the parentheses, without the table name. While locked
        /// it shows the metadata instead, e.g. class Order and field customer give
        /// "Order.customer". If only one of the two is set, that name alone is shown; if neither is
        /// set, the result is empty.
        /// </summary>
        public virtual string getText()
        {
            StringBuffer buf = new StringBuffer();
            if (locked)
            {
                if (mdClass != null)
                {
                    buf.append(mdClass.getName());
                }
                if ((mdClass != null) && (mdField != null)) buf.append('.');
                if (mdField != null)
                {
                    buf.append(mdField.getName());
                }
            }
            else
            {
                switch (action)
                {
                    case ACTION_IGNORE:
                        break;

                    case ACTION_CLASS:
                        buf.append(genClass.getName());
                        break;
                    
                    case ACTION_LINK:
                        if (getLinkField().getGenClass() != null)
                        {
                            buf.append(getLinkField().getGenClass().getName());
                            buf.append('.');
                        }
                        buf.append(getLinkField().getName());
                        break;

                    case ACTION_MAP:
                        if (getMapField().getGenClass() != null)
                        {
                            buf.append(getMapField().getGenClass().getName());
                            buf.append('.');
                        }
                        buf.append(getMapField().getName());
                        break;
                }
            }
            string ret = buf.ToString();
            return ret;
        }

        public virtual MdClass getMdClass()
        {
            MdClass ret = mdClass;
            return ret;
        }

        public virtual void setMdClass(MdClass mdClass)
        {
            this.mdClass = mdClass;
        }

        public virtual MdField getMdField()
        {
            MdField ret = mdField;
            return ret;
        }

        public virtual void setMdField(MdField mdField)
        {
            this.mdField = mdField;
        }

        public virtual bool isLocked()
        {
            bool ret = locked;
            return ret;
        }

        /// <summary>
        /// Passes the lock on to the generated class and reloads this node's children, which appear
        /// or vanish because the child queries check the flag.
        /// </summary>
        public virtual void setLocked(bool locked)
        {
            this.locked = locked;
            genClass.setLocked(locked);
            model.nodeStructureChanged(this);
        }

        /// <summary>
        /// While locked, the metadata element is preferred, the field's before the class's. If
        /// neither is set, the element for the current action is returned, or null under
        /// ACTION_IGNORE.
        /// </summary>
        public virtual org.jdom.Element getElement()
        {
            org.jdom.Element ret;
            if (locked)
            {
                if (mdField != null)
                {
                    ret = mdField.getElement();
                    return ret;
                }
                else if (mdClass != null)
                {
                    ret = mdClass.getElement();
                    return ret;
                }
            }
            switch (action)
            {
                case ACTION_IGNORE:
                    break;
                
                case ACTION_CLASS:
                    ret = genClass.getElement();
                    return ret;

                case ACTION_LINK:
                    ret = getLinkField().getElement();
                    return ret;

                case ACTION_MAP:
                    ret = getMapField().getElement();
                    return ret;
            }
            ret = null;
            return ret;
        }

        /// <summary>
        /// Appends one table element to parent. It holds the table name, the action code and the
        /// lock flag, then one element per column, then each constraint and index with its column
        /// names, and finally the content of the chosen class or field.
        /// </summary>
        public virtual void saveToElement(org.jdom.Element parent)
        {
            var tableElem = new org.jdom.Element("table");
            parent.addContent(tableElem);

            JdbcTable tab = getTreeTable().getJdbcTable();
            tableElem.setAttribute("name", tab.name);
            tableElem.setAttribute("type", StringImpl.valueOf(action));
            tableElem.setAttribute("locked", StringImpl.valueOf(locked));
            for (int i = 0; i < tab.cols.Length; i++)
            {
                JdbcColumn column = tab.cols[i];
                var colElem = new org.jdom.Element("column");
                tableElem.addContent(colElem);
                colElem.setAttribute("name", column.name);
                colElem.setAttribute("isPk", StringImpl.valueOf(column.pk));
                colElem.setAttribute("isAutoInc", StringImpl.valueOf(column.autoinc));
                colElem.setAttribute("jdbcType", StringImpl.valueOf(column.jdbcType));
                colElem.setAttribute("sqlType", column.sqlType);
                colElem.setAttribute("length", StringImpl.valueOf(column.length));
            }

            // Constraints and indexes may be null, in which case no elements are written for them.
            if (tab.constraints != null)
            {
                for (int i = 0; i < tab.constraints.Length; i++)
                {
                    JdbcConstraint constraint = tab.constraints[i];

                    var constElem = new org.jdom.Element("constraint");
                    tableElem.addContent(constElem);
                    constElem.setAttribute("name", constraint.name);
                    // Records the constraint's source table name, followed by its source columns.
                    constElem.setAttribute("table", constraint.src.name);

                    for (int j = 0; j < constraint.srcCols.Length; j++)
                    {
                        JdbcColumn column = constraint.srcCols[j];

                        var colElem = new org.jdom.Element("column");
                        constElem.addContent(colElem);
                        colElem.setAttribute("name", column.name);
                    }
                }
            }

            if (tab.indexes != null)
            {
                for (int i = 0; i < tab.indexes.Length; i++)
                {
                    JdbcIndex idx = tab.indexes[i];

                    var indexElem = new org.jdom.Element("index");
                    tableElem.addContent(indexElem);
                    indexElem.setAttribute("name", idx.name);
                    indexElem.setAttribute("unique", StringImpl.valueOf(idx.unique));
                    indexElem.setAttribute("clustered", StringImpl.valueOf(idx.clustered));

                    for (int j = 0; j < idx.cols.Length; j++)
                    {
                        JdbcColumn column = idx.cols[j];

                        var colElem = new org.jdom.Element("column");
                        indexElem.addContent(colElem);
                        colElem.setAttribute("name", column.name);
                    }
                }
            }

            // The action alone decides what is written, and a link or map field is saved only if
            // it was ever created; ACTION_IGNORE adds nothing.
            switch (action)
            {
                case ACTION_CLASS:
                    genClass.saveToElement(tableElem);
                    break;

                case ACTION_LINK:
                    if (linkField != null)
                    {
                        linkField.saveToElement(tableElem);
                    }
                    break;

                case ACTION_MAP:
                    if (mapField != null)
                    {
                        mapField.saveToElement(tableElem);
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns the field that matches the action, creating it if needed; null under ignore and
        /// class.
        /// </summary>
        public virtual GenField getGenField()
        {
            GenField ret;
            switch (action)
            {
                case ACTION_LINK:
                    ret = getLinkField();
                    break;
                case ACTION_MAP:
                    ret = getMapField();
                    break;
                default:
                    ret = null;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// For link and map, the code comes from the class the field is bound to. An unbound or
        /// never-created field, and ACTION_IGNORE, give the literal "No code found". Unlike the
        /// getters, this method never creates a field.
        /// </summary>
        public virtual string getClassCode()
        {
            string ret;
            switch (action)
            {
                case ACTION_CLASS:
                    ret = genClass.getClassCode();
                    return ret;

                case ACTION_LINK:
                    if (linkField != null)
                    {
                        GenClass linkGenClass = linkField.getGenClass();
                        if (linkGenClass != null)
                        {
                            ret = linkGenClass.getClassCode();
                            return ret;
                        }
                    }
                    break;

                case ACTION_MAP:
                    if (mapField != null)
                    {
                        GenClass mapGenClass = mapField.getGenClass();
                        if (mapGenClass != null)
                        {
                            ret = mapGenClass.getClassCode();
                            return ret;
                        }
                    }
                    break;
            }
            ret = "No code found";
            return ret;
        }

        /// <summary>
        /// XOR with true negates the current flag, so the lock flips, with the same class update
        /// and child reload as setLocked.
        /// </summary>
        public virtual void toggleLock()
        {
            setLocked(isLocked() ^ true);
        }
    }
}
