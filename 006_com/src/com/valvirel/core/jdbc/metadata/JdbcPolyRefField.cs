/*
 * Maps a polymorphic reference field onto a class id column followed by the referenced object's
 * key columns, and builds the SQL and parameter bindings for it. processMetaData must run first:
 * it fills the columns, the class id translator and the literal type that every later method
 * reads. The SQL builders join column names into update, where, insert and select text. The data
 * methods write or read the class id first, then hand the remaining positions to JdbcOID for the
 * key values. The class id is either a string or an int, as chosen by the translator.
 */
#undef Debug

using System;
using com.valvirel.core.common;
using com.valvirel.core.jdbc.sql;
using com.valvirel.core.jdbc.fetch;
using com.valvirel.core.util;
using com.valvirel.core.jdbc.sql.exp;
using com.valvirel.core.logging;
using com.valvirel.core.metadata;
using com.valvirel.core.metadata.parser;
using java.util;
using java.io;
using com.valvirel.core.jdbc;

namespace com.valvirel.core.jdbc.metadata {
     public class JdbcPolyRefField : JdbcField {

        /**
         * For class id handing if we have more than one primitive type column.
         */
        public JdbcColumn classIdCol;

        /**
         * The columns that make up the holder reference for a user's object.
         */
        public JdbcColumn[] refCols;

        /**
         * All the columns for this field. If it is a polymorphic reference this
         * has 1 + refCols.length elements.
         */
        public JdbcColumn[] cols;

		/// <summary>
		/// Decides whether class ids are strings or ints and converts between a ClassMetaData and
		/// its id; setQueryParam, setData, getData and createClassIdMatchExp all depend on it.
		/// </summary>
		private ClassIdTranslator classIdTranslator;
        /// <summary>
        /// Literal type derived from the class id column's JDBC type in processMetaData;
        /// createClassIdMatchExp uses it to type the id literal.
        /// </summary>
        private int literalType;
        
		public override String ToString() {
            java.lang.StringBuffer buf = new java.lang.StringBuffer();
            buf.append(base.ToString());
            // USE_JOIN_NO, which processMetaData assigns, appends nothing here.
            switch (useJoin) {
                case USE_JOIN_INNER: buf.append(" INNER"); break;
                case USE_JOIN_OUTER: buf.append(" OUTER"); break;
            }
            return buf.ToString();
        }
        
        public override void prepareFetch(FetchSpec spec, FetchOptions options,
                SelectExp se, int refLevel, FetchOpData src,
                FetchGroupField fgField, FetchFieldPath ffPath) {
        }

        public virtual void processMetaData(JdoField context, JdbcMetaDataBuilder mdb) {
            JdbcPolyRefMetaDataBuilder pr = new JdbcPolyRefMetaDataBuilder(
                    mdb, context, fmd.name,
					fmd.jdoField != null? fmd.jdoField.extensions : null, this);
            // The builder supplies all the columns; cols holds the class id column together with
            // the key columns in refCols.
            classIdCol = pr.getClassIdCol();
            refCols = pr.getPkCols();
            cols = pr.getCols();
            int n = cols.Length;
            for (int i = 0; i < n; i++) {
                cols[i].comment = fmd.getCommentName();
            }
            // A nullValue of 1 makes every column not null; any other value lets every column hold
            // nulls.
            bool nulls = fmd.nullValue == 1 ? false : true;
            for (int i = 0; i < n; i++) {
                cols[i].nulls = nulls;
            }
            // Changed-field locking stays on only if every column supports an equality test; the
            // first column that doesn't turns it off.
            includeForChangedLocking = true;
            for (int i = 0; i < n; i++) {
                if (!cols[i].equalityTest) {
                    includeForChangedLocking = false;
                    break;
                }
            }
            useJoin = USE_JOIN_NO;
            // Reads classIdCol, so the builder must have returned a class id column by this point.
            literalType = JdbcTypes.getLiteralType(classIdCol.jdbcType);
			classIdTranslator = pr.getClassIdTranslator();
        }

        public override void setMainTable(JdbcTable table) {
            base.setMainTable(table);
            // Gives every column the same table, so cols must already be filled by
            // processMetaData.
            for (int i = 0; i < cols.Length; i++) {
                cols[i].setTable(table);
            }
        }

        public override void initMainTableCols() {
            mainTableCols = cols;
            base.initMainTableCols();
        }

        public override void addMainTableCols(ArrayList addTo) {
            for (int i = 0, n = cols.Length; i < n; i++) {
                addTo.add(cols[i]);
            }
        }

