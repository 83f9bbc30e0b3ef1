namespace com.valvirel.core.jdo.tools.workbench.model
{
	using System;
	using System.Xml;
	using JdbcTypeMapping = com.valvirel.core.jdbc.metadata.JdbcTypeMapping;
	using JdbcJavaTypeMapping = com.valvirel.core.jdbc.metadata.JdbcJavaTypeMapping;
	using JdbcTypes = com.valvirel.core.jdbc.metadata.JdbcTypes;
	using SqlDriver = com.valvirel.core.jdbc.sql.SqlDriver;
	using StringListParser = com.valvirel.core.util.StringListParser;

	/// <summary>
	/// The data store of a project: its connection settings and store-wide defaults (read from
	/// the project's configuration properties), the selected database type and the user's JDBC
	/// type and program type mappings (valvirel.jdbcType.N / valvirel.jdbcJavaType.N).
	/// </summary>
	public class MdDataStore : MdBase
	{
		private const String OPTION_PREFIX = "OpenAccess.RT.option.";
		private const String VENDOR_PREFIX = "valvirel.";
		private const String JDBC_TYPE_PREFIX = "valvirel.jdbcType.";
		private const String JDBC_JAVA_TYPE_PREFIX = "valvirel.jdbcJavaType.";

		private MdProject project;
		private String name;
		private java.util.Properties props = new java.util.Properties();
		private bool dirty;
		private String dbT;
		private String selectedDB;
		private SqlDriver sqlDriver;
		private java.util.HashMap typeMappings = new java.util.HashMap();
		private java.util.HashMap javaTypeMappings = new java.util.HashMap();

		public MdDataStore(MdProject project, String name)
		{
			this.project = project;
			this.name = name;
		}

		public virtual String getName()
		{
			return name;
		}

		public virtual MdProject getProject()
		{
			return project;
		}

		/// <summary>
		/// Takes the store settings from the configuration properties.
		/// </summary>
		public virtual void load(java.util.Properties p)
		{
			props = new java.util.Properties();
			if (p != null)
				props.putAll(p);
		}

		/// <summary>
		/// Writes the store settings back, as they were taken from the configuration.
		/// </summary>
		public virtual void save(PropertySaver pr)
		{
			java.util.Iterator i = props.keySet().iterator();
			while (i.hasNext())
			{
				String key = (String)i.next();
				pr.add(key, props.getProperty(key));
			}
		}

		/// <summary>
		/// Reads the type mappings of the configuration, replacing those held.
		/// </summary>
		public virtual void loadMappings(java.util.Properties p)
		{
			typeMappings.clear();
			javaTypeMappings.clear();
			for (int i = 0; p != null; i++)
			{
				String s = p.getProperty(JDBC_TYPE_PREFIX + i);
				if (s == null)
					break;
				MdJdbcTypeMapping m = new MdJdbcTypeMapping(this);
				m.read(new StringListParser(s));
				typeMappings.put(m.getKey(), m);
			}
			for (int i = 0; p != null; i++)
			{
				String s = p.getProperty(JDBC_JAVA_TYPE_PREFIX + i);
				if (s == null)
					break;
				MdJdbcJavaTypeMapping m = new MdJdbcJavaTypeMapping(this);
				m.read(new StringListParser(s));
				m.setCustom(true);
				javaTypeMappings.put(m.getKey(), m);
			}
		}

		/// <summary>
		/// Writes every mapping that holds a setting of its own under the backend configuration
		/// node, type mappings first.
		/// </summary>
		public virtual void saveMappings(XmlNode backendConfigNode)
		{
			java.util.Iterator i = getTypeMappings().iterator();
			while (i.hasNext())
			{
				MdJdbcTypeMapping m = (MdJdbcTypeMapping)i.next();
				if (!m.isEmpty())
					m.write(backendConfigNode);
			}
			i = getJavaTypeMappings().iterator();
			while (i.hasNext())
			{
				MdJdbcJavaTypeMapping m = (MdJdbcJavaTypeMapping)i.next();
				if (!m.isEmpty())
					m.write(backendConfigNode);
			}
		}

		public virtual String getUrl()
		{
			return props.getProperty(OPTION_PREFIX + "ConnectionURL");
		}

		public virtual String getDbT()
		{
			return dbT;
		}

		public virtual void setDbT(String dbT)
		{
			this.dbT = dbT;
			sqlDriver = null;
		}

		public virtual void setSelectedDB(MdValue v)
		{
			selectedDB = v == null ? null : v.getText();
			sqlDriver = null;
			setDirty(true);
		}

		/// <summary>
		/// The database the mapping is shown for: the selected one or else the store's own.
		/// </summary>
		public virtual String getSelectedDBImp()
		{
			return MdUtils.isStringNotEmpty(selectedDB) ? selectedDB : dbT;
		}

		public virtual bool isDirty()
		{
			return dirty;
		}

		public virtual void setDirty(bool dirty)
		{
			this.dirty = dirty;
			if (dirty)
				fireMdChangeEvent(project, this);
		}

		/// <summary>
		/// A versant data store (valvirel.type vds) rather than a JDBC one.
		/// </summary>
		public virtual bool isVds()
		{
			return "vds".Equals(props.getProperty(VENDOR_PREFIX + "type"));
		}

		public virtual bool isJDBC()
		{
			return !isVds();
		}

		public virtual void addMdDsTypeChangedListener(MdDsTypeChangedListener listener)
		{
			listenerList.addListener(listener);
		}

		public virtual void removeMdDsTypeChangedListener(MdDsTypeChangedListener listener)
		{
			listenerList.removeListener(listener);
		}

		/// <summary>
		/// Drops the listeners and mappings of a store the project no longer uses.
		/// </summary>
		public virtual void nuke()
		{
			listenerList = new MdEventListenerList();
			typeMappings.clear();
			javaTypeMappings.clear();
			sqlDriver = null;
		}

		/// <summary>
		/// The token properties may be used in the settings; listeners refresh what they show.
		/// </summary>
		public virtual void tokenPropsChanged()
		{
			fireMdChangeEvent(project, this, MdChangeEvent.FLAG_DO_NOT_RECOMPILE);
		}

		/// <summary>
		/// A class was changed and analyzed again: the project's metadata must be recompiled.
		/// </summary>
		public virtual void classAnalyzed(MdClass mdClass)
		{
			fireMdChangeEvent(project, this);
		}

		/// <summary>
		/// All classes have been analyzed: one change event for all of them.
		/// </summary>
		public virtual void syncFields()
		{
			fireMdChangeEvent(project, this);
		}

		/// <summary>
		/// Program types given a mapping of their own are stored as columns by this store.
		/// </summary>
		public virtual void registerExtendedTypes(MetaDataUtils mdutils)
		{
			java.util.Iterator i = getJavaTypeMappings().iterator();
			while (i.hasNext())
			{
				MdJdbcJavaTypeMapping m = (MdJdbcJavaTypeMapping)i.next();
				if (!m.isCustom() || !m.getEnabledBool())
					continue;
				OpenAccess.Sdk.CodeModelWrapper.Class c = project.loadClass(m.getJavaType());
				if (c != null)
					mdutils.registerStoreType(c);
			}
		}

		private String getProp(String key, String def)
		{
			String s = props.getProperty(VENDOR_PREFIX + key);
			return MdUtils.isStringNotEmpty(s) ? s : def;
		}

		public virtual String getJdbcOptimisticLockingStr() { return getProp("jdbcOptimisticLocking", "version"); }
		public virtual String getJdbcInheritanceStr() { return getProp("jdbcInheritance", "flat"); }
		public virtual String getReadOnlyStr() { return getProp("readOnly", "false"); }
		public virtual String getJdbcKeyGeneratorStr() { return getProp("jdbcKeyGenerator", "HIGHLOW"); }
		public virtual String getCacheStrategyStr() { return getProp("cacheStrategy", "yes"); }
		public virtual String getJdbcDoNotCreateTableStr() { return getProp("jdbcDoNotCreateTable", "false"); }
		public virtual String getRefsInDefaultFetchGroupStr() { return getProp("refsInDefaultFetchGroup", "true"); }
		public virtual bool getInheritanceNoClassIdBool() { return "true".Equals(getProp("jdbcInheritanceNoClassId", "false")); }
		public virtual bool getManagedOneToManyBool() { return "true".Equals(getProp("oneToManyManaged", "true")); }
		public virtual bool getManagedManyToManyBool() { return "true".Equals(getProp("manyToManyManaged", "true")); }

		/// <summary>
		/// The SCO factory used for a field type by default.
		/// </summary>
		public virtual String getDefaultSCOFactory(OpenAccess.Sdk.CodeModelWrapper.Class fieldType)
		{
			return getOriginalDefaultSCOFactory(fieldType);
		}

		public virtual String getOriginalDefaultSCOFactory(OpenAccess.Sdk.CodeModelWrapper.Class fieldType)
		{
			return ValvirelSCOFactoryRegistry.getDefaultMapping(fieldType);
		}

		public virtual java.util.List getValidSCOFactoryList(OpenAccess.Sdk.CodeModelWrapper.Class fieldType)
		{
			return ValvirelSCOFactoryRegistry.getValidSCOFactoryList(fieldType);
		}

		private SqlDriver getSqlDriver()
		{
			String db = getSelectedDBImp();
			if (sqlDriver == null && db != null)
				sqlDriver = SqlDriver.createSqlDriver(db, null);
			return sqlDriver;
		}

		/// <summary>
		/// The mapping of the project for a JDBC type and database (null for all databases); an
		/// empty one is created and kept when there is none yet.
		/// </summary>
		public virtual MdJdbcTypeMapping getTypeMapping(int jdbcType, String database)
		{
			MdJdbcTypeMapping.Key key = new MdJdbcTypeMapping.Key(jdbcType, database);
			MdJdbcTypeMapping m = (MdJdbcTypeMapping)typeMappings.get(key);
			if (m == null)
			{
				m = new MdJdbcTypeMapping(this);
				m.setJdbcType(jdbcType);
				m.setDatabase(database);
				typeMappings.put(key, m);
			}
			return m;
		}

		/// <summary>
		/// The mapping of the project for a program type and database (null for all databases);
		/// an empty one is created and kept when there is none yet.
		/// </summary>
		public virtual MdJdbcJavaTypeMapping getJavaTypeMapping(String javaType, String database)
		{
			MdJdbcJavaTypeMapping.Key key = new MdJdbcJavaTypeMapping.Key(javaType, database);
			MdJdbcJavaTypeMapping m = (MdJdbcJavaTypeMapping)javaTypeMappings.get(key);
			if (m == null)
			{
				m = new MdJdbcJavaTypeMapping(this);
				m.setJavaType(javaType);
				m.setDatabase(database);
				javaTypeMappings.put(m.getKey(), m);
			}
			return m;
		}

		public virtual java.util.List getTypeMappings()
		{
			// every type the driver maps is listed, with the project's (maybe empty) mapping of it
			SqlDriver d = getSqlDriver();
			JdbcTypeMapping[] a = d == null ? new JdbcTypeMapping[0] : d.getTypeMappings();
			for (int i = 0; i < a.Length; i++)
			{
				if (a[i] != null)
					getTypeMapping(a[i].getJdbcType(), null);
			}
			java.util.List l = new java.util.ArrayList(typeMappings.values());
			java.util.Collections.sort(l);
			return l;
		}

		public virtual java.util.List getJavaTypeMappings()
		{
			// every program type the driver maps is listed, with the project's (maybe empty) mapping of it
			SqlDriver d = getSqlDriver();
			java.util.Iterator it = d == null ? new java.util.ArrayList().iterator() : d.getJavaTypeMappings().values().iterator();
			while (it.hasNext())
			{
				JdbcJavaTypeMapping m = (JdbcJavaTypeMapping)it.next();
				if (m.getJavaType() != null)
					getJavaTypeMapping(m.getJavaType().getName(), null);
			}
			java.util.List l = new java.util.ArrayList(javaTypeMappings.values());
			java.util.Collections.sort(l);
			return l;
		}

		/// <summary>
		/// The built-in mapping of the selected database's driver for a JDBC type, or null.
		/// </summary>
		public virtual JdbcTypeMapping lookupDriverTypeMapping(int jdbcType)
		{
			SqlDriver d = getSqlDriver();
			if (d == null)
				return null;
			JdbcTypeMapping[] a = d.getTypeMappings();
			for (int i = 0; i < a.Length; i++)
			{
				if (a[i] != null && a[i].getJdbcType() == jdbcType)
					return a[i];
			}
			return null;
		}

		/// <summary>
		/// The built-in mapping of the selected database's driver for a program type, or null.
		/// </summary>
		public virtual JdbcJavaTypeMapping lookupDriverJavaTypeMapping(String javaType)
		{
			SqlDriver d = getSqlDriver();
			if (d == null || javaType == null)
				return null;
			java.util.Iterator i = d.getJavaTypeMappings().values().iterator();
			while (i.hasNext())
			{
				JdbcJavaTypeMapping m = (JdbcJavaTypeMapping)i.next();
				if (m.getJavaType() != null && javaType.Equals(m.getJavaType().getName()))
					return m;
			}
			return null;
		}

		/// <summary>
		/// The SQL types the selected database's driver maps to, sorted.
		/// </summary>
		public virtual java.util.List getSQLTypeList()
		{
			java.util.List l = new java.util.ArrayList();
			SqlDriver d = getSqlDriver();
			if (d != null)
			{
				JdbcTypeMapping[] a = d.getTypeMappings();
				for (int i = 0; i < a.Length; i++)
				{
					String s = a[i] == null ? null : a[i].getSqlType();
					if (s != null && !l.contains(s))
						l.add(s);
				}
			}
			java.util.Collections.sort(l);
			return l;
		}

		/// <summary>
		/// Gives the column of a field of the program type javaType the defaults of the type's
		/// mapping for the selected database.
		/// </summary>
		public virtual void updateColDefs(String javaType, MdColumn col)
		{
			if (col == null)
				return;
			col.setDef(javaType == null ? null : new JavaTypeDefaults(getJavaTypeMapping(javaType, getSelectedDBImp())));
		}

		/// <summary>
		/// Gives a reference column the defaults of the JDBC type of the referenced primary key
		/// column for the selected database.
		/// </summary>
		public virtual void updateColDefsJdbc(MdColumn col, String jdbcType)
		{
			if (col == null)
				return;
			col.setDef(jdbcType == null ? null : new JdbcTypeDefaults(getTypeMapping(JdbcTypes.parse(jdbcType), getSelectedDBImp()), jdbcType));
		}

		private class JavaTypeDefaults : MdColumn.Defaults
		{
			private MdJdbcJavaTypeMapping m;

			public JavaTypeDefaults(MdJdbcJavaTypeMapping m)
			{
				this.m = m;
			}

			public override String getType() { return m.getJdbcTypeStr(); }
			public override String getSqlType() { return m.getSqlTypeStr(); }
			public override String getLength() { return m.getLengthStr(); }
			public override String getScale() { return m.getScaleStr(); }
			public override String getNulls() { return m.getNullsStr(); }
			public override String getConverter() { return m.getConverterStr(); }
		}

		private class JdbcTypeDefaults : MdColumn.Defaults
		{
			private MdJdbcTypeMapping m;
			private String type;

			public JdbcTypeDefaults(MdJdbcTypeMapping m, String type)
			{
				this.m = m;
				this.type = type;
			}

			public override String getType() { return type; }
			public override String getSqlType() { return m.getSqlTypeStr(); }
			public override String getLength() { return m.getLengthStr(); }
			public override String getScale() { return m.getScaleStr(); }
			public override String getNulls() { return m.getNullsStr(); }
			public override String getConverter() { return m.getConverterStr(); }
		}
	}
}
