using System;
using OpenAccess.Reflect;
using com.valvirel.core.common;
using com.valvirel.core.common.config;
using com.valvirel.core.metadata.parser;
using com.valvirel.core.util;
using java.util;
namespace com.valvirel.core.metadata
{
	/// <summary>
	/// Builds the ModelMetaData of the persistent classes from the JdoRoots of their mapping
	/// (collected from the [Persistent] attributes by ConfigBuilder or parsed from mapping
	/// documents by MetaDataParser). A store specific subclass adds the mapping of the classes
	/// to the store in buildStoreMetaData (JdbcMetaDataBuilder for the JDBC store).
	/// <p>The steps: create a ClassMetaData for every class and link the hierarchies; create the
	/// fields of each class (persistence modifier, category, types, inverses) in the order the
	/// enhancer gives them slots; let the store map them; number the fields and make the fetch
	/// groups. With quiet set errors are kept with the class or field they are found in and
	/// building goes on; else the first error is thrown.</p>
	/// </summary>
	public class MetaDataBuilder : MDStatics
	{
		protected readonly ConfigInfo config;
		protected readonly java.lang.ClassLoader loader;
		protected readonly bool quiet;
		protected readonly MetaDataUtils mdutils = new MetaDataUtils();
		protected ModelMetaData jmd;
		/// <summary>Class to ClassMetaData of all the persistent classes.</summary>
		protected readonly HashMap classMap = new HashMap();
		/// <summary>The classes with every persistent superclass before its subclasses.</summary>
		protected ClassMetaData[] hierarchyOrder;
		/// <summary>FieldMetaData to the reflected Field it was made from.</summary>
		private readonly HashMap reflectFields = new HashMap();

		public MetaDataBuilder(ConfigInfo config, java.lang.ClassLoader loader, bool quiet)
		{
			this.config = config;
			this.loader = loader;
			this.quiet = quiet;
		}

		public virtual ModelMetaData getJmd()
		{
			return jmd;
		}

		public virtual MetaDataUtils getMetaDataUtils()
		{
			return mdutils;
		}

		public virtual java.lang.ClassLoader getLoader()
		{
			return loader;
		}

		/// <summary>
		/// Build the model of the classes in roots. A class that is in more than one root (the
		/// metadata of its assembly and a mapping of the configuration) is merged, the later
		/// root's settings winning.
		/// </summary>
		public virtual ModelMetaData buildMetaData(JdoRoot[] roots)
		{
			jmd = new ModelMetaData();
			mdutils.clear();
			registerStoreTypes();

			ArrayList jdoClasses = new ArrayList();
			HashMap names = new HashMap();
			for (int i = 0; roots != null && i < roots.Length; i++)
			{
				JdoPackage[] pkgs = roots[i].packages;
				for (int j = 0; pkgs != null && j < pkgs.Length; j++)
				{
					JdoClass[] a = pkgs[j].classes;
					for (int k = 0; a != null && k < a.Length; k++)
					{
						JdoClass first = (JdoClass)names.get(a[k].getQName());
						if (first == null)
						{
							names.put(a[k].getQName(), a[k]);
							jdoClasses.add(a[k]);
						}
						else
						{
							mergeClass(first, a[k]);
						}
					}
				}
			}

			ArrayList cmds = new ArrayList();
			for (int i = 0; i < jdoClasses.size(); i++)
			{
				JdoClass jc = (JdoClass)jdoClasses.get(i);
				Class cls = loadClass(jc.getQName(), jc);
				if (cls == null)
				{
					continue;
				}
				ClassMetaData cmd = new ClassMetaData(jc, cls);
				classMap.put(cls, cmd);
				cmds.add(cmd);
			}
			ClassMetaData[] all = new ClassMetaData[cmds.size()];
			cmds.toArray(all);
			for (int i = 0; i < all.Length; i++)
			{
				linkSuperclass(all[i]);
			}
			hierarchyOrder = orderHierarchy(all);
			for (int i = 0; i < hierarchyOrder.Length; i++)
			{
				initClass(hierarchyOrder[i]);
			}
			jmd.setClasses(all);

			for (int i = 0; i < hierarchyOrder.Length; i++)
			{
				ClassMetaData cmd = hierarchyOrder[i];
				try
				{
					createFields(cmd);
				}
				catch (java.lang.RuntimeException e)
				{
					addError(cmd, e);
				}
			}
			for (int i = 0; i < hierarchyOrder.Length; i++)
			{
				ClassMetaData cmd = hierarchyOrder[i];
				for (int j = 0; j < cmd.fields.Length; j++)
				{
					try
					{
						resolveField(cmd.fields[j]);
					}
					catch (java.lang.RuntimeException e)
					{
						cmd.fields[j].addError(e, quiet);
					}
				}
			}
			for (int i = 0; i < hierarchyOrder.Length; i++)
			{
				ClassMetaData cmd = hierarchyOrder[i];
				for (int j = 0; j < cmd.fields.Length; j++)
				{
					try
					{
						resolveInverse(cmd.fields[j]);
					}
					catch (java.lang.RuntimeException e)
					{
						cmd.fields[j].addError(e, quiet);
					}
				}
			}

			buildStoreMetaData();

			for (int i = 0; i < hierarchyOrder.Length; i++)
			{
				numberFields(hierarchyOrder[i]);
			}
			for (int i = 0; i < hierarchyOrder.Length; i++)
			{
				createFetchGroups(hierarchyOrder[i]);
			}
			finishStoreMetaData();
			ClassReferenceGraph.sort(jmd.classes);
			return jmd;
		}

