/*
 * Holds the graph-view model of one database table: the metadata element it maps, the matching
 * JDBC table, its columns and primary key columns, and the column references leaving and entering
 * it. The name and the do-not-create flag are read from and written to extensions of the element,
 * and the JDBC table supplies the default name. Tables are linked by addRef, which records each
 * reference on its source table and also on its destination when that is an MdTable.
 */
namespace com.valvirel.core.jdo.tools.workbench.model;

using System;
using org.jdom;
using ArrayList = java.util.ArrayList;
using com.valvirel.core.jdbc.metadata;
using ObjectImpl = com.ms.vjsharp.lang.ObjectImpl;

public class MdTable : GraphTable {
    public MdElement element;
    public JdbcTable jdbcTable;
    private String comment;

    private String text;
    private ArrayList pkCols;
    private ArrayList cols;
    private ArrayList refs;
    private ArrayList targetRefs;

    /// <summary>
    /// Resets the table for reuse: its columns and references are dropped, but references this
    /// table added to other tables' target lists stay there.
    /// </summary>
    public virtual void init(MdElement element, JdbcTable jdbcTable, 
                             String text, String comment) {
    	this.element = element;
    	this.jdbcTable = jdbcTable;
        this.text = text;
        this.comment = comment;        
        pkCols.clear();
        cols.clear();
        refs.clear();
        targetRefs.clear();
    }

    public virtual void addCol(GraphColumn c) {
        if (c != null) {
            // Primary key membership is recorded before the name check, so a key column whose name
            // is null or already present still enters pkCols, while cols keeps only the first
            // column of each name.
            if (c.isPrimaryKey()) {
                pkCols.add(c);
            }
            String name = c.getColumnName();
            if (name != null) {
                java.util.Iterator i = cols.iterator();
                while (i.hasNext()) {
                    GraphColumn existing = (GraphColumn)i.next();
                    if (name.Equals(existing.getColumnName())) {
                        return;
                    }
                }
                cols.add(c);
            }
        }
    }

    public virtual void addRef(GraphColumnRef @ref) {
        if (@ref != null) {
            refs.add(@ref);
            GraphTable dt = @ref.getDestTable();
            // Registering the reference on the destination lets getTargetRefs list incoming
            // references; a destination that is not an MdTable gets no entry.
            if (dt is MdTable) {
                ((MdTable)dt).targetRefs.add(@ref);
            }
        }
    }

    /// <summary>
    /// The name falls back from the mapped name to the JDBC table name, then to "{default}". With
    /// no element, getTableNameStr returns null, so the fallbacks are used.
    /// </summary>
    public virtual String getName() {
        String s = getTableNameStr();
        if (s == null) {
            s = getDefTableName();
        }
        if (s == null) {
            s = "{default}";
        }
        return s;
    }

    public virtual String getTableNameStr() {
        String s;
        if (element == null) {
            s = null;
        } else {
            s = XmlUtils.getExtension(element, 126);
        }
        return s;
    }

    public virtual void setTableNameStr(String s) {
        XmlUtils.setExtension(element, 126, s);
    }

    public virtual String getDefTableName() {
        String s = (jdbcTable == null) ? null : jdbcTable.name;
        return s;
    }

    /// <summary>
    /// With database metadata the value is limited to a pick list of all table names, compared
    /// without case and with warning-on-error set; without metadata any text is allowed. The
    /// default text is the JDBC table name.
    /// </summary>
    public virtual MdValue getTableName() {
        MdValue v = new MdValue(getTableNameStr());
        v.setDefText(getDefTableName());
        v.setOnlyFromPickList(false);
        if (MdClass.getDatabaseMetaData() != null) {
            v.setCaseSensitive(false);
            v.setWarningOnError(true);
            v.setOnlyFromPickList(true);
            v.setPickList(MdClass.getDatabaseMetaData().getAllTableNames());
        }
        return v;
    }

    public virtual void setTableName(MdValue v) {
        setTableNameStr(v.getText());
    }

    public virtual String getComment() {
        String result = comment;
        return result;
    }

    public virtual void setComment(String comment) {
        this.comment = comment;
    }

    /// <summary>
    /// Each of these getters copies its list into a new array, so changing the result leaves the
    /// table untouched; getSourceRefs and getTargetRefs instead return the live lists.
    /// </summary>
    public virtual GraphColumn[] getPkCols() {
        int n = pkCols.size();
        GraphColumn[] a = new GraphColumn[n];
        pkCols.toArray(a);
        return a;
    }

    public virtual GraphColumn[] getCols() {
        int n = cols.size();
        GraphColumn[] a = new GraphColumn[n];
        cols.toArray(a);
        return a;
    }

    public virtual GraphColumnRef[] getRefs() {
        int n = refs.size();
        GraphColumnRef[] a = new GraphColumnRef[n];
        refs.toArray(a);
        return a;
    }

    /// <summary>
    /// Returns the display text given to init, not the table name.
    /// </summary>
    public override String ToString() {
        String result = text;
        return result;
    }

    /// <summary>
    /// Return true if this and t are non-null and have the same name in
    /// the deployed database.
    /// </summary>
    public virtual bool isSameTable(MdTable t) {
        // getName never returns null, so the null check on the names below never fires; tables
        // without an element are compared by their JDBC table name.
        if (t == null) {
            return false;
        }
        String n1 = getName();
        String n2 = t.getName();
        if (n1 == null || n2 == null) {
            return false;
        }
        return n1.Equals(n2);
    }

    public virtual void dump() {
    }

    public virtual String getJdbcDoNotCreateTableStr() {
        String result;
        if (element == null)
        {
            result = null;
        } else
        {
            result = XmlUtils.getExtension(element, 141);
        }
        return result;
    }

    public virtual MdValue getJdbcDoNotCreateTable()
    {
        MdValue v = new MdValue(getJdbcDoNotCreateTableStr());
        v.setPickList(PickLists.BOOLEAN);
        v.setDefText("false");
        return v;
    }

    public virtual void setJdbcDoNotCreateTable(MdValue v)
    {
        XmlUtils.setExtension(element, 141, v.getText());
    }

    /// <summary>
    /// Only the exact, case-sensitive text "true" counts; null from a missing element or extension,
    /// and any other text, give false.
    /// </summary>
    public virtual bool isDoNotCreate()
    {
        System.Boolean result = "true".Equals(getJdbcDoNotCreateTableStr());
        return result;
    }

    public virtual ArrayList getSourceRefs()
    {
        ArrayList result = refs;
        return result;
    }

    public virtual ArrayList getTargetRefs()
    {
        ArrayList result = targetRefs;
        return result;
    }


    /// <summary>
    /// The lists are created once here; init only clears them.
    /// </summary>
    public MdTable() {
pkCols = new ArrayList();
cols = new ArrayList();
refs = new ArrayList();
targetRefs = new ArrayList();
}

    public virtual Object MemberwiseClone() {
        ObjectImpl.clone(this);
        return base.MemberwiseClone();
    }
}
