using System;
using System.Text;
namespace com.valvirel.core.jdbc.sql
{
	/// <summary>
	/// The default naming: words of camel case names become lower case words joined by '_'
	/// ("OrderLine" gives "order_line"), datastore primary keys are table_id, link tables are
	/// table_field. A name longer than the limit of the database is cut and, like any name in
	/// use already, made unique with a number suffix.
	/// </summary>
	public class DefaultJdbcNameGenerator : JdbcNameGenerator
	{
		private String databaseType;
		private int maxColumnNameLength = 30;
		private int maxTableNameLength = 30;
		private int maxConstraintNameLength = 30;
		private int maxIndexNameLength = 30;
		/// <summary>Lower case table names in use.</summary>
		private java.util.HashSet tableNames = new java.util.HashSet();
		/// <summary>Lower case table name to the HashSet of its lower case column names.</summary>
		private java.util.HashMap columnNames = new java.util.HashMap();
		/// <summary>Lower case constraint and index names in use (one name space in most databases).</summary>
		private java.util.HashSet constraintNames = new java.util.HashSet();

		public DefaultJdbcNameGenerator()
		{
		}

		public virtual void setDatabaseType(String databaseType)
		{
			this.databaseType = databaseType;
		}

		public virtual String getDatabaseType()
		{
			return databaseType;
		}

		public virtual void setMaxColumnNameLength(int n)
		{
			maxColumnNameLength = n;
		}

		public virtual void setMaxTableNameLength(int n)
		{
			maxTableNameLength = n;
		}

		public virtual void setMaxConstraintNameLength(int n)
		{
			maxConstraintNameLength = n;
		}

		public virtual void setMaxIndexNameLength(int n)
		{
			maxIndexNameLength = n;
		}

		public virtual void addTableName(String name)
		{
			tableNames.add(name.ToLowerInvariant());
		}

		public virtual void addColumnName(String tableName, String columnName)
		{
			getColumnSet(tableName).add(columnName.ToLowerInvariant());
		}

		public virtual bool isColumnInUse(String tableName, String columnName)
		{
			return getColumnSet(tableName).contains(columnName.ToLowerInvariant());
		}

		private java.util.HashSet getColumnSet(String tableName)
		{
			String k = tableName.ToLowerInvariant();
			java.util.HashSet s = (java.util.HashSet)columnNames.get(k);
			if (s == null)
			{
				s = new java.util.HashSet();
				columnNames.put(k, s);
			}
			return s;
		}

		/// <summary>
		/// "OrderLine" and "orderLine" give "order_line"; a leading '_' (or "m_") is dropped and
		/// characters that cannot be in a name become '_'.
		/// </summary>
		public virtual String toDbName(String name)
		{
			if (name.StartsWith("m_", StringComparison.Ordinal) && name.Length > 2)
			{
				name = name.Substring(2);
			}
			name = name.TrimStart('_');
			StringBuilder sb = new StringBuilder(name.Length + 8);
			for (int i = 0; i < name.Length; i++)
			{
				char c = name[i];
				if (Char.IsUpper(c))
				{
					// A new word starts at an upper case letter after a lower case one or a digit,
					// or before a lower case one in a run of capitals ("XMLFile" gives "xml_file").
					bool prevLower = i > 0 && (Char.IsLower(name[i - 1]) || Char.IsDigit(name[i - 1]));
					bool nextLower = i > 0 && i + 1 < name.Length && Char.IsUpper(name[i - 1]) && Char.IsLower(name[i + 1]);
					if ((prevLower || nextLower) && sb.Length > 0 && sb[sb.Length - 1] != '_')
					{
						sb.Append('_');
					}
					sb.Append(Char.ToLowerInvariant(c));
				}
				else if (Char.IsLetterOrDigit(c))
				{
					sb.Append(c);
				}
				else
				{
					sb.Append('_');
				}
			}
			return sb.Length == 0 ? "x" : sb.ToString();
		}

		/// <summary>
		/// Cut name to max characters and, while used contains it, replace its end with a number
		/// (name, name2, name3 ...).
		/// </summary>
		private static String makeUnique(String name, int max, java.util.Set used)
		{
			String n = name.Length > max ? name.Substring(0, max) : name;
			for (int i = 2; used.contains(n.ToLowerInvariant()); i++)
			{
				String suffix = i.ToString(System.Globalization.CultureInfo.InvariantCulture);
				String b = name.Length + suffix.Length > max ? name.Substring(0, max - suffix.Length) : name;
				n = b + suffix;
			}
			used.add(n.ToLowerInvariant());
			return n;
		}