		/// <summary>
		/// Take the settings of from (a later root) into jc: its class extensions replace those
		/// with the same key, its fields are synchronized with those of jc (the settings of from
		/// win, those it leaves unset are kept) or added, and its fetch groups are added.
		/// </summary>
		private static void mergeClass(JdoClass jc, JdoClass from)
		{
			if (jc.identityType == 0)
			{
				jc.identityType = from.identityType;
			}
			if (jc.objectIdClass == null)
			{
				jc.objectIdClass = from.objectIdClass;
			}
			if (jc.pcSuperclass == null)
			{
				jc.pcSuperclass = from.pcSuperclass;
			}
			ArrayList fromExts = new ArrayList();
			JdoElement[] fe = from.elements;
			for (int i = 0; fe != null && i < fe.Length; i++)
			{
				if (fe[i] is JdoExtension)
				{
					fromExts.add(fe[i]);
				}
			}
			ArrayList elements = new ArrayList();
			JdoElement[] je = jc.elements;
			for (int i = 0; je != null && i < je.Length; i++)
			{
				JdoExtension e = je[i] as JdoExtension;
				if (e != null && JdoExtension.find(e.key, fe) != null)
				{
					continue;
				}
				JdoField f = je[i] as JdoField;
				if (f != null)
				{
					JdoField u = findField(fe, f.name);
					if (u != null)
					{
						// Extensions of both are kept, those of u winning on the same key.
						JdoExtension[] exts = JdoExtension.synchronize4(u.extensions, f.getExtensionCopy(u), Collections.EMPTY_SET);
						u.synchWith(f, Collections.EMPTY_SET, false);
						u.primaryKey = u.primaryKey || f.primaryKey;
						u.extensions = exts;
						u.parent = jc;
						elements.add(u);
						continue;
					}
				}
				elements.add(je[i]);
			}
			for (int i = 0; fe != null && i < fe.Length; i++)
			{
				if (fe[i] is JdoExtension)
				{
					((JdoExtension)fe[i]).parent = jc;
					elements.add(fe[i]);
				}
				else if (fe[i] is JdoField && findField(je, ((JdoField)fe[i]).name) == null)
				{
					((JdoField)fe[i]).parent = jc;
					elements.add(fe[i]);
				}
			}
			jc.elements = new JdoElement[elements.size()];
			elements.toArray(jc.elements);
			if (from.fetchGroups != null)
			{
				java.util.Iterator it = from.fetchGroups.values().iterator();
				while (it.hasNext())
				{
					JdoFetchGroup g = (JdoFetchGroup)it.next();
					if (jc.fetchGroups == null || !jc.fetchGroups.containsKey(g.name))
					{
						jc.addJdoFetchGroup(g);
					}
				}
			}
		}

		private static JdoField findField(JdoElement[] els, String name)
		{
			for (int i = 0; els != null && i < els.Length; i++)
			{
				JdoField f = els[i] as JdoField;
				if (f != null && f.name == name)
				{
					return f;
				}
			}
			return null;
		}

		/// <summary>
		/// Register the types the store keeps as simple values, before any field category is
		/// worked out.
		/// </summary>
		protected virtual void registerStoreTypes()
		{
		}

		/// <summary>
		/// Map the classes and their fields to the store. The fields are created and resolved;
		/// fake fields the store needs (e.g. a version) are added to ClassMetaData.fields here.
		/// </summary>
		protected virtual void buildStoreMetaData()
		{
		}

		/// <summary>Last step, after the fields are numbered and the fetch groups made.</summary>
		protected virtual void finishStoreMetaData()
		{
		}

		protected virtual void addError(ClassMetaData cmd, java.lang.RuntimeException e)
		{
			cmd.addError(e);
			if (!quiet)
			{
				throw e;
			}
		}

		private Class loadClass(String qname, JdoElement context)
		{
			try
			{
				return BeanUtils.loadClass(qname, false, loader);
			}
			catch (java.lang.ClassNotFoundException)
			{
				java.lang.RuntimeException e = BindingSupportImpl.getInstance().runtime("Class " + qname + " not found\n" + context.getContext());
				if (!quiet)
				{
					throw e;
				}
				return null;
			}
		}

