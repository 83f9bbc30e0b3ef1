using System;
using com.valvirel.core.common;
using com.valvirel.core.jdbc.metadata;
using com.valvirel.core.jdbc.sql;
using com.valvirel.core.util;
using OpenAccess.RT.sql;

namespace com.valvirel.core.jdbc
{
	/// <summary>
	/// The default key generator (HIGHLOW): a table (voa_keygen) holds, per class table, the
	/// last key value handed out. A generator takes grabSize values at a time with one UPDATE
	/// of its row, on a connection of its own that is committed at once, and hands them out from
	/// memory. When the row is missing it is created with the highest key in the class table
	/// (or start when the table is empty) as the last value.
	/// </summary>
	public class HighLowJdbcKeyGenerator : JdbcKeyGenerator
	{
		/// <summary>The settings of the generator (ext.db-key-generator.*).</summary>
		public class Args
		{
			public String tableName = "voa_keygen";
			public String keyColumnName = "table_name";
			public int keyColumnLength = 64;
			public String valueColumnName = "last_used_id";
			public String pkConstraint;
			public int grabSize = 10;
			public int start = 0;
			public bool createTable = true;

			public virtual void setTableName(String s) { tableName = s; }
			public virtual void setKeyColumnName(String s) { keyColumnName = s; }
			public virtual void setKeyColumnLength(int n) { keyColumnLength = n; }
			public virtual void setValueColumnName(String s) { valueColumnName = s; }
			public virtual void setPkConstraint(String s) { pkConstraint = s; }
			public virtual void setGrabSize(int n) { grabSize = n; }
			public virtual void setStart(int n) { start = n; }
			public virtual void setCreateTable(bool b) { createTable = b; }
		}

		private readonly Args args;
		private readonly String tableKey;
		private readonly SqlDriver sqlDriver;
		private long next;
		private long last = -1;

		public HighLowJdbcKeyGenerator(String className, JdbcTable classTable, Args args)
		{
			if (classTable.pk.Length != 1)
			{
				throw BindingSupportImpl.getInstance().illegalArgument("Cannot use the HIGHLOW key generator on a table with " + classTable.pk.Length + " primary key columns: " + classTable.name + " (" + className + ")");
			}
			this.args = args;
			this.tableKey = classTable.name;
			this.sqlDriver = classTable.sqlDriver;
		}

		/// <summary>Adds the key table to set unless it is not to be created.</summary>
		public virtual void addKeyGenTables(java.util.HashSet set, JdbcMetaDataBuilder mdb)
		{
			if (!args.createTable)
			{
				return;
			}
			java.util.Iterator it = set.iterator();
			while (it.hasNext())
			{
				if (((JdbcTable) it.next()).name.Equals(args.tableName, StringComparison.OrdinalIgnoreCase))
				{
					return;
				}
			}
			set.add(createKeyTable(sqlDriver, mdb.getNameGenerator()));
		}

		private JdbcTable createKeyTable(SqlDriver sqlDriver, JdbcNameGenerator nameGen)
		{
			JdbcTable t = new JdbcTable();
			t.name = args.tableName;
			t.sqlDriver = sqlDriver;
			t.pkConstraintName = args.pkConstraint != null ? args.pkConstraint : nameGen.generatePkConstraintName(t.name);
			JdbcColumn key = column(sqlDriver, args.keyColumnName, Types.VARCHAR, args.keyColumnLength);
			key.pk = true;
			JdbcColumn value = column(sqlDriver, args.valueColumnName, Types.INTEGER, 0);
			key.setTable(t);
			value.setTable(t);
			t.setCols(new JdbcColumn[] { key, value });
			t.setPk(new JdbcColumn[] { key });
			return t;
		}

		private static JdbcColumn column(SqlDriver sqlDriver, String name, int jdbcType, int length)
		{
			JdbcColumn c = new JdbcColumn();
			JdbcTypeMapping m = sqlDriver.getTypeMapping(jdbcType);
			c.name = name;
			c.jdbcType = jdbcType;
			c.sqlType = m.getSqlType();
			c.length = length > 0 ? length : Math.Max(m.getLength(), 0);
			c.scale = Math.Max(m.getScale(), 0);
			c.nulls = false;
			c.equalityTest = true;
			return c;
		}

		public virtual bool isPostInsertGenerator()
		{
			return false;
		}

		public virtual bool needsExtraPkDuringInsert()
		{
			return false;
		}

		public virtual bool isAutoIncPostInsertGenerator()
		{
			return false;
		}

