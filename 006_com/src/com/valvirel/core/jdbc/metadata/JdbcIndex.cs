using System;
namespace com.valvirel.core.jdbc.metadata
{
	/// <summary>
	/// An index on columns of a table.
	/// </summary>
	public class JdbcIndex
	{
		public String name;
		public JdbcColumn[] cols;
		public bool unique;
		public bool clustered;
		public String comment;

		public JdbcIndex()
		{
		}

		/// <summary>
		/// Set the columns, marking each as part of an index.
		/// </summary>
		public virtual void setCols(JdbcColumn[] cols)
		{
			this.cols = cols;
			for (int i = 0; i < cols.Length; i++)
			{
				cols[i].partOfIndex = true;
			}
		}

		/// <summary>
		/// Indexes are equal when they have the same columns in the same order.
		/// </summary>
		public override bool Equals(Object o)
		{
			JdbcIndex x = o as JdbcIndex;
			if (x == null || cols == null || x.cols == null || x.cols.Length != cols.Length)
			{
				return false;
			}
			for (int i = 0; i < cols.Length; i++)
			{
				if (x.cols[i] != cols[i])
				{
					return false;
				}
			}
			return true;
		}

		public override int GetHashCode()
		{
			int h = 0;
			if (cols != null)
			{
				for (int i = 0; i < cols.Length; i++)
				{
					h = h * 31 + (cols[i].name == null ? 0 : cols[i].name.GetHashCode());
				}
			}
			return h;
		}

		public override String ToString()
		{
			System.Text.StringBuilder s = new System.Text.StringBuilder();
			s.Append(unique ? "unique index " : "index ").Append(name).Append(" (");
			for (int i = 0; cols != null && i < cols.Length; i++)
			{
				if (i > 0)
				{
					s.Append(", ");
				}
				s.Append(cols[i].name);
			}
			return s.Append(')').ToString();
		}
	}
}
