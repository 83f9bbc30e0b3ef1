using System;
using com.valvirel.core.common;
using com.valvirel.core.jdbc.sql;
using com.valvirel.core.metadata;
using java.util;
namespace com.valvirel.core.jdbc.metadata
{
	/// <summary>
	/// The JDBC mapping of a persistent class (ClassMetaData.storeClass): its table, the
	/// JdbcField of each of its fields, how subclasses are told apart and how new primary keys
	/// are made. A subclass mapped flat shares the table of its superclass.
	/// </summary>
	public class JdbcClass
	{
		/// <summary>Values of inheritance: subclasses in the superclass table, in own tables, only in own tables.</summary>
		public const int INHERITANCE_FLAT = 1;
		public const int INHERITANCE_VERTICAL = 2;
		public const int INHERITANCE_HORIZONTAL = 3;

		/// <summary>Values of optimisticLocking (as JdbcMetaDataEnums.OPTIMISTIC_LOCKING_ENUM).</summary>
		public const int OPTIMISTIC_LOCKING_NONE = 1;
		public const int OPTIMISTIC_LOCKING_VERSION = 2;
		public const int OPTIMISTIC_LOCKING_TIMESTAMP = 3;
		public const int OPTIMISTIC_LOCKING_CHANGED = 4;

		public ClassMetaData cmd;
		public SqlDriver sqlDriver;
		public JdbcTable table;
		/// <summary>True if the table exists already and is not created with the schema.</summary>
		public bool doNotCreateTable;
		public int inheritance = INHERITANCE_FLAT;
		/// <summary>The value stored in classIdCol for instances of this class (a java.lang.Integer).</summary>
		public Object jdbcClassId;
		/// <summary>The column telling the classes of a hierarchy apart, null if there is one class.</summary>
		public JdbcColumn classIdCol;
		public int optimisticLocking = OPTIMISTIC_LOCKING_NONE;
		/// <summary>The version or timestamp field for optimistic locking, null if none.</summary>
		public JdbcSimpleField optimisticLockingField;
		/// <summary>The field of the datastore primary key column, null for application identity.</summary>
		public JdbcSimpleField datastorePkField;
		/// <summary>The JdbcField of each state field (indexed by stateFieldNo), null for none.</summary>
		public JdbcField[] stateFields;
		/// <summary>The generator of new primary keys, null if the application supplies them.</summary>
		public JdbcKeyGenerator jdbcKeyGenerator;

		public JdbcClass(ClassMetaData cmd, SqlDriver sqlDriver)
		{
			this.cmd = cmd;
			this.sqlDriver = sqlDriver;
		}

		/// <summary>A new OID for an instance of the class.</summary>
		public virtual OID createOID(bool resolved)
		{
			return new JdbcGenericOID(cmd, resolved);
		}

		/// <summary>
		/// Add the table of the class and the link tables of its fields to tables.
		/// </summary>
		public virtual void getTables(HashSet tables)
		{
			if (table != null)
			{
				tables.add(table);
			}
			if (stateFields != null)
			{
				for (int i = 0; i < stateFields.Length; i++)
				{
					JdbcField f = stateFields[i];
					if (f != null && f.fmd.classMetaData == cmd)
					{
						f.getTables(tables);
					}
				}
			}
		}

		/// <summary>The JdbcField of the field named name of this class or a superclass, or null.</summary>
		public virtual JdbcField getJdbcField(String name)
		{
			FieldMetaData f = cmd.getFieldMetaData(name);
			return f == null ? null : (JdbcField)f.storeField;
		}

		public virtual void dump(java.io.PrintStream @out, String indent)
		{
			@out.println(indent + this);
			String i2 = indent + "  ";
			for (int i = 0; stateFields != null && i < stateFields.Length; i++)
			{
				if (stateFields[i] != null)
				{
					stateFields[i].dump(@out, i2);
				}
			}
		}

		public override String ToString()
		{
			return "JdbcClass " + cmd.qname + " table " + (table == null ? null : table.name) + " classId " + jdbcClassId;
		}
	}
}
