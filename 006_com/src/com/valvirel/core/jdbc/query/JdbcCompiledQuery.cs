using System;
using com.valvirel.core.jdbc.fetch;
using com.valvirel.core.jdbc.metadata;
using com.valvirel.core.jdbc.sql;
using com.valvirel.core.jdbc.sql.exp;
using com.valvirel.core.jdo;
using com.valvirel.core.jdo.query;
using com.valvirel.core.metadata;
using OpenAccess.RT.sql;

namespace com.valvirel.core.jdbc.query
{
	/// <summary>
	/// A query compiled for a JDBC store (see JdbcQueryCompiler).
	/// An OQL or JDOQL query becomes a FetchSpec whose root select is on the table of the candidate
	/// class and holds the joins, the where clause and the order by list. For a projection the
	/// spec holds one FopGetQueryValue per value selected; for the candidate instances themselves
	/// (isDefaultResult) the storage manager has selectInstances select the key and the fields of
	/// its fetch plan before it takes the SQL (getSql). The parameters are set by setParameters.
	/// A SQL query keeps its text and parameter types; its rows are read with readSqlRow.
	/// </summary>
	public class JdbcCompiledQuery : com.valvirel.core.server.CompiledQuery, FilterExpFactory
	{
		private readonly QueryDetails qd;
		private readonly SqlDriver driver;
		private ClassMetaData cmd;
		private FetchSpec fetchSpec;
		private SqlBuffer sqlBuffer;
		private readonly java.util.ArrayList paramExps = new java.util.ArrayList();
		private readonly java.util.ArrayList projections = new java.util.ArrayList();
		private int paramCount;
		private bool unique;
		private bool sqlQuery;
		private String sqlText;
		private String[] sqlParamTypes;

		public JdbcCompiledQuery(QueryDetails qd, SqlDriver driver)
		{
			this.qd = qd;
			this.driver = driver;
		}

		public virtual QueryDetails getQueryDetails()
		{
			return this.qd;
		}

		public virtual SqlDriver getSqlDriver()
		{
			return this.driver;
		}

		/// <summary>
		/// The candidate class, or for a SQL query the class of its results (null for rows).
		/// </summary>
		public virtual ClassMetaData getCmd()
		{
			return this.cmd;
		}

		public virtual void setCmd(ClassMetaData cmd)
		{
			this.cmd = cmd;
		}

		public virtual FetchSpec getFetchSpec()
		{
			return this.fetchSpec;
		}

		public virtual void setFetchSpec(FetchSpec fetchSpec)
		{
			this.fetchSpec = fetchSpec;
			this.sqlBuffer = new SqlBuffer();
			fetchSpec.setSqlBuffer(this.sqlBuffer);
			fetchSpec.setFilterExpFactory(this);
			fetchSpec.setRootCmdType(this.cmd);
		}

		/// <summary>
		/// The root select, on the table of the candidate class.
		/// </summary>
		public virtual SelectExp getSelectExp()
		{
			return this.fetchSpec == null ? null : this.fetchSpec.getRoot();
		}

		/// <summary>
		/// True when the results are the candidate instances, false for a projection.
		/// </summary>
		public virtual bool isDefaultResult()
		{
			return this.projections.size() == 0;
		}

		public virtual void addProjection(FopGetQueryValue op)
		{
			this.projections.add(op);
		}

		/// <summary>
		/// The ops giving the values of a projection, in the order they are selected.
		/// </summary>
		public virtual FopGetQueryValue[] getProjections()
		{
			FopGetQueryValue[] a = new FopGetQueryValue[this.projections.size()];
			this.projections.toArray(a);
			return a;
		}

