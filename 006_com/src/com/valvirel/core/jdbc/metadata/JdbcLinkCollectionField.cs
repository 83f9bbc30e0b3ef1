using System;
using com.valvirel.core.common;
using com.valvirel.core.jdbc.sql;
using com.valvirel.core.jdbc.sql.exp;
using com.valvirel.core.metadata;
using com.valvirel.core.util;
using java.util;
namespace com.valvirel.core.jdbc.metadata
{
	/// <summary>
	/// A collection stored in a link table: each value is a row holding the owner's primary
	/// key (ourPkColumns), the value (the primary key of a persistent element in valueColumns,
	/// or a simple value in one column) and, for an ordered collection, the position.
	/// </summary>
	public class JdbcLinkCollectionField : JdbcCollectionField
	{
		public JdbcTable linkTable;
		public JdbcColumn[] valueColumns;
		/// <summary>The link table constraints (to the owner and to the element table).</summary>
		public bool createConstraints = true;

		public JdbcLinkCollectionField()
		{
		}

		public override JdbcTable getValueTable()
		{
			return linkTable;
		}

		public override JdbcColumn[] getValueColumns()
		{
			return valueColumns;
		}

		public override Object readValue(OpenAccess.RT.sql.ResultSet rs, int firstCol)
		{
			ClassMetaData ec = getElementClass();
			if (ec != null)
			{
				return readOID(ec, rs, firstCol);
			}
			return valueColumns[0].get(rs, firstCol);
		}

		public override void getTables(HashSet tables)
		{
			tables.add(linkTable);
		}

		/// <summary>
		/// Join the link table on the owner's primary key and, for persistent elements, the
		/// element table on the value columns. Returns the select of the element table (or of the
		/// link table for simple values).
		/// </summary>
		public override SelectExp addParColJoin(SelectExp joinTo, bool keyJoin)
		{
			joinTo = SelectExp.createJoinToSuperTable(joinTo, this);
			SelectExp link = new SelectExp();
			link.table = linkTable;
			link.jdbcField = this;
			link.outer = true;
			joinTo.addJoin(new Join(link, JoinExp.createJoinExp(joinTo.table.pk, joinTo, ourPkColumns, link)));
			ClassMetaData ec = getElementClass();
			if (ec == null)
			{
				return link;
			}
			SelectExp se = new SelectExp();
			se.table = ((JdbcClass)ec.storeClass).table;
			se.jdbcField = this;
			se.outer = true;
			link.addJoin(new Join(se, JoinExp.createJoinExp(valueColumns, link, se.table.pk, se)));
			return se;
		}

		public override void dump(java.io.PrintStream @out, String indent)
		{
			base.dump(@out, indent);
			linkTable.dump(@out, indent + "  ");
		}
	}
}