		public virtual String getPostInsertSQLSuffix(JdbcTable classTable)
		{
			return null;
		}

		public virtual void generatePrimaryKeyPost(String className, JdbcTable classTable, Object[] data, Connection con, Statement stat)
		{
			throw BindingSupportImpl.getInstance().@internal("generatePrimaryKeyPost called for the pre insert HIGHLOW key generator");
		}

		public virtual void init(String className, JdbcTable classTable, Connection con)
		{
		}

		public virtual bool isRequiresOwnConnection()
		{
			return true;
		}

		/// <summary>Puts the next key into data[0], grabbing more values from the key table when
		/// those in memory are used up.</summary>
		public virtual void generatePrimaryKeyPre(String className, JdbcTable classTable, int newObjectCount, Object[] data, Connection con)
		{
			lock (this)
			{
				if (next > last)
				{
					grab(classTable, Math.Max(args.grabSize, newObjectCount), con);
				}
				data[0] = toColumnType(classTable.pk[0], next++);
			}
		}

		private static Object toColumnType(JdbcColumn col, long value)
		{
			if (col.javaType == null)
			{
				return value;
			}
			Type t = col.javaType.ToType();
			if (t == typeof(long) || t == typeof(Object))
			{
				return value;
			}
			return Convert.ChangeType(value, t);
		}

		/// <summary>
		/// Takes count values: reads the last used value of the class table's row and moves it
		/// on by count, retried if another process moved it in between.
		/// </summary>
		private void grab(JdbcTable classTable, int count, Connection con)
		{
			for (int attempt = 0; attempt < 10; attempt++)
			{
				long current;
				String select = "SELECT " + args.valueColumnName + " FROM " + args.tableName + " WHERE " + args.keyColumnName + " = ?";
				PreparedStatement ps = con.prepareStatement(select);
				ResultSet rs = null;
				bool found;
				try
				{
					ps.setString(1, tableKey, false, args.keyColumnLength);
					rs = ps.executeQuery();
					found = rs.next();
					current = found ? rs.getLong(1) : 0;
				}
				finally
				{
					if (rs != null)
					{
						rs.close();
					}
					ps.close();
				}
				if (!found)
				{
					current = Math.Max(maxKey(classTable, con), args.start - 1);
					String insert = "INSERT INTO " + args.tableName + " (" + args.keyColumnName + ", " + args.valueColumnName + ") VALUES (?, ?)";
					ps = con.prepareStatement(insert);
					try
					{
						ps.setString(1, tableKey, false, args.keyColumnLength);
						ps.setLong(2, current + count);
						ps.executeUpdate();
					}
					finally
					{
						ps.close();
					}
					next = current + 1;
					last = current + count;
					return;
				}
				String update = "UPDATE " + args.tableName + " SET " + args.valueColumnName + " = ? WHERE " + args.keyColumnName + " = ? AND " + args.valueColumnName + " = ?";
				ps = con.prepareStatement(update);
				int changed;
				try
				{
					ps.setLong(1, current + count);
					ps.setString(2, tableKey, false, args.keyColumnLength);
					ps.setLong(3, current);
					changed = ps.executeUpdate();
				}
				finally
				{
					ps.close();
				}
				if (changed == 1)
				{
					next = current + 1;
					last = current + count;
					return;
				}
			}
			throw BindingSupportImpl.getInstance().datastore("Could not reserve primary key values for " + classTable.name + " in " + args.tableName);
		}

		/// <summary>The highest key in the class table, 0 if it is empty.</summary>
		private static long maxKey(JdbcTable classTable, Connection con)
		{
			PreparedStatement ps = con.prepareStatement("SELECT MAX(" + classTable.pk[0].name + ") FROM " + classTable.name);
			ResultSet rs = null;
			try
			{
				rs = ps.executeQuery();
				return rs.next() ? rs.getLong(1) : 0;
			}
			finally
			{
				if (rs != null)
				{
					rs.close();
				}
				ps.close();
			}
		}

		/// <summary>Creates HIGHLOW generators with the settings of their Args bean.</summary>
		public class Factory : JdbcKeyGeneratorFactory
		{
			public Factory()
			{
			}

			public virtual Object createArgsBean()
			{
				return new Args();
			}

			public virtual JdbcKeyGenerator createJdbcKeyGenerator(String className, JdbcTable classTable, Object args)
			{
				return new HighLowJdbcKeyGenerator(className, classTable, args == null ? new Args() : (Args) args);
			}
		}
	}
}