		/// <summary>
		/// Makes the select list of a query for the candidate instances: the primary key, the class
		/// id column when the class has subclasses, then the columns of those of fields that are
		/// stored in the tables of the candidate class or its super classes (a super class's own
		/// table is joined). So the fields of the fetch plan come with the first select. Returns the
		/// fields selected, in order; each has as many columns as its JdbcField. Each call makes the
		/// SQL anew, so the select follows the fields asked for at each run.
		/// </summary>
		public virtual FieldMetaData[] selectInstances(FieldMetaData[] fields)
		{
			SelectExp root = getSelectExp();
			JdbcClass jc = (JdbcClass) this.cmd.storeClass;
			java.util.ArrayList exps = new java.util.ArrayList();
			for (int i = 0; i < root.table.pk.Length; i++)
			{
				exps.add(new ColumnExp(root.table.pk[i], root, null));
			}
			if (this.cmd.pcSubclasses != null && jc.classIdCol != null)
			{
				exps.add(new ColumnExp(jc.classIdCol, root, null));
			}
			java.util.ArrayList selected = new java.util.ArrayList();
			for (int i = 0; i < fields.Length; i++)
			{
				FieldMetaData fmd = fields[i];
				JdbcField jf = fmd.storeField as JdbcField;
				if (fmd.primaryKey || jf == null || jf.mainTableCols == null || !fmd.classMetaData.isAncestorOrSelf(this.cmd))
				{
					continue;
				}
				SelectExp se = SelectExp.createJoinToSuperTable(root, jf);
				for (int c = 0; c < jf.mainTableCols.Length; c++)
				{
					exps.add(new ColumnExp(jf.mainTableCols[c], se, jf));
				}
				selected.add(fmd);
			}
			SqlExp last = null;
			for (int i = 0; i < exps.size(); i++)
			{
				SqlExp e = (SqlExp) exps.get(i);
				if (last == null)
				{
					root.selectList = e;
				}
				else
				{
					last.setNext(e);
				}
				last = e;
			}
			// The SQL is made again for the new select list; a select for instances has no ops of
			// its own to keep.
			setFetchSpec(new FetchSpec(root, this.driver));
			FieldMetaData[] a = new FieldMetaData[selected.size()];
			selected.toArray(a);
			return a;
		}

		/// <summary>
		/// True when the query gives one result rather than a list: asked for, or an aggregate.
		/// </summary>
		public virtual bool isUnique()
		{
			return this.unique;
		}

		public virtual void setUnique(bool unique)
		{
			this.unique = unique;
		}

		/// <summary>
		/// Number of parameter values the query needs.
		/// </summary>
		public virtual int getParamCount()
		{
			return this.paramCount;
		}

		public virtual void setParamCount(int paramCount)
		{
			this.paramCount = paramCount;
		}

		/// <summary>
		/// Records a parameter marker of the SQL; setParameters sets its value.
		/// </summary>
		public virtual void addParamExp(ParamExp pe)
		{
			this.paramExps.add(pe);
		}

		public virtual bool isSqlQuery()
		{
			return this.sqlQuery;
		}

		/// <summary>
		/// Makes this a SQL query: text is sent as it is, with one ? per entry of paramTypes (the
		/// declared type names, null entries for undeclared ones).
		/// </summary>
		public virtual void setSqlQuery(String text, String[] paramTypes)
		{
			this.sqlQuery = true;
			this.sqlText = text;
			this.sqlParamTypes = paramTypes;
			this.paramCount = paramTypes.Length;
		}

		/// <summary>
		/// The SQL sent to the database. For an OQL or JDOQL query the fetch spec is finished first,
		/// so the storage manager adds its ops before this is called. forCount gives the count of
		/// the results instead, forUpdate locks the rows read.
		/// </summary>
		public virtual String getSql(bool forUpdate, bool forCount)
		{
			if (this.sqlQuery)
			{
				return this.sqlText;
			}
			this.fetchSpec.finish(0);
			this.fetchSpec.generateSQL();
			return this.sqlBuffer.getSql(this.driver, forUpdate, forCount);
		}

		/// <summary>
		/// What the query sends to the database.
		/// </summary>
		public virtual com.valvirel.core.common.query.QueryPlan getQueryPlan()
		{
			String sql = getSql(false, false);
			String description;
			if (this.sqlQuery)
			{
				description = "SQL query" + (this.cmd == null ? "" : " for " + this.cmd.qname);
			}
			else
			{
				description = (isDefaultResult() ? "instances of " : "values of ") + this.cmd.qname + (this.unique ? ", unique" : "");
			}
			return new com.valvirel.core.common.query.QueryPlan(sql, description);
		}

