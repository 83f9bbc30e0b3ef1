using System;
using OpenAccess.Reflect;
using com.valvirel.core.common;
using com.valvirel.core.common.config;
using com.valvirel.core.jdbc.metadata;
using com.valvirel.core.jdbc.sql;
using com.valvirel.core.metadata;
using com.valvirel.core.metadata.parser;
using com.valvirel.core.util;
using java.util;
namespace com.valvirel.core.jdbc
{
	/// <summary>
	/// Builds the ModelMetaData of a JDBC store: MetaDataBuilder makes the classes and fields,
	/// this class maps them to tables and columns (JdbcClass, JdbcTable, JdbcColumn and the
	/// JdbcField of each field) and sets ModelMetaData.jdbcMetaData.
	/// <p>Column types come from the type mappings of the SqlDriver with the overrides of the
	/// data store (JdbcMappingResolver) and the db-column extensions of the fields; names the
	/// mapping does not give are made up by the driver's JdbcNameGenerator. A class gets its own
	/// table unless it is a subclass mapped flat (the default), which shares the table of its
	/// superclass with a class id column telling the classes apart. Collections are mapped to
	/// link tables, or to the foreign key of their inverse reference.</p>
	/// <p>Usage: new JdbcMetaDataBuilder(config, jdbcConfig, loader, sqlDriver, quiet)
	/// .buildMetaData(config.jdoRoots).</p>
	/// </summary>
	public class JdbcMetaDataBuilder : MetaDataBuilder
	{
		private readonly JdbcConfig jdbcConfig;
		private readonly SqlDriver sqlDriver;
		private readonly JdbcMappingResolver mappingResolver = new JdbcMappingResolver();
		private readonly JdbcMetaDataEnums enums = new JdbcMetaDataEnums();
		private JdbcNameGenerator nameGen;
		/// <summary>The tables in the order they were made, for naming their columns.</summary>
		private readonly ArrayList tables = new ArrayList();
		/// <summary>JdbcTable to the ArrayList of the JdbcFields with columns in it.</summary>
		private readonly HashMap tableFields = new HashMap();
		private readonly HashSet keyGenTables = new HashSet();

		public JdbcMetaDataBuilder(ConfigInfo config, JdbcConfig jdbcConfig, java.lang.ClassLoader loader, SqlDriver sqlDriver, bool quiet)
			: base(config, loader, quiet)
		{
			this.jdbcConfig = jdbcConfig;
			this.sqlDriver = sqlDriver;
		}

		public virtual SqlDriver getSqlDriver()
		{
			return sqlDriver;
		}

		public virtual JdbcMappingResolver getMappingResolver()
		{
			return mappingResolver;
		}

		public virtual JdbcNameGenerator getNameGenerator()
		{
			return nameGen;
		}

		public virtual JdbcMetaDataEnums getEnums()
		{
			return enums;
		}

		protected override void registerStoreTypes()
		{
			mappingResolver.init(sqlDriver, jdbcConfig.typeMappings, jdbcConfig.javaTypeMappings);
			mappingResolver.registerStoreTypes(mdutils);
			nameGen = sqlDriver.createJdbcNameGenerator();
		}

		protected override void buildStoreMetaData()
		{
			for (int i = 0; i < hierarchyOrder.Length; i++)
			{
				try
				{
					createJdbcClass(hierarchyOrder[i]);
				}
				catch (java.lang.RuntimeException e)
				{
					addError(hierarchyOrder[i], e);
				}
			}
			// Simple fields first, as the primary key of a class with application identity is
			// made of them; then references, which copy the primary key of the referenced table.
			createFields(0);
			ArrayList classTables = new ArrayList(tables);
			for (int i = 0; i < hierarchyOrder.Length; i++)
			{
				ClassMetaData cmd = hierarchyOrder[i];
				try
				{
					createPk(cmd);
				}
				catch (java.lang.RuntimeException e)
				{
					addError(cmd, e);
				}
			}
			createFields(1);
			for (int i = 0; i < classTables.size(); i++)
			{
				finishTable((JdbcTable)classTables.get(i));
			}
			createFields(2);
			createFields(3);
			for (int i = 0; i < hierarchyOrder.Length; i++)
			{
				ClassMetaData cmd = hierarchyOrder[i];
				if (cmd.storeClass == null)
				{
					continue;
				}
				try
				{
					createConstraintsAndIndexes(cmd);
					createKeyGenerator(cmd);
				}
				catch (java.lang.RuntimeException e)
				{
					addError(cmd, e);
				}
			}
		}

		private void createFields(int pass)
		{
			for (int i = 0; i < hierarchyOrder.Length; i++)
			{
				ClassMetaData cmd = hierarchyOrder[i];
				if (cmd.storeClass == null)
				{
					continue;
				}
				for (int j = 0; j < cmd.fields.Length; j++)
				{
					FieldMetaData fmd = cmd.fields[j];
					try
					{
						createJdbcField(fmd, pass);
					}
					catch (java.lang.RuntimeException e)
					{
						fmd.addError(e, quiet);
					}
				}
			}
		}

