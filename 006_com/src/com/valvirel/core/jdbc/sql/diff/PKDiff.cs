/*
 * Holds the result of comparing one primary key column from the mapping against its database
 * counterpart. It keeps three flags for an extra key column, a missing key column and a missing
 * key, plus two lists of constraints gathered during the comparison. The lists start empty and
 * only grow, by one constraint per call of the set-named methods. hasErrors looks only at the
 * three flags, so a diff whose lists hold entries but whose flags are all false reports no errors.
 */
using System;
using java.lang;
using java.util;
using com.valvirel.core.jdbc.metadata;
using com.valvirel.core.jdbc.sql.exp;

namespace com.valvirel.core.jdbc.sql.diff {
public class PKDiff : Cloneable {
    public bool extraPKCol;
    public bool missingPKCol;
    public bool missingPK;
    JdbcColumn ourCol, dbCol;
    /// <summary>
    /// Despite its set prefix, setDropConstraintsRefs appends to this list rather than replacing
    /// it; calling it twice with the same constraint adds that constraint twice.
    /// </summary>
    private ArrayList dropConstraintsRefs = new ArrayList();
    private ArrayList addConstraintsRefs = new ArrayList();
    public PKDiff(JdbcColumn ourCol, JdbcColumn dbCol) {
        this.ourCol = ourCol;
        this.dbCol = dbCol;
    }
    public virtual bool isExtraPKCol() {
        return extraPKCol;
    }
    public virtual void setExtraPKCol(bool extraPK) {
        this.extraPKCol = extraPK;
    }
    public virtual bool isMissingPKCol() {
        return missingPKCol;
    }
    public virtual void setMissingPKCol(bool missingPK) {
        this.missingPKCol = missingPK;
    }
    public virtual bool isMissingPK() {
        return missingPK;
    }
    public virtual void setMissingPK(bool missingPK) {
        this.missingPK = missingPK;
    }
    public virtual JdbcColumn getOurCol() {
        return ourCol;
    }
    public virtual JdbcColumn getDbCol() {
        return dbCol;
    }
    /// <summary>
    /// Returns the list held by this diff rather than a copy, so changes made by the caller show up
    /// here.
    /// </summary>
    public virtual ArrayList getDropConstraintsRefs() {
        return dropConstraintsRefs;
    }
    public virtual void setDropConstraintsRefs(JdbcConstraint constraint) {
        dropConstraintsRefs.add(constraint);
    }
    public virtual ArrayList getAddConstraintsRefs() {
        return addConstraintsRefs;
    }
    public virtual void setAddConstraintsRefs(JdbcConstraint constraint) {
        addConstraintsRefs.add(constraint);
    }
    public virtual bool hasErrors() {
        return missingPK || extraPKCol || missingPKCol ? true : false;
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
