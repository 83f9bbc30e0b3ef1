/*
 * Records how one index from the mapping compares with the matching index read from the database,
 * as five independent boolean flags plus references to both index objects. Whatever performs the
 * comparison sets the flags through the setters or the public fields. hasErrors then reports
 * whether any flag is set, so a diff with every flag false counts as a match. The constructor
 * stores both index references as given and does not reject null.
 */
using System;
using java.util;
using java.lang;
using com.valvirel.core.jdbc.metadata;
using com.valvirel.core.jdbc.sql.exp;

namespace com.valvirel.core.jdbc.sql.diff {
public class IndexDiff : Cloneable {
    public bool extraIndex;
    public bool missingIndex;
    public bool extraCol;
    public bool missingCol;
    public bool uniqueness;
    /// <summary>
    /// Both references are fixed by the constructor; no setter exists for either of them.
    /// </summary>
    JdbcIndex ourIndex, dbIndex;
    public IndexDiff(JdbcIndex ourIndex, JdbcIndex dbIndex) {
        this.ourIndex = ourIndex;
        this.dbIndex = dbIndex;
    }
    public virtual bool isUniqueness() {
        return uniqueness;
    }
    public virtual void setUniqueness(bool uniqueness) {
        this.uniqueness = uniqueness;
    }
    public virtual void setExtraIndex (bool extraIndex) {
        this.extraIndex = extraIndex;
    }
    public virtual void setMissingIndex (bool missingIndex) {
        this.missingIndex = missingIndex;
    }
    public virtual bool isExtraIndex() {
        return extraIndex;
    }
    public virtual bool isMissingIndex() {
        return missingIndex;
    }
    public virtual bool isExtraCol() {
        return extraCol;
    }
    public virtual void setExtraCol(bool extraCol) {
        this.extraCol = extraCol;
    }
    public virtual bool isMissingCol() {
        return missingCol;
    }
    public virtual void setMissingCol(bool missingCol) {
        this.missingCol = missingCol;
    }   
    public virtual JdbcIndex getOurIndex() {
        return ourIndex;
    }
    public virtual JdbcIndex getDbIndex() {
        return dbIndex;
    }
    /// <summary>
    /// True when at least one of the five flags is set; for example, only uniqueness set to true
    /// still yields true.
    /// </summary>
    public virtual bool hasErrors () {
        return extraIndex || missingIndex || extraCol || missingCol || uniqueness; 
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