		/// <summary>
		/// Set and name the primary key of the table of a class (not of a flat subclass): the
		/// datastore key column, the columns of the application identity fields or, for a
		/// vertically mapped subclass, copies of the key of the superclass table.
		/// </summary>
		private void createPk(ClassMetaData cmd)
		{
			JdbcClass jc = (JdbcClass)cmd.storeClass;
			JdbcClass sup = cmd.pcSuperMetaData == null ? null : (JdbcClass)cmd.pcSuperMetaData.storeClass;
			if (jc == null || (sup != null && sup.table == jc.table))
			{
				return;
			}
			JdbcTable t = jc.table;
			if (sup != null)
			{
				t.pk = copyCols(sup.table.pk, false);
				for (int i = 0; i < t.pk.Length; i++)
				{
					t.pk[i].name = sup.table.pk[i].name;
					nameGen.addColumnName(t.name, t.pk[i].name);
				}
			}
			else if (jc.datastorePkField != null)
			{
				JdbcColumn c = jc.datastorePkField.col;
				if (c.name == null)
				{
					c.name = nameGen.generateDatastorePKName(t.name);
				}
				else
				{
					nameGen.addColumnName(t.name, c.name);
				}
				t.pk = new JdbcColumn[] { c };
			}
			else
			{
				ArrayList pk = new ArrayList();
				for (int i = 0; i < cmd.fields.Length; i++)
				{
					JdbcSimpleField f = cmd.fields[i].storeField as JdbcSimpleField;
					if (f != null && cmd.fields[i].primaryKey)
					{
						f.nameColumns(t.name, nameGen);
						pk.add(f.col);
					}
				}
				t.pk = new JdbcColumn[pk.size()];
				pk.toArray(t.pk);
			}
			t.setPk(t.pk);
		}

		protected override void finishStoreMetaData()
		{
			for (int i = 0; i < hierarchyOrder.Length; i++)
			{
				ClassMetaData cmd = hierarchyOrder[i];
				JdbcClass jc = (JdbcClass)cmd.storeClass;
				if (jc == null)
				{
					continue;
				}
				jc.stateFields = new JdbcField[cmd.stateFields.Length];
				for (int j = 0; j < cmd.stateFields.Length; j++)
				{
					JdbcField f = (JdbcField)cmd.stateFields[j].storeField;
					if (f != null)
					{
						f.stateFieldNo = j;
					}
					jc.stateFields[j] = f;
				}
			}
			JdbcMetaData jdbcMetaData = new JdbcMetaData(jmd, jdbcConfig);
			jdbcMetaData.keyGenTables = new JdbcTable[keyGenTables.size()];
			keyGenTables.toArray(jdbcMetaData.keyGenTables);
			int maxPk = 0;
			for (int i = 0; i < jmd.classes.Length; i++)
			{
				JdbcClass jc = (JdbcClass)jmd.classes[i].storeClass;
				if (jc != null && jc.table != null && jc.table.pk != null && jc.table.pk.Length > maxPk)
				{
					maxPk = jc.table.pk.Length;
				}
			}
			jdbcMetaData.maxPkSimpleColumns = maxPk;
			jmd.jdbcMetaData = jdbcMetaData;
		}

		// ---------------------------------------------------------------- classes and tables

		private void createJdbcClass(ClassMetaData cmd)
		{
			JdbcClass jc = new JdbcClass(cmd, sqlDriver);
			cmd.storeClass = jc;
			JdoElement[] els = cmd.jdoClass.elements;
			int inh = cmd.jdoClass.getInheritance(enums.INHERITANCE_ENUM);
			jc.inheritance = inh < 0 ? JdbcClass.INHERITANCE_FLAT : inh;
			JdoExtension e = JdoExtension.find(JdoExtensionKeys.JDBC_DO_NOT_CREATE_TABLE, els);
			jc.doNotCreateTable = e != null && e.getBoolean();
			JdbcClass sup = cmd.pcSuperMetaData == null ? null : (JdbcClass)cmd.pcSuperMetaData.storeClass;
			if (sup != null && jc.inheritance == JdbcClass.INHERITANCE_FLAT)
			{
				jc.table = sup.table;
				jc.classIdCol = sup.classIdCol;
				jc.datastorePkField = sup.datastorePkField;
			}
			else
			{
				JdbcTable t = new JdbcTable();
				t.sqlDriver = sqlDriver;
				e = JdoExtension.find(JdoExtensionKeys.JDBC_TABLE_NAME, els);
				if (e != null)
				{
					t.name = e.getString();
					nameGen.addTableName(t.name);
				}
				else
				{
					t.name = nameGen.generateClassTableName(cmd.qname);
				}
				t.comment = cmd.qname;
				jc.table = t;
				addTable(t);
				if (sup == null && cmd.identityType == ClassMetaData.IDENTITY_TYPE_DATASTORE)
				{
					jc.datastorePkField = createDatastorePk(cmd, t);
				}
			}
			// The classes of a hierarchy in one table are told apart by a class id column.
			ClassMetaData top = cmd.top;
			if (sup == null && top.pcSubclasses != null && hasFlatSubclass(top))
			{
				e = JdoExtension.find(JdoExtensionKeys.JDBC_CLASS_ID, els);
				if (e == null || !e.isNoValue())
				{
					JdbcJavaTypeMapping m = mappingResolver.resolveMapping(classOf(typeof(int)));
					JdbcColumn c = new JdbcColumn(m, mappingResolver);
					c.nulls = false;
					c.name = e == null ? null : findColumnName(e.nested);
					c.comment = "class id";
					jc.classIdCol = c;
				}
			}
			if (jc.classIdCol != null)
			{
				e = JdoExtension.find(JdoExtensionKeys.JDBC_CLASS_ID, els);
				jc.jdbcClassId = new java.lang.Integer(e != null && e.value != null && !e.isNoValue() ? java.lang.Integer.parseInt(e.value) : cmd.classId);
				if (e != null && e.value != null && !e.isNoValue())
				{
					cmd.classId = ((java.lang.Integer)jc.jdbcClassId).intValue();
				}
			}
			e = JdoExtension.find(JdoExtensionKeys.JDBC_OPTIMISTIC_LOCKING, els);
			if (e != null)
			{
				jc.optimisticLocking = e.getEnum(enums.OPTIMISTIC_LOCKING_ENUM);
			}
			else if (sup != null)
			{
				jc.optimisticLocking = sup.optimisticLocking;
			}
			else
			{
				jc.optimisticLocking = ((java.lang.Integer)enums.OPTIMISTIC_LOCKING_ENUM.get(jdbcConfig.jdbcOptimisticLocking)).intValue();
			}
			if (jc.optimisticLocking == JdbcClass.OPTIMISTIC_LOCKING_CHANGED)
			{
				cmd.changedOptimisticLocking = true;
			}
			else if (sup == null && (jc.optimisticLocking == JdbcClass.OPTIMISTIC_LOCKING_VERSION || jc.optimisticLocking == JdbcClass.OPTIMISTIC_LOCKING_TIMESTAMP))
			{
				createLockingField(cmd, jc, e);
			}
			else if (sup != null)
			{
				cmd.optimisticLockingField = cmd.pcSuperMetaData.optimisticLockingField;
				jc.optimisticLockingField = sup.optimisticLockingField;
			}
		}