		/// <summary>
		/// Set pcSuperMetaData from the superclass named in the mapping or, if none is named,
		/// from the nearest persistent base class.
		/// </summary>
		private void linkSuperclass(ClassMetaData cmd)
		{
			ClassMetaData sup = null;
			String sn = cmd.jdoClass.getPCSuperClassQName();
			if (sn != null)
			{
				Class sc = loadClass(sn, cmd.jdoClass);
				sup = sc == null ? null : (ClassMetaData)classMap.get(sc);
				if (sup == null && sc != null)
				{
					addError(cmd, BindingSupportImpl.getInstance().runtime("The persistence-capable-superclass " + sn + " of " + cmd.qname + " is not persistent\n" + cmd.jdoClass.getContext()));
				}
			}
			else
			{
				for (Class c = cmd.cls.getSuperclass(); c != null && sup == null; c = c.getSuperclass())
				{
					sup = (ClassMetaData)classMap.get(c);
				}
			}
			if (sup == null)
			{
				return;
			}
			cmd.pcSuperMetaData = sup;
			if (sup.pcSubclasses == null)
			{
				sup.pcSubclasses = new ClassMetaData[] { cmd };
			}
			else
			{
				ClassMetaData[] a = new ClassMetaData[sup.pcSubclasses.Length + 1];
				Array.Copy(sup.pcSubclasses, 0, a, 0, sup.pcSubclasses.Length);
				a[sup.pcSubclasses.Length] = cmd;
				sup.pcSubclasses = a;
			}
		}

		private static ClassMetaData[] orderHierarchy(ClassMetaData[] all)
		{
			ArrayList a = new ArrayList();
			for (int i = 0; i < all.Length; i++)
			{
				if (all[i].pcSuperMetaData == null)
				{
					addHierarchy(all[i], a);
				}
			}
			ClassMetaData[] r = new ClassMetaData[a.size()];
			a.toArray(r);
			return r;
		}

		private static void addHierarchy(ClassMetaData cmd, ArrayList a)
		{
			a.add(cmd);
			for (int i = 0; cmd.pcSubclasses != null && i < cmd.pcSubclasses.Length; i++)
			{
				addHierarchy(cmd.pcSubclasses[i], a);
			}
		}

		/// <summary>
		/// The class level settings: identity (a subclass has that of its hierarchy), alias,
		/// class id and the class extensions.
		/// </summary>
		private void initClass(ClassMetaData cmd)
		{
			JdoClass jc = cmd.jdoClass;
			if (cmd.pcSuperMetaData != null)
			{
				cmd.top = cmd.pcSuperMetaData.top;
				cmd.identityType = cmd.top.identityType;
				cmd.objectIdClass = cmd.top.objectIdClass;
			}
			else
			{
				cmd.identityType = jc.identityType == 0 ? ClassMetaData.IDENTITY_TYPE_DATASTORE : jc.identityType;
				String oidc = jc.getObjectIdClassQName();
				if (cmd.identityType == ClassMetaData.IDENTITY_TYPE_APPLICATION && oidc != null)
				{
					cmd.objectIdClass = loadClass(oidc, jc);
				}
			}
			cmd.classId = mdutils.generateClassId(cmd.qname);
			JdoElement[] els = jc.elements;
			for (int i = 0; els != null && i < els.Length; i++)
			{
				JdoExtension e = els[i] as JdoExtension;
				if (e == null)
				{
					continue;
				}
				switch (e.key)
				{
					case JdoExtensionKeys.ALIAS:
						cmd.alias = e.getString();
						break;
					case JdoExtensionKeys.EMBEDDED_ONLY:
						cmd.embeddedOnly = e.getBoolean();
						break;
					case JdoExtensionKeys.READ_ONLY:
						cmd.readOnly = e.getBoolean();
						break;
					case JdoExtensionKeys.DELETE_ORPHANS:
						cmd.deleteOrphans = e.getBoolean();
						break;
				}
			}
		}

