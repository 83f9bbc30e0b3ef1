using System;
using com.valvirel.core.common;
using com.valvirel.core.jdbc.fetch;
using com.valvirel.core.jdbc.sql;
using com.valvirel.core.jdbc.sql.exp;
using com.valvirel.core.metadata;
using com.valvirel.core.server;
using com.valvirel.core.util;
using java.util;
namespace com.valvirel.core.jdbc.metadata
{
	/// <summary>
	/// A collection (or array) field. Its values are rows of another table (a link table or
	/// the table of the element class) whose ourPkColumns hold the primary key of the owner;
	/// an ordered collection keeps the position in sequenceColumn. The state holds the values
	/// as an Object[] (OIDs for persistent elements).
	/// </summary>
	public abstract class JdbcCollectionField : JdbcField
	{
		public static readonly Object[] EMPTY = new Object[0];

		/// <summary>The columns of the value table that reference the owner.</summary>
		public JdbcColumn[] ourPkColumns;
		/// <summary>The position of the value in an ordered collection, null if unordered.</summary>
		public JdbcColumn sequenceColumn;

		/// <summary>The table the values of the field are rows of.</summary>
		public abstract JdbcTable getValueTable();

		/// <summary>The columns of the value table the values are read from.</summary>
		public abstract JdbcColumn[] getValueColumns();

		/// <summary>The value read from the value columns from firstCol on.</summary>
		public abstract Object readValue(OpenAccess.RT.sql.ResultSet rs, int firstCol);

		/// <summary>Set the field in state to an empty collection.</summary>
		public virtual void fillStateWithEmpty(State state)
		{
			state.setInternalObjectField(fmd.stateFieldNo, EMPTY);
		}

		/// <summary>
		/// select value columns from value table where owner columns = ? [order by sequence]
		/// </summary>
		public virtual String getFetchSql(SqlDriver sqlDriver)
		{
			CharBuf s = new CharBuf();
			s.append("SELECT ");
			sqlDriver.appendColumnNameList(getValueColumns(), s);
			s.append(" FROM ");
			s.append(getValueTable().name);
			s.append(" WHERE ");
			sqlDriver.appendWhereParams(s, ourPkColumns);
			if (sequenceColumn != null)
			{
				s.append(" ORDER BY ");
				s.append(sequenceColumn.name);
			}
			return s.ToString();
		}

		/// <summary>
		/// Read the values of the field for the owner oids[0] on the connection of the owner's
		/// result and put them in state.
		/// </summary>
		public virtual void fetchSingleFetch(FetchResult fetchResult, StateContainer stateContainer, Object[] oids, State state, SelectExp owningSe, int refLevel, FetchOpData src, FetchGroupField fgField, FetchPlanIF fPlan)
		{
			OpenAccess.RT.sql.Connection con = fetchResult.getResultSet().getStatement().getConnection();
			SqlDriver sqlDriver = getValueTable().sqlDriver;
			OpenAccess.RT.sql.PreparedStatement ps = null;
			OpenAccess.RT.sql.ResultSet rs = null;
			try
			{
				ps = con.prepareStatement(getFetchSql(sqlDriver));
				((JdbcOID)((OID)oids[0]).getAvailableOID()).setParams(ps, 1, ourPkColumns);
				rs = ps.executeQuery();
				ArrayList values = new ArrayList();
				while (rs.next())
				{
					values.add(readValue(rs, 1));
				}
				setStateValues(state, values);
			}
			catch (OpenAccess.RT.sql.SQLException e)
			{
				throw SqlDriver.mapException(sqlDriver, e, "Fetching " + fmd.getQName() + " failed: " + e.getMessage());
			}
			finally
			{
				if (rs != null)
				{
					try
					{
						rs.close();
					}
					catch (OpenAccess.RT.sql.SQLException)
					{
					}
				}
				if (ps != null)
				{
					try
					{
						ps.close();
					}
					catch (OpenAccess.RT.sql.SQLException)
					{
					}
				}
			}
		}

		/// <summary>Put the values read into state, as an Object[].</summary>
		public virtual void setStateValues(State state, ArrayList values)
		{
			state.setInternalObjectField(fmd.stateFieldNo, values.toArray());
		}

		/// <summary>The element class of a collection of persistent instances, null for other values.</summary>
		public virtual ClassMetaData getElementClass()
		{
			return fmd.elementTypeMetaData;
		}

		/// <summary>Read an OID of elementClass from the key columns from firstCol on (null if null).</summary>
		public static OID readOID(ClassMetaData elementClass, OpenAccess.RT.sql.ResultSet rs, int firstCol)
		{
			JdbcOID oid = (JdbcOID)elementClass.createOID(elementClass.pcSubclasses == null);
			return oid.copyKeyFields(rs, firstCol) ? oid : null;
		}

		public override void dump(java.io.PrintStream @out, String indent)
		{
			base.dump(@out, indent);
			@out.println(indent + "  value table " + getValueTable());
		}
	}
}