		private static bool hasFlatSubclass(ClassMetaData cmd)
		{
			for (int i = 0; cmd.pcSubclasses != null && i < cmd.pcSubclasses.Length; i++)
			{
				ClassMetaData sc = cmd.pcSubclasses[i];
				int inh = sc.jdoClass.getInheritance(new JdbcMetaDataEnums().INHERITANCE_ENUM);
				if (inh < 0 || inh == JdbcClass.INHERITANCE_FLAT || hasFlatSubclass(sc))
				{
					return true;
				}
			}
			return false;
		}

		private void addTable(JdbcTable t)
		{
			tables.add(t);
			tableFields.put(t, new ArrayList());
		}

		private JdbcSimpleField createDatastorePk(ClassMetaData cmd, JdbcTable t)
		{
			JdoExtension e = JdoExtension.find(JdoExtensionKeys.JDBC_PRIMARY_KEY, cmd.jdoClass.elements);
			JdbcJavaTypeMapping fm = e == null ? null : readColumnMapping(e.nested);
			JdbcJavaTypeMapping m = mappingResolver.resolveMapping(fm, "pk", classOf(typeof(long)));
			JdbcSimpleField f = new JdbcSimpleField();
			f.col = new JdbcColumn(m, mappingResolver);
			f.col.name = e == null ? null : findColumnName(e.nested);
			f.col.nulls = false;
			f.col.comment = "primary key";
			return f;
		}

		/// <summary>
		/// The fake field holding the version (or timestamp) of a class with version optimistic
		/// locking. It is a state field without an enhancer slot.
		/// </summary>
		private void createLockingField(ClassMetaData cmd, JdbcClass jc, JdoExtension e)
		{
			bool version = jc.optimisticLocking == JdbcClass.OPTIMISTIC_LOCKING_VERSION;
			FieldMetaData fmd = new FieldMetaData();
			fmd.classMetaData = cmd;
			fmd.name = version ? "jdoVersion" : "jdoTimestamp";
			fmd.origName = fmd.name;
			fmd.fake = true;
			fmd.persistenceModifier = 1;
			fmd.category = 3;
			fmd.setType(classOf(version ? typeof(int) : typeof(DateTime)));
			fmd.nullValue = 1;
			fmd.defaultFetchGroup = true;
			fmd.primaryField = true;
			fmd.setAutoSet(3);
			FieldMetaData.setStateMethodName(fmd);
			JdbcJavaTypeMapping fm = e == null ? null : readColumnMapping(e.nested);
			JdbcSimpleField f = new JdbcSimpleField();
			f.fmd = fmd;
			f.col = new JdbcColumn(mappingResolver.resolveMapping(fm, fmd.name, fmd.type), mappingResolver);
			f.col.name = e == null ? null : findColumnName(e.nested);
			f.col.nulls = false;
			f.col.comment = version ? "version" : "timestamp";
			f.mainTable = jc.table;
			fmd.storeField = f;
			jc.optimisticLockingField = f;
			cmd.optimisticLockingField = fmd;
			FieldMetaData[] a = new FieldMetaData[cmd.fields.Length + 1];
			Array.Copy(cmd.fields, 0, a, 0, cmd.fields.Length);
			fmd.fieldNo = cmd.fields.Length;
			a[cmd.fields.Length] = fmd;
			cmd.fields = a;
		}

		// ---------------------------------------------------------------- fields

