namespace com.valvirel.core.jdo.tools.workbench.model
{
	using System;
	using com.valvirel.core;
	using OpenAccess.Sdk.CodeModelWrapper;
	using com.valvirel.core.metadata;
	using com.valvirel.core.jdbc.metadata;

	using String = System.String;
	using Exception = System.Exception;
	using System.Runtime.InteropServices;

	/// <summary> Model for a java class element and other internal attributes.
	/// </summary>
	[com.ms.vjsharp.cor.JavaInterfaces("1;OpenAccess/Sdk/IDEMetaData/IMdClass;")]
	public partial class MdClass:MdClassOrInterface, OpenAccess.Sdk.IDEMetaData.IMdClass
	{
		public const System.String ICON = "TreeClass16.gif";
		
		public const System.String ICON_BASE = "TreeClassBase16.gif";
		
		public const System.String ICON_MIDDLE = "TreeClassMiddle16.gif";
		
		public const System.String ICON_LEAF = "TreeClassLeaf16.gif";
		
		// extension keys
		private const int EXT_READ_ONLY = 3;
		private const int EXT_JDBC_OPTLOCK_FIELD = 5;
		private const int EXT_FETCH_GROUP = 6;
		private const int EXT_CACHE_STRATEGY = 12;
		private const int EXT_REFS_IN_DEFAULT_FETCHGROUP = 13;
		private const int EXT_JDBC_DELETE_ORPHANS = 16;
		private const int EXT_CONSTRAINT_DEP = 20;
		private const int EXT_EMBEDONLY = 47;
		private const int EXT_JDBC_COLUMN = 104;
		private const int EXT_JDBC_PK = 108;
		private const int EXT_INDEX = 111;
		private const int EXT_JDBC_KEY_GENERATOR = 115;
		private const int EXT_JDBC_OPTLOCK = 120;
		private const int EXT_JDBC_TABLE = 126;
		private const int EXT_JDBC_USE_JOIN = 128;
		private const int EXT_JDBC_USE_SUBCLASS_JOIN = 129;
		private const int EXT_JDBC_CLASSID = 135;
		private const int EXT_JDBC_INHERITANCE = 139;
		private const int EXT_JDBC_DO_NOT_CREATE_TABLE = 141;
		
		// field categories
		private const int CATEGORY_DATASTORE_PK = 1;
		private const int CATEGORY_REF = 5;
		private const int CATEGORY_COLLECTION = 7;
		private const int CATEGORY_MAP = 9;
		
		// persistence modifiers
		private const int PM_PERSISTENT = 1;
		private const int PM_NONE = 3;
		
		private static DatabaseMetaData databaseMetaData;
		
		private java.util.List fieldList;
		
		private java.util.List treeFieldList;
		
		private java.util.Set fakeFields;
		
		private java.util.List fetchGroupList;
		
		private java.util.List indexList;
		
		private MdConstraintDep constraintDep;
		
		private java.util.HashMap fieldMap;
		
		private MdField datastorePkField;
		
		private MdField[] appIdentityFields;
		
		private MdJdbcRef superRef;
		
		private Class cls;
		
		private System.String clsPackage;
		
		private java.util.List subclasses;
		
		private java.util.List availablePCSuperclasses;
		
		private java.util.ArrayList queryList;
		
		private bool noPCSuperclass;
		
		private System.String defJdbcClassId;
		
		private ClassMetaData classMetaData;
		
		private JdbcClass jdbcClass;
		
		public MdClass(MdProject mdProject, MdPackage mdPackage, MdElement element):base(mdProject, mdPackage, element)
		{
			fieldList = new java.util.ArrayList();
			treeFieldList = new java.util.ArrayList();
			fakeFields = new java.util.HashSet();
			fetchGroupList = new java.util.ArrayList();
			indexList = new java.util.ArrayList();
			fieldMap = new java.util.HashMap(31);
			subclasses = new java.util.ArrayList();
			availablePCSuperclasses = new java.util.ArrayList();
			queryList = new java.util.ArrayList();
		}
		
		public MdClass(MdProject mdProject, MdPackage mdPackage, System.String name):this(mdProject, mdPackage, new MdElement("class"))
		{
			XmlUtils.setAttribute(element, "name", name);
		}
		
		/// <summary>Analyze the class and its subelements to find errors and updates specials fields.
		/// </summary>
		/// <param name="notifyDatastore">true to notify the datastore about the class for multi select changes
		/// </param>
		public override void  analyze(bool notifyDatastore)
		{
			// fields
			
			analyzeFields();
			
			// fetch groups
			
			java.util.List extensions = XmlUtils.findExtensions(element, EXT_FETCH_GROUP);
			fetchGroupList.clear();
			java.util.Iterator i = extensions.iterator();
			while (i.hasNext())
			{
				MdElement el = (MdElement) i.next();
				fetchGroupList.add(new MdFetchGroup(this, el));
			}
			fireMdClassChangeEvent();
			
			// constraint-dep
			
			MdElement constraint = XmlUtils.findExtension((org.jdom.Element)element, EXT_CONSTRAINT_DEP);
			// A missing extension leaves any previous constraintDep in place rather than clearing
			// it.
			if (constraint != null)
			{
				constraintDep = new MdConstraintDep(constraint);
			}
			
			// index
			
			extensions = XmlUtils.findExtensions(element, EXT_INDEX);
			indexList.clear();
			i = extensions.iterator();
			while (i.hasNext())
			{
				MdElement el = (MdElement) i.next();
				indexList.add(new MdIndex(this, el));
			}
			fireMdClassChangeEvent();
			
			// available superclasses
			
			availablePCSuperclasses.clear();
			if (cls != null)
			{
				// Walks up the real class hierarchy and offers only the nearest superclass that is
				// mapped in the same datastore. Both branches break, so at most one name is ever
				// offered.
				for (Class c = cls.getSuperclass(); c != null && !c.getName().Equals("java.lang.Object"); c = c.getSuperclass())
				{
					MdClass mc = mdProject.findClass(c.getName());
					if (mc != null && mc.mdDataStore == this.mdDataStore)
					{
						// known class
						if (mc.mdPackage == this.mdPackage)
						{
							// superclass in same package - just add name
							availablePCSuperclasses.add(mc.getName());
							break;
						}
						else
						{
							// superclass in different package - add qname & break
							availablePCSuperclasses.add(c.getName());
							break;
						}
					}
				}
			}
			
			// only the top class of a hierarchy keeps a key generator
			
			if (!noPCSuperclass)
			{
				XmlUtils.removeExtensions(element, EXT_JDBC_KEY_GENERATOR);
			}
			
			// queries
			
			queryList.clear();
			java.util.List children = element.getChildren("query");
			java.util.Iterator iterator = children.iterator();
			while (iterator.hasNext())
			{
				MdElement queryElement = (MdElement) iterator.next();
				MdQuery query = new MdQuery(mdProject, this, queryElement);
				queryList.add(query);
			}
			
			// tell the datastore about the class
			
			if (notifyDatastore && mdDataStore != null)
			{
				mdDataStore.classAnalyzed(this);
			}
			
			// ------------ update attributes ------------ 
			//
			// update persistence capable superclass if we have source
			if (cls != null)
			{
				Class s = cls.getSuperclass();
				System.String sname;
				// The attribute is only written when the superclass is known to this package;
				// otherwise the existing attribute is left untouched.
				if (s != null && !s.getName().Equals("java.lang.Object") && findClass(s.getName()) != null)
				{
					sname = s.getName();
					XmlUtils.setAttribute(element, "persistence-capable-superclass", sname);
				}
				else
				{
					s = null;
				}
				
				System.String identityType = element.getAttributeValue("identity-type");
				// An explicit datastore identity is never overridden. Any other value is switched
				// to application identity when the source class declares an app id class.
				if (identityType == null || !identityType.Equals("datastore"))
				{
					// check if application identity
					System.String aname = cls.getAppIdClassName();
					if (aname != null)
					{
						XmlUtils.setAttribute(element, "identity-type", "application");
						XmlUtils.setAttribute(element, "objectid-class", aname);
					}
				}
			}
		}
		
		public virtual MdConstraintDep getConstraintDep()
		{
			return constraintDep;
		}
		
		/// <summary>Add a class to the list of classes that we have a dep on if it
		/// does not already exist. This will create a new MdConstraintDep if one
		/// does not already exist. The list is sorted so that nice diffs can be
		/// generated. The class must be the qualified name of the class.
		/// </summary>
		/// <param name="name">qualified name of the class that we are to add.
		/// </param>
		public virtual void  addConstraintDepClass(System.String name)
		{
			if (constraintDep == null)
			{
				constraintDep = new MdConstraintDep(this);
			}
			constraintDep.addDepClass(name);
		}
		
		/// <summary>Remove a class from the list of classes that we or a constraint
		/// table dep on.
		/// </summary>
		/// <param name="name">qualified name of the class that we are to remove.
		/// </param>
		public virtual void  removeConstraintDepClass(System.String name)
		{
			if (constraintDep != null)
			{
				constraintDep.removeField(name);
			}
			// Once the last dependency is removed, the whole extension is dropped so that no empty
			// element is written.
			if (constraintDep != null && constraintDep.getDepList().isEmpty())
			{
				// remove the whole extension
				XmlUtils.removeExtensions(element, EXT_CONSTRAINT_DEP);
				constraintDep = null;
			}
			return ;
		}
		
		/// <summary>Get the list of classes that we have a constraint dep on.
		/// NOTE: This never returns null.
		/// </summary>
		public virtual java.util.List getConstraintDepList()
		{
			java.util.List ans;
			if (constraintDep == null)
			{
				ans = new java.util.ArrayList();
			}
			else
			{
				ans = constraintDep.getDepList();
			}
			return ans;
		}
		
		private void  addFieldImp(MdField f)
		{
			fieldList.add(f);
			fieldMap.put(f.getName(), f);
		}
		
