using System;
using java.io;
using java.util;
using com.valvirel.core.jdbc.metadata;

namespace com.valvirel.core.jdbc.sql.diff {
/// <summary>
/// Compares the tables of the mapped schema with the tables read from the database and
/// reports the differences. Names are compared without regard to case. The driver decides
/// whether two column types, lengths, scales and null settings match.
/// </summary>
public class DiffUtil {

    /// <summary>
    /// Static helpers only.
    /// </summary>
    private DiffUtil() {
    }

    /// <summary>
    /// Compare ourTable with dbTable (null if the table is not in the database). Returns null
    /// if they match.
    /// </summary>
    public static TableDiff checkTable(SqlDriver driver, JdbcTable ourTable, JdbcTable dbTable,
                                       ControlParams @params) {
        TableDiff diff = new TableDiff(ourTable, dbTable);
        // A missing table is reported alone; its columns, key, indexes and constraints are not
        // compared.
        if (dbTable == null) {
            diff.setMissingTable(true);
            return diff;
        }
        checkColumns(driver, diff, ourTable, dbTable, @params);
        if (!@params.checkColumnsOnly()) {
            if (@params.isCheckPK()) {
                checkPK(diff, ourTable, dbTable);
            }
            // Indexes and constraints are compared only when they were read from the database.
            if (@params.isCheckIndex() && dbTable.indexes != null) {
                checkIndexes(diff, ourTable, dbTable);
            }
            if (@params.isCheckConstraint() && dbTable.constraints != null) {
                checkConstraints(diff, ourTable, dbTable, @params);
            }
        }
        return diff.hasErrors() ? diff : null;
    }

    private static void checkColumns(SqlDriver driver, TableDiff diff, JdbcTable ourTable,
                                     JdbcTable dbTable, ControlParams @params) {
        // A table with no columns array is treated as having none, on either side.
        JdbcColumn[] ours = ourTable.cols == null ? new JdbcColumn[0] : ourTable.cols;
        JdbcColumn[] dbs = dbTable.cols == null ? new JdbcColumn[0] : dbTable.cols;
        for (int i = 0; i < ours.Length; i++) {
            JdbcColumn ourCol = ours[i];
            // A column mapped by several fields is checked once.
            if (ourCol.isShared()) {
                continue;
            }
            JdbcColumn dbCol = findColumn(dbs, ourCol.name);
            // Without a database column there is nothing to compare, so only missingCol is
            // recorded.
            if (dbCol == null) {
                ColumnDiff cd = new ColumnDiff(ourCol, null);
                cd.setMissingCol(true);
                diff.getColDiffs().add(cd);
                continue;
            }
            ColumnDiff d = new ColumnDiff(ourCol, dbCol);
            if (@params.isCheckType() && !driver.checkType(ourCol, dbCol)) {
                d.setTypeDiff(true);
            }
            if (@params.isCheckLength() && !driver.checkLenght(ourCol, dbCol)) {
                d.setLenghtDiff(true);
            }
            if (@params.isCheckScale() && !driver.checkScale(ourCol, dbCol)) {
                d.setScaleDiff(true);
            }
            if (@params.isCheckNulls() && !driver.checkNulls(ourCol, dbCol)) {
                d.setNullDiff(true);
            }
            // Each column yields at most one ColumnDiff, carrying every flag that failed.
            if (d.hasErrors()) {
                diff.getColDiffs().add(d);
            }
        }
        if (@params.isCheckExtraColumns()) {
            for (int i = 0; i < dbs.Length; i++) {
                // Shared columns are still searched here, so a database column mapped by a shared
                // column is not reported as extra.
                if (findColumn(ours, dbs[i].name) == null) {
                    ColumnDiff cd = new ColumnDiff(null, dbs[i]);
                    cd.setExtraCol(true);
                    diff.getColDiffs().add(cd);
                }
            }
        }
    }

    private static void checkPK(TableDiff diff, JdbcTable ourTable, JdbcTable dbTable) {
        JdbcColumn[] ours = ourTable.pk;
        JdbcColumn[] dbs = dbTable.pk;
        // Without a primary key in the model nothing is checked, even if the database table has
        // one.
        if (ours == null || ours.Length == 0) {
            return;
        }
        if (dbs == null || dbs.Length == 0) {
            // One diff for the whole key, with no columns. reportErrors prints it without reading
            // any column.
            PKDiff pd = new PKDiff(null, null);
            pd.setMissingPK(true);
            diff.getPkDiffs().add(pd);
            return;
        }
        // Keys are compared as sets of names. Order is ignored, so (a, b) against (B, A) gives no
        // diff.
        for (int i = 0; i < ours.Length; i++) {
            if (findColumn(dbs, ours[i].name) == null) {
                PKDiff pd = new PKDiff(ours[i], null);
                pd.setMissingPKCol(true);
                diff.getPkDiffs().add(pd);
            }
        }
        for (int i = 0; i < dbs.Length; i++) {
            if (findColumn(ours, dbs[i].name) == null) {
                PKDiff pd = new PKDiff(null, dbs[i]);
                pd.setExtraPKCol(true);
                diff.getPkDiffs().add(pd);
            }
        }
    }

