using System;
using java.lang;
using com.valvirel.core.jdbc.metadata;

namespace com.valvirel.core.jdbc.sql.diff {
/// <summary>
/// Records how one foreign key constraint differs from the database. drop says the database's
/// constraint is to be dropped, recreate that ours is to be added again although it matches.
/// </summary>
public class ConstraintDiff : Cloneable {
    public bool extraConstraint;
    public bool missingConstraint;
    public bool extraCol;
    public bool missingCol;
    private bool dropFlag;
    private bool recreate;
    JdbcConstraint ourConstraint, dbConstraint;
    public ConstraintDiff(JdbcConstraint ourConstraint, JdbcConstraint dbConstraint) {
        this.ourConstraint = ourConstraint;
        this.dbConstraint = dbConstraint;
    }
    public virtual JdbcConstraint getOurConstraint() {
        return ourConstraint;
    }
    public virtual JdbcConstraint getDbConstraint() {
        return dbConstraint;
    }
    public virtual bool isExtraConstraint() {
        return extraConstraint;
    }
    public virtual void setExtraConstraint(bool extraConstraint) {
        this.extraConstraint = extraConstraint;
    }
    public virtual bool isMissingConstraint() {
        return missingConstraint;
    }
    public virtual void setMissingConstraint(bool missingConstraint) {
        this.missingConstraint = missingConstraint;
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
    public virtual bool drop() {
        return dropFlag;
    }
    public virtual void setDrop(bool drop) {
        this.dropFlag = drop;
    }
    public virtual bool isRecreate() {
        return recreate;
    }
    public virtual void setRecreate(bool recreate) {
        this.recreate = recreate;
    }
    /// <summary>
    /// True when any difference flag is set; drop and recreate do not count.
    /// </summary>
    public virtual bool hasErrors() {
        return extraConstraint || missingConstraint || extraCol || missingCol;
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