		/// <summary>Removed query with query arg.
		/// </summary>
		/// <param name="query">MdQuery to be removed.
		/// </param>
		public virtual void  removeMdQuery(MdQuery query)
		{
			if (queryList.remove(query))
			{
				element.removeContent(query.getElement());
				XmlUtils.makeDirty(element);
			}
		}
		
		/// <param name="query">MdQuery to be added.
		/// </param>
		public virtual void  addMdQuery(MdQuery query)
		{
			// add only once and keep the list sorted
			if (queryList.contains(query))
			{
				return ;
			}
			queryList.add(query);
			MdElement qe = query.getElement();
			// A query element can be attached to only one JDOM parent, so it is detached before it
			// is added here. Otherwise the add would fail.
			MdElement parent = (MdElement) ((org.jdom.Content) qe).getParent();
			if (parent != null)
			{
				parent.removeContent(qe);
			}
			element.addContent(qe);
			XmlUtils.makeDirty(element);
			// The list is kept sorted on every add so getQueries(null) returns it in order.
			java.util.Collections.sort(queryList);
		}
		
		/// <summary>Returns the sorted queries whose name starts with search,
		/// ignoring case.
		/// </summary>
		/// <param name="search">null means return the list of all queries
		/// </param>
		public virtual java.util.ArrayList getQueries(System.String search)
		{
			if (search != null)
			{
				// 
				// Here we pull out all qualifying queries with "startsWith"
				// and sort them.
				//
				search = search.ToLower();
				java.util.ArrayList list = new java.util.ArrayList();
				
				System.String name = null;
				java.util.Iterator i = queryList.iterator();
				while (i.hasNext())
				{
					MdQuery q = (MdQuery) i.next();
					name = q.getName().ToLower();
					if (name.StartsWith(search, System.StringComparison.Ordinal))
					{
						list.add(q);
					}
				}
				
				java.util.Collections.sort(list);
				return list;
			}
			else
			{
				// 
				// just return the list in a sorted manner
				//
				java.util.Collections.sort(queryList);
				// The live internal list is returned, so changes a caller makes to it also change
				// this class.
				return queryList;
			}
		}
		
		private void  analyzeFields()
		{
			// ------------ check horizontal inheritance
			
			MdClass superMdClass = getPcSuperclassMdClassInh();
			// A horizontally mapped superclass has no table of its own, so this class behaves as
			// the top of its hierarchy for pk, locking and class-id purposes.
			if (superMdClass != null && superMdClass.isHorizontalInheritance())
			{
				noPCSuperclass = true;
			}
			else
			{
				noPCSuperclass = getPcSuperclassStr() == null;
			}
			
			// ------------ regenerate special fields - create any mandatory
			// fields that are missing and remove any that we shouldn't have.
			
			bool isAppIdentity = "application".Equals(element.getAttributeValue("identity-type"));
			fieldList.clear();
			appIdentityFields = null;
			
			// datastore pk field
			
			if (!isHorizontalInheritance() && isEmbeddedOnly() == false && noPCSuperclass && !isAppIdentity && this.isJDBC())
			{
				// we need the field
				MdElement e = XmlUtils.findOrCreateExtension(element, EXT_JDBC_PK);
				// Reuses the existing instance when the field already exists so that listeners and
				// references held elsewhere keep seeing the same object. findField still works
				// here because fieldMap is only cleared further down.
				datastorePkField = (MdDatastorePKField) this.findField("<pk>");
				if (datastorePkField == null)
				{
					datastorePkField = new MdDatastorePKField();
				}
				datastorePkField.init(this, e);
				addFieldImp(datastorePkField);
			}
			else
			{
				// we should not have the field
				XmlUtils.removeExtensions(element, EXT_JDBC_PK);
				datastorePkField = null;
			}
			
			// opt locking field
			
			MdElement optLock = XmlUtils.findExtension((org.jdom.Element)element, EXT_JDBC_OPTLOCK);
			if (!isHorizontalInheritance() && isEmbeddedOnly() == false && noPCSuperclass)
			{
				System.String cname = null;
				if (optLock == null)
				{
					// check if the datastore default needs a locking field
					System.String o = mdDataStore.getJdbcOptimisticLockingStr();
					if (o != null)
					{
						if ("version".Equals(o) || "timestamp".Equals(o))
						{
							optLock = XmlUtils.createExtension(EXT_JDBC_OPTLOCK, element);
						}
					}
				}
				else
				{
					System.String o = optLock.getAttributeValue("value");
					if (o == null)
					{
						o = mdDataStore.getJdbcOptimisticLockingStr();
					}
					// An explicit non-locking value keeps its extension but loses its children,
					// such as the field and column. An inherited default that needs no field drops
					// the extension entirely.
					if (o == null || (!"version".Equals(o) && !"timestamp".Equals(o)))
					{
						// don't need field
						if (optLock.getAttributeValue("value") == null)
						{
							element.removeContent(optLock);
						}
						else
						{
							optLock.removeContent();
						}
						optLock = null;
					}
					else
					{
						cname = XmlUtils.getExtension((org.jdom.Element)optLock, EXT_JDBC_OPTLOCK_FIELD);
					}
				}
				
				if (optLock != null)
				{
					// we need the field
					if (cname == null && this.isJDBC())
					{
						MdOptLockingField f = (MdOptLockingField) this.findField("<opt-lock>");
						if (f == null)
						{
							f = new MdOptLockingField();
						}
						f.init(this, optLock);
						addFieldImp(f);
					}
					else
					{
						XmlUtils.removeExtensions(optLock, EXT_JDBC_COLUMN);
					}
				}
			}
			else
			{
				// remove the field
				if (optLock != null)
				{
					element.removeContent(optLock);
					XmlUtils.makeDirty(element);
				}
			}
			
			// class-id field
			
			if (!isHorizontalInheritance() && isEmbeddedOnly() == false && noPCSuperclass && !subclasses.isEmpty() && !isJdbcClassIdNo() && this.isJDBC())
			{
				MdClassIdField f = (MdClassIdField) this.findField("<class-id>");
				if (f == null)
				{
					f = new MdClassIdField();
				}
				f.init(this, XmlUtils.findOrCreateExtension(element, EXT_JDBC_CLASSID));
				addFieldImp(f);
			}
			else
			{
				MdElement el = XmlUtils.findExtension((org.jdom.Element)element, EXT_JDBC_CLASSID);
				if (el != null && el.getContentSize() > 0)
				{
					el.removeContent();
					XmlUtils.makeDirty(el);
				}
			}
			
			// ------------ update cls
			
			cls = mdProject.loadClass(getQName());
			if (cls != null && cls.isInterface())
			{
				cls = null;
				mdProject.getLogger().error(getQName() + " is an interface (expected a class)");
			}
			
			// ------------ collect the declared fields that are persistent by
			// default so we can find the declared fields not in our field list;
			// use the Sdk model
			
			java.util.HashMap pcf = new java.util.HashMap();
			if (cls != null)
			{
				clsPackage = MdUtils.getPackage(cls.getName());
				try
				{
					Field[] f = cls.getDeclaredFields();
					int nf = f.Length;
					for (int i = 0; i < nf; i++)
					{
						Field field = f[i];
						if (mdProject.isDefaultPersistentField(mdDataStore.getName(), field))
						{
							pcf.put(field.getName(), field);
						}
					}
				}
				catch (System.Exception t)
				{
					// some classes are broken so we ignore this error
					mdProject.getLogger().error("Unable to get fields for " + getQName(), com.ms.vjsharp.lang.ThrowableWrapper.wrapThrowable(t));
				}
			}
			else
			{
				clsPackage = null;
			}
			
			// ------------ analyze the directly defined fields
			
			int firstField = fieldList.size();
			// Index of the first non-special field; the app id scan below starts here so that the
			// datastore pk, opt-lock and class-id fields are never taken as primary keys.
			int primaryKeyCount = 0;
			
			// NOTE: we assume here that only new fields can be added to the class -
			// i.e. the user cannot modify pc fields
			java.util.List xmlFields = element.getChildren("field");
			java.util.Iterator j = xmlFields.iterator();
			while (j.hasNext())
			{
				MdElement e = (MdElement) j.next();
				System.String fname = e.getAttributeValue("name");
				// pos >= 0 marks a qualified name of the form superclass.field, written for fields
				// inherited from a horizontally mapped superclass.
				int pos = fname.IndexOf('.');
				// set up the mdField - we will add it to our list later
				MdField f = this.findField(fname);
				if (f == null)
				{
					f = new MdField();
				}
				f.init(this, e);
				
				// find the actual field in source
				Field sField = null;
				if (fname != null)
				{
					sField = (Field) pcf.get(fname);
					if (sField != null)
					{
						// remove the field from the list of available fields -
						// in the end the pcf list will only contain those fields
						// that are not declared thus have to be added
						pcf.remove(fname);
					}
					else
					{
						// we didn't find the given field name, try if it's an inherithed
						// fieldname from vertical inheritence
						try
						{
							if (pos >= 0)
							{
								// we may have a fieldname in form of classname.fieldname
								// where classname is the stored class definition in the xml
								// for where the superfield is declared.
								MdClass mdc;
								if ((mdc = findClass(fname.Substring(0, pos))) != null)
								{
									sField = mdc.getDeclaredField(fname.Substring(pos + 1));
								}
							}
							else
							{
								// default do it the old way, just find the field directly
								sField = this.getDeclaredField(fname);
							}
						}
						catch (java.lang.NoSuchFieldException ex)
						{
							if (pos < 0)
							{
								// only print an error if it's not an inherithed field
								mdProject.getLogger().error("Unable to find field " + fname + " on class " + getQName(), ex);
							}
							else
							{
								// else skip the field silently - it is an inherited
								// field that the named class does not declare
								continue;
							}
						}
					}
				}
				
				f.setField(sField);
				// add it to our list
				addFieldImp(f);
				if (f.isPrimaryKeyField())
				{
					primaryKeyCount++;
				}
			}
			
			// ------------ add any unmentioned declared none-transient fields
			
			java.util.Iterator e1 = pcf.values().iterator();
			while (e1.hasNext())
			{
				Field sField = (Field) e1.next();
				if (mdProject.isDefaultPersistentField(mdDataStore.getName(), sField))
				{
					MdField f = this.findField(sField.getName());
					if (f == null)
					{
						f = new MdField();
					}
					f.init(this, sField);
					addFieldImp(f);
					if (f.isPrimaryKeyField())
					{
						primaryKeyCount++;
					}
				}
			}
			
			// ------------ do optional app id field detection
			
			if (primaryKeyCount > 0)
			{
				appIdentityFields = new MdField[primaryKeyCount];
				int ix = 0;
				// There is no upper bound on this loop because primaryKeyCount was counted over
				// exactly these fields, so the break always fires before the list ends. If the
				// counting above and this scan ever disagree, get() runs past the end.
				for (int idx = firstField; ; idx++)
				{
					MdField f = (MdField) fieldList.get(idx);
					if (f.isPrimaryKeyField())
					{
						f.setPrimaryKeyStr("true");
						appIdentityFields[ix++] = f;
						if (ix == primaryKeyCount)
							break;
					}
				}
			}
			
			// ------------ rebuild field table from list
			
			fieldMap.clear();
			int n = fieldList.size();
			for (int i = 0; i < n; i++)
			{
				MdField f = (MdField) fieldList.get(i);
				fieldMap.put(f.getName(), f);
			}
			
			// ------------ analyze fields
			
			for (int i = 0; i < n; i++)
			{
				MdField f = (MdField) fieldList.get(i);
				f.analyze();
				int c = f.getCategory();
				if (c == CATEGORY_COLLECTION || c == CATEGORY_MAP)
				{
					MdElement ae = f.getCollectionArrayOrMapElement();
					// When no collection or map element exists, a new one is attached to the field
					// element. An existing one is only updated in place.
					bool recreated = ae == null;
					if (c == CATEGORY_COLLECTION)
					{
						if (ae == null)
						{
							ae = new MdElement("collection");
						}
						System.String et = f.getColElementTypeStr();
						if (et != null)
						{
							ae.setAttribute("element-type", et);
						}
					}
					else if (c == CATEGORY_MAP)
					{
						if (ae == null)
						{
							ae = new MdElement("map");
						}
						System.String et = f.getKeyTypeStr();
						if (et != null)
						{
							ae.setAttribute("key-type", et);
						}
						et = f.getValueTypeStr();
						if (et != null)
						{
							ae.setAttribute("value-type", et);
						}
					}
					if (recreated)
					{
						f.getElement().addContent(ae);
					}
					XmlUtils.makeDirty(f.getElement());
				}
			}
			
			// Runs before the sort so that fields inherited from a horizontally mapped superclass
			// are merged into fieldList and fieldMap. It can also set noPCSuperclass and
			// appIdentityFields after the special fields above were decided.
			analyzeHorInh();
			// Sorting happens last, so fieldList order is not XML order after analysis.
			// syncFieldElements later writes this order back to the XML.
			java.util.Collections.sort(fieldList);
			fireMdClassChangeEvent();
		}
		