        public override void nameColumns(String tableName, JdbcNameGenerator nameGen) {
            // Names are copied into an array in cols order, the generator rewrites that array, and
            // the results are written back to the columns at the same indexes.
            String[] a = new String[cols.Length];
            for (int i = 0; i < cols.Length; i++) {
                a[i] = cols[i].name;
            }
            nameGen.generatePolyRefFieldColumnNames(tableName, fmd.name, a);
            for (int i = 0; i < cols.Length; i++) {
                cols[i].name = a[i];
            }
        }

        public override void dump(java.io.PrintStream @out, String indent) {
            base.dump(@out, indent);
            String i2 = indent + "  ";
            if (cols != null) {
                @out.println(i2 + cols.Length + " cols(s)");
                for (int i = 0; i < cols.Length; i++) {
                    @out.println(i2 + "[" + i + "] " + cols[i]);
                }
            }
        }

        /// <summary>
        /// Produces "a=?, b=?" with one entry per update column; index 0 is read unconditionally,
        /// so at least one column is assumed.
        /// </summary>
        public override bool appendUpdate(CharBuf s, State state) {
            int n = mainTableColsForUpdate.Length;
            s.append(mainTableColsForUpdate[0].name);
            s.append("=?");
            for (int i = 1; i < n; ++i) {
                s.append(", ");
                s.append(mainTableColsForUpdate[i].name);
                s.append("=?");
            }
            return false;
        }

        /// <summary>
        /// Produces "a=&lt;param&gt; and b=&lt;param&gt;", with the parameter text for each column
        /// coming from the driver.
        /// </summary>
        public override void appendWhere(CharBuf s, SqlDriver sqlDriver) {
            int n = mainTableColsForUpdate.Length;

            JdbcColumn col = mainTableColsForUpdate[0];
            s.append(col.name);
            s.append('=');
            sqlDriver.appendWhereParam(s, col);

            for (int i = 1; i < n; ++i) {
                col = mainTableColsForUpdate[i];
                s.append(" and ");
                s.append(col.name);
                s.append('=');
                sqlDriver.appendWhereParam(s, col);
            }
        }

        /// <summary>
        /// Produces "a is null and b is null" over the same columns as appendWhere.
        /// </summary>
        public override void appendWhereIsNull(CharBuf s, SqlDriver sqlDriver) {
            int n = mainTableColsForUpdate.Length;
            JdbcColumn col = mainTableColsForUpdate[0];
            s.append(col.name);
            s.append(" is null");
            for (int i = 1; i < n; ++i) {
                col = mainTableColsForUpdate[i];
                s.append(" and ");
                s.append(col.name);
                s.append(" is null");
            }
        }

        public override void appendInsertColumnList(CharBuf s) {
            int n = mainTableColsForUpdate.Length;
            s.append(mainTableColsForUpdate[0].name);
            for (int i = 1; i < n; ++i) {
                s.append(", ");
                s.append(mainTableColsForUpdate[i].name);
            }
        }

        /// <summary>
        /// Emits one '?' per update column, so that it lines up with appendInsertColumnList; three
        /// columns give "?, ?, ?".
        /// </summary>
        public override bool appendInsertValueList(CharBuf s, State state) {
            s.append('?');
            int n = mainTableColsForUpdate.Length;
            for (int i = 1; i < n; ++i) {
                s.append(", ?");
            }
            return false;
        }

        public override ColumnExp createOwningTableColumnExpList(SelectExp se) {
            return toColumnExp(se, false);
        }

        public override ColumnExp toColumnExp(SelectExp se, bool joinToSuper) {
            if (joinToSuper) {
            	se = SelectExp.createJoinToSuperTable(se, this);
            }
            // Builds a linked chain of ColumnExp objects in cols order and returns its head;
            // lastExp takes setNext's return value to attach the next link.
            ColumnExp first = new ColumnExp(cols[0], se, this);
            SqlExp lastExp = first;
            for (int i = 1, n = cols.Length; i < n; ++i) {
                lastExp = lastExp.setNext(new ColumnExp(cols[i], se, this));
            }
            return first;
        }

        /**
         * Create a ColumnExp to only m2o fk cols to do an IS NULL or IS NOT NULL
         * test for a treatNull=false query.
         */
        public override ColumnExp toColumnExpForNullLiteralCompare(SelectExp se) {
            // Joins to the super table first, then falls back to all columns when no update column
            // list is set.
            se = SelectExp.createJoinToSuperTable(se, this);
            if (mainTableColsForUpdate == null) {
                return toColumnExp(se, true);
            }
            ColumnExp first = new ColumnExp(mainTableColsForUpdate[0],
                    se, this);
            SqlExp lastExp = first;
            for (int i = 1, n = mainTableColsForUpdate.Length; i < n; ++i) {
                lastExp = lastExp.setNext(new ColumnExp(
                        mainTableColsForUpdate[i], se, this));
            }
            return first;
        }