		/// <summary>
		/// Create the FieldMetaData of the fields cls declares, in name order (the order the
		/// enhancer numbers them in). The fields of the mapping are taken with their settings,
		/// other fields are persistent if their type is. Fields that are not persistent but have
		/// an enhancer slot are kept in managedFields only.
		/// </summary>
		private void createFields(ClassMetaData cmd)
		{
			HashMap jdoFields = new HashMap();
			JdoElement[] els = cmd.jdoClass.elements;
			for (int i = 0; els != null && i < els.Length; i++)
			{
				JdoField f = els[i] as JdoField;
				if (f != null)
				{
					jdoFields.put(f.name, f);
				}
			}
			Field[] declared = cmd.cls.getDeclaredFields();
			ArrayList candidates = new ArrayList();
			for (int i = 0; i < declared.Length; i++)
			{
				Field f = declared[i];
				int mods = f.getModifiers();
				if (java.lang.reflect.Modifier.isStatic(mods) || mdutils.isEnhancerAddedField(f.getName()))
				{
					continue;
				}
				candidates.add(f);
			}
			Field[] fa = new Field[candidates.size()];
			candidates.toArray(fa);
			Array.Sort(fa, delegate(Field a, Field b) { return String.CompareOrdinal(a.getName(), b.getName()); });

			ArrayList fields = new ArrayList();
			ArrayList managed = new ArrayList();
			for (int i = 0; i < fa.Length; i++)
			{
				Field f = fa[i];
				JdoField jf = (JdoField)jdoFields.remove(f.getName());
				int mods = f.getModifiers();
				// A field the mapping does not list is persistent if its type is, unless it is
				// transient as the enhancer sees it (then it has no slot either).
				if (jf == null && (!mdutils.isDefaultPersistentField(f, classMap) || isTransient(cmd, f)))
				{
					continue;
				}
				FieldMetaData fmd = new FieldMetaData();
				fmd.classMetaData = cmd;
				fmd.jdoField = jf;
				fmd.name = f.getName();
				fmd.origName = fmd.name;
				fmd.modifiers = mods;
				fmd.setType(f.getType());
				fmd.managed = true;
				reflectFields.put(fmd, f);
				int pm = jf == null ? 0 : jf.persistenceModifier;
				bool externalized = jf != null && jf.isExternalized();
				if (externalized)
				{
					pm = PERSISTENCE_MODIFIER_PERSISTENT;
					mdutils.registerExternalizedType(fmd.type);
				}
				else if (pm == 0)
				{
					pm = mdutils.isDefaultPersistentField(f, classMap) ? PERSISTENCE_MODIFIER_PERSISTENT : PERSISTENCE_MODIFIER_NONE;
				}
				if (!mdutils.isPersistentModifiers(mods))
				{
					pm = PERSISTENCE_MODIFIER_NONE;
				}
				fmd.persistenceModifier = pm;
				// Slots go to the fields the enhancer manages: not readonly and not transient.
				if (!java.lang.reflect.Modifier.isFinal(mods) && (jf != null || !java.lang.reflect.Modifier.isTransient(mods)))
				{
					managed.add(fmd);
				}
				if (pm == PERSISTENCE_MODIFIER_NONE)
				{
					fmd.category = CATEGORY_NONE;
					continue;
				}
				fmd.category = externalized ? CATEGORY_EXTERNALIZED : mdutils.getFieldCategory(pm, fmd.type, classMap);
				if (jf != null)
				{
					fmd.primaryKey = jf.primaryKey;
					fmd.nullValue = jf.nullValue;
					fmd.jdoCollection = jf.collection;
					fmd.jdoArray = jf.array;
					fmd.jdoMap = jf.map;
				}
				fields.add(fmd);
			}
			java.util.Iterator it = jdoFields.values().iterator();
			while (it.hasNext())
			{
				JdoField jf = (JdoField)it.next();
				addError(cmd, BindingSupportImpl.getInstance().runtime("Field " + jf.name + " not found on " + cmd.qname + "\n" + jf.getContext()));
			}
			cmd.fields = new FieldMetaData[fields.size()];
			fields.toArray(cmd.fields);
			for (int i = 0; i < cmd.fields.Length; i++)
			{
				cmd.fields[i].fieldNo = i;
			}
			// managedFields first holds only the declared ones; numberFields prepends the
			// inherited slots.
			cmd.managedFields = new FieldMetaData[managed.size()];
			managed.toArray(cmd.managedFields);
		}

