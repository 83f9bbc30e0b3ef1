using System;
using com.valvirel.core.common;
using com.valvirel.core.jdbc.sql.exp;
using com.valvirel.core.metadata;
namespace com.valvirel.core.jdbc.metadata
{
	/// <summary>
	/// A one-to-many collection mapped by the foreign key of a reference field of the element
	/// class (the inverse of the collection): the values are the rows of the element table whose
	/// foreign key holds the owner's primary key.
	/// </summary>
	public class JdbcFKCollectionField : JdbcCollectionField
	{
		/// <summary>The reference field of the element class pointing back to the owner.</summary>
		public JdbcRefField fkField;

		public JdbcFKCollectionField()
		{
		}

		public override JdbcTable getValueTable()
		{
			return fkField.mainTable;
		}

		/// <summary>The primary key of the element table.</summary>
		public override JdbcColumn[] getValueColumns()
		{
			return fkField.mainTable.pk;
		}

		public override Object readValue(OpenAccess.RT.sql.ResultSet rs, int firstCol)
		{
			return readOID(getElementClass(), rs, firstCol);
		}

		/// <summary>
		/// Join the element table on its foreign key to the owner's primary key.
		/// </summary>
		public override SelectExp addParColJoin(SelectExp joinTo, bool keyJoin)
		{
			SelectExp se = new SelectExp();
			se.table = fkField.mainTable;
			se.jdbcField = this;
			se.outer = true;
			joinTo.addJoin(new Join(se, JoinExp.createJoinExp(joinTo.table.pk, joinTo, ourPkColumns, se)));
			return se;
		}
	}
}