    private static void checkIndexes(TableDiff diff, JdbcTable ourTable, JdbcTable dbTable) {
        JdbcIndex[] ours = ourTable.indexes == null ? new JdbcIndex[0] : ourTable.indexes;
        // Not null: checkTable calls this only when dbTable.indexes was read.
        JdbcIndex[] dbs = dbTable.indexes;
        for (int i = 0; i < ours.Length; i++) {
            JdbcIndex ourIdx = ours[i];
            JdbcIndex dbIdx = null;
            // The first database index with the same name, ignoring case, is taken.
            for (int j = 0; j < dbs.Length; j++) {
                if (dbs[j].name.Equals(ourIdx.name, StringComparison.OrdinalIgnoreCase)) {
                    dbIdx = dbs[j];
                    break;
                }
            }
            IndexDiff d = new IndexDiff(ourIdx, dbIdx);
            if (dbIdx == null) {
                d.setMissingIndex(true);
            } else {
                // Columns are compared as sets of names, so a reordered index raises no flag.
                d.setMissingCol(!containsAll(dbIdx.cols, ourIdx.cols));
                d.setExtraCol(!containsAll(ourIdx.cols, dbIdx.cols));
                d.setUniqueness(ourIdx.unique != dbIdx.unique);
            }
            if (d.hasErrors()) {
                diff.getIndexDiffs().add(d);
            }
        }
        for (int j = 0; j < dbs.Length; j++) {
            bool found = false;
            for (int i = 0; i < ours.Length && !found; i++) {
                found = ours[i].name.Equals(dbs[j].name, StringComparison.OrdinalIgnoreCase);
            }
            if (!found) {
                IndexDiff d = new IndexDiff(null, dbs[j]);
                d.setExtraIndex(true);
                diff.getIndexDiffs().add(d);
            }
        }
    }

    private static void checkConstraints(TableDiff diff, JdbcTable ourTable, JdbcTable dbTable,
                                         ControlParams @params) {
        JdbcConstraint[] ours = ourTable.constraints == null ? new JdbcConstraint[0] : ourTable.constraints;
        // Not null, for the same reason as dbTable.indexes in checkIndexes.
        JdbcConstraint[] dbs = dbTable.constraints;
        for (int i = 0; i < ours.Length; i++) {
            JdbcConstraint dbc = null;
            for (int j = 0; j < dbs.Length; j++) {
                if (dbs[j].name.Equals(ours[i].name, StringComparison.OrdinalIgnoreCase)) {
                    dbc = dbs[j];
                    break;
                }
            }
            ConstraintDiff d = checkConstraint(ours[i], dbc, @params);
            if (d != null) {
                diff.getConstraintDiffs().add(d);
            }
        }
        for (int j = 0; j < dbs.Length; j++) {
            bool found = false;
            for (int i = 0; i < ours.Length && !found; i++) {
                found = ours[i].name.Equals(dbs[j].name, StringComparison.OrdinalIgnoreCase);
            }
            if (!found) {
                ConstraintDiff d = new ConstraintDiff(null, dbs[j]);
                d.setExtraConstraint(true);
                // A database constraint unknown to the model is marked to be dropped.
                d.setDrop(true);
                diff.getConstraintDiffs().add(d);
            }
        }
    }

    /// <summary>
    /// Compare the columns of our constraint with the database's (null if missing). Returns
    /// null if they match. A constraint that differs is dropped and added again.
    /// </summary>
    public static ConstraintDiff checkConstraint(JdbcConstraint ourConstraint,
                                                 JdbcConstraint dbConstraint,
                                                 ControlParams @params) {
        // ourConstraint must not be null. Only the source column names are compared, as sets.
        ConstraintDiff d = new ConstraintDiff(ourConstraint, dbConstraint);
        if (dbConstraint == null) {
            // A missing constraint is reported but not marked for drop.
            d.setMissingConstraint(true);
            return d;
        }
        d.setMissingCol(!containsAll(dbConstraint.srcCols, ourConstraint.srcCols));
        d.setExtraCol(!containsAll(ourConstraint.srcCols, dbConstraint.srcCols));
        if (!d.hasErrors()) {
            return null;
        }
        d.setDrop(true);
        return d;
    }

