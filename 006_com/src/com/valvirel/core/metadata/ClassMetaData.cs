using System;
using OpenAccess.Reflect;
using com.valvirel.core.common;
using com.valvirel.core.metadata.parser;
namespace com.valvirel.core.metadata
{
	/// <summary>
	/// Meta data for a persistent class, built by MetaDataBuilder from the JdoClass of the
	/// mapping and the class itself.
	/// <p>Three field numberings are kept. fields are the persistent fields this class declares,
	/// sorted by name (FieldMetaData.fieldNo). stateFields are the persistent fields of the class
	/// and its persistent superclasses, superclass fields first (stateFieldNo, the index into a
	/// State). managedFields are the fields the enhancer gives a slot, superclass slots first and
	/// then this class's in name order (managedFieldNo, the slot number of the
	/// PersistenceCapable methods).</p>
	/// </summary>
	[Serializable]
	public class ClassMetaData : com.valvirel.spi.ClassMetaData, MDStatics, java.lang.Comparable
	{
		public const int IDENTITY_TYPE_APPLICATION = 1;
		public const int IDENTITY_TYPE_DATASTORE = 2;
		public const int IDENTITY_TYPE_NONDURABLE = 3;

		/// <summary>
		/// A field of the class as the metadata builder sees it: name, modifiers and type.
		/// </summary>
		[Serializable]
		public class FieldInfo
		{
			private readonly String name;
			private readonly int modifiers;
			private readonly Class type;

			public FieldInfo(String name, int modifiers, Class type)
			{
				this.name = name;
				this.modifiers = modifiers;
				this.type = type;
			}

			public FieldInfo(Field f) : this(f.getName(), f.getModifiers(), f.getType())
			{
			}

			public virtual String getName()
			{
				return name;
			}

			public virtual int getModifiers()
			{
				return modifiers;
			}

			public virtual Class getType()
			{
				return type;
			}

			public override String ToString()
			{
				return type.getName() + " " + name;
			}
		}

		public ModelMetaData jmd;
		public JdoClass jdoClass;
		public Class cls;
		/// <summary>The fully qualified name, e.g. "Ns.Sub.Order".</summary>
		public String qname;
		/// <summary>The name without the namespace, e.g. "Order".</summary>
		public String shortName;
		/// <summary>The namespace with a trailing dot, e.g. "Ns.Sub.", or "" for none.</summary>
		public String packageNameWithDot;
		/// <summary>The name queries may use for the class; shortName unless set in the mapping.</summary>
		public String alias;
		/// <summary>Index in ModelMetaData.classes.</summary>
		public int index;
		/// <summary>The id stored to tell the classes of a hierarchy apart.</summary>
		public int classId;
		public int identityType;
		public Class objectIdClass;
		public ClassMetaData pcSuperMetaData;
		/// <summary>The direct persistent subclasses, null if none.</summary>
		public ClassMetaData[] pcSubclasses;
		/// <summary>The least derived class of the hierarchy (this for a class without a persistent superclass).</summary>
		public ClassMetaData top;

		public FieldMetaData[] fields;
		public FieldMetaData[] stateFields;
		public FieldMetaData[] managedFields;

		/// <summary>managedFieldNos of the persistent and transactional managed fields.</summary>
		public int[] allManagedFieldNosArray;
		/// <summary>0 .. stateFields.Length - 1.</summary>
		public int[] stateFieldNos;
		/// <summary>stateFieldNos of the primary key fields (application identity).</summary>
		public int[] pkFieldNos;
		public FieldMetaData[] pkFields;
		public int[] dfgStateFieldNos;
		public int[] dfgAbsFieldNos;
		/// <summary>stateFieldNos of the fields whose values are second class objects (collections, maps, dates).</summary>
		public int[] scoFieldNos;
		/// <summary>managedFieldNos of the transactional (not persistent) fields.</summary>
		public int[] txfieldManagedFieldNos;
		/// <summary>stateFieldNos of the one-to-many fields mapped through a foreign key, null if none.</summary>
		public int[] fkCollectionRefStateFieldNos;
		/// <summary>managedFieldNos of the fields holding references to persistent instances.</summary>
		public int[] absPCTypeFields;
		/// <summary>managedFieldNos of the fields that are not primary key fields.</summary>
		public int[] absNonKeyTypeFields;