		/// <summary>
		/// Pass 0 maps the simple fields, pass 1 the references (once the primary keys they copy
		/// are known), pass 2 the collections and maps of link tables and foreign keys and pass 3
		/// the inverse sides of many-to-many collections, which share the link table of the other
		/// side.
		/// </summary>
		private void createJdbcField(FieldMetaData fmd, int pass)
		{
			if (fmd.fake)
			{
				if (pass == 0 && fmd.storeField != null)
				{
					addTableField((JdbcField)fmd.storeField);
				}
				return;
			}
			JdbcClass jc = (JdbcClass)fmd.classMetaData.storeClass;
			switch (fmd.category)
			{
				case 4:
				case 12:
					if (pass == 0)
					{
						createSimpleField(fmd, jc, fmd.category == 12 ? classOf(typeof(sbyte[])) : fmd.type);
					}
					break;
				case 5:
					if (pass == 1)
					{
						createRefField(fmd, jc);
					}
					break;
				case 6:
					if (pass == 1)
					{
						JdbcPolyRefField f = new JdbcPolyRefField();
						initField(f, fmd, jc);
						f.processMetaData(fmd.jdoField, this);
						addTableField(f);
					}
					break;
				case 8:
					// An array of values not persistent itself is stored in one column.
					if (fmd.elementTypeMetaData == null && fmd.embeddedElement && mappingResolver.getJavaTypeMappings().get(fmd.type) != null)
					{
						if (pass == 0)
						{
							createSimpleField(fmd, jc, fmd.type);
						}
					}
					else if (pass == 2)
					{
						createLinkCollectionField(fmd, jc);
					}
					break;
				case 7:
					if (pass == 2 && fmd.dg && fmd.inverseFieldMetaData != null)
					{
						createFKCollectionField(fmd, jc);
					}
					else if (pass == 2 && !(fmd.dh && fmd.isReadOnly))
					{
						createLinkCollectionField(fmd, jc);
					}
					else if (pass == 3 && fmd.dh && fmd.isReadOnly)
					{
						createInverseManyToMany(fmd, jc);
					}
					break;
				case 9:
					if (pass == 2)
					{
						createMapField(fmd, jc);
					}
					break;
			}
		}

		private static void initField(JdbcField f, FieldMetaData fmd, JdbcClass jc)
		{
			f.fmd = fmd;
			f.mainTable = jc.table;
			fmd.storeField = f;
			JdoExtension e = findExtension(fmd, JdoExtensionKeys.JDBC_USE_JOIN);
			if (e != null)
			{
				f.useJoin = e.getEnum(new JdbcMetaDataEnums().USE_JOIN_ENUM);
			}
		}

		private void addTableField(JdbcField f)
		{
			((ArrayList)tableFields.get(f.mainTable)).add(f);
		}

		private void createSimpleField(FieldMetaData fmd, JdbcClass jc, Class type)
		{
			JdbcSimpleField f = new JdbcSimpleField();
			initField(f, fmd, jc);
			JdoExtension e = findExtension(fmd, JdoExtensionKeys.JDBC_COLUMN);
			JdbcJavaTypeMapping fm = e == null ? null : readColumnMapping(e.nested);
			f.col = createColumn(fm, fmd, type);
			f.col.name = findColumnName(e == null ? (fmd.jdoField == null ? null : fmd.jdoField.extensions) : e.nested);
			if (fmd.primaryKey)
			{
				f.col.nulls = false;
			}
			f.includeForChangedLocking = f.col.equalityTest && !fmd.primaryKey;
			addTableField(f);
		}

		/// <summary>
		/// A column for values of type: the resolved mapping of the field, not null for
		/// primitives and fields with null-value="exception", commented with the field name.
		/// </summary>
		private JdbcColumn createColumn(JdbcJavaTypeMapping fm, FieldMetaData fmd, Class type)
		{
			Type t = type.ToType();
			if (t.IsEnum)
			{
				type = classOf(Enum.GetUnderlyingType(t));
			}
			JdbcJavaTypeMapping m = mappingResolver.resolveMapping(fm, fmd.name, type);
			JdbcColumn c = new JdbcColumn(m, mappingResolver);
			if (fmd.nullValue == 1 || type.isPrimitive())
			{
				c.nulls = false;
			}
			c.comment = fmd.getCommentName();
			return c;
		}

		private void createRefField(FieldMetaData fmd, JdbcClass jc)
		{
			JdbcRefField f = new JdbcRefField();
			initField(f, fmd, jc);
			f.targetClass = fmd.typeMetaData;
			JdbcColumn[] tpk = f.getTargetTable().pk;
			f.cols = copyCols(tpk, true);
			JdoExtension[] exts = fmd.jdoField == null ? null : fmd.jdoField.extensions;
			nameRefCols(f.cols, tpk, exts);
			for (int i = 0; i < f.cols.Length; i++)
			{
				f.cols[i].comment = fmd.getCommentName();
				if (fmd.nullValue == 1)
				{
					f.cols[i].nulls = false;
				}
			}
			JdoExtension e = JdoExtension.find(JdoExtensionKeys.JDBC_CONSTRAINT, exts);
			if (e != null && e.isNoValue())
			{
				f.createConstraint = false;
			}
			f.includeForChangedLocking = true;
			addTableField(f);
		}

		/// <summary>
		/// Copies of the columns cols (a primary key) for a reference to their row: same type,
		/// no name, not primary key and not auto increment.
		/// </summary>
		private static JdbcColumn[] copyCols(JdbcColumn[] cols, bool nulls)
		{
			JdbcColumn[] a = new JdbcColumn[cols.Length];
			for (int i = 0; i < cols.Length; i++)
			{
				a[i] = cols[i].copy();
				a[i].name = null;
				a[i].nulls = nulls;
			}
			return a;
		}

