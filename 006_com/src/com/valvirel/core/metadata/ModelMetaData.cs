using System;
using OpenAccess.Reflect;
using com.valvirel.core.common;
namespace com.valvirel.core.metadata
{
	/// <summary>
	/// The meta data of all the persistent classes of a factory, built by MetaDataBuilder.
	/// classes is sorted by name; ClassMetaData.index is the position of a class in it.
	/// </summary>
	[Serializable]
	public class ModelMetaData
	{
		public ClassMetaData[] classes;
		/// <summary>The store specific meta data (a JdbcMetaData for the JDBC store).</summary>
		public Object jdbcMetaData;
		/// <summary>Send the current state of an instance with a fetch, so the store can check it.</summary>
		public bool sendStateOnFetch;
		/// <summary>Send the state of an instance when deleting it (secondary fields must be deleted too).</summary>
		public bool sendStateOnDelete;

		private java.util.HashMap classMap = new java.util.HashMap();
		private java.util.HashMap qnameMap = new java.util.HashMap();
		private java.util.HashMap aliasMap = new java.util.HashMap();
		private com.valvirel.core.util.IntObjectHashMap classIdMap = new com.valvirel.core.util.IntObjectHashMap();

		public ModelMetaData()
		{
		}

		/// <summary>
		/// Set the classes, sorting them by name and numbering them, and build the lookup maps.
		/// </summary>
		public virtual void setClasses(ClassMetaData[] a)
		{
			classes = a;
			java.util.Arrays.sort(classes);
			classMap.clear();
			qnameMap.clear();
			aliasMap.clear();
			classIdMap = new com.valvirel.core.util.IntObjectHashMap();
			for (int i = 0; i < classes.Length; i++)
			{
				ClassMetaData cmd = classes[i];
				cmd.index = i;
				cmd.jmd = this;
				classMap.put(cmd.cls, cmd);
				qnameMap.put(cmd.qname, cmd);
				if (cmd.alias != null)
				{
					aliasMap.put(cmd.alias, cmd);
				}
				classIdMap.put(cmd.classId, cmd);
			}
		}

		/// <summary>The meta data of cls, or null if it is not persistent.</summary>
		public virtual ClassMetaData getClassMetaData(Class cls)
		{
			return cls == null ? null : (ClassMetaData)classMap.get(cls);
		}

		/// <summary>The class with the full name qname, or null.</summary>
		public virtual ClassMetaData getClassMetaData(String qname)
		{
			return qname == null ? null : (ClassMetaData)qnameMap.get(qname);
		}

		/// <summary>The class with the given class id, or null.</summary>
		public virtual ClassMetaData getClassMetaData(int classId)
		{
			return (ClassMetaData)classIdMap.get(classId);
		}

		/// <summary>The class with the given alias, or null.</summary>
		public virtual ClassMetaData getClassMetaDataByAlias(String alias)
		{
			return alias == null ? null : (ClassMetaData)aliasMap.get(alias);
		}

		/// <summary>
		/// The indexes of the given classes and, if includeSubclasses, of all their subclasses.
		/// A class that is not persistent throws.
		/// </summary>
		public virtual int[] convertToClassIndexes(Class[] cls, bool includeSubclasses)
		{
			com.valvirel.core.util.IntArray a = new com.valvirel.core.util.IntArray();
			bool[] done = new bool[classes.Length];
			for (int i = 0; i < cls.Length; i++)
			{
				ClassMetaData cmd = getClassMetaData(cls[i]);
				if (cmd == null)
				{
					throw BindingSupportImpl.getInstance().invalidOperation("Class is not persistent: " + cls[i].getName());
				}
				addIndex(cmd, includeSubclasses, done, a);
			}
			return a.toArray();
		}

		private static void addIndex(ClassMetaData cmd, bool includeSubclasses, bool[] done, com.valvirel.core.util.IntArray a)
		{
			if (!done[cmd.index])
			{
				done[cmd.index] = true;
				a.add(cmd.index);
			}
			if (includeSubclasses && cmd.pcSubclasses != null)
			{
				for (int i = 0; i < cmd.pcSubclasses.Length; i++)
				{
					addIndex(cmd.pcSubclasses[i], true, done, a);
				}
			}
		}

		/// <summary>
		/// The OID for an object id: an OID is returned as it is, a datastore identity
		/// (classId-pk) is looked up by its class id. Anything else throws.
		/// </summary>
		public virtual OID convertToOID(Object oid)
		{
			if (oid is OID)
			{
				return (OID)oid;
			}
			com.valvirel.core.jdo.ValvirelOid v = oid as com.valvirel.core.jdo.ValvirelOid;
			if (v != null)
			{
				ClassMetaData cmd = getClassMetaData(v.getClassId());
				if (cmd == null)
				{
					throw BindingSupportImpl.getInstance().invalidObjectId("No class with class id " + v.getClassId() + " for object id " + v, null);
				}
				OID ans = cmd.createOID(cmd.pcSubclasses == null);
				ans.setLongPrimaryKey(v.getPk());
				return ans;
			}
			throw BindingSupportImpl.getInstance().invalidObjectId("Invalid object id: " + oid, null);
		}

		/// <summary>
		/// The errors found in the meta data of all the classes.
		/// </summary>
		public virtual java.util.List getErrors()
		{
			java.util.List a = new java.util.ArrayList();
			for (int i = 0; classes != null && i < classes.Length; i++)
			{
				a.addAll(classes[i].getErrors());
			}
			return a;
		}

		public virtual void dump(java.io.PrintStream @out, String indent)
		{
			for (int i = 0; i < classes.Length; i++)
			{
				classes[i].dump(@out, indent);
			}
		}
	}
}