        [com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        public override int setQueryParam(OpenAccess.RT.sql.PreparedStatement ps,
                int firstParam, Object value) {
            // For an OID, the class id goes at firstParam and JdbcOID.setParams fills the key
            // values from the next index; its return becomes the result. For null, setNull is
            // called once for each column, so with 3 columns starting at 5 the result is 8.
            OID oid = (OID)value;
            if (oid != null) {
                ClassMetaData cmd = oid.getClassMetaData();
                if (classIdTranslator.isStringClassIds()) {
                    String scid = classIdTranslator.getStringClassIdForClass(cmd);
                    classIdCol.set(ps, firstParam, scid);
                } else {
                    int cid = classIdTranslator.getIntClassIdForClass(cmd);
                    classIdCol.set(ps, firstParam, cid);
                }
                firstParam = ((JdbcOID) oid).setParams(ps, ++firstParam);
            } else {
                for (int i = 0, n = cols.Length; i < n; ++i) {
                    ps.setNull(firstParam++, cols[i].jdbcType, cols[i].length,
                            cols[i].scale, cols[i].isUnicode);
                }
            }
            return firstParam;
        }

        [com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        public virtual int setData(OpenAccess.RT.sql.PreparedStatement ps,
                int firstParam, OID oid) {
            if (oid != null) {
                // Unlike setQueryParam, the class id is written only when its column is for
                // update, and the keys are bound against refCols; in the null case, columns not
                // for update are skipped, so the parameter count matches the update column list.
                if (classIdCol.isForUpdate()) {
                    ClassMetaData cmd = oid.getClassMetaData();
                    if (classIdTranslator.isStringClassIds()) {
                        String scid = classIdTranslator.getStringClassIdForClass(cmd);
                        classIdCol.set(ps, firstParam++, scid);
                    } else {
                        int cid = classIdTranslator.getIntClassIdForClass(cmd);
                        classIdCol.set(ps, firstParam++, cid);
                    }
                }
                firstParam = ((JdbcOID) oid).setParams(ps, firstParam, refCols);
            } else {
                JdbcColumn[] a = mainTableCols;
                for (int i = 0, n = a.Length; i < n; ++i) {
                    JdbcColumn c = a[i];
                    if (c.isForUpdate()) {
                        ps.setNull(firstParam++, c.jdbcType, c.length,
                                c.scale, c.isUnicode);
                    }
                }
            }
            return firstParam;
        }

        [com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        public virtual OID getData(OpenAccess.RT.sql.ResultSet rs, int firstCol) {
            ClassMetaData cmd;
            // A null string id or an int id of 0 means a null reference, and the key columns are
            // not read.
            if (classIdTranslator.isStringClassIds()) {
                String scid = (String)classIdCol.get(rs,
                        firstCol);
                if (scid == null) {
                    return null;
                }
                cmd = classIdTranslator.getClassForStringClassId(scid);
            } else {
                int cid = classIdCol.getInt(rs, firstCol);
                if (cid == 0) {
                    return null;
                }
                cmd = classIdTranslator.getClassForIntClassId(cid);
            }
            // The flag passed to createOID is true only when the class has no pcSubclasses; the
            // key values are read from the column after the class id, and null is returned if
            // copyKeyFields returns false.
            JdbcOID oid = (JdbcOID)cmd.createOID(cmd.pcSubclasses == null);
            if (oid.copyKeyFields(rs, ++firstCol)) {
                return oid;
            } else {
                return null;
            }
        }

        /**
         * Create an SqlExp that can be used to filter for the target class
         */
		public virtual SqlExp createClassIdMatchExp(SelectExp root, ClassMetaData target) {
            // Compares the class id column with the target class's id given as a literal; an int
            // id is turned into text first. The BinaryOpExp is built with operator code 1.
            SqlExp left = classIdCol.toSqlExp(root);
            String v = classIdTranslator.isStringClassIds()? classIdTranslator.getStringClassIdForClass(target): 
                    java.lang.Integer.toString(classIdTranslator.getIntClassIdForClass(target));
            SqlExp right = new LiteralExp( literalType, v);
			SqlExp ret = new BinaryOpExp(left, 1, right);
			return ret;
		}
	}
}