		/// <summary>
		/// Names for reference columns from exts: a db-column (one column) or a db-ref per
		/// column, its value the name of the referenced primary key column.
		/// </summary>
		private static void nameRefCols(JdbcColumn[] cols, JdbcColumn[] pk, JdoExtension[] exts)
		{
			if (exts == null)
			{
				return;
			}
			if (cols.Length == 1)
			{
				JdoExtension c = JdoExtension.find(JdoExtensionKeys.JDBC_COLUMN, exts);
				cols[0].name = findColumnName(c == null ? exts : c.nested);
				if (cols[0].name != null)
				{
					return;
				}
			}
			for (int i = 0; i < exts.Length; i++)
			{
				JdoExtension e = exts[i];
				if (e.key != JdoExtensionKeys.JDBC_REF)
				{
					continue;
				}
				for (int j = 0; j < pk.Length; j++)
				{
					if (pk[j].name.Equals(e.value, StringComparison.OrdinalIgnoreCase))
					{
						cols[j].name = findColumnName(e.nested);
					}
				}
			}
		}

		private void createFKCollectionField(FieldMetaData fmd, JdbcClass jc)
		{
			JdbcRefField rf = fmd.inverseFieldMetaData.storeField as JdbcRefField;
			if (rf == null)
			{
				throw BindingSupportImpl.getInstance().runtime("The inverse " + fmd.inverseFieldMetaData.getQName() + " of " + fmd.getQName() + " is not mapped to a foreign key");
			}
			JdbcFKCollectionField f = new JdbcFKCollectionField();
			initField(f, fmd, jc);
			f.fkField = rf;
			f.ourPkColumns = rf.cols;
		}

		private void createLinkCollectionField(FieldMetaData fmd, JdbcClass jc)
		{
			JdbcLinkCollectionField f = new JdbcLinkCollectionField();
			initField(f, fmd, jc);
			JdoExtension link = findExtension(fmd, JdoExtensionKeys.JDBC_LINK_TABLE);
			JdoExtension[] nested = link == null ? null : link.nested;
			f.linkTable = createLinkTable(fmd, jc, nested, fmd.elementTypeMetaData);
			f.ourPkColumns = createOwnerCols(f.linkTable, jc, nested);
			f.valueColumns = createValueCols(f.linkTable, fmd, fmd.elementTypeMetaData, fmd.elementType, JdoExtension.find(JdoExtensionKeys.JDBC_VALUE, nested), false);
			ArrayList cols = new ArrayList();
			cols.addAll(java.util.Arrays.asList(f.ourPkColumns));
			if (fmd.ordered)
			{
				JdbcColumn seq = new JdbcColumn(mappingResolver.resolveMapping(classOf(typeof(int))), mappingResolver);
				JdoExtension s = JdoExtension.find(JdoExtensionKeys.JDBC_SEQUENCE, nested);
				seq.name = s == null ? null : findColumnName(s.nested);
				if (seq.name == null)
				{
					seq.name = nameGen.generateLinkTableSequenceName(f.linkTable.name);
				}
				seq.nulls = false;
				seq.comment = "sequence";
				f.sequenceColumn = seq;
				cols.add(seq);
			}
			cols.addAll(java.util.Arrays.asList(f.valueColumns));
			finishLinkTable(f.linkTable, cols, f.ourPkColumns, f.sequenceColumn != null ? new JdbcColumn[] { f.sequenceColumn } : f.valueColumns);
		}

		private void createMapField(FieldMetaData fmd, JdbcClass jc)
		{
			JdbcMapField f = new JdbcMapField();
			initField(f, fmd, jc);
			JdoExtension link = findExtension(fmd, JdoExtensionKeys.JDBC_LINK_TABLE);
			JdoExtension[] nested = link == null ? null : link.nested;
			f.linkTable = createLinkTable(fmd, jc, nested, fmd.elementTypeMetaData);
			f.ourPkColumns = createOwnerCols(f.linkTable, jc, nested);
			f.keyColumns = createValueCols(f.linkTable, fmd, fmd.keyTypeMetaData, fmd.keyType, JdoExtension.find(JdoExtensionKeys.JDBC_KEY, nested), true);
			f.valueColumns = createValueCols(f.linkTable, fmd, fmd.elementTypeMetaData, fmd.elementType, JdoExtension.find(JdoExtensionKeys.JDBC_VALUE, nested), false);
			ArrayList cols = new ArrayList();
			cols.addAll(java.util.Arrays.asList(f.ourPkColumns));
			cols.addAll(java.util.Arrays.asList(f.keyColumns));
			cols.addAll(java.util.Arrays.asList(f.valueColumns));
			for (int i = 0; i < f.keyColumns.Length; i++)
			{
				f.keyColumns[i].nulls = false;
			}
			finishLinkTable(f.linkTable, cols, f.ourPkColumns, f.keyColumns);
		}