		private String column(String tableName, String name)
		{
			return makeUnique(name, maxColumnNameLength, getColumnSet(tableName));
		}

		public virtual String generateClassTableName(String className)
		{
			int i = className.LastIndexOf('.');
			String n = toDbName(i < 0 ? className : className.Substring(i + 1));
			// A nested class name ("Outer+Inner") keeps both parts.
			return makeUnique(n, maxTableNameLength, tableNames);
		}

		public virtual String generateDatastorePKName(String tableName)
		{
			return column(tableName, tableName + "_id");
		}

		public virtual String generateClassIdColumnName(String tableName)
		{
			return column(tableName, "jdo_class");
		}

		public virtual String generateVersionColumnName(String tableName)
		{
			return column(tableName, "jdo_version");
		}

		public virtual String generateFieldColumnName(String tableName, String fieldName, bool primaryKey)
		{
			return column(tableName, toDbName(fieldName));
		}

		public virtual void generateRefFieldColumnNames(String tableName, String fieldName, String[] columnNames, String refTableName, String[] refPkNames)
		{
			String f = toDbName(fieldName);
			for (int i = 0; i < columnNames.Length; i++)
			{
				if (columnNames[i] != null)
				{
					continue;
				}
				// A single column is field_id, several are field_ followed by the referenced
				// column ("customer_id", "order_order_no").
				columnNames[i] = column(tableName, columnNames.Length == 1 ? f + "_id" : f + "_" + refPkNames[i]);
			}
		}

		public virtual void generatePolyRefFieldColumnNames(String tableName, String fieldName, String[] columnNames)
		{
			String f = toDbName(fieldName);
			for (int i = 0; i < columnNames.Length; i++)
			{
				if (columnNames[i] != null)
				{
					continue;
				}
				columnNames[i] = column(tableName, i == 0 ? f + "_class" : (columnNames.Length == 2 ? f + "_id" : f + "_id" + i));
			}
		}

		public virtual String generateLinkTableName(String tableName, String fieldName, String valueTableName)
		{
			return makeUnique(tableName + "_" + toDbName(fieldName), maxTableNameLength, tableNames);
		}

		public virtual void generateLinkTableMainRefNames(String linkTableName, String mainTableName, String[] mainPkNames, String[] columnNames)
		{
			for (int i = 0; i < columnNames.Length; i++)
			{
				if (columnNames[i] == null)
				{
					columnNames[i] = column(linkTableName, mainPkNames[i]);
				}
			}
		}

		public virtual void generateLinkTableValueRefNames(String linkTableName, String valueTableName, String[] valuePkNames, String[] columnNames)
		{
			for (int i = 0; i < columnNames.Length; i++)
			{
				if (columnNames[i] == null)
				{
					// The owner columns are named first, so a self reference gets value_ names.
					String n = valuePkNames[i];
					columnNames[i] = column(linkTableName, isColumnInUse(linkTableName, n) ? valueTableName + "_" + n : n);
				}
			}
		}

		public virtual String generateLinkTableValueName(String linkTableName, bool key)
		{
			return column(linkTableName, key ? "mapkey" : "val");
		}

		public virtual String generateLinkTableSequenceName(String linkTableName)
		{
			return column(linkTableName, "seq");
		}

		public virtual String generatePkConstraintName(String tableName)
		{
			return makeUnique("pk_" + tableName, maxConstraintNameLength, constraintNames);
		}

		public virtual String generateRefConstraintName(String tableName, String refTableName, String[] fkNames)
		{
			return makeUnique("ref_" + tableName + "_" + refTableName, maxConstraintNameLength, constraintNames);
		}

		public virtual String generateIndexName(String tableName, String[] columnNames)
		{
			StringBuilder sb = new StringBuilder("idx_").Append(tableName);
			for (int i = 0; i < columnNames.Length; i++)
			{
				sb.Append('_').Append(columnNames[i]);
			}
			return makeUnique(sb.ToString(), maxIndexNameLength, constraintNames);
		}
	}
}