		/// <summary>
		/// Sets the parameter values on ps, from the first parameter on. A parameter that declared
		/// wildcards has '*' and '?' turned into '%' and '_'. A parameter compared with a reference
		/// takes the OID of the instance (the query converts instances to their OIDs); a parameter
		/// compared with a column is set through the column's converter.
		/// </summary>
		public virtual void setParameters(PreparedStatement ps, Object[] values)
		{
			if (this.sqlQuery)
			{
				for (int i = 0; i < this.sqlParamTypes.Length; i++)
				{
					setValue(ps, i + 1, values[i], null);
				}
				return;
			}
			// The values go in the order the markers appear in the SQL.
			ParamExp[] a = new ParamExp[this.paramExps.size()];
			this.paramExps.toArray(a);
			System.Array.Sort(a, new MarkerOrder());
			int index = 1;
			for (int i = 0; i < a.Length; i++)
			{
				QueryParamUsage usage = (QueryParamUsage) a[i].usage;
				Object value = values[usage.param.getIndex()];
				if (value is String)
				{
					String s = (String) value;
					if (usage.param.washRequired())
					{
						s = s.Replace('*', '%').Replace('?', '_');
					}
					if (usage.mod == 1)
					{
						s = s + "%";
					}
					else if (usage.mod == 2)
					{
						s = "%" + s;
					}
					value = s;
				}
				if (value is JdbcOID && usage.col != null)
				{
					index = ((JdbcOID) value).setParams(ps, index, new JdbcColumn[] { usage.col });
				}
				else
				{
					setValue(ps, index++, value, usage.col);
				}
			}
		}

		private static void setValue(PreparedStatement ps, int index, Object value, JdbcColumn col)
		{
			if (col != null)
			{
				col.set(ps, index, value);
			}
			else if (value == null)
			{
				ps.setNull(index, Types.VARCHAR, 0, 0, false);
			}
			else
			{
				ps.setObject(index, value, sqlType(value), 0);
			}
		}

		/// <summary>
		/// The SQL type a value without a column of its own is sent as, from its .NET type.
		/// </summary>
		private static int sqlType(Object value)
		{
			if (value is String) return Types.VARCHAR;
			if (value is int) return Types.INTEGER;
			if (value is long) return Types.BIGINT;
			if (value is short) return Types.SMALLINT;
			if (value is sbyte || value is byte) return Types.TINYINT;
			if (value is bool) return Types.BIT;
			if (value is double) return Types.DOUBLE;
			if (value is float) return Types.REAL;
			if (value is decimal) return Types.DECIMAL;
			if (value is DateTime) return Types.TIMESTAMP;
			if (value is char) return Types.CHAR;
			if (value is byte[] || value is sbyte[]) return Types.VARBINARY;
			return Types.VARCHAR;
		}

		private sealed class MarkerOrder : System.Collections.IComparer
		{
			public int Compare(Object x, Object y)
			{
				return ((ParamExp) x).firstCharIndex - ((ParamExp) y).firstCharIndex;
			}
		}

		/// <summary>
		/// One row of a SQL query: the value of its single column, or an array of the values of
		/// all columns.
		/// </summary>
		public virtual Object readSqlRow(ResultSet rs)
		{
			int n = rs.getMetaData().getColumnCount();
			if (n == 1)
			{
				return rs.getObject(1);
			}
			Object[] row = new Object[n];
			for (int i = 0; i < n; i++)
			{
				row[i] = rs.getObject(i + 1);
			}
			return row;
		}

		/// <summary>
		/// A copy of the root select with its joins and where clause, without select list or
		/// ordering.
		/// </summary>
		public virtual SelectExp createFilterExp()
		{
			SelectExp c = (SelectExp) SqlExp.createClone(this.fetchSpec.getRoot(), new java.util.HashMap());
			c.selectList = null;
			c.orderByList = null;
			return c;
		}

		public override String ToString()
		{
			return "JdbcCompiledQuery " + this.qd;
		}
	}
}