		/// <summary>
		/// The inverse side of a many-to-many: the link table of the other side with the owner
		/// and value columns swapped. It is never written.
		/// </summary>
		private void createInverseManyToMany(FieldMetaData fmd, JdbcClass jc)
		{
			JdbcLinkCollectionField other = fmd.inverseFieldMetaData.storeField as JdbcLinkCollectionField;
			if (other == null)
			{
				throw BindingSupportImpl.getInstance().runtime("The inverse " + fmd.inverseFieldMetaData.getQName() + " of " + fmd.getQName() + " is not mapped to a link table");
			}
			JdbcLinkCollectionField f = new JdbcLinkCollectionField();
			initField(f, fmd, jc);
			f.linkTable = other.linkTable;
			f.ourPkColumns = other.valueColumns;
			f.valueColumns = other.ourPkColumns;
			f.createConstraints = false;
		}

		private JdbcTable createLinkTable(FieldMetaData fmd, JdbcClass jc, JdoExtension[] nested, ClassMetaData valueClass)
		{
			JdbcTable t = new JdbcTable();
			t.sqlDriver = sqlDriver;
			JdoExtension e = JdoExtension.find(JdoExtensionKeys.JDBC_TABLE_NAME, nested);
			if (e != null)
			{
				t.name = e.getString();
				nameGen.addTableName(t.name);
			}
			else
			{
				String vt = valueClass == null ? null : ((JdbcClass)valueClass.storeClass).table.name;
				t.name = nameGen.generateLinkTableName(jc.table.name, fmd.name, vt);
			}
			t.comment = "link table for " + fmd.getQName();
			return t;
		}

		private JdbcColumn[] createOwnerCols(JdbcTable linkTable, JdbcClass jc, JdoExtension[] nested)
		{
			JdbcColumn[] pk = jc.table.pk;
			JdbcColumn[] cols = copyCols(pk, false);
			JdoExtension e = JdoExtension.find(JdoExtensionKeys.JDBC_OWNER_REF, nested);
			nameRefCols(cols, pk, e == null ? null : e.nested);
			String[] pkNames = new String[pk.Length];
			String[] names = new String[pk.Length];
			for (int i = 0; i < pk.Length; i++)
			{
				pkNames[i] = pk[i].name;
				names[i] = cols[i].name;
				if (names[i] != null)
				{
					nameGen.addColumnName(linkTable.name, names[i]);
				}
				cols[i].comment = "owner";
			}
			nameGen.generateLinkTableMainRefNames(linkTable.name, jc.table.name, pkNames, names);
			for (int i = 0; i < cols.Length; i++)
			{
				cols[i].name = names[i];
			}
			return cols;
		}

		/// <summary>
		/// The columns of the link table holding a value (or key): the primary key of a
		/// persistent class, else one column for the type.
		/// </summary>
		private JdbcColumn[] createValueCols(JdbcTable linkTable, FieldMetaData fmd, ClassMetaData valueClass, Class valueType, JdoExtension e, bool key)
		{
			JdoExtension[] nested = e == null ? null : e.nested;
			if (valueClass != null)
			{
				JdbcTable vt = ((JdbcClass)valueClass.storeClass).table;
				JdbcColumn[] cols = copyCols(vt.pk, true);
				nameRefCols(cols, vt.pk, nested);
				String[] pkNames = new String[cols.Length];
				String[] names = new String[cols.Length];
				for (int i = 0; i < cols.Length; i++)
				{
					pkNames[i] = vt.pk[i].name;
					names[i] = cols[i].name;
					if (names[i] != null)
					{
						nameGen.addColumnName(linkTable.name, names[i]);
					}
					cols[i].comment = key ? "key" : "value";
				}
				nameGen.generateLinkTableValueRefNames(linkTable.name, vt.name, pkNames, names);
				for (int i = 0; i < cols.Length; i++)
				{
					cols[i].name = names[i];
				}
				return cols;
			}
			JdoExtension ce = JdoExtension.find(JdoExtensionKeys.JDBC_COLUMN, nested);
			JdbcJavaTypeMapping fm = ce == null ? null : readColumnMapping(ce.nested);
			JdbcColumn c = createColumn(fm, fmd, valueType);
			c.name = findColumnName(ce == null ? nested : ce.nested);
			if (c.name != null)
			{
				nameGen.addColumnName(linkTable.name, c.name);
			}
			else
			{
				c.name = nameGen.generateLinkTableValueName(linkTable.name, key);
			}
			c.comment = key ? "key" : "value";
			return new JdbcColumn[] { c };
		}

		private void finishLinkTable(JdbcTable t, ArrayList cols, JdbcColumn[] owner, JdbcColumn[] rest)
		{
			JdbcColumn[] a = new JdbcColumn[cols.size()];
			cols.toArray(a);
			t.setCols(a);
			JdbcColumn[] pk = new JdbcColumn[owner.Length + rest.Length];
			Array.Copy(owner, 0, pk, 0, owner.Length);
			Array.Copy(rest, 0, pk, owner.Length, rest.Length);
			t.setPk(pk);
			t.pkConstraintName = nameGen.generatePkConstraintName(t.name);
			tables.add(t);
		}

		// ---------------------------------------------------------------- finishing

