using System;
using OpenAccess.Reflect;
using com.valvirel.core.common;
using com.valvirel.core.jdbc.metadata;
using com.valvirel.core.metadata;
using com.valvirel.core.metadata.parser;
namespace com.valvirel.core.jdbc
{
	/// <summary>
	/// Makes the columns of a reference that may point to instances of several classes (an
	/// interface or Object field): a class id column and the key columns of the referenced
	/// instance. The key columns are copies of the primary key of the referenced classes, which
	/// must all have the same key columns types; the class id column holds the class ids of
	/// the classes (ClassMetaData.classId).
	/// </summary>
	public class JdbcPolyRefMetaDataBuilder
	{
		private readonly JdbcColumn classIdCol;
		private readonly JdbcColumn[] pkCols;
		private readonly JdbcColumn[] cols;
		private readonly ClassIdTranslator classIdTranslator;

		public JdbcPolyRefMetaDataBuilder(JdbcMetaDataBuilder mdb, JdoField context, String fieldName, JdoExtension[] extensions, JdbcPolyRefField field)
		{
			JdbcMappingResolver r = mdb.getMappingResolver();
			ModelMetaData jmd = mdb.getJmd();
			Class type = field.fmd.type;
			JdbcColumn[] pk = null;
			for (int i = 0; i < jmd.classes.Length; i++)
			{
				ClassMetaData cmd = jmd.classes[i];
				if (cmd.pcSuperMetaData != null || !type.isAssignableFrom(cmd.cls) || cmd.storeClass == null)
				{
					continue;
				}
				JdbcColumn[] p = ((JdbcClass)cmd.storeClass).table.pk;
				if (pk == null)
				{
					pk = p;
				}
				else if (!sameKey(pk, p))
				{
					throw BindingSupportImpl.getInstance().runtime("The classes " + field.fmd.getQName() + " may reference have different primary keys\n" + (context == null ? "" : context.getContext()));
				}
			}
			if (pk == null)
			{
				// No class to copy the key from: a datastore identity key.
				JdbcColumn c = new JdbcColumn(r.resolveMapping(classOf(typeof(long))), r);
				pk = new JdbcColumn[] { c };
			}
			pkCols = new JdbcColumn[pk.Length];
			for (int i = 0; i < pk.Length; i++)
			{
				pkCols[i] = pk[i].copy();
				pkCols[i].name = null;
				pkCols[i].nulls = true;
			}
			classIdCol = new JdbcColumn(r.resolveMapping(classOf(typeof(int))), r);
			classIdCol.nulls = true;
			JdoExtension e = JdoExtension.find(JdoExtensionKeys.JDBC_CLASS_ID, extensions);
			if (e != null)
			{
				classIdCol.name = JdbcMetaDataBuilder.findColumnName(e.nested);
			}
			for (int i = 0; extensions != null && i < extensions.Length; i++)
			{
				JdoExtension x = extensions[i];
				if (x.key != JdoExtensionKeys.JDBC_REF)
				{
					continue;
				}
				for (int j = 0; j < pk.Length; j++)
				{
					if (pk[j].name != null && pk[j].name.Equals(x.value, StringComparison.OrdinalIgnoreCase))
					{
						pkCols[j].name = JdbcMetaDataBuilder.findColumnName(x.nested);
					}
				}
			}
			cols = new JdbcColumn[pkCols.Length + 1];
			cols[0] = classIdCol;
			Array.Copy(pkCols, 0, cols, 1, pkCols.Length);
			classIdTranslator = new ClassIdTranslator(jmd, false);
		}

		private static bool sameKey(JdbcColumn[] a, JdbcColumn[] b)
		{
			if (a.Length != b.Length)
			{
				return false;
			}
			for (int i = 0; i < a.Length; i++)
			{
				if (a[i].jdbcType != b[i].jdbcType)
				{
					return false;
				}
			}
			return true;
		}

		private static Class classOf(Type t)
		{
			return com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Class.FromType(t));
		}

		public virtual JdbcColumn getClassIdCol()
		{
			return classIdCol;
		}

		public virtual JdbcColumn[] getPkCols()
		{
			return pkCols;
		}

		/// <summary>The class id column followed by the key columns.</summary>
		public virtual JdbcColumn[] getCols()
		{
			return cols;
		}

		public virtual ClassIdTranslator getClassIdTranslator()
		{
			return classIdTranslator;
		}
	}
}
