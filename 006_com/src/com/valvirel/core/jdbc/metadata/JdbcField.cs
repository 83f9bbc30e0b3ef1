using System;
using com.valvirel.core.common;
using com.valvirel.core.jdbc.fetch;
using com.valvirel.core.jdbc.sql;
using com.valvirel.core.jdbc.sql.exp;
using com.valvirel.core.metadata;
using com.valvirel.core.util;
using java.util;
namespace com.valvirel.core.jdbc.metadata
{
	/// <summary>
	/// The JDBC mapping of a persistent field (FieldMetaData.storeField). The columns of the
	/// field in the table of its class are mainTableCols; those the field writes itself (not
	/// shared with another field) are mainTableColsForUpdate. Subclasses map simple fields,
	/// references and collections; fields without columns in the main table (collections) have
	/// no mainTableCols.
	/// </summary>
	public class JdbcField
	{
		/// <summary>How a referenced table is joined when the field is fetched.</summary>
		public const int USE_JOIN_NO = 1;
		public const int USE_JOIN_INNER = 2;
		public const int USE_JOIN_OUTER = 3;

		public FieldMetaData fmd;
		/// <summary>The table of the class that declares the field.</summary>
		public JdbcTable mainTable;
		public JdbcColumn[] mainTableCols;
		public JdbcColumn[] mainTableColsForUpdate;
		public int useJoin = USE_JOIN_NO;
		/// <summary>True if the field's columns are compared on update for changed optimistic locking.</summary>
		public bool includeForChangedLocking;
		public int stateFieldNo;

		public JdbcField()
		{
		}

		public virtual void setMainTable(JdbcTable table)
		{
			mainTable = table;
		}

		/// <summary>
		/// Set mainTableColsForUpdate from mainTableCols: the columns that are not shared.
		/// </summary>
		public virtual void initMainTableCols()
		{
			if (mainTableCols == null)
			{
				mainTableColsForUpdate = null;
				return;
			}
			ArrayList a = new ArrayList();
			for (int i = 0; i < mainTableCols.Length; i++)
			{
				if (mainTableCols[i].isForUpdate())
				{
					a.add(mainTableCols[i]);
				}
			}
			mainTableColsForUpdate = new JdbcColumn[a.size()];
			a.toArray(mainTableColsForUpdate);
		}

		/// <summary>Add the columns of the field in its class's table to addTo.</summary>
		public virtual void addMainTableCols(ArrayList addTo)
		{
		}

		/// <summary>Name the columns the mapping did not name.</summary>
		public virtual void nameColumns(String tableName, JdbcNameGenerator nameGen)
		{
		}

		/// <summary>Add the tables the field needs besides the main table (link tables).</summary>
		public virtual void getTables(HashSet tables)
		{
		}

		public virtual void dump(java.io.PrintStream @out, String indent)
		{
			@out.println(indent + this);
			String i2 = indent + "  ";
			if (mainTableCols != null)
			{
				for (int i = 0; i < mainTableCols.Length; i++)
				{
					@out.println(i2 + mainTableCols[i]);
				}
			}
		}

		/// <summary>
		/// Append col1=?, col2=? for the columns of the field to an update. Returns true if a
		/// value is written as a literal instead of a parameter (none are here).
		/// </summary>
		public virtual bool appendUpdate(CharBuf s, State state)
		{
			JdbcColumn[] a = mainTableColsForUpdate;
			for (int i = 0; i < a.Length; i++)
			{
				if (i > 0)
				{
					s.append(", ");
				}
				s.append(a[i].name);
				s.append("=?");
			}
			return false;
		}

		/// <summary>Append col1=? and col2=? for the columns of the field to a where clause.</summary>
		public virtual void appendWhere(CharBuf s, SqlDriver sqlDriver)
		{
			sqlDriver.appendWhereParams(s, mainTableColsForUpdate);
		}

		public virtual void appendWhereIsNull(CharBuf s, SqlDriver sqlDriver)
		{
			JdbcColumn[] a = mainTableColsForUpdate;
			for (int i = 0; i < a.Length; i++)
			{
				if (i > 0)
				{
					s.append(" and ");
				}
				s.append(a[i].name);
				s.append(" is null");
			}
		}

		public virtual void appendInsertColumnList(CharBuf s)
		{
			JdbcColumn[] a = mainTableColsForUpdate;
			for (int i = 0; i < a.Length; i++)
			{
				if (i > 0)
				{
					s.append(", ");
				}
				s.append(a[i].name);
			}
		}

		public virtual bool appendInsertValueList(CharBuf s, State state)
		{
			for (int i = 0; i < mainTableColsForUpdate.Length; i++)
			{
				s.append(i > 0 ? ", ?" : "?");
			}
			return false;
		}

		public virtual ColumnExp createOwningTableColumnExpList(SelectExp se)
		{
			return toColumnExp(se, true);
		}

		/// <summary>
		/// Expressions selecting the columns of the field, chained with setNext. With
		/// joinToSuper the table of the declaring class is joined in if it is not that of se.
		/// </summary>
		public virtual ColumnExp toColumnExp(SelectExp se, bool joinToSuper)
		{
			if (mainTableCols == null || mainTableCols.Length == 0)
			{
				throw BindingSupportImpl.getInstance().@internal("Field has no columns: " + fmd.getQName());
			}
			if (joinToSuper)
			{
				se = SelectExp.createJoinToSuperTable(se, this);
			}
			ColumnExp first = new ColumnExp(mainTableCols[0], se, this);
			SqlExp last = first;
			for (int i = 1; i < mainTableCols.Length; i++)
			{
				last = last.setNext(new ColumnExp(mainTableCols[i], se, this));
			}
			return first;
		}

		public virtual ColumnExp toColumnExpForNullLiteralCompare(SelectExp se)
		{
			return toColumnExp(se, true);
		}

		/// <summary>
		/// Set value as the parameter(s) for the columns of the field starting at firstParam.
		/// Returns the next parameter index.
		/// </summary>
		public virtual int setQueryParam(OpenAccess.RT.sql.PreparedStatement ps, int firstParam, Object value)
		{
			mainTableCols[0].set(ps, firstParam, value);
			return firstParam + 1;
		}

		/// <summary>
		/// Add what is needed to fetch the field to spec. The columns of a field in the main
		/// table are read with the main row, so the base adds nothing.
		/// </summary>
		public virtual void prepareFetch(FetchSpec spec, FetchOptions options, SelectExp se, int refLevel, FetchOpData src, FetchGroupField fgField, FetchFieldPath ffPath)
		{
		}

		/// <summary>
		/// Join the table this field leads to onto joinTo and return the select for it. Only
		/// reference and collection fields lead to another table.
		/// </summary>
		public virtual SelectExp addParColJoin(SelectExp joinTo, bool keyJoin)
		{
			throw BindingSupportImpl.getInstance().@internal("Field " + fmd.getQName() + " can not be joined");
		}

		public override String ToString()
		{
			String n = GetType().Name;
			return n + " " + (fmd == null ? "?" : fmd.getQName());
		}
	}
}