		/// <summary>
		/// Put the columns in a class table: the primary key, the class id, then the columns of
		/// the fields of every class mapped to the table. Unnamed columns are named here.
		/// </summary>
		private void finishTable(JdbcTable t)
		{
			ArrayList fields = (ArrayList)tableFields.get(t);
			if (fields == null)
			{
				return;
			}
			JdbcClass owner = null;
			for (int i = 0; i < hierarchyOrder.Length && owner == null; i++)
			{
				JdbcClass jc = (JdbcClass)hierarchyOrder[i].storeClass;
				if (jc != null && jc.table == t)
				{
					owner = jc;
				}
			}
			ArrayList cols = new ArrayList();
			cols.addAll(java.util.Arrays.asList(t.pk));
			if (owner.classIdCol != null && owner.cmd.pcSuperMetaData == null)
			{
				if (owner.classIdCol.name == null)
				{
					owner.classIdCol.name = nameGen.generateClassIdColumnName(t.name);
				}
				else
				{
					nameGen.addColumnName(t.name, owner.classIdCol.name);
				}
				cols.add(owner.classIdCol);
			}
			for (int i = 0; i < fields.size(); i++)
			{
				JdbcField f = (JdbcField)fields.get(i);
				if (f.fmd.primaryKey)
				{
					// Named and listed with the primary key already.
					continue;
				}
				f.nameColumns(t.name, nameGen);
				f.addMainTableCols(cols);
			}
			JdbcColumn[] a = new JdbcColumn[cols.size()];
			cols.toArray(a);
			t.setCols(a);
			t.pkConstraintName = nameGen.generatePkConstraintName(t.name);
			for (int i = 0; i < fields.size(); i++)
			{
				JdbcField f = (JdbcField)fields.get(i);
				f.setMainTable(t);
				f.initMainTableCols();
			}
		}

		private void createConstraintsAndIndexes(ClassMetaData cmd)
		{
			JdbcClass jc = (JdbcClass)cmd.storeClass;
			JdbcClass sup = cmd.pcSuperMetaData == null ? null : (JdbcClass)cmd.pcSuperMetaData.storeClass;
			if (sup != null && jc.table != sup.table)
			{
				// The row of a vertically mapped subclass references the row of its superclass.
				JdbcConstraint c = new JdbcConstraint();
				c.src = jc.table;
				c.srcCols = jc.table.pk;
				c.dest = sup.table;
				c.name = nameGen.generateRefConstraintName(jc.table.name, sup.table.name, names(jc.table.pk));
				jc.table.addConstraint(c);
			}
			for (int i = 0; i < cmd.fields.Length; i++)
			{
				JdbcField f = cmd.fields[i].storeField as JdbcField;
				if (f is JdbcRefField)
				{
					JdbcRefField rf = (JdbcRefField)f;
					rf.addConstraint(nameGen);
					JdbcIndex idx = new JdbcIndex();
					idx.setCols(rf.cols);
					idx.name = nameGen.generateIndexName(jc.table.name, names(rf.cols));
					jc.table.addIndex(idx);
				}
				else if (f is JdbcLinkCollectionField && ((JdbcLinkCollectionField)f).createConstraints)
				{
					JdbcLinkCollectionField lf = (JdbcLinkCollectionField)f;
					addLinkConstraint(lf.linkTable, lf.ourPkColumns, jc.table);
					if (cmd.fields[i].elementTypeMetaData != null)
					{
						addLinkConstraint(lf.linkTable, lf.valueColumns, ((JdbcClass)cmd.fields[i].elementTypeMetaData.storeClass).table);
					}
					JdbcMapField mf = f as JdbcMapField;
					if (mf != null && cmd.fields[i].keyTypeMetaData != null)
					{
						addLinkConstraint(lf.linkTable, mf.keyColumns, ((JdbcClass)cmd.fields[i].keyTypeMetaData.storeClass).table);
					}
				}
			}
			JdoElement[] els = cmd.jdoClass.elements;
			for (int i = 0; els != null && i < els.Length; i++)
			{
				JdoExtension e = els[i] as JdoExtension;
				if (e != null && e.key == JdoExtensionKeys.JDBC_INDEX)
				{
					jc.table.addIndex(createIndex(cmd, jc, e));
				}
			}
		}

		private void addLinkConstraint(JdbcTable link, JdbcColumn[] cols, JdbcTable dest)
		{
			JdbcConstraint c = new JdbcConstraint();
			c.src = link;
			c.srcCols = cols;
			c.dest = dest;
			c.name = nameGen.generateRefConstraintName(link.name, dest.name, names(cols));
			for (int i = 0; i < cols.Length; i++)
			{
				cols[i].foreignKey = true;
			}
			link.addConstraint(c);
		}

		/// <summary>
		/// An index of a db-index extension: its value is the name, the nested field-name
		/// extensions name the fields, db-unique and db-clustered set the options.
		/// </summary>
		private JdbcIndex createIndex(ClassMetaData cmd, JdbcClass jc, JdoExtension e)
		{
			ArrayList cols = new ArrayList();
			JdbcIndex idx = new JdbcIndex();
			for (int i = 0; e.nested != null && i < e.nested.Length; i++)
			{
				JdoExtension n = e.nested[i];
				switch (n.key)
				{
					case JdoExtensionKeys.FIELD_NAME:
						FieldMetaData f = cmd.getFieldMetaData(n.getString());
						if (f == null || !(f.storeField is JdbcField) || ((JdbcField)f.storeField).mainTableCols == null)
						{
							throw BindingSupportImpl.getInstance().runtime("Field " + n.value + " of index " + e.value + " not found or not in the table of " + cmd.qname + "\n" + n.getContext());
						}
						cols.addAll(java.util.Arrays.asList(((JdbcField)f.storeField).mainTableCols));
						break;
					case JdoExtensionKeys.JDBC_UNIQUE:
						idx.unique = n.getBoolean();
						break;
					case JdoExtensionKeys.JDBC_CLUSTERED:
						idx.clustered = n.getBoolean();
						break;
				}
			}
			JdbcColumn[] a = new JdbcColumn[cols.size()];
			cols.toArray(a);
			idx.setCols(a);
			idx.name = e.value != null && !e.isNoValue() ? e.value : nameGen.generateIndexName(jc.table.name, names(a));
			return idx;
		}

