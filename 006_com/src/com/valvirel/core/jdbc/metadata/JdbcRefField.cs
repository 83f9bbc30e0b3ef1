using System;
using com.valvirel.core.common;
using com.valvirel.core.jdbc.sql;
using com.valvirel.core.jdbc.sql.exp;
using com.valvirel.core.metadata;
using java.util;
namespace com.valvirel.core.jdbc.metadata
{
	/// <summary>
	/// A reference to an instance of a persistent class, stored as a foreign key: cols (in the
	/// table of the declaring class) hold the primary key of the referenced row.
	/// </summary>
	public class JdbcRefField : JdbcField
	{
		public ClassMetaData targetClass;
		public JdbcColumn[] cols;
		public JdbcConstraint constraint;
		/// <summary>False if the mapping asks for no foreign key constraint.</summary>
		public bool createConstraint = true;

		public JdbcRefField()
		{
		}

		public virtual JdbcTable getTargetTable()
		{
			return ((JdbcClass)targetClass.storeClass).table;
		}

		public override void setMainTable(JdbcTable table)
		{
			base.setMainTable(table);
			for (int i = 0; i < cols.Length; i++)
			{
				cols[i].setTable(table);
			}
		}

		public override void initMainTableCols()
		{
			mainTableCols = cols;
			base.initMainTableCols();
		}

		public override void addMainTableCols(ArrayList addTo)
		{
			for (int i = 0; i < cols.Length; i++)
			{
				addTo.add(cols[i]);
			}
		}

		public override void nameColumns(String tableName, JdbcNameGenerator nameGen)
		{
			JdbcTable t = getTargetTable();
			String[] names = new String[cols.Length];
			String[] refPkNames = new String[cols.Length];
			for (int i = 0; i < cols.Length; i++)
			{
				names[i] = cols[i].name;
				if (names[i] != null)
				{
					nameGen.addColumnName(tableName, names[i]);
				}
				refPkNames[i] = t.pk[i].name;
			}
			nameGen.generateRefFieldColumnNames(tableName, fmd.name, names, t.name, refPkNames);
			for (int i = 0; i < cols.Length; i++)
			{
				cols[i].name = names[i];
			}
		}

		/// <summary>
		/// Make the foreign key constraint of the field (unless the mapping turned it off) and
		/// add it to the main table.
		/// </summary>
		public virtual void addConstraint(JdbcNameGenerator nameGen)
		{
			if (!createConstraint)
			{
				return;
			}
			JdbcConstraint c = new JdbcConstraint();
			c.src = mainTable;
			c.srcCols = cols;
			c.dest = getTargetTable();
			String[] fkNames = new String[cols.Length];
			for (int i = 0; i < cols.Length; i++)
			{
				fkNames[i] = cols[i].name;
				cols[i].foreignKey = true;
			}
			c.name = nameGen.generateRefConstraintName(mainTable.name, c.dest.name, fkNames);
			constraint = c;
			mainTable.addConstraint(c);
		}

		/// <summary>
		/// Join the table of the referenced class on the foreign key. The join is outer if the
		/// reference may be null.
		/// </summary>
		public override SelectExp addParColJoin(SelectExp joinTo, bool keyJoin)
		{
			joinTo = SelectExp.createJoinToSuperTable(joinTo, this);
			SelectExp se = new SelectExp();
			se.table = getTargetTable();
			se.jdbcField = this;
			se.outer = useJoin == USE_JOIN_OUTER || cols[0].nulls;
			joinTo.addJoin(new Join(se, JoinExp.createJoinExp(cols, joinTo, se.table.pk, se)));
			return se;
		}

		/// <summary>
		/// The OID of the referenced instance read from the columns from firstCol on, or null
		/// if they are null.
		/// </summary>
		public virtual OID getData(OpenAccess.RT.sql.ResultSet rs, int firstCol)
		{
			JdbcOID oid = (JdbcOID)targetClass.createOID(targetClass.pcSubclasses == null);
			return oid.copyKeyFields(rs, firstCol) ? oid : null;
		}

		/// <summary>
		/// Set the key of oid (null for no reference) as the parameters of the columns the field
		/// writes. Returns the next parameter index.
		/// </summary>
		public virtual int setData(OpenAccess.RT.sql.PreparedStatement ps, int firstParam, OID oid)
		{
			JdbcColumn[] a = mainTableColsForUpdate;
			if (oid == null)
			{
				for (int i = 0; i < a.Length; i++)
				{
					ps.setNull(firstParam++, a[i].jdbcType, a[i].length, a[i].scale, a[i].isUnicode);
				}
				return firstParam;
			}
			return ((JdbcOID)oid.getAvailableOID()).setParams(ps, firstParam, a);
		}

		public override int setQueryParam(OpenAccess.RT.sql.PreparedStatement ps, int firstParam, Object value)
		{
			OID oid = (OID)value;
			if (oid == null)
			{
				for (int i = 0; i < cols.Length; i++)
				{
					ps.setNull(firstParam++, cols[i].jdbcType, cols[i].length, cols[i].scale, cols[i].isUnicode);
				}
				return firstParam;
			}
			return ((JdbcOID)oid.getAvailableOID()).setParams(ps, firstParam, cols);
		}

		public override String ToString()
		{
			return base.ToString() + " -> " + (targetClass == null ? "?" : targetClass.qname);
		}
	}
}