    /// <summary>
    /// Print the differences of the TableDiffs in errList to @out, one block per table.
    /// Diffs added only to recreate constraints are not errors and are left out.
    /// </summary>
    public static void reportErrors(ArrayList errList, PrintWriter @out) {
        // Every element of errList must be a TableDiff.
        for (Iterator i = errList.iterator(); i.hasNext(); ) {
            TableDiff diff = (TableDiff)i.next();
            if (!diff.hasRealErrors()) {
                continue;
            }
            // The name comes from the model table, or from the database table when only that one
            // exists.
            JdbcTable t = diff.getOurTable() != null ? diff.getOurTable() : diff.getDbTable();
            @out.print("\nTable ");
            @out.print(t.name);
            @out.println(" : FAIL");
            if (diff.isMissingTable()) {
                printErrorMsg(@out, "Table '" + t.name + "' does not exist.");
            }
            for (Iterator it = diff.getColDiffs().iterator(); it.hasNext(); ) {
                ColumnDiff cd = (ColumnDiff)it.next();
                // Missing and extra diffs have a null column on one side, so no other flag is read
                // for them.
                if (cd.isMissingCol()) {
                    printErrorMsg(@out, "Column '" + cd.getOurCol().name + "' does not exist.");
                    continue;
                }
                if (cd.isExtraCol()) {
                    printErrorMsg(@out, "Column '" + cd.getDbCol().name + "' is not known to the model.");
                    continue;
                }
                String name = cd.getOurCol().name;
                if (cd.isTypeDiff()) {
                    printErrorMsg(@out, "Column '" + name + "' type is " + cd.getDbCol().sqlType +
                                  ", expected " + cd.getOurCol().sqlType + ".");
                }
                if (cd.isLenghtDiff()) {
                    printErrorMsg(@out, "Column '" + name + "' length is " + cd.getDbCol().length +
                                  ", expected " + cd.getOurCol().length + ".");
                }
                if (cd.isScaleDiff()) {
                    printErrorMsg(@out, "Column '" + name + "' scale is " + cd.getDbCol().scale +
                                  ", expected " + cd.getOurCol().scale + ".");
                }
                if (cd.isNullDiff()) {
                    // Example: a nullable database column mapped as not null prints "Column 'x' is
                    // nullable, expected not nullable."
                    printErrorMsg(@out, "Column '" + name + "' is " +
                                  (cd.getDbCol().nulls ? "" : "not ") + "nullable, expected " +
                                  (cd.getOurCol().nulls ? "" : "not ") + "nullable.");
                }
            }
            for (Iterator it = diff.getPkDiffs().iterator(); it.hasNext(); ) {
                PKDiff pd = (PKDiff)it.next();
                if (pd.isMissingPK()) {
                    printErrorMsg(@out, "Primary key does not exist.");
                } else if (pd.isMissingPKCol()) {
                    printErrorMsg(@out, "Column '" + pd.getOurCol().name + "' is not in the primary key.");
                } else if (pd.isExtraPKCol()) {
                    printErrorMsg(@out, "Column '" + pd.getDbCol().name + "' should not be in the primary key.");
                }
            }
            for (Iterator it = diff.getIndexDiffs().iterator(); it.hasNext(); ) {
                IndexDiff id = (IndexDiff)it.next();
                if (id.isMissingIndex()) {
                    printErrorMsg(@out, "Index '" + id.getOurIndex().name + "' does not exist.");
                } else if (id.isExtraIndex()) {
                    printErrorMsg(@out, "Index '" + id.getDbIndex().name + "' is not known to the model.");
                } else {
                    // When both uniqueness and columns differ, the message names only uniqueness.
                    printErrorMsg(@out, "Index '" + id.getOurIndex().name + "' differs" +
                                  (id.isUniqueness() ? " in uniqueness." : " in its columns."));
                }
            }
            for (Iterator it = diff.getConstraintDiffs().iterator(); it.hasNext(); ) {
                ConstraintDiff cd = (ConstraintDiff)it.next();
                if (cd.isMissingConstraint()) {
                    printErrorMsg(@out, "Constraint '" + cd.getOurConstraint().name + "' does not exist.");
                } else if (cd.isExtraConstraint()) {
                    printErrorMsg(@out, "Constraint '" + cd.getDbConstraint().name + "' is not known to the model.");
                } else if (cd.isExtraCol() || cd.isMissingCol()) {
                    printErrorMsg(@out, "Constraint '" + cd.getOurConstraint().name + "' differs in its columns.");
                }
            }
        }
    }

    private static void printErrorMsg(PrintWriter @out, String error) {
        @out.print("    ");
        @out.println(error);
    }

    private static JdbcColumn findColumn(JdbcColumn[] cols, String name) {
        // A null array holds no column.
        if (cols == null) {
            return null;
        }
        for (int i = 0; i < cols.Length; i++) {
            // Null entries are skipped; the first case-insensitive match is returned.
            if (cols[i] != null && cols[i].name.Equals(name, StringComparison.OrdinalIgnoreCase)) {
                return cols[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Does a hold a column of every name in b?
    /// </summary>
    private static bool containsAll(JdbcColumn[] a, JdbcColumn[] b) {
        // Example: a = (ID, NAME) and b = (name) gives true; b = (code) gives false. Null entries
        // of b are ignored, and a null a holds no column.
        if (b == null) {
            return true;
        }
        for (int i = 0; i < b.Length; i++) {
            if (b[i] != null && findColumn(a, b[i].name) == null) {
                return false;
            }
        }
        return true;
    }
}
}