		private static bool isTransient(ClassMetaData cmd, Field f)
		{
			System.Reflection.FieldInfo fi = cmd.cls.ToType().GetField(f.getName(),
				System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
			return fi != null && OpenAccess.SPI.ConfigCollector.IsTransient(fi);
		}

		private const int PERSISTENCE_MODIFIER_PERSISTENT = 1;
		private const int PERSISTENCE_MODIFIER_TRANSACTIONAL = 2;
		private const int PERSISTENCE_MODIFIER_NONE = 3;
		private const int NULL_VALUE_EXCEPTION = 1;
		private const int NULL_VALUE_NONE = 3;
		private const int CATEGORY_SIMPLE = 4;
		private const int CATEGORY_REF = 5;
		private const int CATEGORY_POLYREF = 6;
		private const int CATEGORY_COLLECTION = 7;
		private const int CATEGORY_ARRAY = 8;
		private const int CATEGORY_MAP = 9;
		private const int CATEGORY_NONE = 11;
		private const int CATEGORY_EXTERNALIZED = 12;
		private const int TRUE = 2;
		private const int FALSE = 1;

		/// <summary>The first extension with key of the field or its collection, map or array element.</summary>
		protected static JdoExtension findExtension(FieldMetaData fmd, int key)
		{
			JdoField jf = fmd.jdoField;
			if (jf == null)
			{
				return null;
			}
			JdoExtension e = JdoExtension.find(key, jf.extensions);
			if (e == null && jf.collection != null)
			{
				e = JdoExtension.find(key, jf.collection.extensions);
			}
			if (e == null && jf.map != null)
			{
				e = JdoExtension.find(key, jf.map.extensions);
			}
			if (e == null && jf.array != null)
			{
				e = JdoExtension.find(key, jf.array.extensions);
			}
			return e;
		}

		/// <summary>
		/// Work out the types, defaults and options of a field: the class meta data of a
		/// reference, the element, key and value types of collections, maps and arrays, the
		/// default fetch group, dependence and the SCO factory.
		/// </summary>
		private void resolveField(FieldMetaData fmd)
		{
			JdoField jf = fmd.jdoField;
			switch (fmd.category)
			{
				case CATEGORY_REF:
				case CATEGORY_POLYREF:
					fmd.typeMetaData = (ClassMetaData)classMap.get(fmd.type);
					break;
				case CATEGORY_COLLECTION:
				{
					Class et = null;
					String en = fmd.jdoCollection == null ? null : fmd.jdoCollection.getElementTypeQName();
					if (en != null)
					{
						et = loadClass(en, fmd.jdoCollection);
					}
					if (et == null)
					{
						et = MetaDataUtils.getGenericElementType((Field)reflectFields.get(fmd));
					}
					if (et == null)
					{
						et = com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(Object)));
					}
					fmd.setElementType(et);
					fmd.elementTypeMetaData = (ClassMetaData)classMap.get(et);
					fmd.embeddedElement = fmd.jdoCollection != null && fmd.jdoCollection.embeddedElement == TRUE;
					// Lists keep their order unless the mapping says ordered="false".
					Class listType = com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.List)));
					bool list = listType.isAssignableFrom(fmd.type) || com.valvirel.core.util.classhelper.ClassHelper.get().GetGenericTypeDefinition(fmd.type).IsDotNetOrderedCollection();
					JdoExtension e = findExtension(fmd, JdoExtensionKeys.ORDERED);
					fmd.ordered = e != null ? e.getBoolean() : list;
					break;
				}
				case CATEGORY_ARRAY:
				{
					fmd.setComponentType(fmd.type.getComponentType());
					fmd.setElementType(fmd.componentType);
					fmd.elementTypeMetaData = (ClassMetaData)classMap.get(fmd.componentType);
					fmd.embeddedElement = fmd.elementTypeMetaData == null;
					fmd.ordered = true;
					break;
				}
				case CATEGORY_MAP:
				{
					Class kt = null;
					Class vt = null;
					if (fmd.jdoMap != null)
					{
						String kn = fmd.jdoMap.getKeyTypeQName();
						String vn = fmd.jdoMap.getValueTypeQName();
						kt = kn == null ? null : loadClass(kn, fmd.jdoMap);
						vt = vn == null ? null : loadClass(vn, fmd.jdoMap);
						fmd.embeddedKey = fmd.jdoMap.embeddedKey == TRUE;
						fmd.embeddedElement = fmd.jdoMap.embeddedValue == TRUE;
					}
					Field f = (Field)reflectFields.get(fmd);
					if (kt == null)
					{
						kt = MetaDataUtils.getGenericKeyType(f);
					}
					if (vt == null)
					{
						vt = MetaDataUtils.getGenericValueType(f);
					}
					Class obj = com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(Object)));
					fmd.setKeyType(kt == null ? obj : kt);
					fmd.setElementType(vt == null ? obj : vt);
					fmd.keyTypeMetaData = (ClassMetaData)classMap.get(fmd.keyType);
					fmd.elementTypeMetaData = (ClassMetaData)classMap.get(fmd.elementType);
					break;
				}
			}
			if (fmd.nullValue == 0)
			{
				// Primitives and primary key fields can not be null.
				fmd.nullValue = fmd.type.isPrimitive() || fmd.primaryKey ? NULL_VALUE_EXCEPTION : NULL_VALUE_NONE;
			}
			int dfg = jf == null ? 0 : jf.defaultFetchGroup;
			fmd.defaultFetchGroupDefault = dfg == 0;
			if (dfg == 0)
			{
				fmd.defaultFetchGroup = (fmd.category == CATEGORY_SIMPLE || fmd.category == CATEGORY_EXTERNALIZED) && (mdutils.isDefaultFetchGroupType(fmd.type) || fmd.category == CATEGORY_EXTERNALIZED || fmd.type.isPrimitive());
			}
			else
			{
				fmd.defaultFetchGroup = dfg == TRUE;
			}
			fmd.embedded = jf != null && jf.embedded == TRUE;
			JdoExtension x = findExtension(fmd, JdoExtensionKeys.DEPENDENT);
			fmd.dependentValues = x != null && x.getBoolean();
			x = findExtension(fmd, JdoExtensionKeys.KEYS_DEPENDENT);
			fmd.dependentKeys = x != null && x.getBoolean();
			x = findExtension(fmd, JdoExtensionKeys.NULL_IF_NOT_FOUND);
			fmd.nullIfNotFound = x != null && x.getBoolean();
			x = findExtension(fmd, JdoExtensionKeys.AUTOSET);
			if (x != null)
			{
				fmd.setAutoSet(parseAutoSet(x));
			}
			fmd.isReadOnly = fmd.classMetaData.readOnly;
			fmd.primaryField = fmd.category != CATEGORY_COLLECTION && fmd.category != CATEGORY_MAP && !(fmd.category == CATEGORY_ARRAY && !fmd.embeddedElement);
			fmd.secondaryField = !fmd.primaryField;
			FieldMetaData.setStateMethodName(fmd);
			if (fmd.category == CATEGORY_EXTERNALIZED)
			{
				x = findExtension(fmd, JdoExtensionKeys.EXTERNALIZER);
				fmd.externalizer = (com.valvirel.core.jdo.externalizer.Externalizer)BeanUtils.newInstance(x.getString(), loader,
					com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(com.valvirel.core.jdo.externalizer.Externalizer))));
			}
			initScoFactory(fmd);
		}

		private static int parseAutoSet(JdoExtension e)
		{
			String v = e.getString();
			switch (v)
			{
				case "none":
					return 0;
				case "created":
					return 1;
				case "modified":
					return 2;
				case "both":
					return 3;
				default:
					throw BindingSupportImpl.getInstance().runtime("Invalid autoset value '" + v + "', expected none, created, modified or both\n" + e.getContext());
			}
		}

		/// <summary>
		/// Give collections, maps and mutable simple values the factory of their SCO wrapper:
		/// the one named by the sco-factory extension or the default for the field type.
		/// </summary>
		private void initScoFactory(FieldMetaData fmd)
		{
			bool sco = fmd.category == CATEGORY_COLLECTION || fmd.category == CATEGORY_MAP
				|| (fmd.category == CATEGORY_SIMPLE && !fmd.type.isPrimitive() && mdutils.isMutableType(fmd.type));
			if (!sco)
			{
				return;
			}
			JdoExtension x = findExtension(fmd, JdoExtensionKeys.SCO_FACTORY);
			String name = x != null ? x.getString() : com.valvirel.core.jdo.sco.ValvirelSCOFactoryRegistry.getDefaultMapping(fmd.type);
			if (name == null)
			{
				return;
			}
			fmd.setScoField(true);
			fmd.setScoFactory(BeanUtils.newInstance(name, loader, null));
			fmd.checkCustomFactory();
		}

		/// <summary>
		/// Link a collection with an inverse extension to the field of the element class it is
		/// the inverse of: a reference gives a one-to-many (this field is the master), a
		/// collection a many-to-many.
		/// </summary>
		private void resolveInverse(FieldMetaData fmd)
		{
			if (fmd.category != CATEGORY_COLLECTION)
			{
				return;
			}
			JdoExtension x = findExtension(fmd, JdoExtensionKeys.INVERSE);
			if (x == null)
			{
				return;
			}
			ClassMetaData ec = fmd.elementTypeMetaData;
			if (ec == null)
			{
				throw BindingSupportImpl.getInstance().runtime("The element type of " + fmd.getQName() + " is not persistent, so the collection can not have an inverse\n" + x.getContext());
			}
			FieldMetaData inv = ec.getFieldMetaData(x.getString());
			if (inv == null)
			{
				throw BindingSupportImpl.getInstance().runtime("Inverse field " + x.getString() + " not found on " + ec.qname + "\n" + x.getContext());
			}
			JdoExtension m = findExtension(fmd, JdoExtensionKeys.MANAGED);
			bool managed = m == null || m.getBoolean();
			if (inv.category == CATEGORY_REF)
			{
				if (!inv.type.isAssignableFrom(fmd.classMetaData.cls))
				{
					throw BindingSupportImpl.getInstance().runtime("Inverse field " + inv.getQName() + " does not reference " + fmd.classMetaData.qname + "\n" + x.getContext());
				}
				fmd.dg = true;
				inv.isDetail = true;
				inv.inverseFieldMetaData = fmd;
			}
			else if (inv.category == CATEGORY_COLLECTION)
			{
				fmd.dh = true;
				inv.dh = true;
				// The field with the inverse extension is the one that does not map the link
				// table.
				fmd.isReadOnly = true;
				inv.inverseFieldMetaData = fmd;
			}
			else
			{
				throw BindingSupportImpl.getInstance().runtime("Inverse field " + inv.getQName() + " must be a reference or a collection\n" + x.getContext());
			}
			fmd.inverseFieldMetaData = inv;
			fmd.managed = managed;
			inv.managed = managed;
		}

		/// <summary>
		/// Number the fields: stateFields and managedFields of a class start with those of its
		/// superclass (numbered already, since classes are done superclass first), then the
		/// arrays of field numbers.
		/// </summary>
		private void numberFields(ClassMetaData cmd)
		{
			ClassMetaData sup = cmd.pcSuperMetaData;
			FieldMetaData[] superState = sup == null ? new FieldMetaData[0] : sup.stateFields;
			FieldMetaData[] superManaged = sup == null ? new FieldMetaData[0] : sup.managedFields;
			cmd.stateFields = new FieldMetaData[superState.Length + cmd.fields.Length];
			Array.Copy(superState, 0, cmd.stateFields, 0, superState.Length);
			for (int i = 0; i < cmd.fields.Length; i++)
			{
				FieldMetaData fmd = cmd.fields[i];
				fmd.stateFieldNo = superState.Length + i;
				cmd.stateFields[fmd.stateFieldNo] = fmd;
			}
			FieldMetaData[] own = cmd.managedFields;
			cmd.managedFields = new FieldMetaData[superManaged.Length + own.Length];
			Array.Copy(superManaged, 0, cmd.managedFields, 0, superManaged.Length);
			for (int i = 0; i < own.Length; i++)
			{
				own[i].managedFieldNo = superManaged.Length + i;
				if (own[i].category == CATEGORY_NONE)
				{
					own[i].stateFieldNo = -1;
				}
				cmd.managedFields[superManaged.Length + i] = own[i];
			}

			IntArray allManaged = new IntArray();
			IntArray tx = new IntArray();
			IntArray pcType = new IntArray();
			IntArray nonKey = new IntArray();
			for (int i = 0; i < cmd.managedFields.Length; i++)
			{
				FieldMetaData f = cmd.managedFields[i];
				if (f.category == CATEGORY_NONE)
				{
					continue;
				}
				allManaged.add(i);
				if (f.persistenceModifier == PERSISTENCE_MODIFIER_TRANSACTIONAL)
				{
					tx.add(i);
				}
				if (f.isRefType())
				{
					pcType.add(i);
				}
				if (!f.primaryKey)
				{
					nonKey.add(i);
				}
			}
			cmd.allManagedFieldNosArray = allManaged.toArray();
			cmd.txfieldManagedFieldNos = tx.toArray();
			cmd.absPCTypeFields = pcType.toArray();
			cmd.absNonKeyTypeFields = nonKey.toArray();

			IntArray stateNos = new IntArray();
			IntArray pk = new IntArray();
			IntArray dfg = new IntArray();
			IntArray dfgAbs = new IntArray();
			IntArray sco = new IntArray();
			IntArray fkCol = new IntArray();
			ArrayList pkFields = new ArrayList();
			cmd.hasSecondaryFields = false;
			cmd.hasAutoSetFields = false;
			for (int i = 0; i < cmd.stateFields.Length; i++)
			{
				FieldMetaData f = cmd.stateFields[i];
				stateNos.add(i);
				if (f.primaryKey)
				{
					pk.add(i);
					pkFields.add(f);
				}
				if (f.defaultFetchGroup)
				{
					dfg.add(i);
					if (f.managedFieldNo >= 0)
					{
						dfgAbs.add(f.managedFieldNo);
					}
				}
				if (f.scoField)
				{
					sco.add(i);
				}
				if (f.dg)
				{
					fkCol.add(i);
				}
				if (f.secondaryField)
				{
					cmd.hasSecondaryFields = true;
				}
				if (f.autoSet != 0)
				{
					cmd.hasAutoSetFields = true;
				}
			}
			cmd.stateFieldNos = stateNos.toArray();
			cmd.pkFieldNos = pk.toArray();
			cmd.pkFields = new FieldMetaData[pkFields.size()];
			pkFields.toArray(cmd.pkFields);
			cmd.dfgStateFieldNos = dfg.toArray();
			cmd.dfgAbsFieldNos = dfgAbs.toArray();
			cmd.scoFieldNos = sco.toArray();
			cmd.fkCollectionRefStateFieldNos = fkCol.size() == 0 ? null : fkCol.toArray();
			if (cmd.identityType == ClassMetaData.IDENTITY_TYPE_APPLICATION && cmd.pkFieldNos.Length == 0)
			{
				addError(cmd, BindingSupportImpl.getInstance().runtime("Class " + cmd.qname + " has application identity but no primary key fields\n" + cmd.jdoClass.getContext()));
			}
		}

		/// <summary>
		/// Make the fetch groups of a class: the default fetch group and the internal ones, then
		/// those of the mapping. Each field gets the group it is fetched with when it is read
		/// while not loaded.
		/// </summary>
		private void createFetchGroups(ClassMetaData cmd)
		{
			ArrayList dfg = new ArrayList();
			ArrayList all = new ArrayList();
			ArrayList refs = new ArrayList();
			ArrayList dep = new ArrayList();
			ArrayList mtm = new ArrayList();
			ArrayList detail = new ArrayList();
			ArrayList req = new ArrayList();
			ArrayList allRefsHollow = new ArrayList();
			for (int i = 0; i < cmd.fields.Length; i++)
			{
				FieldMetaData f = cmd.fields[i];
				FetchGroupField fgf = new FetchGroupField(f);
				all.add(fgf);
				allRefsHollow.add(f.isRefType() ? new FetchGroupField(f, false, false, false) : fgf);
				if (f.defaultFetchGroup)
				{
					dfg.add(fgf);
				}
				if (f.isRefType())
				{
					refs.add(fgf);
				}
				if (f.dependentValues || f.dependentKeys)
				{
					dep.add(fgf);
				}
				if (f.dh && f.managed)
				{
					mtm.add(fgf);
				}
				if (f.isDetail)
				{
					detail.add(fgf);
				}
				if (f == cmd.optimisticLockingField || f.primaryKey)
				{
					req.add(fgf);
				}
			}
			cmd.defaultFetchGroup = addFetchGroup(cmd, FetchGroup.DFG_NAME, dfg);
			addFetchGroup(cmd, FetchGroup.DFG_NAME_NO_FAKES, withoutFakes(dfg));
			cmd.allColsFetchGroup = addFetchGroup(cmd, FetchGroup.ALL_COLS_NAME, all);
			addFetchGroup(cmd, FetchGroup.RETRIEVE_NAME, all);
			addFetchGroup(cmd, FetchGroup.REF_NAME, refs);
			addFetchGroup(cmd, FetchGroup.RETRIEVE_REFERENCES_HOLLOW_NAME, allRefsHollow);
			cmd.depFetchGroup = addFetchGroup(cmd, FetchGroup.DEP_NAME, dep);
			addFetchGroup(cmd, FetchGroup.DEL_NAME, dep);
			cmd.managedManyToManyFetchGroup = addFetchGroup(cmd, FetchGroup.MANY_TO_MANY_NAME, mtm);
			addFetchGroup(cmd, FetchGroup.DETAIL_NAME, detail);
			cmd.reqFetchGroup = addFetchGroup(cmd, FetchGroup.REQ_NAME, req);
			addFetchGroup(cmd, FetchGroup.HOLLOW_NAME, new ArrayList());
			for (int i = 0; i < cmd.fields.Length; i++)
			{
				FieldMetaData f = cmd.fields[i];
				f.fieldOnlyFg = new FetchGroup(cmd, "_" + f.name, new FetchGroupField[] { new FetchGroupField(f) });
				cmd.addFetchGroup(f.fieldOnlyFg);
				f.fetchGroup = f.defaultFetchGroup ? cmd.defaultFetchGroup : f.fieldOnlyFg;
			}
			Map jfgs = cmd.jdoClass.fetchGroups;
			if (jfgs != null)
			{
				java.util.Iterator it = jfgs.values().iterator();
				while (it.hasNext())
				{
					JdoFetchGroup jfg = (JdoFetchGroup)it.next();
					try
					{
						createUserFetchGroup(cmd, jfg, jfgs, new HashSet());
					}
					catch (java.lang.RuntimeException e)
					{
						addError(cmd, e);
					}
				}
			}
			// A group a superclass defines is a group of the subclass too.
			for (ClassMetaData c = cmd.pcSuperMetaData; c != null; c = c.pcSuperMetaData)
			{
				for (int i = 0; i < c.fetchGroups.Length; i++)
				{
					if (cmd.getFetchGroup(c.fetchGroups[i].getName()) == null)
					{
						addFetchGroup(cmd, c.fetchGroups[i].getName(), new ArrayList());
					}
				}
			}
		}

		private static ArrayList withoutFakes(ArrayList a)
		{
			ArrayList r = new ArrayList();
			for (int i = 0; i < a.size(); i++)
			{
				if (!((FetchGroupField)a.get(i)).getFmd().fake)
				{
					r.add(a.get(i));
				}
			}
			return r;
		}

		private static FetchGroup addFetchGroup(ClassMetaData cmd, String name, ArrayList fgfs)
		{
			FetchGroupField[] a = new FetchGroupField[fgfs.size()];
			fgfs.toArray(a);
			FetchGroup fg = new FetchGroup(cmd, name, a);
			cmd.addFetchGroup(fg);
			return fg;
		}

		/// <summary>
		/// A fetch group of the mapping: its fields ("field", "field.next" or "field#next" names
		/// the group to fetch the referenced objects with) and the fields of the groups it
		/// includes.
		/// </summary>
		private FetchGroup createUserFetchGroup(ClassMetaData cmd, JdoFetchGroup jfg, Map jfgs, HashSet busy)
		{
			FetchGroup done = cmd.getFetchGroup(jfg.name);
			if (done != null && done.isUserDefined())
			{
				return done;
			}
			if (!busy.add(jfg.name))
			{
				throw BindingSupportImpl.getInstance().runtime("Fetch group " + jfg.name + " of " + cmd.qname + " includes itself");
			}
			ArrayList fgfs = new ArrayList();
			if (jfg.includesFgs != null)
			{
				java.util.Iterator it = jfg.includesFgs.iterator();
				while (it.hasNext())
				{
					String n = (String)it.next();
					FetchGroup inc;
					JdoFetchGroup ij = (JdoFetchGroup)jfgs.get(n);
					if (ij != null)
					{
						inc = createUserFetchGroup(cmd, ij, jfgs, busy);
					}
					else
					{
						inc = cmd.getFetchGroup(n);
					}
					if (inc == null)
					{
						throw BindingSupportImpl.getInstance().runtime("Fetch group " + jfg.name + " of " + cmd.qname + " includes unknown fetch group " + n);
					}
					fgfs.addAll(java.util.Arrays.asList(inc.getFgfs()));
				}
			}
			if (jfg.fgFields != null)
			{
				java.util.Iterator it = jfg.fgFields.values().iterator();
				while (it.hasNext())
				{
					JdoFetchGroupField jf = (JdoFetchGroupField)it.next();
					String fieldName = jf.name;
					String next = null;
					int i = fieldName.IndexOfAny(new char[] { '.', '#' });
					if (i >= 0)
					{
						next = fieldName.Substring(i + 1);
						fieldName = fieldName.Substring(0, i);
					}
					FieldMetaData fmd = cmd.getFieldMetaData(fieldName);
					if (fmd == null)
					{
						throw BindingSupportImpl.getInstance().runtime("Field " + fieldName + " of fetch group " + jfg.name + " not found on " + cmd.qname);
					}
					String[] nextFgs = toArray(jf.nextFgs, next);
					String[] nextKeyFgs = toArray(jf.nextKeyFG, null);
					fgfs.add(new FetchGroupField(fmd, nextFgs, nextKeyFgs, jf.recFetchDepth));
				}
			}
			FetchGroupField[] a = new FetchGroupField[fgfs.size()];
			fgfs.toArray(a);
			FetchGroup fg = new FetchGroup(cmd, jfg.name, a, true);
			cmd.addFetchGroup(fg);
			busy.remove(jfg.name);
			return fg;
		}

		private static String[] toArray(Set s, String extra)
		{
			ArrayList a = new ArrayList();
			if (s != null)
			{
				a.addAll(s);
			}
			if (extra != null)
			{
				a.add(extra);
			}
			if (a.size() == 0)
			{
				return null;
			}
			String[] r = new String[a.size()];
			a.toArray(r);
			return r;
		}
	}
}