		/// <summary>
		/// The key generator of a class with datastore identity, or with application identity when
		/// its db-key-generator extension names one (e.g. AUTOINC, an auto increment key column):
		/// the one named by the extension or, without one, by the data store (HIGHLOW unless set):
		/// HIGHLOW, AUTOINC or the name of a JdbcKeyGeneratorFactory class. The nested property
		/// extensions set the generator's arguments. A subclass uses the generator of its
		/// hierarchy.
		/// </summary>
		private void createKeyGenerator(ClassMetaData cmd)
		{
			JdbcClass jc = (JdbcClass)cmd.storeClass;
			if (cmd.pcSuperMetaData != null)
			{
				JdbcClass sup = (JdbcClass)cmd.pcSuperMetaData.storeClass;
				jc.jdbcKeyGenerator = sup.jdbcKeyGenerator;
				cmd.postInsertKeyGenerator = cmd.pcSuperMetaData.postInsertKeyGenerator;
				return;
			}
			JdoExtension e = JdoExtension.find(JdoExtensionKeys.JDBC_KEY_GENERATOR, cmd.jdoClass.elements);
			if (cmd.identityType != ClassMetaData.IDENTITY_TYPE_DATASTORE && e == null)
			{
				return;
			}
			String name = e == null || e.value == null ? jdbcConfig.jdbcKeyGenerator : e.getString();
			JdbcKeyGeneratorFactory f;
			if ("HIGHLOW".Equals(name, StringComparison.OrdinalIgnoreCase))
			{
				f = new HighLowJdbcKeyGenerator.Factory();
			}
			else if ("AUTOINC".Equals(name, StringComparison.OrdinalIgnoreCase))
			{
				f = new RoundTripJdbcKeyGenerator.Factory();
			}
			else
			{
				f = (JdbcKeyGeneratorFactory)BeanUtils.newInstance(name, loader,
					com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(JdbcKeyGeneratorFactory))));
			}
			Object args = f.createArgsBean();
			if (args != null && e != null)
			{
				BeanUtils.setProperties(args, e.getPropertyMap());
			}
			jc.jdbcKeyGenerator = f.createJdbcKeyGenerator(cmd.qname, jc.table, args);
			cmd.postInsertKeyGenerator = jc.jdbcKeyGenerator.isPostInsertGenerator();
			if (cmd.postInsertKeyGenerator)
			{
				jc.table.pk[0].autoinc = true;
				sqlDriver.updateClassForPostInsertKeyGen(cmd, mappingResolver);
			}
			jc.jdbcKeyGenerator.addKeyGenTables(keyGenTables, this);
		}

		// ---------------------------------------------------------------- extensions

		/// <summary>
		/// The column settings of a db-column extension's nested extensions (db-type,
		/// db-sql-type, db-length, db-scale, db-nulls, db-converter); null if there are none.
		/// </summary>
		public virtual JdbcJavaTypeMapping readColumnMapping(JdoExtension[] nested)
		{
			if (nested == null)
			{
				return null;
			}
			JdbcJavaTypeMapping m = new JdbcJavaTypeMapping();
			for (int i = 0; i < nested.Length; i++)
			{
				JdoExtension e = nested[i];
				switch (e.key)
				{
					case JdoExtensionKeys.JDBC_TYPE:
						m.setJdbcType(JdbcTypes.parse(e.getString()));
						break;
					case JdoExtensionKeys.JDBC_SQL_TYPE:
						m.setSqlType(e.getString());
						break;
					case JdoExtensionKeys.JDBC_LENGTH:
						m.setLength(java.lang.Integer.parseInt(e.getString()));
						break;
					case JdoExtensionKeys.JDBC_SCALE:
						m.setScale(java.lang.Integer.parseInt(e.getString()));
						break;
					case JdoExtensionKeys.JDBC_NULLS:
						m.setNulls(e.getBoolean() ? JdbcTypeMapping.TRUE : JdbcTypeMapping.FALSE);
						break;
					case JdoExtensionKeys.JDBC_CONVERTER:
						m.setConverterFactory((JdbcConverterFactory)BeanUtils.newInstance(e.getString(), loader,
							com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(JdbcConverterFactory)))));
						break;
				}
			}
			return m;
		}

		/// <summary>The value of the db-column-name extension in exts, or null.</summary>
		public static String findColumnName(JdoExtension[] exts)
		{
			JdoExtension e = JdoExtension.find(JdoExtensionKeys.JDBC_COLUMN_NAME, exts);
			return e == null || e.value == null ? null : e.getString();
		}

		private static String[] names(JdbcColumn[] cols)
		{
			String[] a = new String[cols.Length];
			for (int i = 0; i < cols.Length; i++)
			{
				a[i] = cols[i].name;
			}
			return a;
		}

		private static Class classOf(Type t)
		{
			return com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Class.FromType(t));
		}
	}
}
