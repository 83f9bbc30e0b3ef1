using System;
using com.valvirel.core.jdbc.sql;
using com.valvirel.core.util;
namespace com.valvirel.core.jdbc.metadata
{
	/// <summary>
	/// A table: its columns, primary key, foreign key constraints and indexes. Tables sort by
	/// name.
	/// </summary>
	public class JdbcTable : java.lang.Comparable
	{
		public String name;
		public JdbcColumn[] cols;
		public JdbcColumn[] pk;
		public String pkConstraintName;
		public JdbcConstraint[] constraints;
		public JdbcIndex[] indexes;
		public String comment;
		/// <summary>The driver of the database the table is in; generates its SQL.</summary>
		public SqlDriver sqlDriver;

		public JdbcTable()
		{
		}

		public virtual int compareTo(Object o)
		{
			return String.CompareOrdinal(name, ((JdbcTable)o).name);
		}

		/// <summary>
		/// Set the columns, making this their table.
		/// </summary>
		public virtual void setCols(JdbcColumn[] cols)
		{
			this.cols = cols;
			for (int i = 0; i < cols.Length; i++)
			{
				cols[i].setTable(this);
			}
		}

		/// <summary>
		/// Set the primary key columns and flag them pk and not null.
		/// </summary>
		public virtual void setPk(JdbcColumn[] pk)
		{
			this.pk = pk;
			for (int i = 0; i < pk.Length; i++)
			{
				pk[i].pk = true;
				pk[i].nulls = false;
			}
		}

		/// <summary>
		/// All the columns as a List (in table order).
		/// </summary>
		public virtual java.util.List getColumnList()
		{
			java.util.ArrayList a = new java.util.ArrayList();
			if (cols != null)
			{
				for (int i = 0; i < cols.Length; i++)
				{
					a.add(cols[i]);
				}
			}
			return a;
		}

		/// <summary>
		/// The columns a create table statement lists: every column but the shared ones, which
		/// another column of the same name already creates.
		/// </summary>
		public virtual JdbcColumn[] getColsForCreateTable()
		{
			java.util.ArrayList a = new java.util.ArrayList();
			for (int i = 0; i < cols.Length; i++)
			{
				if (!cols[i].isShared())
				{
					a.add(cols[i]);
				}
			}
			JdbcColumn[] ans = new JdbcColumn[a.size()];
			a.toArray(ans);
			return ans;
		}

		/// <summary>
		/// The column with the given name (case insensitive) or null.
		/// </summary>
		public virtual JdbcColumn findCol(String colName)
		{
			if (cols != null)
			{
				for (int i = 0; i < cols.Length; i++)
				{
					if (String.Compare(cols[i].name, colName, StringComparison.OrdinalIgnoreCase) == 0)
					{
						return cols[i];
					}
				}
			}
			return null;
		}

		public virtual bool isInPrimaryKey(String colName)
		{
			if (pk != null)
			{
				for (int i = 0; i < pk.Length; i++)
				{
					if (String.Compare(pk[i].name, colName, StringComparison.OrdinalIgnoreCase) == 0)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Append the primary key column names separated by commas.
		/// </summary>
		public virtual void appendInsertPKColumnList(CharBuf s)
		{
			for (int i = 0; i < pk.Length; i++)
			{
				if (i > 0)
				{
					s.append(", ");
				}
				s.append(pk[i].name);
			}
		}

		/// <summary>
		/// Append pk1 = ? and pk2 = ? ... for the primary key columns.
		/// </summary>
		public virtual void appendWherePK(CharBuf s)
		{
			sqlDriver.appendWhereParams(s, pk);
		}

		/// <summary>
		/// Add a constraint; the array grows by one.
		/// </summary>
		public virtual void addConstraint(JdbcConstraint c)
		{
			if (constraints == null)
			{
				constraints = new JdbcConstraint[] { c };
			}
			else
			{
				JdbcConstraint[] a = new JdbcConstraint[constraints.Length + 1];
				Array.Copy(constraints, 0, a, 0, constraints.Length);
				a[constraints.Length] = c;
				constraints = a;
			}
		}

		/// <summary>
		/// Add an index unless one on the same columns is there already.
		/// </summary>
		public virtual void addIndex(JdbcIndex idx)
		{
			if (indexes == null)
			{
				indexes = new JdbcIndex[] { idx };
				return;
			}
			for (int i = 0; i < indexes.Length; i++)
			{
				if (indexes[i].Equals(idx))
				{
					return;
				}
			}
			JdbcIndex[] a = new JdbcIndex[indexes.Length + 1];
			Array.Copy(indexes, 0, a, 0, indexes.Length);
			a[indexes.Length] = idx;
			indexes = a;
		}

		public virtual void dump(java.io.PrintStream @out, String indent)
		{
			@out.println(indent + this);
			for (int i = 0; cols != null && i < cols.Length; i++)
			{
				@out.println(indent + "  " + cols[i]);
			}
			for (int i = 0; constraints != null && i < constraints.Length; i++)
			{
				@out.println(indent + "  " + constraints[i]);
			}
			for (int i = 0; indexes != null && i < indexes.Length; i++)
			{
				@out.println(indent + "  " + indexes[i]);
			}
		}

		public override String ToString()
		{
			return "table " + name;
		}
	}
}