		/// <summary>Returns a declared Field of the given <code>name</code> or <code>null</code>
		/// if the field cannot be found. Otherwise the exception is handled by the caller
		/// we need this method, because it can be overritten by clents
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/NoSuchFieldException;")]
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public virtual Field getDeclaredField(System.String fname)
		{
			return cls == null ? null : cls.getDeclaredField(fname);
		}
		
		/// <summary>Returns <code>true</code> if this is a JDBC class.
		/// </summary>
		private bool isJDBC()
		{
			return mdDataStore != null ? mdDataStore.isJDBC() : true;
		}
		
		public virtual void  analyzePass2()
		{
			// ------------ check inheritance
			
			analyzeHorInh();
			// Subclasses share the key fields of their superclass, so the pk state set in pass one
			// is replaced here. This is why pass 2 must run after every class has finished pass 1.
			MdClass superMdClass = getPcSuperclassMdClass();
			if (superMdClass != null)
			{
				this.appIdentityFields = superMdClass.appIdentityFields;
				this.datastorePkField = superMdClass.datastorePkField;
				this.superRef = null;
			}
			
			// analyze the fields again
			
			int n = fieldList.size();
			for (int i = 0; i < n; i++)
			{
				MdField f = (MdField) fieldList.get(i);
				f.analyze();
				f.analyzePass2();
			}
			
			// Add inverse locations to fakeFields of the target class to 
			// make linktable unmappings stable.
			java.util.List fs = this.getFieldsIncEmbAndFake();
			for (int i = 0; i < fs.size(); i++)
			{
				MdField mf = (MdField) fs.get(i);
				if (mf.category == CATEGORY_COLLECTION && mf.getPersistenceModifierInt() == PM_PERSISTENT && mf.getInverseStr() != null)
				{
					MdField mfi = mf.getInverseField();
					if (mfi is FakeOne2ManyField)
					{
						System.String s = mf.getColElementTypeStr();
						if (s != null)
						{
							MdClass c = this.findClass(s);
							// The check is needed because pass 2 can run many times and the set
							// must not keep growing with duplicates.
							if (c != null && !(c.fakeFields.contains(mf)))
							{
								c.fakeFields.add(mf);
							}
						}
					}
				}
			}
			
			fireMdClassChangeEvent();
		}
		
		/// <summary>Add a listener for class changes.
		/// </summary>
		/// <param name="listener">The listener to notify.
		/// </param>
		public virtual void  addMdClassChangeListener(MdClassChangeListener listener)
		{
			listenerList.addListener(listener);
		}
		
		public virtual void  removeMdClassChangeListener(MdClassChangeListener listener)
		{
			listenerList.removeListener(listener);
		}
		
