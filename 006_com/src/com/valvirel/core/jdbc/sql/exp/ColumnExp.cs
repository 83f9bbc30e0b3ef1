using System;
using com.valvirel.core.jdbc.metadata;
using com.valvirel.core.jdo.query;
using com.valvirel.core.util;
using java.lang;
using com.valvirel.core.metadata;

namespace com.valvirel.core.jdbc.sql.exp {
/// <summary>
/// An expression that evaluates to the value of a table column in the db. Column objects
/// are initalized to the default mapping for the field and sometimes replaced with an
/// external mapping for a relation.
/// </summary>
public class ColumnExp : LeafExp {
    /** The column mapping. Maybe be replaced with external mapping as it is passed down the tree. */
    public JdbcColumn col;

	/** Is used to make this class SqlExp compatible. */
    public SelectExp selectExp;

    /** The field this column originated from. */
    public JdbcField jdbcField;
    
    /** Optional meta data for the class this column is for. */
    public ClassMetaData cmd;

	//used when holding schema and column names for bulk update
	private String asValue;

    public ColumnExp(JdbcColumn col,SelectExp selectExp,
                     JdbcField jdbcField) {
        this.col = col;
        this.selectExp = selectExp;
        this.jdbcField = jdbcField;
    }
    
    public ColumnExp() {
    }

	public ColumnExp(String asValue) {
		if (asValue != null && asValue.Length > 0) {
			this.asValue = asValue;
		} else {
			this.asValue = null;
		}
	}

    public /* protected internal */ override SqlExp createInstance() {
        return new ColumnExp();
    }

    public override SqlExp getClone(SqlExp columnExp, java.util.Map cloneMap) {
        base.getClone(columnExp,cloneMap);
        ColumnExp clonedColumn = (ColumnExp)columnExp;
		clonedColumn.col = this.col;
		clonedColumn.jdbcField = this.jdbcField;
		clonedColumn.cmd = this.cmd;
		clonedColumn.asValue = this.asValue;
		if (this.selectExp != null) {			
			// The select is cloned through cloneMap, so columns that share a select keep sharing
			// its clone.
			clonedColumn.selectExp = (SelectExp) createClone((SqlExp)this.selectExp,cloneMap);
		}
		return columnExp;
    }

	public /* internal */ virtual ClassMetaData getCmd() {
		return cmd;
	}

	public /* internal */ virtual void setCmd(ClassMetaData cmd) {
		this.cmd = cmd;
	}

	public override String ToString() {
        return base.ToString() + " " + col + " " + selectExp;
    }

    public /* protected internal */ override void appendSQLImp(SqlDriver driver, CharBuf s,
                                                              SqlExp leftSibling) {

		// An aliased column with no field is emitted as the bare alias text.
		if (isAliasedColumn() && jdbcField == null) { 
			s.append(" " + asValue + " ");
		} else {
			// This needs a non-null selectExp. Only the first constructor sets it.
			driver.appendSqlColumn(col, selectExp.alias,s);
			if (isAliasedColumn()) {
				s.append(driver.getAliasPrepend() + asValue);	
			}
		}

    }
    
	public override int getJdbcType() {
        return col.jdbcType;
    }

    public override int getJavaTypeCode() {
        return col.javaTypeCode;
    }

    /// <summary>
    /// Return the class index that this column refers to or -1 if it is
    /// unknown. If col is a foreign key then we need to return the index of the
    /// referenced class.
    /// </summary>
    public override int getClassIndex() {
        // The result is -1 when no class metadata is set.
        return cmd == null ? -1 : cmd.index; 
    }

	public override void replaceSelectExpRef(SelectExp old, SelectExp nw) {
        // Replacing with null is an internal error, not a no-op.
        if (nw == null) {
			throw new OpenAccess.RT.JDOFatalInternalException();
        }
        if (selectExp == old) {
            selectExp = nw;
        } else {
			// When this column is not on the old select, it is redirected to a matching table
			// below the new one. If no match is found, it is left unchanged.
			SelectExp subsel = nw.findTableRecursive(selectExp.table, selectExp.jdbcField);
			if (subsel != null)
			{
				selectExp = subsel;
			}
        }
    }

    public override SelectExp getSingleSelectExp(SelectExp exclude) {
        return this.selectExp;
    }

    public override int createAlias(int index) {
        // With no select, the index passes through unchanged.
        return selectExp == null ? index : selectExp.createAlias(index);
    }
    
	public virtual bool isAliasedColumn() {
		return asValue == null ? false : true;
	}

	public virtual String getAsValue() {
		return asValue;
	}

	
	/**
	 * this expression will be bare with no extra '.' (single dot)
	 * the table name it referes to will be taken from the SelectExp and
	 * prepended to this column name
	 */
	public virtual void setColAlias(String columnAlias) {
		// An empty string clears the alias, the same as null.
		if (columnAlias != null && columnAlias.Length > 0) {
			asValue = columnAlias;
		} else {
			asValue = null;
		}
	}
    
}
}
