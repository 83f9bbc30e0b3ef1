using System;
using java.lang;
using com.valvirel.core.jdbc.metadata;

namespace com.valvirel.core.jdbc.sql.diff {
/// <summary>
/// Records how one column in the mapped schema differs from the database. ourCol is null for a
/// column found only in the database, dbCol for a column missing from it.
/// </summary>
public class ColumnDiff : Cloneable {
    /// <summary>
    /// DiffUtil sets missingCol only with dbCol null and extraCol only with ourCol null. The other
    /// four flags are set only when both columns are present.
    /// </summary>
    public bool extraCol;
    public bool missingCol;
    public bool typeDiff;
    public bool lenghtDiff;
    public bool scaleDiff;
    public bool nullDiff;
    JdbcColumn ourCol, dbCol;
    public ColumnDiff(JdbcColumn ourCol, JdbcColumn dbCol) {
        this.ourCol = ourCol;
        this.dbCol = dbCol;
    }
    public virtual JdbcColumn getOurCol() {
        return ourCol;
    }
    public virtual JdbcColumn getDbCol() {
        return dbCol;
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
    public virtual bool isTypeDiff() {
        return typeDiff;
    }
    public virtual void setTypeDiff(bool typeDiff) {
        this.typeDiff = typeDiff;
    }
    public virtual bool isLenghtDiff() {
        return lenghtDiff;
    }
    public virtual void setLenghtDiff(bool lenghtDiff) {
        this.lenghtDiff = lenghtDiff;
    }
    public virtual bool isScaleDiff() {
        return scaleDiff;
    }
    public virtual void setScaleDiff(bool scaleDiff) {
        this.scaleDiff = scaleDiff;
    }
    public virtual bool isNullDiff() {
        return nullDiff;
    }
    public virtual void setNullDiff(bool nullDiff) {
        this.nullDiff = nullDiff;
    }
    /// <summary>
    /// True when any flag is set.
    /// </summary>
    public virtual bool hasErrors() {
        // DiffUtil never adds a column diff with no flag set to a TableDiff.
        return extraCol || missingCol || typeDiff || lenghtDiff || scaleDiff || nullDiff;
    }
    /// <summary>
    /// MemberwiseClone is a shallow copy: the clone shares ourCol and dbCol with this diff.
    /// </summary>
    public virtual Object MemberwiseClone() {
        com.ms.vjsharp.lang.ObjectImpl.clone(this);
        return base.MemberwiseClone();
    }
    public override String ToString() {
        return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
    }
}
}
