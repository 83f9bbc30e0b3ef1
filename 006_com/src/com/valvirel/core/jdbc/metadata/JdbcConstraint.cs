using System;
namespace com.valvirel.core.jdbc.metadata
{
	/// <summary>
	/// A foreign key constraint: srcCols of table src reference the primary key of dest.
	/// </summary>
	public class JdbcConstraint
	{
		public String name;
		public JdbcTable src;
		public JdbcColumn[] srcCols;
		public JdbcTable dest;

		public JdbcConstraint()
		{
		}

		public override String ToString()
		{
			System.Text.StringBuilder s = new System.Text.StringBuilder();
			s.Append("constraint ").Append(name).Append(' ').Append(src == null ? null : src.name).Append('(');
			for (int i = 0; srcCols != null && i < srcCols.Length; i++)
			{
				if (i > 0)
				{
					s.Append(", ");
				}
				s.Append(srcCols[i].name);
			}
			return s.Append(") references ").Append(dest == null ? null : dest.name).ToString();
		}
	}
}
