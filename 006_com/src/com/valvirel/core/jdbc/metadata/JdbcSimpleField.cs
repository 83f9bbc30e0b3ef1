using System;
using com.valvirel.core.common;
using com.valvirel.core.jdbc.sql;
using java.util;
namespace com.valvirel.core.jdbc.metadata
{
	/// <summary>
	/// A field stored in one column of the table of its class: primitives, strings, dates,
	/// externalized values, the datastore primary key, the class id and the version.
	/// </summary>
	public class JdbcSimpleField : JdbcField
	{
		public JdbcColumn col;

		public JdbcSimpleField()
		{
		}

		public override void setMainTable(JdbcTable table)
		{
			base.setMainTable(table);
			col.setTable(table);
		}

		public override void initMainTableCols()
		{
			mainTableCols = new JdbcColumn[] { col };
			base.initMainTableCols();
		}

		public override void addMainTableCols(ArrayList addTo)
		{
			addTo.add(col);
		}

		public override void nameColumns(String tableName, JdbcNameGenerator nameGen)
		{
			if (col.name == null)
			{
				col.name = nameGen.generateFieldColumnName(tableName, fmd.name, fmd.primaryKey);
			}
			else
			{
				nameGen.addColumnName(tableName, col.name);
			}
		}

		/// <summary>The value of the field read from column index of rs.</summary>
		public virtual Object getData(OpenAccess.RT.sql.ResultSet rs, int index)
		{
			return col.get(rs, index);
		}

		/// <summary>Set value as parameter index; returns the next parameter index.</summary>
		public virtual int setData(OpenAccess.RT.sql.PreparedStatement ps, int index, Object value)
		{
			col.set(ps, index, value);
			return index + 1;
		}
	}
}