		public FieldMetaData optimisticLockingField;
		/// <summary>True if changed values are checked on update instead of a version field.</summary>
		public bool changedOptimisticLocking;
		public bool hasAutoSetFields;
		public bool hasSecondaryFields;
		public bool postInsertKeyGenerator;
		public bool notifyDataStoreOnDirtyOrDelete;
		public bool deleteOrphans;
		public bool readOnly;
		public bool embeddedOnly;
		/// <summary>The class is a value type (a .NET struct).</summary>
		public bool structType;
		public bool horizontal;
		public ClassMetaData horizontalCMD;
		public int cacheStrategy;
		/// <summary>The store specific meta data (a JdbcClass for the JDBC store).</summary>
		public Object storeClass;

		/// <summary>All the fetch groups of the class by name (its own and inherited).</summary>
		public FetchGroup[] fetchGroups;
		private java.util.HashMap fetchGroupMap = new java.util.HashMap();
		public FetchGroup defaultFetchGroup;
		public FetchGroup reqFetchGroup;
		public FetchGroup depFetchGroup;
		public FetchGroup managedManyToManyFetchGroup;
		public FetchGroup allColsFetchGroup;

		public int referenceGraphIndex;
		public bool referenceGraphCycle;

		private java.util.List errors;

		public ClassMetaData(JdoClass jdoClass, Class cls)
		{
			this.jdoClass = jdoClass;
			this.cls = cls;
			qname = cls.getName();
			int i = qname.LastIndexOf('.');
			shortName = i < 0 ? qname : qname.Substring(i + 1);
			packageNameWithDot = i < 0 ? "" : qname.Substring(0, i + 1);
			alias = shortName;
			top = this;
			structType = cls.IsStruct();
		}

		/// <summary>
		/// A new empty state for an instance of this class.
		/// </summary>
		public virtual State createState()
		{
			return new GenericState(this);
		}

		/// <summary>
		/// A new OID for an instance of this class; resolved if the class is known to be the exact
		/// class (i.e. it has no subclasses).
		/// </summary>
		public virtual OID createOID(bool resolved)
		{
			return ((com.valvirel.core.jdbc.metadata.JdbcClass)storeClass).createOID(resolved);
		}

