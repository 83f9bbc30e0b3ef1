/*
 * Collects every difference found for one table between the mapping and the database: a
 * missing-table flag plus four lists of column, primary key, index and constraint diffs. The lists
 * are exposed both as public fields and through getters that return the same objects. hasErrors is
 * true when the table is flagged missing or any list holds an entry. A separate realErrors flag is
 * stored apart and hasErrors never reads it, so callers must check both to decide what to report.
 */
using System;
using java.util;
using java.lang;
using com.valvirel.core.jdbc.metadata;
using com.valvirel.core.jdbc.sql.exp;

namespace com.valvirel.core.jdbc.sql.diff {
public class TableDiff : Cloneable {

    public bool missingTable;
    JdbcTable ourTable, dbTable;
    /// <summary>
    /// Starts true, so a new diff counts as having real errors until a caller clears it through
    /// setHasRealErrors.
    /// </summary>
    private bool realErrors = true;
    public ArrayList colDiffs = new ArrayList();
    public ArrayList pkDiffs = new ArrayList();
    public ArrayList indexDiffs = new ArrayList();
    public ArrayList constraintDiffs = new ArrayList();

    public TableDiff(JdbcTable ourTable, JdbcTable dbTable) {
        this.ourTable = ourTable;
        this.dbTable = dbTable;
    }
    public virtual JdbcTable getOurTable() {
        return ourTable;
    }
    public virtual JdbcTable getDbTable() {
        return dbTable;
    }

    public virtual bool isMissingTable() {
        return missingTable;
    }
    
    public virtual void setMissingTable(bool missingTable) {
        this.missingTable = missingTable;
    }
    public virtual ArrayList getColDiffs() {
        return colDiffs;
    }
    public virtual ArrayList getPkDiffs() {
        return pkDiffs;
    }
    public virtual ArrayList getIndexDiffs() {
        return indexDiffs;
    }
    public virtual ArrayList getConstraintDiffs() {
        return constraintDiffs;
    }
    /// <summary>
    /// An empty diff with missingTable false returns false; a single entry in colDiffs is enough to
    /// return true.
    /// </summary>
    public virtual bool hasErrors() {
        return missingTable || !colDiffs.isEmpty() || !pkDiffs.isEmpty() || !indexDiffs.isEmpty() || !constraintDiffs.isEmpty() ? true : false ;
    }
    public virtual bool hasRealErrors() {
        return realErrors;
    }
    public virtual void setHasRealErrors(bool hasRealErrors) {
        this.realErrors = hasRealErrors;
    }
    public virtual Object MemberwiseClone() {
		com.ms.vjsharp.lang.ObjectImpl.clone(this);
        return base.MemberwiseClone();
    }
    public override String ToString() {
        return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
    }	
}
}
