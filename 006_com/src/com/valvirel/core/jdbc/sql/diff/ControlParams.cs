using System;

namespace com.valvirel.core.jdbc.sql.diff {
/// <summary>
/// Selects what a schema check reads from the database and compares. Everything is checked by
/// default; columnsOnly reads only tables and columns.
/// </summary>
public class ControlParams {
    /// <summary>
    /// When true, DiffUtil.checkTable skips the primary key, index and constraint checks whatever
    /// their own flags say. The column flags still apply.
    /// </summary>
    private bool columnsOnly = false;
    private bool checkType = true;
    private bool checkLength = true;
    private bool checkScale = true;
    private bool checkNulls = true;
    private bool checkPK = true;
    /// <summary>
    /// The index and constraint checks also need the database table's indexes or constraints to
    /// have been read, that is, not null.
    /// </summary>
    private bool checkIndex = true;
    private bool checkConstraint = true;
    /// <summary>
    /// Controls reporting of database columns that no column of the model matches by name.
    /// </summary>
    private bool checkExtraColumns = true;

    public ControlParams() {
    }
    public virtual bool checkColumnsOnly() {
        return columnsOnly;
    }
    public virtual void setColumnsOnly(bool columnsOnly) {
        this.columnsOnly = columnsOnly;
    }
    public virtual bool isCheckType() {
        return checkType;
    }
    public virtual void setCheckType(bool checkType) {
        this.checkType = checkType;
    }
    public virtual bool isCheckLength() {
        return checkLength;
    }
    public virtual void setCheckLength(bool checkLength) {
        this.checkLength = checkLength;
    }
    public virtual bool isCheckScale() {
        return checkScale;
    }
    public virtual void setCheckScale(bool checkScale) {
        this.checkScale = checkScale;
    }
    public virtual bool isCheckNulls() {
        return checkNulls;
    }
    public virtual void setCheckNulls(bool checkNulls) {
        this.checkNulls = checkNulls;
    }
    public virtual bool isCheckPK() {
        return checkPK;
    }
    public virtual void setCheckPK(bool checkPK) {
        this.checkPK = checkPK;
    }
    public virtual bool isCheckIndex() {
        return checkIndex;
    }
    public virtual void setCheckIndex(bool checkIndex) {
        this.checkIndex = checkIndex;
    }
    public virtual bool isCheckConstraint() {
        return checkConstraint;
    }
    public virtual void setCheckConstraint(bool checkConstraint) {
        this.checkConstraint = checkConstraint;
    }
    public virtual bool isCheckExtraColumns() {
        return checkExtraColumns;
    }
    public virtual void setCheckExtraColumns(bool checkExtraColumns) {
        this.checkExtraColumns = checkExtraColumns;
    }
}
}
