using System;
using System.Data.Common;

namespace OpenAccess.RT.Adonet2Generic.Impl
{
	sealed class IADOFactoryHelper
	{
		/// <summary>
		/// Range and overflow errors, and any non-Java exception, become SQL exceptions; Java
		/// exceptions pass through unchanged.
		/// </summary>
		internal static Exception MapException(Exception exc)
		{
			if (exc is ArgumentOutOfRangeException || exc is OverflowException)
			{
				return new OpenAccess.RT.sql.SQLException(exc);
			}

			Type type = typeof(java.lang.Exception);
			if (!type.IsAssignableFrom(exc.GetType()))
				return new OpenAccess.RT.sql.SQLException(exc);
			return exc;
		}

		/// <summary>
		/// A null metadata pattern matches everything.
		/// </summary>
		internal static String Pattern(String p)
		{
			return p == null ? "%" : p;
		}

		/// <summary>
		/// Runs a metadata query on the connection, in its current transaction, with the values bound
		/// as text parameters under the factory's own parameter names, and returns every row, a
		/// database null as null.
		/// </summary>
		internal static System.Collections.ArrayList ReadRows(IADOFactory factory, ConnectionImp conImp, String sql, object[] values)
		{
			System.Data.IDbCommand command = null;
			System.Data.IDataReader rs = null;
			try
			{
				command = conImp.ADO.CreateCommand();
				command.CommandText = sql;
				command.Transaction = conImp.CurrentTransaction;
				for (int i = 0; i < values.Length; i++)
				{
					command.Parameters.Add(factory.CreateParameter(i, values[i] == null ? DBNull.Value : values[i], System.Data.DbType.String, -1));
				}
				rs = command.ExecuteReader();
				System.Collections.ArrayList rows = new System.Collections.ArrayList();
				while (rs.Read())
				{
					object[] row = new object[rs.FieldCount];
					rs.GetValues(row);
					for (int c = 0; c < row.Length; c++)
					{
						if (row[c] == DBNull.Value)
							row[c] = null;
					}
					rows.Add(row);
				}
				return rows;
			}
			catch (Exception exc)
			{
				throw factory.MapException(exc);
			}
			finally
			{
				// Dispose failures are swallowed so that they cannot hide the result or the error.
				try
				{
					if (rs != null)
						rs.Dispose();
					if (command != null)
						command.Dispose();
				}
				catch (Exception)
				{
				}
			}
		}
	}
}