		public virtual void  fireMdClassChangeEvent()
		{
			MdClassChangeEvent event_Renamed = new MdClassChangeEvent(this, this.getMdProject(), this.getMdDataStore(), this);
			java.util.Iterator i = listenerList.getListeners(com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(MdClassChangeListener))));
			// A consumed event stops delivery to the listeners that remain in the list.
			while (i.hasNext() && !event_Renamed.isConsumed())
			{
				MdClassChangeListener listener = (MdClassChangeListener) i.next();
				listener.fieldChanged(event_Renamed);
			}
		}
		
		public virtual ClassMetaData getClassMetaData()
		{
			ClassMetaData ans = classMetaData;
			
			return ans;
		}
		
		/// <summary>Sets a database meta data object that can give a model lists of
		/// the table and column names defined in a datastore. This should
		/// typically be done before showing any JdbcWindow. It may be null to
		/// indicate no meta data can be accessed.
		/// </summary>
		public static void  setDatabaseMetaData(DatabaseMetaData newDatabaseMetaData)
		{
			databaseMetaData = newDatabaseMetaData;
		}
		
		public static DatabaseMetaData getDatabaseMetaData()
		{
			DatabaseMetaData ans = databaseMetaData;
			
			return ans;
		}
		
		public virtual void  selectedDBChanged(System.String selectedDB)
		{
			int n = fieldList.size();
			// Walks the list backwards, probably so a listener can change the list during the
			// callback, though nothing shown confirms this.
			for (int i = n - 1; i >= 0; --i)
			{
				MdField field = (MdField) fieldList.get(i);
				field.selectedDBChanged(selectedDB);
			}
		}
		
		/// <summary>Returns the currently selected DB.
		/// </summary>
		public virtual System.String getSelectedDB()
		{
			System.String ans = mdDataStore.getSelectedDBImp();
			
			return ans;
		}
		
		public virtual void  setDefJdbcClassId(System.String defJdbcClassId)
		{
			this.defJdbcClassId = defJdbcClassId;
		}
		
		public virtual System.String getDefJdbcClassId()
		{
			System.String ans = (jdbcClass != null && jdbcClass.jdbcClassId != null) ? jdbcClass.jdbcClassId.ToString() : null;
			
			return ans;
		}
		
		public override Class getCls()
		{
			Class ans = cls;
			
			return ans;
		}
		
		public virtual void  setCls(Class cls)
		{
			this.cls = cls;
		}
		
		public override System.String getClsPackage()
		{
			System.String ans = clsPackage;
			
			return ans;
		}
		
		public virtual java.util.List getSubclasses()
		{
			java.util.List ans = subclasses;
			
			return ans;
		}
		
		public virtual java.util.List getFlatSubclasses()
		{
			java.util.ArrayList l = new java.util.ArrayList(subclasses.size());
			int n = subclasses.size();
			for (int i = 0; i < n; i++)
			{
				MdClass mc = (MdClass) subclasses.get(i);
				if (!mc.isVerticalInheritance())
				{
					l.add(mc);
				}
			}
			return l;
		}
		
		/// <summary>
		/// Return the immediate subclasses that use a vertical inheritance mapping.
		/// </summary>
		public virtual java.util.List getVerticalSubclasses()
		{
			java.util.ArrayList l = new java.util.ArrayList(subclasses.size());
			getVerticalSubclassesImp(l);
			return l;
		}
		
		private void  getVerticalSubclassesImp(java.util.ArrayList l)
		{
			int n = subclasses.size();
			for (int i = 0; i < n; i++)
			{
				MdClass mc = (MdClass) subclasses.get(i);
				// A vertically mapped subclass ends the walk for its branch. Flat subclasses are
				// looked through to find deeper vertical ones.
				if (mc.isVerticalInheritance())
				{
					l.add(mc);
				}
				else
				{
					mc.getVerticalSubclassesImp(l);
				}
			}
		}
		
		public virtual java.util.List getFieldList()
		{
			java.util.List ans = fieldList;
			
			return ans;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/NoSuchFieldException;")]
		public virtual void  addField(System.String name)
		{
			Class c = this.getCls();
			if (c != null)
			{
				MdProject project = this.getMdProject();
				Field field = c.getDeclaredField(name);
				// The check rejects a name that is already present or a field that cannot be
				// stored. getDeclaredField throws instead of returning null when the name is not
				// declared.
				if (findField(name) == null && project.isPersistableField(this.getMdDataStore().getName(), field))
				{
					MdField f = new MdField();
					f.init(this, field);
					this.addField(f);
					
					bool isDefaultPersistentField = this.getMdProject().isDefaultPersistentField(this.getMdDataStore().getName(), field);
					f.setPersistenceModifierInt(PM_PERSISTENT);
					// Fields that would not be persistent by default are stored through
					// serialization.
					if (!isDefaultPersistentField)
					{
						f.setExternalizerStr("SERIALIZED");
					}
				}
			}
		}
		
		public virtual void  addField(MdField f)
		{
			addFieldImp(f);
			mdDataStore.classAnalyzed(this);
		}
		
		/// <summary>Remove the field with the given name.
		/// </summary>
		/// <param name="name">name of the field to be removed
		/// </param>
		public virtual void  removeField(System.String name)
		{
			MdField field = this.findField(name);
			Field sourceField = field.getField();
			// A field that the source makes persistent by default cannot simply disappear, because
			// analyzeFields would add it back. It is marked not persistent instead. findField
			// returning null here throws.
			if (sourceField != null && this.getMdProject().isDefaultPersistentField(this.getMdDataStore().getName(), sourceField))
			{
				field.setPersistenceModifierInt(PM_NONE);
			}
			else
			{
				this.removeField(field);
			}
		}
		
		/// <param name="f">the MdField to delete.
		/// </param>
		public virtual void  removeField(MdField f)
		{
			element.removeContent(f.getElement());
			XmlUtils.makeDirty(element);
			removeFieldImp(f);
			mdDataStore.classAnalyzed(this);
		}
		
		/// <summary>removes the field from our data store but not the element.
		/// </summary>
		/// <param name="f">MdField to be removed.
		/// </param>
		private void  removeFieldImp(MdField f)
		{
			fieldList.remove(f);
			fieldMap.remove(f.getName());
		}
		
		/// <returns>the MdField with appropriate name or null if none found
		/// </returns>
		public virtual MdField findField(System.String name)
		{
			MdField ans = (MdField) fieldMap.get(name);
			
			return ans;
		}
		
		/// <summary>Return the index of the new position.
		/// </summary>
		/// <param name="f">the field to move
		/// </param>
		public virtual int moveFieldUp(MdField f)
		{
			int idx = fieldList.indexOf(f);
			// Returns -1 when the field is missing and 0 when it is already first, with nothing
			// changed.
			if (idx < 1)
			{
				return idx;
			}
			
			MdField f2 = (MdField) fieldList.get(idx - 1);

			fieldList.set(idx - 1, f);
			fieldList.set(idx, f2);
			
			syncFieldElements();
			
			return idx - 1;
		}
		
		/// <summary>Return the index of the new position.
		/// </summary>
		public virtual int moveFieldDown(MdField f)
		{
			int idx = fieldList.indexOf(f);
			if (idx < 0 || idx >= fieldList.size() - 1)
			{
				return idx;
			}
			
			MdField f2 = (MdField) fieldList.get(idx + 1);

			fieldList.set(idx + 1, f);
			fieldList.set(idx, f2);
			
			syncFieldElements();
			
			return idx + 1;
		}
		
		private void  syncFieldElements()
		{
			int n = fieldList.size();
			for (int i = 0; i < n; i++)
			{
				MdField f = (MdField) fieldList.get(i);
				element.removeContent(f.getElement());
			}
			
			for (int i = 0; i < n; i++)
			{
				MdField f = (MdField) fieldList.get(i);
				element.addContent(f.getElement());
			}
			XmlUtils.makeDirty(element);
		}
		
		public virtual java.util.List getIndexList()
		{
			java.util.List ans = indexList;
			
			return ans;
		}
		
		public  virtual java.util.List getTableFieldList()
		{
			java.util.List ans;
			if (isJDBC())
			{
				java.util.List list = new java.util.ArrayList(getFieldList());
				// Expands the list in place: each entry is removed and embedded reference fields
				// append their embedded fields to the end, where they are expanded in turn.
				// Collections that have no inverse are the only entries kept, as written.
				for (int i = 0; i < list.size(); i++)
				{
					MdField f = (MdField) list.get(i);
					int pm = f.getPersistenceModifierInt();
					if (pm == PM_PERSISTENT && f.getCategory() == CATEGORY_COLLECTION && f.getInverseStr() == null && f.getFieldWeAreInverseFor() == null)
					{
						// has no database table
						continue;
					}
					if (f.isEmbeddedRef())
					{
						java.util.List v = f.getEmbeddedFields();
						if (v != null)
						{
							list.addAll(v);
						}
					}
					list.remove(i);
					--i;
				}
				ans = list;
			}
			else
			{
				ans = java.util.Collections.EMPTY_LIST;
			}
			return ans;
		}
		
		/// <summary> Returns the JdbcTable we are mapped to or null if there is none.
		/// The table will be fully initialized.
		/// </summary>
		public virtual JdbcTable getTable()
		{
			ClassMetaData cmd = this.getClassMetaData();
			JdbcClass jdbcClass;
			JdbcTable jdbcTable;
			if (cmd != null)
			{
				jdbcClass = (JdbcClass) cmd.storeClass;
				// cmd.storeClass is assumed to be a JdbcClass here, so a store that is not JDBC
				// causes a cast failure.
				if (jdbcClass.doNotCreateTable)
				{
					jdbcTable = null;
				}
				else
				{
					jdbcTable = jdbcClass.table;
				}
			}
			else
			{
				jdbcTable = null;
			}
			return jdbcTable;
		}
		
		public virtual void  addIndex(MdIndex idx)
		{
			element.addContent(idx.getElement());
			XmlUtils.makeDirty(element);
			indexList.add(idx);
		}
		
		public virtual void  removeIndex(MdIndex idx)
		{
			element.removeContent(idx.getElement());
			XmlUtils.makeDirty(element);
			indexList.remove(idx);
		}
		
		public virtual MdValue getIdentityType()
		{
			if (!noPCSuperclass)
			{
				return MdValue.NA;
			}
			MdValue v = new MdValue(element.getAttributeValue("identity-type"));
			v.setPickList(PickLists.IDENTITY_TYPE);
			v.setDefText("datastore");
			return v;
		}
		
		public virtual void  setIdentityType(MdValue v)
		{
			if (!noPCSuperclass)
			{
				return ;
			}
			// An empty choice means datastore identity, and the object id class is dropped with
			// it. All classes are resynced because subclasses take their identity from the top
			// class.
			if (XmlUtils.isEmpty(v.getText()))
			{
				v.setText("datastore");
				XmlUtils.setAttribute(element, "objectid-class", (System.String) null);
			}
			XmlUtils.setAttribute(element, "identity-type", v.getText());
			getMdProject().syncAllClassesAndInterfaces();
		}
		
		public virtual System.String getObjectIdClassStr()
		{
			System.String s = element.getAttributeValue("objectid-class");
			return s != null || cls == null ? s : cls.getAppIdClassName();
		}
		
		public virtual MdValue getObjectIdClass()
		{
			if (!noPCSuperclass)
			{
				return MdValue.NA;
			}
			MdValue v = new MdClassNameValue(getObjectIdClassStr());
			v.setPickList(OpenAccess.Sdk.CodeModelWrapper.Utils.GetAllAppIdClasses(this.mdProject.getCodeModels()));
			v.setOnlyFromPickList(false);
			return v;
		}
		
		public virtual void  setObjectIdClass(MdValue v)
		{
			if (!noPCSuperclass)
			{
				return ;
			}
			XmlUtils.setAttribute(element, "objectid-class", v.getText());
		}
		
		public virtual MdValue getRequiresExtent()
		{
			MdValue v = new MdValue(element.getAttributeValue("requires-extent"));
			v.setPickList(PickLists.BOOLEAN);
			v.setDefText("true");
			return v;
		}
		
		public virtual void  setRequiresExtent(MdValue v)
		{
			XmlUtils.setAttribute(element, "requires-extent", v.getText());
		}
		
		/// <summary>Get the String representation of the superclass, return null if the
		/// superclass does not exist in the MD project
		/// </summary>
		public virtual System.String getPcSuperclassStr()
		{
			// This call has a side effect: it reloads cls on every call, which also refreshes the
			// field that analyzeFields relies on.
			cls = mdProject.loadClass(getQName());
			if (cls != null && cls.getSuperclass() != null)
			{
				Class scls = cls.getSuperclass();
				System.String superclass = scls.getName();
				if (superclass.Equals("java.lang.Object"))
				{
					return null;
				}
				else if (findClass(superclass) != null)
				{
					return superclass;
				}
			}
			return null;
		}
		
		public virtual MdClass getPcSuperclassMdClass()
		{
			MdClass ans = getPcSuperclassMdClassInh();
			return ans != null && ans.isHorizontalInheritance() ? null : ans;
		}
		
		/// <summary>Returns the superclass including inherited horizontal mapping are needed to analyze fields in setMapping
		/// </summary>
		public virtual MdClass getPcSuperclassMdClassInh()
		{
			System.String name = getPcSuperclassStr();
			if (name == null)
			{
				return null;
			}
			else
			{
				return findClass(name);
			}
		}
		
		public virtual MdValue getPcSuperclass()
		{
			MdValue v = new MdClassNameValue(getPcSuperclassStr());
			v.setDefText("none");
			v.setPickList(availablePCSuperclasses);
			return v;
		}
		
		public virtual void  setPcSuperclass(MdValue v)
		{
			System.String oldName = getPcSuperclassStr();
			System.String newName = v.getText();
			
			// detach from the old superclass
			if (oldName != null)
			{
				if (newName != null && oldName.Equals(newName))
				{
					return ;
				}
				MdClass old = this.mdPackage.findClass(oldName);
				if (old != null)
				{
					old.subclasses.remove(this);
					old.analyzeFields();
					old.mdDataStore.classAnalyzed(old);
				}
			}
			
			// attach to the new superclass
			if (newName != null)
			{
				MdClass mdClass = this.mdPackage.findClass(newName);
				if (mdClass != null)
				{
					mdClass.subclasses.add(this);
					mdClass.analyzeFields();
					mdClass.mdDataStore.classAnalyzed(mdClass);
				}
			}
			
			XmlUtils.setAttribute(element, "persistence-capable-superclass", newName);
			analyzeFields();
			this.mdDataStore.classAnalyzed(this);
		}
		
		public virtual MdElement getJdbcInheritanceElement()
		{
			MdElement ans = XmlUtils.findOrCreateExtension(element, EXT_JDBC_INHERITANCE);
			return ans;
		}
		
		public virtual System.String getJdbcInheritanceStr()
		{
			return XmlUtils.getExtension((org.jdom.Element)element, EXT_JDBC_INHERITANCE);
		}
		
		public virtual System.String getJdbcInheritanceDefault()
		{
			MdClass top = getTopClass();
			// Turning off the class id at the top leaves vertical mapping as the only way to tell
			// subclasses apart, so it becomes the default.
			if (top.isJdbcClassIdNo())
			{
				return "vertical";
			}
			if (mdDataStore == null)
			{
				return null;
			}
			return mdDataStore.getJdbcInheritanceStr();
		}
		
		public virtual MdValue getJdbcInheritance()
		{
			MdClass superMdClass = getPcSuperclassMdClass();
			if (superMdClass == null)
			{
				// A top class with no subclasses and no horizontal mapping, or a class whose
				// superclass is known but horizontally mapped, has no choice to make. The top
				// class can only choose horizontal.
				if (getSubclasses().size() == 0 && !isHorizontalInheritance() || getPcSuperclassStr() != null)
				{
					return MdValue.NA;
				}
				MdValue value = new MdValue(getJdbcInheritanceStr());
				value.setDefText(getJdbcInheritanceDefault());
				java.util.ArrayList pl = new java.util.ArrayList();
				pl.add("horizontal");
				value.setPickList(pl);
				return value;
			}
			else if (superMdClass.isHorizontalInheritance())
			{
				return MdValue.NA;
			}
			MdValue v = new MdValue(getJdbcInheritanceStr());
			v.setDefText(getJdbcInheritanceDefault());
			v.setPickList(PickLists.JDBC_INHERITANCE);
			return v;
		}
		
		private bool isHorizontalInheritance()
		{
			System.String si = getJdbcInheritanceStr();
			return "horizontal".Equals(si);
		}
		
		public virtual void  setJdbcInheritance(MdValue v)
		{
			XmlUtils.setExtension(element, EXT_JDBC_INHERITANCE, v.getText());
			getMdProject().syncAllClassesAndInterfaces();
			return ;
		}
		
		/// <summary> Is this this class supposed to be vertically mapped? The
		/// default is used if a value has not explicitly been given.
		/// </summary>
		public virtual bool isVerticalInheritance()
		{
			System.String s = getJdbcInheritanceStr();
			if (s == null)
			{
				s = getJdbcInheritanceDefault();
			}
			return "vertical".Equals(s);
		}
		
		/// <summary>Returns <code>true</code> if <code>isVerticalInheritance</code> in this and all subclasses.
		/// </summary>
		public virtual bool isVerticalInheritanceHierarchy()
		{
			if (!isVerticalInheritance())
			{
				return false;
			}
			for (int i = subclasses.size() - 1; i >= 0; --i)
			{
				MdClass c = (MdClass) subclasses.get(i);
				if (!c.isVerticalInheritanceHierarchy())
				{
					return false;
				}
			}
			return true;
		}
		
		public virtual MdValue getReadOnly()
		{
			MdValue v = new MdValue(XmlUtils.getExtension((org.jdom.Element)element, EXT_READ_ONLY));
			v.setPickList(PickLists.BOOLEAN);
			v.setDefText(mdDataStore.getReadOnlyStr());
			return v;
		}
		
		public virtual void  setReadOnly(MdValue v)
		{
			XmlUtils.setExtension(element, EXT_READ_ONLY, v.getText());
			return ;
		}
		
		public virtual System.String getJdbcTableNameStr()
		{
			if (!noPCSuperclass && !isVerticalInheritance())
			{
				return null;
			}
			else
			{
				return XmlUtils.getExtension((org.jdom.Element)element, EXT_JDBC_TABLE);
			}
		}
		
		public virtual System.String getDefTableName()
		{
			return (jdbcClass != null && jdbcClass.table != null) ? jdbcClass.table.name : null;
		}
		
		/// <summary>Return the structure for the jdbc table name of the class that
		/// holds the table; it is read only if that is a superclass.
		/// </summary>
		public virtual MdValue getJdbcTableName()
		{
			MdClass containingMdClass = this;
			bool readOnly = false;
			// Climbs to the class that holds the table: a flat subclass stores its rows in its
			// superclass table, so the name shown is the superclass's and is read only.
			while (!containingMdClass.isNoPCSuperclass() && !containingMdClass.isVerticalInheritance())
			{
				MdClass mc = containingMdClass.getPcSuperclassMdClass();
				if (mc == null)
					break;
				containingMdClass = mc;
				readOnly = true;
			}

			MdValue v = new MdValue(containingMdClass.getJdbcTableNameStr());
			v.setDefText(containingMdClass.getDefTableName());
			v.setReadOnly(readOnly);
			if (databaseMetaData != null)
			{
				v.setCaseSensitive(false);
				v.setWarningOnError(true);
				v.setOnlyFromPickList(true);
				v.setPickList(databaseMetaData.getAllTableNames());
			}
			return v;
		}
		
		/// <returns>returns the final tablename of the top class of the hierarchy,
		/// using the default table name if none is stored.
		/// </returns>
		public virtual System.String getJdbcTableFinalName()
		{
			// find the top class
			MdClass top = this;
			// The loop body is empty; all the work is in the update step, which climbs to the top
			// class.
			for (; top.getPcSuperclassMdClass() != null; top = top.getPcSuperclassMdClass())
				;
			
			System.String name = top.getJdbcTableNameStr();
			if (name == null)
			{
				name = top.getDefTableName();
			}
			return name;
		}
		
		public virtual void  setJdbcTableName(MdValue v)
		{
			MdClass containingMdClass = this;
			// Writes to the same class whose table name getJdbcTableName shows, so editing from a
			// flat subclass changes the superclass entry.
			while (!containingMdClass.isNoPCSuperclass() && !containingMdClass.isVerticalInheritance())
			{
				MdClass mc = containingMdClass.getPcSuperclassMdClass();
				if (mc == null)
					break;
				containingMdClass = mc;
			}
			XmlUtils.setExtension(containingMdClass.getElement(), EXT_JDBC_TABLE, v.getText());
			return ;
		}
		
		/// <returns>true if this is an application ID class
		/// </returns>
		public virtual bool isApplicationIdentity()
		{
			System.String identityType = element.getAttributeValue("identity-type");
			return identityType != null && identityType.Equals("application");
		}
		
		public virtual System.String getJdbcKeyGeneratorStr()
		{
			if (noPCSuperclass)
			{
				return XmlUtils.getExtension((org.jdom.Element)element, EXT_JDBC_KEY_GENERATOR);
			}
			else
			{
				return null;
			}
		}
		
		public virtual MdValue getJdbcKeyGenerator()
		{
			if (!noPCSuperclass)
			{
				return MdValue.NA;
			}
			MdValue v = new MdClassNameValue(getJdbcKeyGeneratorStr());
			v.setPickList(PickLists.JDBC_KEY_GENERATOR);
			if (isApplicationIdentity())
			{
				v.setDefText("none");
			}
			else
			{
				v.setDefText(mdDataStore.getJdbcKeyGeneratorStr());
			}
			v.setOnlyFromPickList(false);
			return v;
		}
		
		public virtual void  setJdbcKeyGenerator(MdValue v)
		{
			XmlUtils.setExtension(element, EXT_JDBC_KEY_GENERATOR, v.getText());
		}
		
		public virtual System.String getCacheStrategyStr()
		{
			System.String s = XmlUtils.getExtension((org.jdom.Element)element, EXT_CACHE_STRATEGY);
			return s;
		}
		
		public virtual MdValue getCacheStrategy()
		{
			MdValue v = new MdValue(getCacheStrategyStr());
			v.setPickList(PickLists.CACHE_STRATEGY);
			v.setDefText(mdDataStore.getCacheStrategyStr());
			return v;
		}
		
		public virtual void  setCacheStrategy(MdValue v)
		{
			XmlUtils.setExtension(element, EXT_CACHE_STRATEGY, v.getText());
		}
		
		public virtual System.String getDeleteOrphansStr()
		{
			return XmlUtils.getExtension((org.jdom.Element)element, EXT_JDBC_DELETE_ORPHANS);
		}
		
		public virtual bool isDeleteOrphansBool()
		{
			System.String s = getDeleteOrphansStr();
			return s != null && s.Equals("true");
		}
		
		public virtual MdValue getDeleteOrphans()
		{
			MdValue v = new MdValue(getDeleteOrphansStr());
			v.setPickList(PickLists.BOOLEAN);
			v.setDefText("false");
			return v;
		}
		
		public virtual void  setDeleteOrphans(MdValue v)
		{
			setDeleteOrphansStr(v.getText());
		}
		
		public virtual void  setDeleteOrphansStr(System.String s)
		{
			XmlUtils.setExtension(element, EXT_JDBC_DELETE_ORPHANS, s);
		}
		
		public virtual MdValue getJdbcUseSubclassJoin()
		{
			MdValue v = new MdValue(XmlUtils.getExtension((org.jdom.Element)element, EXT_JDBC_USE_SUBCLASS_JOIN));
			v.setPickList(PickLists.BOOLEAN);
			v.setDefText("true");
			return v;
		}
		
		public virtual void  setJdbcUseSubclassJoin(MdValue v)
		{
			XmlUtils.setExtension(element, EXT_JDBC_USE_SUBCLASS_JOIN, v.getText());
			return ;
		}
		
		public virtual System.String getJdbcUseJoinStr()
		{
			System.String s = XmlUtils.getExtension((org.jdom.Element)element, EXT_JDBC_USE_JOIN);
			return s;
		}
		
		public virtual MdValue getJdbcUseJoin()
		{
			MdValue v = new MdValue(getJdbcUseJoinStr());
			v.setPickList(PickLists.JDBC_USE_JOIN);
			v.setDefText("outer");
			return v;
		}
		
		public virtual void  setJdbcUseJoin(MdValue v)
		{
			XmlUtils.setExtension(element, EXT_JDBC_USE_JOIN, v.getText());
		}
		
		/// <returns>the classId "allocated" for the class specified with the extension the jdbc-classid.<br>
		/// Null if no setting defined, {no} if they explicitly asked for no.<br>
		/// Otherwise: then default generated, fullname, name or explicit allocated.<br>
		/// </returns>
		public virtual System.String getJdbcClassIdStr()
		{
			System.String s = XmlUtils.getExtension((org.jdom.Element)element, EXT_JDBC_CLASSID);
			return s;
		}
		
		/// <returns>true if no class-id is wanted, either explicitly ({no}) or
		/// by the datastore default when no setting is defined.
		/// </returns>
		public virtual bool isJdbcClassIdNo()
		{
			// When no class id is set, the datastore default decides. An explicit "{no}" always
			// wins, and any other explicit value means a class id is used.
			System.String cid = getJdbcClassIdStr();
			if (cid == null)
			{
				return mdDataStore != null && mdDataStore.getInheritanceNoClassIdBool();
			}
			else
			{
				return "{no}".Equals(cid);
			}
		}
		
		public virtual void  setJdbcClassIdNo(bool no)
		{
			System.String v;
			if (no)
			{
				v = "{no}";
			}
			else if (getMdDataStore().getInheritanceNoClassIdBool())
			{
				v = defJdbcClassId;
			}
			else
			{
				v = null;
			}
			this.setJdbcClassId(new MdValue(v));
		}
		
		public virtual MdValue getJdbcClassId()
		{
			MdValue v = new MdValue(getJdbcClassIdStr());
			if (getMdDataStore().getInheritanceNoClassIdBool())
			{
				v.setPickList(PickLists.NO);
				v.setDefText(defJdbcClassId);
			}
			else
			{
				java.util.ArrayList pl = new java.util.ArrayList();
				if (getPcSuperclassStr() == null)
				{
					pl.add("{no}");
				}
				pl.add(defJdbcClassId);
				pl.add("{name}");
				pl.add("{fullname}");
				v.setPickList(pl);
				v.setDefText(defJdbcClassId);
				v.setOnlyFromPickList(false);
			}
			return v;
		}
		
		public virtual void  setJdbcClassId(MdValue v)
		{
			System.String str = v.getText();
			MdElement e = XmlUtils.findExtension((org.jdom.Element)element, EXT_JDBC_CLASSID);
			if (XmlUtils.isEmpty(str))
			{
				// delete the extension
				if (e != null)
				{
					if (e.getContentSize() > 0)
					{
						e.removeAttribute("value");
					}
					else
					{
						element.removeContent(e);
					}
				}
			}
			else
			{
				// set the extension
				if (e == null)
				{
					// The created extension is added to element again here. Whether
					// createExtension already attached it is not shown.
					e = XmlUtils.createExtension(EXT_JDBC_CLASSID, element);
					element.addContent(e);
				}
				e.setAttribute("value", str);
			}
			XmlUtils.makeDirty(element);
			analyzeFields();
			mdDataStore.classAnalyzed(this);
		}
		
		public virtual System.String getJdbcOptimisticLockingStr()
		{
			if (noPCSuperclass)
			{
				return XmlUtils.getExtension((org.jdom.Element)element, EXT_JDBC_OPTLOCK);
			}
			else
			{
				return null;
			}
		}
		
		public virtual MdValue getJdbcOptimisticLocking()
		{
			if (noPCSuperclass)
			{
				MdValue v = new MdValue(getJdbcOptimisticLockingStr());
				v.setPickList(PickLists.JDBC_OPTIMISTIC_LOCKING);
				v.setDefText(mdDataStore.getJdbcOptimisticLockingStr());
				return v;
			}
			else
			{
				return MdValue.NA;
			}
		}
		
		public virtual void  setJdbcOptimisticLocking(MdValue v)
		{
			if (!noPCSuperclass)
			{
				return ;
			}
			XmlUtils.setExtension(element, EXT_JDBC_OPTLOCK, v.getText());
			// need to add/remove special field if required
			analyzeFields();
			mdDataStore.classAnalyzed(this);
		}
		
		public virtual MdValue getJdbcOptimsticLockingField()
		{
			if (noPCSuperclass)
			{
				System.String lockType = XmlUtils.getExtension((org.jdom.Element)element, EXT_JDBC_OPTLOCK);
				if (lockType == null)
				{
					lockType = mdDataStore.getJdbcOptimisticLockingStr();
				}
				MdClass c = null;
				System.String type = null;
				if (lockType != null)
				{
					if ("version".Equals(lockType))
					{
						c = this;
						type = "int";
					}
					else if ("timestamp".Equals(lockType))
					{
						c = this;
						type = "System.DateTime";
					}
					else
					{
						return MdValue.NA;
					}
				}
				MdValue v = new MdFieldValue(XmlUtils.getExtension((org.jdom.Element)element, EXT_JDBC_OPTLOCK, EXT_JDBC_OPTLOCK_FIELD), c, type, false);
				v.setDefText("<opt-lock>");
				return v;
			}
			else
			{
				return MdValue.NA;
			}
		}
		
		public virtual void  setJdbcOptimsticLockingField(MdValue v)
		{
			if (!noPCSuperclass)
			{
				return ;
			}
			XmlUtils.setExtension(element, EXT_JDBC_OPTLOCK, EXT_JDBC_OPTLOCK_FIELD, v.getText());
			// need to add/remove special field if required
			analyzeFields();
			mdDataStore.classAnalyzed(this);
		}
		
		public virtual java.util.List getFetchGroupList()
		{
			java.util.List ans = fetchGroupList;
			
			return ans;
		}
		
		public virtual java.util.List getFetchGroupNameList()
		{
			int n = fetchGroupList.size();
			java.util.ArrayList l = new java.util.ArrayList(n);
			for (int i = 0; i < n; i++)
			{
				MdFetchGroup fg = (MdFetchGroup) fetchGroupList.get(i);
				l.add(fg.getName());
			}
			return l;
		}
		
		public virtual void  addFetchGroup(MdFetchGroup fg)
		{
			org.jdom.Parent op = ((org.jdom.Content) fg.getElement()).getParent();
			// A fetch group element may still belong to another class or document, and JDOM allows
			// only one parent, so it is detached first.
			if (op != element)
			{
				if (op != null)
				{
					// remove the element from its old parent - may be shared
					if (op is org.jdom.Document)
					{
						((org.jdom.Document) op).removeContent((org.jdom.Content) fg.getElement());
					}
					else
					{
						((org.jdom.Element) op).removeContent((org.jdom.Content) fg.getElement());
					}
				}
				element.addContent(fg.getElement());
			}
			XmlUtils.makeDirty(element);
			fetchGroupList.add(fg);
		}
		
		public virtual void  removeFetchGroup(MdFetchGroup fg)
		{
			element.removeContent(fg.getElement());
			XmlUtils.makeDirty(element);
			fetchGroupList.remove(fg);
		}
		
		public virtual bool isEmbeddedOnly()
		{
			bool ans = "true".Equals(XmlUtils.getExtension((org.jdom.Element)element, EXT_EMBEDONLY));
			
			return ans;
		}
		
		public virtual void  setEmbeddedOnly(bool embeddedOnly)
		{
			XmlUtils.setExtension(element, EXT_EMBEDONLY, !embeddedOnly?"false":"true");
			analyzeFields();
		}
		
		public virtual MdValue getEmbeddedOnly()
		{
			MdValue v = new MdValue(XmlUtils.getExtension((org.jdom.Element)element, EXT_EMBEDONLY));
			v.setPickList(PickLists.BOOLEAN);
			v.setDefText("false");
			return v;
		}
		
		public virtual void  setEmbeddedOnly(MdValue v)
		{
			XmlUtils.setExtension(element, EXT_EMBEDONLY, v.getText());
			analyzeFields();
		}
		
		public virtual System.String getJdbcDoNotCreateTableStr()
		{
			System.String s = XmlUtils.getExtension((org.jdom.Element)element, EXT_JDBC_DO_NOT_CREATE_TABLE);
			return s;
		}
		
		public virtual bool getJdbcDoNotCreateTableBool()
		{
			System.String s = getJdbcDoNotCreateTableStr();
			if (s == null)
			{
				s = mdDataStore.getJdbcDoNotCreateTableStr();
			}
			return "true".Equals(s);
		}
		
		public virtual MdValue getJdbcDoNotCreateTable()
		{
			MdValue v = new MdValue(getJdbcDoNotCreateTableStr());
			v.setPickList(PickLists.BOOLEAN);
			v.setDefText(mdDataStore.getJdbcDoNotCreateTableStr());
			return v;
		}
		
		public virtual void  setJdbcDoNotCreateTable(MdValue v)
		{
			XmlUtils.setExtension(element, EXT_JDBC_DO_NOT_CREATE_TABLE, v.getText());
			return ;
		}
		
		public virtual MdValue getRefsInDefaultFetchGroup()
		{
			MdValue v = new MdValue(XmlUtils.getExtension((org.jdom.Element)element, EXT_REFS_IN_DEFAULT_FETCHGROUP));
			v.setPickList(PickLists.BOOLEAN);
			v.setDefText(mdDataStore.getRefsInDefaultFetchGroupStr());
			return v;
		}
		
		public virtual void  setRefsInDefaultFetchGroup(MdValue v)
		{
			XmlUtils.setExtension(element, EXT_REFS_IN_DEFAULT_FETCHGROUP, v.getText());
			return ;
		}
		
		public virtual int getFieldCategory(int pm, Class type)
		{
			int ans = mdProject.getFieldCategory(pm, type);
			
			return ans;
		}
		
		public virtual bool isNoPCSuperclass()
		{
			bool ans = noPCSuperclass;
			
			return ans;
		}
		
		public virtual MetaDataUtils getMdutils()
		{
			MetaDataUtils ans = mdProject.getMdutils();
			
			return ans;
		}
		
		/// <returns> column used to reference this class from another
		/// table or null if there is no single primary key column.
		/// </returns>
		public virtual MdColumn getPkColumn()
		{
			if (datastorePkField != null)
			{
				return datastorePkField.col;
			}
			else if (appIdentityFields == null || appIdentityFields.Length != 1)
			{
				// no or more than one primary key
				return null;
			}
			else
			{
				// One pk
				return appIdentityFields[0].col;
			}
		}
		
		/// <summary>Returns the array of MdFields used to build an appidentity class or
		/// <code>null</code> if this class has no appidentity fields.
		/// </summary>
		public virtual MdField[] getAppIdentityFields()
		{
			return this.appIdentityFields;
		}
		
		/// <summary>Returns true if composite primary key (more than one app id field)
		/// </summary>
		public virtual bool isCompositePrimaryKey()
		{
			return appIdentityFields != null && appIdentityFields.Length > 1;
		}
		
		/// <returns>class with given name from the same package in an md project
		/// </returns>
		public virtual MdClass findClass(System.String cname)
		{
			MdClass ans = mdPackage.findClass(cname);
			return ans;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/Exception;")]
		public virtual void  writeMappingsToMetaData()
		{
			if (jdbcClass == null)
				return ;
			System.Console.Out.WriteLine("Locking meta data for " + getQName());
			
			// Set a tablename if it doesn't exist
			if (getPcSuperclassStr() == null)
			{
				if (getJdbcTableNameStr() == null)
				{
					setJdbcTableName(new MdValue(getDefTableName()));
				}
			}
			
			java.util.Iterator i = fieldList.iterator();
			while (i.hasNext())
			{
				MdField f = (MdField) i.next();
				f.writeMappingsToMetaData();
			}
		}
		
		public virtual MdJdbcRef getSuperRef(MdClassTable srcTable, MdClassTable destTable)
		{
			MdClass c = getTableClass();
			MdJdbcRef ans;
			// Only the class that holds the table defines the join back to the superclass table,
			// so other classes delegate to it.
			if (c != this)
			{
				ans = c.getSuperRef(srcTable, destTable);
			}
			else if (noPCSuperclass)
			{
				return null;
			}
			else
			{
				MdClass sc = getPcSuperclassMdClass();
				if (superRef == null)
				{
					superRef = new MdJdbcRef();
					// The super reference is created once and reused, then reinitialised on each
					// call with the current table pk.
					superRef.setIgnoreJoin(true);
				}
				JdbcColumn[] pk = null;
				if (jdbcClass != null && jdbcClass.table != null)
				{
					pk = jdbcClass.table.pk;
				}
				superRef.init(getJdbcInheritanceElement(), srcTable, sc, destTable, getMdDataStore(), getMdPackage(), pk);
				ans = superRef;
			}
			return ans;
		}
		
		public virtual void  addPKColumnsToTable(MdTable table)
		{
			MdClass k = getTableClass();
			if (k != this)
			{
				// the pk is defined in the class that holds the table
				k.addPKColumnsToTable(table);
			}
			else if (!noPCSuperclass)
			{
				// our pks are from superclass
				MdColumn[] cols = getSuperRef(null, null).getRefCols();
				for (int i = 0; i < cols.Length; i++)
				{
					cols[i].setPrimaryKey(true);
					cols[i].setTable(table);
					table.addCol(cols[i]);
				}
			}
			else if (isCompositePrimaryKey())
			{
				// we have composite app identity
				System.Collections.IEnumerator i = getAppIdentityFields().GetEnumerator();
				while (i.MoveNext())
				{
					MdField field = (MdField) i.Current;
					MdColumn col = field.getCol();
					if (col != null)
					{
						col.setPrimaryKey(true);
						col.setTable(table);
						table.addCol(col);
					}
				}
			}
			else
			{
				// Otherwise pks come form datastore or single appid field, both:
				MdColumn col = getPkColumn();
				if (col != null)
				{
					col.setPrimaryKey(true);
					col.setTable(table);
					table.addCol(col);
				}
			}
		}
		
		/// <summary>Create columns for all fields except primary key fields.
		/// The primary key columns are added first.
		/// </summary>
		/// <param name="table">table to add columns to
		/// </param>
		public virtual void  addColumnsToTable(MdTable table)
		{
			// Only the class that owns the table may build it. Flat subclasses contribute their
			// columns through the breadth-first list below.
			if (this != getTableClass())
			{
				throw new java.lang.IllegalStateException("this != getTableClass()");
			}
			addPKColumnsToTable(table);
			
			// iterate through this and subclasses until we hit a vertical class
			// or there are no more subclasses.
			java.util.ArrayList classes = new java.util.ArrayList();
			classes.add(this);
			addFlatSubclassesBreadthFirst(classes);
			int n = classes.size();
			for (int i = 0; i < n; i++)
			{
				MdClass mc = (MdClass) classes.get(i);
				mc.addColumnsToTableImp(table);
			}
		}
		
		private void  addColumnsToTableImp(MdTable table)
		{
			int n = fieldList.size();
			for (int i = 0; i < n; i++)
			{
				MdField field = (MdField) fieldList.get(i);
				if (!field.isPrimaryKeyField())
				{
					// pks are already there
					field.addColumnsToTable(table);
				}
			}
			
			// Add fake fields (pointing from N to 1 for a 1N Collection/Array)
			java.util.Iterator e = fakeFields.iterator();
			while (e.hasNext())
			{
				MdField f = (MdField) e.next();
				MdField mf = f.getInverseField();
				// Side effect: the inverse field is reparented to this class, so the column it
				// adds is owned by this table.
				mf.mdClass = this;
				mf.addColumnsToTable(table);
			}
		}
		
		private void  addFlatSubclassesBreadthFirst(java.util.ArrayList l)
		{
			java.util.List subs = getFlatSubclasses();
			// Despite the name, the list that results is not strictly breadth first. Direct
			// subclasses come first, then each one's subtree is appended in turn.
			l.addAll(subs);
			java.util.Iterator i = subs.iterator();
			while (i.hasNext())
			{
				MdClass mc = (MdClass) i.next();
				mc.addFlatSubclassesBreadthFirst(l);
			}
		}
		
		/// <summary>Returns all the reference fields in this and superclasses used as inverses.
		/// </summary>
		public virtual java.util.List getRefFieldsUsedAsInverse()
		{
			java.util.List ans = new java.util.ArrayList();
			for (MdClass c = this; c != null; c = c.getPcSuperclassMdClass())
			{
				c.getRefFieldsUsedAsInverseImp(ans);
			}
			return ans;
		}
		
		private void  getRefFieldsUsedAsInverseImp(java.util.List ans)
		{
			int n = fieldList.size();
			for (int i = 0; i < n; i++)
			{
				MdField mf = (MdField) fieldList.get(i);
				if (mf.getCategory() != CATEGORY_REF)
				{
					continue;
				}
				if (mf.getFieldWeAreInverseFor() != null)
				{
					ans.add(mf);
				}
			}
		}
		
		public virtual MdClass getTopClass()
		{
			MdClass ans = this;
			for (; ; )
			{
				MdClass sc = ans.getPcSuperclassMdClass();
				if (sc == null)
				{
					break;
				}
				ans = sc;
			}
			return ans;
		}
		
		public virtual MdClass getTableClass()
		{
			MdClass c = this;
			for (; ; )
			{
				if (c.isVerticalInheritance())
				{
					break;
				}
				MdClass sc = c.getPcSuperclassMdClass();
				if (sc == null)
				{
					break;
				}
				c = sc;
			}
			return c;
		}
		
		public virtual bool isSameTable(MdClass c)
		{
			// Compares top classes, so two classes in one hierarchy count as the same table even
			// when a vertical subclass has its own table.
			return c != null && getTopClass() == c.getTopClass();
		}
		
		public override System.String getTreeIcon()
		{
			return getPcSuperclassStr() == null?(hasSubclasses() == false?ICON:ICON_BASE):(hasSubclasses() == false?ICON_LEAF:ICON_MIDDLE);
		}
		
		/// <summary>Returns <code>true</code> if the class has one or more subclasses
		/// or uses horizontal inheritance.
		/// </summary>
		public virtual bool hasSubclasses()
		{
			return subclasses != null && !subclasses.isEmpty() || isHorizontalInheritance();
		}
		
		public override System.String getMappingInfo()
		{
			System.String ans = getJdbcTableNameStr();
			if (ans == null)
			{
				ans = getDefTableName();
			}
			return ans != null?ans:"";
		}
		
		public override System.String getName()
		{
			System.String ans = element.getAttributeValue("name");
			
			return ans;
		}
		
		public override void  setName(System.String name)
		{
			XmlUtils.setAttribute(element, "name", name);
			// Renaming reanalyzes the class and notifies the datastore because the qualified name
			// drives loadClass.
			analyze(true);
		}
		
		/// <returns> The ddl for this class and all related link tables as a
		/// newline seperated string ready to be pasted into a syntax pane etc.
		/// </returns>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/Exception;")]
		public virtual System.String getDDLText()
		{
			MdProject project = this.getMdProject();
			com.valvirel.core.jdbc.JdbcStorageManagerFactory jdbcStorageManagerFactory = project.getJdbcStorageManagerFactory();
			java.util.ArrayList tables = new java.util.ArrayList();
			JdbcTable jdbcTable = getTable();
			if (jdbcTable != null)
			{
				tables.add(jdbcTable);
			}
			java.util.Iterator i = getFieldsIncEmbAndFake().iterator();
			while (i.hasNext())
			{
				MdField mf = (MdField) i.next();
				jdbcTable = mf.getLinkTable();
				if (jdbcTable != null)
				{
					tables.add(jdbcTable);
				}
			}
			System.String ans;
			if (tables.size() == 0)
			{
				ans = "No tables will be generated";
			}
			else
			{
				// sort them so the tables are always generated in the same sequence
				// since the analyze does not always parse in the same order
				java.util.Collections.sort(tables);
				java.io.ByteArrayOutputStream baos = new java.io.ByteArrayOutputStream(1024);
				java.io.PrintWriter pw = new java.io.PrintWriter((java.io.OutputStream) baos, false);
				// No connection is passed, so generateDDL only writes the script to the writer and
				// runs nothing.
				jdbcStorageManagerFactory.getSqlDriver().generateDDL(tables, (OpenAccess.RT.sql.Connection) null, pw, true);
				pw.flush();
				baos.flush();
				try
				{
					ans = baos.ToString();
				}
				finally
				{
					baos.close();
					pw.close();
				}
			}
			
			return ans;
		}
		
		/// <returns> The first error for the class if there is one or null if none.
		/// </returns>
		public virtual java.lang.RuntimeException getFirstError()
		{
			java.lang.RuntimeException e = classMetaData != null ?classMetaData.getFirstError() : null;
			return e;
		}
		
		/// <returns> True if this class had any errors on it.
		/// </returns>
		public override bool hasErrors()
		{
			return classMetaData != null && classMetaData.hasErrors();
		}
		
		public virtual System.String getErrorText()
		{
			if (classMetaData != null && classMetaData.fields != null)
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				int n = classMetaData.fields.Length;
				for (int i = 0; i < n; i++)
				{
					FieldMetaData fmd = classMetaData.fields[i];
					if (fmd.hasErrors())
					{
						sb.Append(fmd.name);
						sb.Append(", ");
					}
				}
				if (sb.Length > 0)
				{
					sb.Insert(0, "Fields with errors: ");
					// Removes the final ", " that the loop left behind: for example "Fields with
					// errors: a, b, " becomes "Fields with errors: a, b".
					sb.Length = sb.Length - 2; // chop last comma
					return MdUtils.getErrorHtml(new java.lang.RuntimeException(sb.ToString()));
				}
			}
            return MdUtils.getErrorHtml(this.getFirstError());
		}
		
		public virtual OpenAccess.Sdk.IDEMetaData.IMdClass _getPcSuperclassMdClass()
		{
			OpenAccess.Sdk.IDEMetaData.IMdClass ans = getPcSuperclassMdClass();
			return ans;
		}
		
		public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getJdbcTableName()
		{
			OpenAccess.Sdk.IDEMetaData.IMdValue ans = getJdbcTableName();
			return ans;
		}
		
		public virtual void  _setJdbcTableName(OpenAccess.Sdk.IDEMetaData.IMdValue v)
		{
			setJdbcTableName((MdValue) v);
		}
		
		public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getPcSuperclass()
		{
			OpenAccess.Sdk.IDEMetaData.IMdValue ans = getPcSuperclass();
			return ans;
		}
		
		public virtual void  _setPcSuperclass(OpenAccess.Sdk.IDEMetaData.IMdValue v)
		{
			setPcSuperclass((MdValue) v);
		}
		
		public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getIdentityType()
		{
			OpenAccess.Sdk.IDEMetaData.IMdValue ans = getIdentityType();
			return ans;
		}
		
		public virtual void  _setIdentityType(OpenAccess.Sdk.IDEMetaData.IMdValue v)
		{
			setIdentityType((MdValue) v);
		}
		
		public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getObjectIdClass()
		{
			OpenAccess.Sdk.IDEMetaData.IMdValue ans = getObjectIdClass();
			return ans;
		}
		
		public virtual void  _setObjectIdClass(OpenAccess.Sdk.IDEMetaData.IMdValue v)
		{
			setObjectIdClass((MdValue) v);
		}
		
		public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getJdbcKeyGenerator()
		{
			OpenAccess.Sdk.IDEMetaData.IMdValue ans = getJdbcKeyGenerator();
			return ans;
		}
		
		public virtual void  _setJdbcKeyGenerator(OpenAccess.Sdk.IDEMetaData.IMdValue v)
		{
			setJdbcKeyGenerator((MdValue) v);
		}
		
		public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getJdbcOptimisticLocking()
		{
			OpenAccess.Sdk.IDEMetaData.IMdValue ans = getJdbcOptimisticLocking();
			return ans;
		}
		
		public virtual void  _setJdbcOptimisticLocking(OpenAccess.Sdk.IDEMetaData.IMdValue v)
		{
			setJdbcOptimisticLocking((MdValue) v);
		}
		
		public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getJdbcOptimsticLockingField()
		{
			OpenAccess.Sdk.IDEMetaData.IMdValue ans = getJdbcOptimsticLockingField();
			return ans;
		}
		
		public virtual void  _setJdbcOptimsticLockingField(OpenAccess.Sdk.IDEMetaData.IMdValue v)
		{
			setJdbcOptimsticLockingField((MdValue) v);
		}
		
		public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getJdbcInheritance()
		{
			OpenAccess.Sdk.IDEMetaData.IMdValue ans = getJdbcInheritance();
			return ans;
		}
		
		public virtual void  _setJdbcInheritance(OpenAccess.Sdk.IDEMetaData.IMdValue v)
		{
			setJdbcInheritance((MdValue) v);
		}
		
		public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getJdbcClassId()
		{
			OpenAccess.Sdk.IDEMetaData.IMdValue ans = getJdbcClassId();
			return ans;
		}
		
		public virtual void  _setJdbcClassId(OpenAccess.Sdk.IDEMetaData.IMdValue v)
		{
			setJdbcClassId((MdValue) v);
		}
		
		public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getJdbcDoNotCreateTable()
		{
			OpenAccess.Sdk.IDEMetaData.IMdValue ans = getJdbcDoNotCreateTable();
			return ans;
		}
		
		public virtual void  _setJdbcDoNotCreateTable(OpenAccess.Sdk.IDEMetaData.IMdValue v)
		{
			setJdbcDoNotCreateTable((MdValue) v);
		}
		
		public virtual OpenAccess.Sdk.IDEMetaData.IMdField _findField(System.String name)
		{
			OpenAccess.Sdk.IDEMetaData.IMdField ans = findField(name);
			return ans;
		}
		
		/// <summary>Update the primary-key attribute of all the fields in this class
		/// except the datastore pk field.
		/// </summary>
		public virtual void  _setPrimaryKeyFields()
		{
			java.util.Iterator i = fieldList.iterator();
			while (i.hasNext())
			{
				MdField field = (MdField) i.next();
				// The datastore pk field is skipped because it has no primary-key attribute of its
				// own.
				if (field.getCategory() == CATEGORY_DATASTORE_PK)
				{
					continue;
				}
				System.String primaryKey = field.isPrimaryKeyField()?"true":null;
				XmlUtils.setAttribute(field.getElement(), "primary-key", primaryKey);
			}
		}
		
		public virtual void  _removeField(OpenAccess.Sdk.IDEMetaData.IMdField f)
		{
			removeField((MdField) f);
		}
		
		public virtual bool _isStruct()
		{
			bool ans = classMetaData != null && classMetaData.structType;
			return ans;
		}
		
		/// <summary>Analze all the fields that were inherited from a super mdClass into our fieldList
		/// </summary>
		public virtual void  analyzeHorInh()
		{
			MdClass superMdClass = getPcSuperclassMdClassInh();
			if (superMdClass != null && superMdClass.isHorizontalInheritance())
			{
				System.String superName = superMdClass.getName();
				java.util.List fields = superMdClass.fieldList;
				java.util.List inhMdFields = new java.util.ArrayList(fields.size());
				
				// make new fields (named with the superclass name) with same properies as superclass field
				// and add them to the list of available fields.
				int n = fields.size();
				for (int i = 0; i < n; i++)
				{
					MdField sf = (MdField) fields.get(i);
					// Special fields are skipped so the subclass does not end up with two locking
					// or class-id fields.
					if (sf is MdSpecialField)
					{
						// only process non-special fields (otherwise inheritance
						// results in two opt locking fields for example).
						continue;
					}
					// Inherited fields are keyed as superclass.field. For example, field id of
					// class Base becomes Base.id, the same form that analyzeFields expects in the
					// XML.
					System.String qname = superName + '.' + sf.getName();
					MdField f = (MdField) fieldMap.get(qname);
					if (f == null)
					{
						// create new
						f = new MdField();
						f.init(this, f.createElement());
						f.setName(qname);
						Field field = sf.@field;
						if (field != null)
						{
							f.setField(field);
						}
					}
					else
					{
						// update and remove from fields
						removeFieldImp(f);
						Field field = sf.@field;
						if (field != null)
						{
							f.setField(field);
						}
					}
					if (sf == superMdClass.datastorePkField)
					{
						datastorePkField = f;
					}
					inhMdFields.add(f);
					f.analyze();
				}
				
				// add inherited fields before this classes fields
				
				treeFieldList = new java.util.ArrayList(fieldList.size() + 1);
				treeFieldList.add(inhMdFields);
				treeFieldList.addAll(fieldList);
				java.util.Iterator iter = inhMdFields.iterator();
				while (iter.hasNext())
				{
					MdField mdField = (MdField) iter.next();
					addFieldImp(mdField);
				}
				
				// update appIdentityFields
				
				java.util.List pks = new java.util.ArrayList(fields.size());
				java.util.Iterator iter2 = fieldList.iterator();
				while (iter2.hasNext())
				{
					MdField f = (MdField) iter2.next();
					if (f.isPrimaryKeyField())
					{
						pks.add(f);
					}
				}
				// A horizontal superclass has no table, so this class leaves its subclass list and
				// acts as its own top class (noPCSuperclass).
				superMdClass.subclasses.remove(this);
				appIdentityFields = new MdField[pks.size()];
				pks.toArray(appIdentityFields);
				
				noPCSuperclass = true;
			}
			else
			{
				treeFieldList = fieldList;
			}
		}
		
		public virtual java.util.List getTreeFieldList()
		{
			return treeFieldList;
		}
	}
}