		/// <summary>
		/// True if this class is cmd or a superclass of it.
		/// </summary>
		public virtual bool isAncestorOrSelf(ClassMetaData cmd)
		{
			for (; cmd != null; cmd = cmd.pcSuperMetaData)
			{
				if (cmd == this)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True if the class has a persistent superclass or subclasses.
		/// </summary>
		public virtual bool isInHierarchy()
		{
			return pcSuperMetaData != null || pcSubclasses != null;
		}

		/// <summary>
		/// The field named name of this class or a superclass, or null.
		/// </summary>
		public virtual FieldMetaData getFieldMetaData(String name)
		{
			for (ClassMetaData c = this; c != null; c = c.pcSuperMetaData)
			{
				FieldMetaData[] a = c.fields;
				for (int i = 0; a != null && i < a.Length; i++)
				{
					if (a[i].name.Equals(name))
					{
						return a[i];
					}
				}
			}
			return null;
		}

		public virtual void addFetchGroup(FetchGroup fg)
		{
			fetchGroupMap.put(fg.getName(), fg);
			fetchGroups = new FetchGroup[fetchGroupMap.size()];
			fetchGroupMap.values().toArray(fetchGroups);
		}

		/// <summary>
		/// The fetch group with the given name, or null.
		/// </summary>
		public virtual FetchGroup getFetchGroup(String name)
		{
			return (FetchGroup)fetchGroupMap.get(name);
		}

		/// <summary>
		/// The fields this class declares in the named fetch groups, each once (a field in two
		/// groups has their settings merged). The name "all" takes all the fields, names the
		/// class has no group for are skipped.
		/// </summary>
		public virtual FetchGroupField[] getDeclaredFGFields(java.util.Set fgNames)
		{
			java.util.ArrayList ans = new java.util.ArrayList();
			java.util.HashMap pos = new java.util.HashMap();
			java.util.Iterator i = fgNames.iterator();
			while (i.hasNext())
			{
				String name = (String)i.next();
				FetchGroup fg = OpenAccess.RT.FetchPlan.ALL.Equals(name) ? allColsFetchGroup : getFetchGroup(name);
				if (fg == null)
				{
					continue;
				}
				FetchGroupField[] a = fg.getFgfs();
				for (int j = 0; j < a.Length; j++)
				{
					FetchGroupField f = a[j];
					java.lang.Integer p = (java.lang.Integer)pos.get(f.getFmd());
					if (p == null)
					{
						pos.put(f.getFmd(), new java.lang.Integer(ans.size()));
						ans.add(f);
					}
					else
					{
						ans.set(p.intValue(), FetchGroupField.merge((FetchGroupField)ans.get(p.intValue()), f));
					}
				}
			}
			FetchGroupField[] r = new FetchGroupField[ans.size()];
			ans.toArray(r);
			return r;
		}

		public virtual void setReferenceGraphIndex(int referenceGraphIndex)
		{
			this.referenceGraphIndex = referenceGraphIndex;
		}

		public virtual void setReferenceGraphCycle(bool referenceGraphCycle)
		{
			this.referenceGraphCycle = referenceGraphCycle;
		}

		public virtual void addError(java.lang.RuntimeException e)
		{
			if (errors == null)
			{
				errors = new java.util.ArrayList();
			}
			errors.add(e);
		}

		/// <summary>
		/// True if errors were found in the metadata of the class or one of its fields.
		/// </summary>
		public virtual bool hasErrors()
		{
			return getErrors().size() > 0;
		}

		/// <summary>
		/// The first error found in the class, else in its fields; null if there is none.
		/// </summary>
		public virtual java.lang.RuntimeException getFirstError()
		{
			java.util.List a = getErrors();
			return a.size() == 0 ? null : (java.lang.RuntimeException)a.get(0);
		}

		/// <summary>
		/// The errors found in the metadata of this class and its fields.
		/// </summary>
		public virtual java.util.List getErrors()
		{
			java.util.List a = new java.util.ArrayList();
			if (errors != null)
			{
				a.addAll(errors);
			}
			for (int i = 0; fields != null && i < fields.Length; i++)
			{
				a.addAll(fields[i].getErrors());
			}
			return a;
		}

		public virtual int compareTo(Object o)
		{
			return String.CompareOrdinal(qname, ((ClassMetaData)o).qname);
		}

		// com.valvirel.spi.ClassMetaData: slots are managed field numbers

		public virtual com.valvirel.spi.FieldMetaData _getFieldMetaData(int slotnum)
		{
			return managedFields[slotnum];
		}

		public virtual com.valvirel.spi.TypeMetaData _getFieldTypeMetaData(int slotnum)
		{
			return managedFields[slotnum].typeMetaData;
		}

		public virtual int[] _getRefSlotNums()
		{
			return absPCTypeFields;
		}

		public virtual int[] _getSlotNums()
		{
			return allManagedFieldNosArray;
		}

		public virtual Object _newInstance()
		{
			return cls.newInstance();
		}

		public virtual String _getAlias()
		{
			return alias;
		}

		public virtual String _getName()
		{
			return qname;
		}

		public virtual void dump(java.io.PrintStream @out, String indent)
		{
			@out.println(indent + this);
			String i2 = indent + "  ";
			@out.println(i2 + "index = " + index + " classId = " + classId + " identityType = " + MDStaticUtils.toIdentityTypeString(identityType));
			@out.println(i2 + "pcSuperMetaData = " + pcSuperMetaData);
			for (int i = 0; fields != null && i < fields.Length; i++)
			{
				fields[i].dump(@out, i2);
			}
		}

		public override String ToString()
		{
			return "Class " + qname;
		}
	}
}
