using System;
using com.valvirel.core.common;
using com.valvirel.core.jdbc.metadata;
using com.valvirel.core.jdbc.sql;
using com.valvirel.core.metadata;
using com.valvirel.core.server;
using com.valvirel.core.storagemanager;
using com.valvirel.core.util;
using OpenAccess.RT.sql;

namespace com.valvirel.core.jdbc
{
	/// <summary>
	/// The storage manager of a JDBC store. It turns the states of a persistence manager into
	/// SQL through the JDBC mapping of the model (JdbcClass, JdbcField, JdbcTable, JdbcColumn)
	/// and the dialect of the database (SqlDriver): a fetch reads the columns of the fields asked
	/// for with a SELECT per table, a store runs the INSERTs, UPDATEs and DELETEs of the
	/// transaction's changes, values always as parameters. It keeps one connection from the
	/// first statement of a transaction to its commit or rollback; outside a transaction a
	/// connection is taken for each read and returned.
	/// </summary>
	public class JdbcStorageManager : StorageManager
	{
		// ClassMetaData.identityType
		private const int IDENTITY_TYPE_APPLICATION = 1;
		// FieldMetaData.category
		private const int CATEGORY_REF = 5;
		private const int CATEGORY_POLYREF = 6;
		private const int CATEGORY_COLLECTION = 7;
		private const int CATEGORY_ARRAY = 8;
		private const int CATEGORY_MAP = 9;
		// locking modes (setLockingMode)
		private const int LOCK_NONE = 1;
		private const int LOCK_ALL = 3;

		private readonly JdbcStorageManagerFactory smf;
		private readonly JdbcConnectionSource conSrc;
		private readonly SqlDriver sqlDriver;
		private readonly ModelMetaData jmd;
		private readonly StorageCache cache;

		private Connection con;
		private bool txActive;
		private bool optimistic = true;
		private int lockingMode = LOCK_NONE;
		private bool retainConnectionInOptTx;
		private PreparedStatement runningStatement;
		private readonly java.util.ArrayList evictOnCommit = new java.util.ArrayList();
		private bool evictAllOnCommit;

		public JdbcStorageManager(JdbcStorageManagerFactory smf, JdbcConnectionSource conSrc)
		{
			this.smf = smf;
			this.conSrc = conSrc;
			this.sqlDriver = smf.getSqlDriver();
			this.jmd = smf.getModelMetaData();
			this.cache = smf.getCache();
		}

		public virtual SqlDriver getSqlDriver()
		{
			return sqlDriver;
		}

		public virtual JdbcConnectionSource getJdbcConnectionSource()
		{
			return conSrc;
		}

		public virtual JdbcMetaData getJdbcMetaData()
		{
			return smf.getJdbcMetaData();
		}

		/// <summary>The tables of the database: lower case name to name.</summary>
		public virtual java.util.HashMap getDatabaseTableNames(Connection con)
		{
			java.util.ArrayList names = sqlDriver.getTableNames(con);
			java.util.HashMap map = new java.util.HashMap();
			for (int i = 0; i < names.size(); i++)
			{
				String n = (String) names.get(i);
				map.put(n.ToLower(), n);
			}
			return map;
		}

		// ================================================================ transaction

		public virtual void begin(bool optimistic)
		{
			txActive = true;
			this.optimistic = optimistic;
			evictOnCommit.clear();
			evictAllOnCommit = false;
			if (!optimistic)
			{
				connection();
			}
		}

		public virtual void commit()
		{
			endWork(true, "Commit failed: ");
			if (evictAllOnCommit)
			{
				cache.evictAll();
			}
			for (int i = 0; i < evictOnCommit.size(); i++)
			{
				cache.evict((OID) evictOnCommit.get(i));
			}
			evictOnCommit.clear();
			evictAllOnCommit = false;
		}

		public virtual void rollback()
		{
			evictOnCommit.clear();
			evictAllOnCommit = false;
			endWork(false, "Rollback failed: ");
		}

		/// <summary>Commits (else rolls back) the work on the connection, if there is one, and
		/// returns it; the transaction is over either way.</summary>
		private void endWork(bool commit, String failed)
		{
			try
			{
				if (con != null)
				{
					if (commit)
					{
						con.commit();
					}
					else
					{
						con.rollback();
					}
				}
			}
			catch (SQLException e)
			{
				throw sqlDriver.mapException(e, failed + e.getMessage(), true);
			}
			finally
			{
				txActive = false;
				releaseConnection();
			}
		}

		public virtual void setLockingMode(int mode)
		{
			lockingMode = mode;
		}

		public virtual void setRetainConnectionInOptTx(bool on)
		{
			retainConnectionInOptTx = on;
		}

		/// <summary>The connection of the transaction, taken from the pool if there is none.</summary>
		private Connection connection()
		{
			if (con == null)
			{
				con = conSrc.getConnection(false, false);
			}
			return con;
		}

		private void releaseConnection()
		{
			if (con == null)
			{
				return;
			}
			Connection c = con;
			con = null;
			conSrc.returnConnection(c);
		}

		/// <summary>Ends the statement work of a read outside a transaction.</summary>
		private void endNonTxRead()
		{
			if (txActive || con == null)
			{
				return;
			}
			endWork(true, "");
		}

		public virtual Object getDatastoreConnection()
		{
			return connection();
		}

		public virtual void reset()
		{
			if (con != null)
			{
				try
				{
					con.rollback();
				}
				catch (SQLException)
				{
				}
				releaseConnection();
			}
			txActive = false;
			lockingMode = LOCK_NONE;
			evictOnCommit.clear();
			evictAllOnCommit = false;
		}

		public virtual void cancelQueryExecution()
		{
			PreparedStatement ps = runningStatement;
			if (ps == null)
			{
				return;
			}
			try
			{
				ps.cancel();
			}
			catch (SQLException e)
			{
				throw sqlDriver.mapException(e, e.getMessage(), false);
			}
		}

		public virtual void notifyDirty(OID oid)
		{
			if (txActive && !optimistic && lockingMode != LOCK_NONE)
			{
				lockRow(oid);
			}
		}

		public virtual void evictAfterCommit(OID oid)
		{
			evictOnCommit.add(oid);
		}

		public virtual void evictAfterCommit(int[] classIndexes)
		{
			if (classIndexes == null)
			{
				evictAllOnCommit = true;
				return;
			}
			for (int i = 0; i < classIndexes.Length; i++)
			{
				cache.evictAll(jmd.classes[classIndexes[i]], false);
			}
		}

		// ================================================================ statements

		private PreparedStatement prepare(String sql)
		{
			// a connection that cannot be had is not a fault of the statement: no SQL in its message
			Connection c;
			try
			{
				c = connection();
			}
			catch (SQLException e)
			{
				throw sqlDriver.mapException(e, e.getMessage(), false);
			}
			try
			{
				return c.prepareStatement(sql);
			}
			catch (SQLException e)
			{
				throw sqlDriver.mapException(e, e.getMessage() + "\nSQL:\n" + sql, false);
			}
		}

		private static void close(PreparedStatement ps)
		{
			if (ps == null)
			{
				return;
			}
			try
			{
				ps.close();
			}
			catch (SQLException)
			{
			}
		}

		private static void close(ResultSet rs)
		{
			if (rs == null)
			{
				return;
			}
			try
			{
				rs.close();
			}
			catch (SQLException)
			{
			}
		}

		private java.lang.RuntimeException mapException(System.Exception e, String sql)
		{
			java.lang.Throwable t = e as java.lang.Throwable;
			if (t != null)
			{
				return sqlDriver.mapException(t, e.Message + "\nSQL:\n" + sql, false);
			}
			return BindingSupportImpl.getInstance().datastore(e.GetType().FullName + ": " + e.Message + "\nSQL:\n" + sql);
		}

		/// <summary>Runs an INSERT, UPDATE or DELETE and returns the number of rows changed.</summary>
		private int executeUpdate(PreparedStatement ps, String sql)
		{
			try
			{
				return ps.executeUpdate();
			}
			catch (java.lang.RuntimeException)
			{
				throw;
			}
			catch (System.Exception e)
			{
				throw mapException(e, sql);
			}
		}

		private ResultSet executeQuery(PreparedStatement ps, String sql)
		{
			runningStatement = ps;
			try
			{
				return ps.executeQuery();
			}
			catch (java.lang.RuntimeException)
			{
				throw;
			}
			catch (System.Exception e)
			{
				throw mapException(e, sql);
			}
			finally
			{
				runningStatement = null;
			}
		}

		// ================================================================ mapping helpers

		private static JdbcClass jdbcClass(ClassMetaData cmd)
		{
			return (JdbcClass) cmd.storeClass;
		}

		private static JdbcTable tableOf(ClassMetaData cmd)
		{
			return jdbcClass(cmd).table;
		}

		/// <summary>The OID an instance of cmd with the given key values has (resolved when
		/// cmd is known to be the exact class).</summary>
		private static OID newOID(ClassMetaData cmd, Object[] key, bool resolved)
		{
			JdbcOID oid = (JdbcOID) cmd.createOID(resolved);
			oid.setKeyValues(key);
			return oid;
		}

		/// <summary>Reads the columns as key values; null if they are all null.</summary>
		private static Object[] readKey(ResultSet rs, int firstCol, JdbcColumn[] cols)
		{
			Object[] key = new Object[cols.Length];
			bool any = false;
			for (int i = 0; i < cols.Length; i++)
			{
				key[i] = cols[i].get(rs, firstCol + i);
				if (key[i] != null)
				{
					any = true;
				}
			}
			return any ? key : null;
		}

		/// <summary>Sets the key of oid as the parameters for cols; null sets the columns to
		/// NULL. Returns the next parameter index.</summary>
		private static int setKey(PreparedStatement ps, int index, OID oid, JdbcColumn[] cols)
		{
			if (oid == null)
			{
				for (int i = 0; i < cols.Length; i++)
				{
					cols[i].set(ps, index++, (Object) null);
				}
				return index;
			}
			return ((JdbcOID) oid.getAvailableOID()).setParams(ps, index, cols);
		}

		/// <summary>The class of the hierarchy of cmd whose class id is classId.</summary>
		private static ClassMetaData findClass(ClassMetaData cmd, Object classId)
		{
			if (classId == null)
			{
				return cmd;
			}
			JdbcClass jc = jdbcClass(cmd);
			if (jc.jdbcClassId != null && (jc.jdbcClassId.Equals(classId) || jc.jdbcClassId.ToString() == classId.ToString()))
			{
				return cmd;
			}
			if (cmd.pcSubclasses != null)
			{
				for (int i = 0; i < cmd.pcSubclasses.Length; i++)
				{
					ClassMetaData c = findClass(cmd.pcSubclasses[i], classId);
					if (c != null)
					{
						return c;
					}
				}
			}
			return null;
		}

		private static bool isMainTableField(FieldMetaData fmd)
		{
			JdbcField jf = fmd.storeField as JdbcField;
			return jf != null && jf.mainTableCols != null && jf.mainTableCols.Length > 0;
		}

		// ================================================================ fetch

		public virtual StatesReturned fetch(ApplicationContext context, OID oid, State current, FetchGroup fetchGroup, FieldMetaData triggerField)
		{
			java.util.ArrayList fields = new java.util.ArrayList();
			if (fetchGroup != null)
			{
				java.util.List fgFields = fetchGroup.getAllFgFields();
				for (int i = 0; i < fgFields.size(); i++)
				{
					fields.add(((FetchGroupField) fgFields.get(i)).getFmd());
				}
			}
			return fetchImp(context, oid, fields, triggerField);
		}

		public virtual StatesReturned fetch(ApplicationContext context, OID oid, State current, FetchPlanIF fetchPlan, FieldMetaData triggerField)
		{
			java.util.ArrayList fields = new java.util.ArrayList();
			FetchGroupField[] fgFields = fetchPlan.getFGFields(oid.getAvailableClassMetaData());
			for (int i = 0; i < fgFields.Length; i++)
			{
				fields.add(fgFields[i].getFmd());
			}
			return fetchImp(context, oid, fields, triggerField);
		}

		/// <summary>
		/// Reads the fields of one instance: for each table a SELECT of the columns of the
		/// fields stored in it, by primary key; the first one also reads the class id column of
		/// a class with subclasses, so the OID is resolved to the exact class. Collection and map
		/// fields are read from their link tables. No row gives a NULLState.
		/// </summary>
		private StatesReturned fetchImp(ApplicationContext context, OID oid, java.util.ArrayList fields, FieldMetaData triggerField)
		{
			StatesReturned result = new StatesReturned(context);
			if (triggerField != null && !fields.contains(triggerField))
			{
				fields.add(triggerField);
			}
			ClassMetaData cmd = oid.getAvailableClassMetaData();
			State cached = cache.getState(oid);
			if (cached != null && oid.isResolved() && containsAll(cached, fields))
			{
				result.add(oid, cached);
				return result;
			}
			try
			{
				if (!oid.isResolved() && cmd.pcSubclasses != null)
				{
					ClassMetaData exact = readClass(oid, cmd);
					if (exact == null)
					{
						result.add(oid, NULLState.NULL_STATE);
						return result;
					}
					cmd = exact;
				}
				State state = cmd.createState();
				oid.resolve(state);
				if (!readMainTables(oid, cmd, fields, state))
				{
					result.add(oid, NULLState.NULL_STATE);
					return result;
				}
				for (int i = 0; i < fields.size(); i++)
				{
					FieldMetaData fmd = (FieldMetaData) fields.get(i);
					if (fmd.fake || !cmd.isAncestorOrSelf(fmd.classMetaData) && fmd.classMetaData != cmd && !fmd.classMetaData.isAncestorOrSelf(cmd))
					{
						continue;
					}
					if (fmd.category == CATEGORY_COLLECTION || fmd.category == CATEGORY_MAP || fmd.category == CATEGORY_ARRAY && !isMainTableField(fmd))
					{
						readLinkTable(oid, fmd, state);
					}
				}
				result.add(oid, state);
				cache.add(oid, state);
				return result;
			}
			finally
			{
				endNonTxRead();
			}
		}

		private static bool containsAll(State state, java.util.ArrayList fields)
		{
			for (int i = 0; i < fields.size(); i++)
			{
				FieldMetaData fmd = (FieldMetaData) fields.get(i);
				if (!state.containsField(fmd.stateFieldNo))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>The exact class of the instance from the class id column; null if there is
		/// no row.</summary>
		private ClassMetaData readClass(OID oid, ClassMetaData cmd)
		{
			JdbcClass jc = jdbcClass(cmd);
			JdbcTable table = jc.table;
			CharBuf s = new CharBuf();
			s.append("SELECT ");
			s.append(jc.classIdCol == null ? table.pk[0].name : jc.classIdCol.name);
			s.append(" FROM ");
			s.append(table.name);
			s.append(" WHERE ");
			sqlDriver.appendWhereParams(s, table.pk);
			String sql = s.ToString();
			PreparedStatement ps = prepare(sql);
			ResultSet rs = null;
			try
			{
				setKey(ps, 1, oid, table.pk);
				rs = executeQuery(ps, sql);
				if (!rs.next())
				{
					return null;
				}
				if (jc.classIdCol == null)
				{
					return cmd;
				}
				ClassMetaData exact = findClass(cmd, jc.classIdCol.get(rs, 1));
				return exact == null ? cmd : exact;
			}
			catch (SQLException e)
			{
				throw mapException(e, sql);
			}
			finally
			{
				close(rs);
				close(ps);
			}
		}

		/// <summary>
		/// Reads the columns of the fields stored in the tables of the class, one SELECT per
		/// table; the key fields come from the OID. False if the row is not there.
		/// </summary>
		private bool readMainTables(OID oid, ClassMetaData cmd, java.util.ArrayList fields, State state)
		{
			java.util.ArrayList tables = new java.util.ArrayList();
			java.util.HashMap byTable = new java.util.HashMap();
			JdbcTable classTable = tableOf(cmd);
			tables.add(classTable);
			byTable.put(classTable, new java.util.ArrayList());
			for (int i = 0; i < fields.size(); i++)
			{
				FieldMetaData fmd = (FieldMetaData) fields.get(i);
				if (!isMainTableField(fmd) || fmd.primaryKey)
				{
					continue;
				}
				if (fmd.stateFieldNo >= cmd.stateFields.Length || cmd.stateFields[fmd.stateFieldNo] != fmd)
				{
					continue;
				}
				JdbcField jf = (JdbcField) fmd.storeField;
				JdbcTable t = jf.mainTable != null ? jf.mainTable : classTable;
				java.util.ArrayList list = (java.util.ArrayList) byTable.get(t);
				if (list == null)
				{
					list = new java.util.ArrayList();
					byTable.put(t, list);
					tables.add(t);
				}
				list.add(fmd);
			}
			if (cmd.identityType == IDENTITY_TYPE_APPLICATION)
			{
				state.copyFields(oid);
			}
			for (int t = 0; t < tables.size(); t++)
			{
				JdbcTable table = (JdbcTable) tables.get(t);
				java.util.ArrayList list = (java.util.ArrayList) byTable.get(table);
				if (!readRow(oid, table, list, state) && table == classTable)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>SELECT of the columns of the fields from one table by primary key.</summary>
		private bool readRow(OID oid, JdbcTable table, java.util.ArrayList list, State state)
		{
			CharBuf s = new CharBuf();
			s.append("SELECT ");
			int cols = 0;
			for (int i = 0; i < list.size(); i++)
			{
				JdbcField jf = (JdbcField) ((FieldMetaData) list.get(i)).storeField;
				for (int c = 0; c < jf.mainTableCols.Length; c++)
				{
					if (cols++ > 0)
					{
						s.append(", ");
					}
					s.append(jf.mainTableCols[c].name);
				}
			}
			if (cols == 0)
			{
				s.append(table.pk[0].name);
			}
			s.append(" FROM ");
			s.append(table.name);
			s.append(" WHERE ");
			sqlDriver.appendWhereParams(s, table.pk);
			if (txActive && !optimistic && lockingMode == LOCK_ALL)
			{
				s.append(new String(sqlDriver.getSelectForUpdate()));
			}
			String sql = s.ToString();
			PreparedStatement ps = prepare(sql);
			ResultSet rs = null;
			try
			{
				setKey(ps, 1, oid, table.pk);
				rs = executeQuery(ps, sql);
				if (!rs.next())
				{
					return false;
				}
				int index = 1;
				for (int i = 0; i < list.size(); i++)
				{
					FieldMetaData fmd = (FieldMetaData) list.get(i);
					JdbcField jf = (JdbcField) fmd.storeField;
					state.setInternalObjectField(fmd.stateFieldNo, readField(rs, index, fmd, jf));
					index += jf.mainTableCols.Length;
				}
				return true;
			}
			catch (SQLException e)
			{
				throw mapException(e, sql);
			}
			finally
			{
				close(rs);
				close(ps);
			}
		}

		/// <summary>The value of a field stored in the main table: an OID for a reference,
		/// else the column value.</summary>
		private static Object readField(ResultSet rs, int index, FieldMetaData fmd, JdbcField jf)
		{
			if (fmd.category == CATEGORY_REF)
			{
				Object[] key = readKey(rs, index, jf.mainTableCols);
				if (key == null)
				{
					return null;
				}
				ClassMetaData target = fmd.typeMetaData;
				return newOID(target, key, target.pcSubclasses == null);
			}
			if (fmd.category == CATEGORY_POLYREF)
			{
				return ((JdbcPolyRefField) jf).getData(rs, index);
			}
			Object v = jf.mainTableCols[0].get(rs, index);
			return v;
		}

		/// <summary>
		/// Reads the elements of a collection (object[], in sequence order for lists), or the
		/// entries of a map (MapEntries), from the link table of the field. Persistent elements
		/// become OIDs.
		/// </summary>
		private void readLinkTable(OID oid, FieldMetaData fmd, State state)
		{
			JdbcLinkCollectionField lf = fmd.storeField as JdbcLinkCollectionField;
			if (lf == null)
			{
				if (fmd.storeField is JdbcFKCollectionField)
				{
					readFKCollection(oid, fmd, (JdbcFKCollectionField) fmd.storeField, state);
				}
				return;
			}
			bool isMap = fmd.category == CATEGORY_MAP;
			JdbcColumn[] keyCols = isMap ? ((JdbcMapField) lf).keyColumns : null;
			CharBuf s = new CharBuf();
			s.append("SELECT ");
			sqlDriver.appendColumnNameList(lf.valueColumns, s);
			if (keyCols != null)
			{
				s.append(", ");
				sqlDriver.appendColumnNameList(keyCols, s);
			}
			s.append(" FROM ");
			s.append(lf.linkTable.name);
			s.append(" WHERE ");
			sqlDriver.appendWhereParams(s, lf.ourPkColumns);
			if (lf.sequenceColumn != null)
			{
				s.append(" ORDER BY ");
				s.append(lf.sequenceColumn.name);
			}
			String sql = s.ToString();
			PreparedStatement ps = prepare(sql);
			ResultSet rs = null;
			try
			{
				setKey(ps, 1, oid, lf.ourPkColumns);
				rs = executeQuery(ps, sql);
				java.util.ArrayList values = new java.util.ArrayList();
				java.util.ArrayList keys = new java.util.ArrayList();
				while (rs.next())
				{
					values.add(readElement(rs, 1, lf.valueColumns, fmd.elementTypeMetaData));
					if (keyCols != null)
					{
						keys.add(readElement(rs, 1 + lf.valueColumns.Length, keyCols, fmd.keyTypeMetaData));
					}
				}
				if (isMap)
				{
					state.setInternalObjectField(fmd.stateFieldNo, new MapEntries(keys.toArray(), values.toArray()));
				}
				else
				{
					state.setInternalObjectField(fmd.stateFieldNo, values.toArray());
				}
			}
			catch (SQLException e)
			{
				throw mapException(e, sql);
			}
			finally
			{
				close(rs);
				close(ps);
			}
		}

		/// <summary>
		/// Reads the elements of a one-to-many collection kept by the foreign key of the element
		/// table (the reference field of the elements back to their owner).
		/// </summary>
		private void readFKCollection(OID oid, FieldMetaData fmd, JdbcFKCollectionField ff, State state)
		{
			ClassMetaData elementCmd = fmd.elementTypeMetaData;
			JdbcTable elementTable = tableOf(elementCmd);
			JdbcColumn[] fkCols = ff.fkField.mainTableCols;
			CharBuf s = new CharBuf();
			s.append("SELECT ");
			sqlDriver.appendColumnNameList(elementTable.pk, s);
			s.append(" FROM ");
			s.append(elementTable.name);
			s.append(" WHERE ");
			sqlDriver.appendWhereParams(s, fkCols);
			String sql = s.ToString();
			PreparedStatement ps = prepare(sql);
			ResultSet rs = null;
			try
			{
				setKey(ps, 1, oid, fkCols);
				rs = executeQuery(ps, sql);
				java.util.ArrayList values = new java.util.ArrayList();
				while (rs.next())
				{
					values.add(newOID(elementCmd, readKey(rs, 1, elementTable.pk), elementCmd.pcSubclasses == null));
				}
				state.setInternalObjectField(fmd.stateFieldNo, values.toArray());
			}
			catch (SQLException e)
			{
				throw mapException(e, sql);
			}
			finally
			{
				close(rs);
				close(ps);
			}
		}

		/// <summary>An element read from a link table: the OID of a persistent element, else
		/// the value.</summary>
		private static Object readElement(ResultSet rs, int index, JdbcColumn[] cols, ClassMetaData elementCmd)
		{
			if (elementCmd != null)
			{
				Object[] key = readKey(rs, index, cols);
				return key == null ? null : newOID(elementCmd, key, elementCmd.pcSubclasses == null);
			}
			return cols[0].get(rs, index);
		}

		/// <summary>Locks the row of the instance (datastore transaction).</summary>
		private void lockRow(OID oid)
		{
			JdbcTable table = tableOf(oid.getAvailableClassMetaData());
			CharBuf s = new CharBuf();
			s.append("SELECT ");
			s.append(table.pk[0].name);
			s.append(" FROM ");
			s.append(table.name);
			s.append(" WHERE ");
			sqlDriver.appendWhereParams(s, table.pk);
			s.append(new String(sqlDriver.getSelectForUpdate()));
			String sql = s.ToString();
			PreparedStatement ps = prepare(sql);
			ResultSet rs = null;
			try
			{
				setKey(ps, 1, oid, table.pk);
				rs = executeQuery(ps, sql);
				rs.next();
			}
			catch (SQLException e)
			{
				throw mapException(e, sql);
			}
			finally
			{
				close(rs);
				close(ps);
			}
		}

		// ================================================================ keys

		/// <summary>A real OID for a new instance from the key generator of its class.</summary>
		public virtual OID createOID(ClassMetaData cmd)
		{
			JdbcClass jc = jdbcClass(cmd);
			if (jc.jdbcKeyGenerator == null)
			{
				throw BindingSupportImpl.getInstance().invalidOperation("The class " + cmd.qname + " has no key generator; set its key fields before it is stored");
			}
			if (jc.jdbcKeyGenerator.isPostInsertGenerator())
			{
				throw BindingSupportImpl.getInstance().@internal("createOID called for a post insert key generator: " + cmd.qname);
			}
			Object[] key = new Object[jc.table.pk.Length];
			generateKey(cmd, jc, 1, key);
			return newOID(cmd, key, true);
		}

		/// <summary>Runs a pre insert key generator; one that needs its own connection gets
		/// one that is committed at once.</summary>
		private void generateKey(ClassMetaData cmd, JdbcClass jc, int count, Object[] key)
		{
			JdbcKeyGenerator keygen = jc.jdbcKeyGenerator;
			if (keygen.isRequiresOwnConnection())
			{
				Connection own = conSrc.getConnection(true, false);
				bool ok = false;
				try
				{
					keygen.generatePrimaryKeyPre(cmd.qname, jc.table, count, key, own);
					own.commit();
					ok = true;
				}
				catch (SQLException e)
				{
					throw sqlDriver.mapException(e, "Key generation for " + cmd.qname + " failed: " + e.getMessage(), false);
				}
				finally
				{
					if (!ok)
					{
						try
						{
							own.rollback();
						}
						catch (SQLException)
						{
						}
					}
					conSrc.returnConnection(own);
				}
			}
			else
			{
				try
				{
					keygen.generatePrimaryKeyPre(cmd.qname, jc.table, count, key, connection());
				}
				catch (SQLException e)
				{
					throw sqlDriver.mapException(e, "Key generation for " + cmd.qname + " failed: " + e.getMessage(), false);
				}
			}
		}

		// ================================================================ store

		/// <summary>
		/// Stores the changes of a flush or commit. Deletes run first (link table rows, then the
		/// rows, subclass tables first); then the states are sorted so that an instance comes
		/// after the new instances it refers to, and the new ones are inserted and the others
		/// updated (references to new instances not inserted yet, in a cycle, are set by an
		/// UPDATE afterwards); last the link tables of collections and maps are brought up to
		/// date from their diffs.
		/// </summary>
		public virtual StatesReturned store(StatesToStore toStore, DeletePacket toDelete, bool returnFieldsUpdatedBySM)
		{
			StatesReturned autoSet = returnFieldsUpdatedBySM ? new StatesReturned() : null;
			try
			{
				int n = toStore.size();
				OIDGraph graph = new OIDGraph(toStore.oids, toStore.states, toStore.origStates, n);
				graph.sort();
				// whole seconds: a timestamp for optimistic locking must be read back from its
				// column as it was written
				java.util.Date now = new java.util.Date(java.lang.System.currentTimeMillis() / 1000 * 1000);
				java.util.ArrayList deferred = new java.util.ArrayList();
				for (int i = 0; i < n; i++)
				{
					OID oid = toStore.oids[i];
					State state = toStore.states[i];
					if (oid.isNew())
					{
						insertInstance((NewObjectOID) oid, state, now, deferred);
					}
					else
					{
						updateInstance(oid, state, toStore.origStates[i], now);
					}
					if (autoSet != null && state.getClassMetaData().hasAutoSetFields)
					{
						// the fields set here (version, timestamps) go back to the instance
						State auto = state.getCopy();
						auto.clearNonAutoSetFields();
						autoSet.add(oid, auto);
					}
				}
				for (int i = 0; i < deferred.size(); i++)
				{
					Object[] d = (Object[]) deferred.get(i);
					updateReference((OID) d[0], (FieldMetaData) d[1], (OID) d[2]);
				}
				for (int i = 0; i < n; i++)
				{
					storeSecondaryFields(toStore.oids[i].getAvailableOID(), toStore.states[i]);
				}
				for (int i = 0; i < n; i++)
				{
					cache.evict(toStore.oids[i].getAvailableOID());
				}
				// Deletes come last: the rows that refer to a deleted instance (link rows of
				// collections, references) have been changed by then. The link rows of all of
				// them go first, then the rows, those of classes that refer to others first.
				if (toDelete != null)
				{
					OID[] deletes = new OID[toDelete.getSize()];
					java.util.HashMap deleteStates = new java.util.HashMap();
					for (int i = 0; i < deletes.Length; i++)
					{
						deletes[i] = toDelete.getOID(i);
						deleteStates.put(deletes[i], toDelete.getState(i));
					}
					java.util.Arrays.sort(deletes, new DeleteOrder());
					for (int i = 0; i < deletes.Length; i++)
					{
						deleteLinkRows(deletes[i]);
					}
					for (int i = 0; i < deletes.Length; i++)
					{
						deleteInstance(deletes[i], (State) deleteStates.get(deletes[i]));
					}
				}
				return autoSet;
			}
			finally
			{
				if (!txActive)
				{
					endNonTxRead();
				}
			}
		}

		/// <summary>Orders OIDs by the reference graph index of their class hierarchy.</summary>
		private sealed class DeleteOrder : java.util.Comparator
		{
			public int compare(Object a, Object b)
			{
				return ((OID) a).getAvailableClassMetaData().top.referenceGraphIndex - ((OID) b).getAvailableClassMetaData().top.referenceGraphIndex;
			}
		}

		/// <summary>The tables of the class and its superclasses, the class's own first.</summary>
		private static java.util.ArrayList tablesOf(ClassMetaData cmd)
		{
			java.util.ArrayList tables = new java.util.ArrayList();
			for (ClassMetaData c = cmd; c != null; c = c.pcSuperMetaData)
			{
				JdbcTable t = tableOf(c);
				if (t != null && !tables.contains(t))
				{
					tables.add(t);
				}
			}
			return tables;
		}

		/// <summary>Deletes the link table rows of the instance's collections.</summary>
		private void deleteLinkRows(OID oid)
		{
			ClassMetaData cmd = oid.getAvailableClassMetaData();
			for (int f = 0; f < cmd.stateFields.Length; f++)
			{
				FieldMetaData fmd = cmd.stateFields[f];
				JdbcLinkCollectionField lf = fmd.storeField as JdbcLinkCollectionField;
				if (lf != null && !fmd.fake && !fmd.isReadOnly)
				{
					deleteLinkRows(oid, lf, null, null);
				}
			}
		}

		/// <summary>Deletes the rows of the instance in the tables of its class; with the version
		/// of the state sent with the delete only the row of that version. With optimistic locking
		/// no row deleted means another transaction got there first.</summary>
		private void deleteInstance(OID oid, State state)
		{
			ClassMetaData cmd = oid.getAvailableClassMetaData();
			FieldMetaData lockField = cmd.optimisticLockingField;
			Object version = state == null || lockField == null ? null : state.getOptimisticLockingValue();
			java.util.ArrayList tables = tablesOf(cmd);
			for (int t = 0; t < tables.size(); t++)
			{
				JdbcTable table = (JdbcTable) tables.get(t);
				CharBuf s = new CharBuf();
				s.append("DELETE FROM ");
				s.append(table.name);
				s.append(" WHERE ");
				sqlDriver.appendWhereParams(s, table.pk);
				JdbcColumn versionCol = null;
				if (version != null && ((JdbcField) lockField.storeField).mainTable == table)
				{
					versionCol = ((JdbcField) lockField.storeField).mainTableCols[0];
					s.append(" and ");
					s.append(versionCol.name);
					s.append('=');
					sqlDriver.appendWhereParam(s, versionCol);
				}
				String sql = s.ToString();
				PreparedStatement ps = prepare(sql);
				try
				{
					int index = setKey(ps, 1, oid, table.pk);
					if (versionCol != null)
					{
						versionCol.set(ps, index, version);
					}
					int count = executeUpdate(ps, sql);
					if (count == 0 && (t == 0 || versionCol != null) && jdbcClass(cmd).optimisticLocking != JdbcClass.OPTIMISTIC_LOCKING_NONE)
					{
						throw BindingSupportImpl.getInstance().concurrentUpdate("The row of " + oid.toSString() + " was updated or deleted by another transaction", oid);
					}
				}
				finally
				{
					close(ps);
				}
			}
			cache.evict(oid);
		}

		/// <summary>The columns of an INSERT or UPDATE and the values to set for them.</summary>
		private sealed class Columns
		{
			public readonly java.util.ArrayList cols = new java.util.ArrayList();
			private readonly java.util.ArrayList values = new java.util.ArrayList();
			private readonly java.util.ArrayList polyRefs = new java.util.ArrayList();

			public void add(JdbcColumn col, Object value)
			{
				cols.add(col);
				values.add(value);
				polyRefs.add(null);
			}

			/// <summary>The columns of a polymorphic reference (class id and key); the field
			/// sets their values itself.</summary>
			public void addPolyRef(JdbcPolyRefField pf, OID target)
			{
				for (int i = 0; i < pf.mainTableColsForUpdate.Length; i++)
				{
					cols.add(pf.mainTableColsForUpdate[i]);
					values.add(i == 0 ? (Object) target : null);
					polyRefs.add(pf);
				}
			}

			/// <summary>Appends " and col=?" for each column that can be compared, " and col
			/// is null" for a null value (the old values of "changed" optimistic locking); the
			/// columns of polymorphic references are not compared.</summary>
			public void appendWhere(CharBuf s, SqlDriver driver)
			{
				for (int i = 0; i < cols.size(); i++)
				{
					JdbcColumn col = (JdbcColumn) cols.get(i);
					if (!col.equalityTest || polyRefs.get(i) != null)
					{
						continue;
					}
					s.append(" and ");
					s.append(col.name);
					if (values.get(i) == null)
					{
						s.append(" is null");
					}
					else
					{
						s.append('=');
						driver.appendWhereParam(s, col);
					}
				}
			}

			/// <summary>Sets the parameters appendWhere added.</summary>
			public int setWhereParams(PreparedStatement ps, int index)
			{
				for (int i = 0; i < cols.size(); i++)
				{
					JdbcColumn col = (JdbcColumn) cols.get(i);
					if (col.equalityTest && polyRefs.get(i) == null && values.get(i) != null)
					{
						col.set(ps, index++, values.get(i));
					}
				}
				return index;
			}

			public int setParams(PreparedStatement ps, int index)
			{
				for (int i = 0; i < cols.size(); i++)
				{
					JdbcPolyRefField pf = (JdbcPolyRefField) polyRefs.get(i);
					if (pf != null)
					{
						int next = pf.setData(ps, index, (OID) values.get(i));
						i += next - index - 1;
						index = next;
					}
					else
					{
						((JdbcColumn) cols.get(i)).set(ps, index++, values.get(i));
					}
				}
				return index;
			}
		}

		/// <summary>
		/// The columns and values of the pass 1 fields of state stored in table. A reference to
		/// a new instance without a real OID yet is written NULL and queued in deferred.
		/// </summary>
		private void collectColumns(OID oid, State state, JdbcTable table, JdbcTable classTable, Columns c, java.util.ArrayList deferred)
		{
			ClassMetaData cmd = state.getClassMetaData();
			int[] fieldNos = new int[cmd.stateFields.Length];
			int count = state.getPass1FieldNos(fieldNos);
			for (int k = 0; k < count; k++)
			{
				FieldMetaData fmd = cmd.stateFields[fieldNos[k]];
				if (!isMainTableField(fmd) || fmd.primaryKey)
				{
					continue;
				}
				JdbcField jf = (JdbcField) fmd.storeField;
				JdbcTable t = jf.mainTable != null ? jf.mainTable : classTable;
				if (t != table || jf.mainTableColsForUpdate == null)
				{
					continue;
				}
				Object v = state.getInternalObjectField(fmd.stateFieldNo);
				if (fmd.category == CATEGORY_REF)
				{
					OID target = (OID) v;
					if (target != null && target.isNew())
					{
						if (target.getRealOID() == null)
						{
							if (deferred == null)
							{
								throw BindingSupportImpl.getInstance().@internal("Reference to an instance not stored: " + fmd.getQName());
							}
							deferred.add(new Object[] { oid, fmd, target });
							target = null;
						}
						else
						{
							target = target.getRealOID();
						}
					}
					Object[] key = target == null ? null : ((JdbcOID) target).getKeyValues();
					for (int i = 0; i < jf.mainTableColsForUpdate.Length; i++)
					{
						c.add(jf.mainTableColsForUpdate[i], key == null ? null : key[i]);
					}
				}
				else if (fmd.category == CATEGORY_POLYREF)
				{
					OID target = (OID) v;
					c.addPolyRef((JdbcPolyRefField) jf, target != null && target.isNew() ? target.getRealOID() : target);
				}
				else
				{
					c.add(jf.mainTableColsForUpdate[0], v);
				}
			}
		}

		/// <summary>
		/// Inserts a new instance: its key comes from the key generator (before the insert, or
		/// read back after it for a post insert generator) or, with application identity, from
		/// its key fields; the real OID is then given to the new OID. One INSERT per table of the
		/// class, the superclass tables first.
		/// </summary>
		private void insertInstance(NewObjectOID nid, State state, java.util.Date now, java.util.ArrayList deferred)
		{
			ClassMetaData cmd = state.getClassMetaData();
			JdbcClass jc = jdbcClass(cmd);
			state.updateAutoSetFieldsCreated(now);
			bool postInsert = false;
			if (nid.realOID == null)
			{
				if (jc.jdbcKeyGenerator != null && jc.jdbcKeyGenerator.isPostInsertGenerator())
				{
					postInsert = true;
				}
				else if (cmd.identityType == IDENTITY_TYPE_APPLICATION)
				{
					OID real = cmd.createOID(true);
					state.copyKeyFields(real);
					nid.realOID = real;
				}
				else
				{
					nid.realOID = createOID(cmd);
				}
			}
			java.util.ArrayList tables = tablesOf(cmd);
			for (int t = tables.size() - 1; t >= 0; t--)
			{
				JdbcTable table = (JdbcTable) tables.get(t);
				bool first = t == tables.size() - 1;
				Columns c = new Columns();
				if (!postInsert || !first)
				{
					JdbcColumn[] pk = table.pk;
					Object[] key = ((JdbcOID) nid.realOID).getKeyValues();
					for (int i = 0; i < pk.Length; i++)
					{
						c.add(pk[i], key[i]);
					}
				}
				JdbcClass topClass = jdbcClass(cmd.top);
				if (first && topClass.classIdCol != null && table == topClass.table)
				{
					c.add(topClass.classIdCol, jc.jdbcClassId);
				}
				collectColumns(nid, state, table, tableOf(cmd), c, deferred);
				CharBuf s = new CharBuf();
				s.append("INSERT INTO ");
				s.append(table.name);
				s.append(" (");
				for (int i = 0; i < c.cols.size(); i++)
				{
					if (i > 0)
					{
						s.append(", ");
					}
					s.append(((JdbcColumn) c.cols.get(i)).name);
				}
				s.append(") VALUES (");
				for (int i = 0; i < c.cols.size(); i++)
				{
					s.append(i > 0 ? ", ?" : "?");
				}
				s.append(')');
				if (postInsert && first)
				{
					String suffix = sqlDriver.getAutoIncPostInsertSQLSuffix(table);
					if (suffix != null)
					{
						s.append(suffix);
					}
				}
				String sql = s.ToString();
				PreparedStatement ps = prepare(sql);
				try
				{
					c.setParams(ps, 1);
					if (postInsert && first)
					{
						// the driver reads the key the insert generated only when it runs it with execute
						ps.execute();
						Object[] key = new Object[table.pk.Length];
						// the driver reads the key from its own statement, not from the pool's wrapper
						jc.jdbcKeyGenerator.generatePrimaryKeyPost(cmd.qname, table, key, connection(), ((com.valvirel.core.jdbc.conn.LoggingStatement) ps).getStatement());
						nid.realOID = newOID(cmd, key, true);
					}
					else
					{
						executeUpdate(ps, sql);
					}
				}
				catch (SQLException e)
				{
					throw mapException(e, sql);
				}
				finally
				{
					close(ps);
				}
			}
		}

		/// <summary>
		/// Updates the changed pass 1 fields of a stored instance, one UPDATE per table. With a
		/// version field the UPDATE only changes the row if the version is still the one read
		/// and counts it up, also when only collections changed; with "changed" locking only if
		/// the changed fields still hold their old values (optimistic check). No row changed
		/// then means another transaction got there first.
		/// </summary>
		private void updateInstance(OID oid, State state, State origState, java.util.Date now)
		{
			ClassMetaData cmd = state.getClassMetaData();
			FieldMetaData lockField = cmd.optimisticLockingField;
			Object oldVersion = null;
			if (lockField != null && origState != null && origState.containsField(lockField.stateFieldNo))
			{
				oldVersion = origState.getInternalObjectField(lockField.stateFieldNo);
			}
			if (state.containsPass1Fields() || lockField != null)
			{
				state.updateAutoSetFieldsModified(now, origState);
			}
			java.util.ArrayList tables = tablesOf(cmd);
			JdbcTable classTable = tableOf(cmd);
			for (int t = 0; t < tables.size(); t++)
			{
				JdbcTable table = (JdbcTable) tables.get(t);
				Columns c = new Columns();
				collectColumns(oid, state, table, classTable, c, null);
				if (c.cols.size() == 0)
				{
					continue;
				}
				bool versionCheck = oldVersion != null && isMainTableField(lockField) && ((JdbcField) lockField.storeField).mainTable == table;
				Columns old = null;
				if (cmd.changedOptimisticLocking && origState != null)
				{
					old = new Columns();
					collectColumns(oid, origState, table, classTable, old, null);
				}
				CharBuf s = new CharBuf();
				s.append("UPDATE ");
				s.append(table.name);
				s.append(" SET ");
				for (int i = 0; i < c.cols.size(); i++)
				{
					if (i > 0)
					{
						s.append(", ");
					}
					s.append(((JdbcColumn) c.cols.get(i)).name);
					s.append("=?");
				}
				s.append(" WHERE ");
				sqlDriver.appendWhereParams(s, table.pk);
				JdbcColumn versionCol = null;
				if (versionCheck)
				{
					versionCol = ((JdbcField) lockField.storeField).mainTableCols[0];
					s.append(" and ");
					s.append(versionCol.name);
					s.append('=');
					sqlDriver.appendWhereParam(s, versionCol);
				}
				if (old != null)
				{
					old.appendWhere(s, sqlDriver);
				}
				String sql = s.ToString();
				PreparedStatement ps = prepare(sql);
				try
				{
					int index = c.setParams(ps, 1);
					index = setKey(ps, index, oid, table.pk);
					if (versionCol != null)
					{
						versionCol.set(ps, index, oldVersion);
					}
					if (old != null)
					{
						old.setWhereParams(ps, index);
					}
					int count = executeUpdate(ps, sql);
					if (count == 0)
					{
						throw BindingSupportImpl.getInstance().concurrentUpdate("The row of " + oid.toSString() + " was updated or deleted by another transaction", oid);
					}
				}
				finally
				{
					close(ps);
				}
			}
		}

		/// <summary>Sets a reference to an instance inserted later in the same store.</summary>
		private void updateReference(OID oid, FieldMetaData fmd, OID target)
		{
			JdbcField jf = (JdbcField) fmd.storeField;
			JdbcTable table = jf.mainTable != null ? jf.mainTable : tableOf(oid.getAvailableClassMetaData());
			setForeignKey(table, jf.mainTableColsForUpdate, oid, target.getRealOID());
		}

		// ================================================================ collections and maps

		/// <summary>Brings the link tables of the state's collection and map fields up to date
		/// from their diffs.</summary>
		private void storeSecondaryFields(OID oid, State state)
		{
			ClassMetaData cmd = state.getClassMetaData();
			int[] fieldNos = new int[cmd.stateFields.Length];
			int count = state.getPass2FieldNos(fieldNos);
			for (int k = 0; k < count; k++)
			{
				FieldMetaData fmd = cmd.stateFields[fieldNos[k]];
				if (fmd.fake || fmd.isReadOnly)
				{
					continue;
				}
				Object v = state.getInternalObjectField(fmd.stateFieldNo);
				if (fmd.storeField is JdbcLinkCollectionField)
				{
					storeLinkTable(oid, fmd, (JdbcLinkCollectionField) fmd.storeField, v as CollectionDiff);
				}
				else if (fmd.storeField is JdbcFKCollectionField)
				{
					storeFKCollection(oid, fmd, (JdbcFKCollectionField) fmd.storeField, v as CollectionDiff);
				}
			}
		}

		/// <summary>
		/// Applies a collection or map diff to the link table: a recreated (or null) value
		/// replaces all rows of the owner; otherwise the removed elements or keys are deleted and
		/// the added ones inserted (lists at their positions).
		/// </summary>
		private void storeLinkTable(OID owner, FieldMetaData fmd, JdbcLinkCollectionField lf, CollectionDiff diff)
		{
			if (diff == null || diff.status == CollectionDiff.STATUS_RECREATED)
			{
				deleteLinkRows(owner, lf, null, null);
			}
			if (diff == null)
			{
				return;
			}
			MapDiff md = diff as MapDiff;
			if (md != null)
			{
				JdbcColumn[] keyCols = ((JdbcMapField) lf).keyColumns;
				if (diff.status != CollectionDiff.STATUS_RECREATED)
				{
					Object[] changed = concat(md.deletedKeys, md.insertedKeys);
					for (int i = 0; i < changed.Length; i++)
					{
						deleteLinkRows(owner, lf, keyCols, changed[i]);
					}
				}
				for (int i = 0; md.insertedKeys != null && i < md.insertedKeys.Length; i++)
				{
					insertLinkRow(owner, lf, -1, md.insertedValues[i], keyCols, md.insertedKeys[i]);
				}
				return;
			}
			OrderedCollectionDiff od = diff as OrderedCollectionDiff;
			if (od != null && lf.sequenceColumn != null && diff.status != CollectionDiff.STATUS_RECREATED && od.deletedIndexes != null)
			{
				for (int i = 0; i < od.deletedIndexes.Length; i++)
				{
					deleteLinkRows(owner, lf, new JdbcColumn[] { lf.sequenceColumn }, od.deletedIndexes[i]);
				}
			}
			UnorderedCollectionDiff ud = diff as UnorderedCollectionDiff;
			if (ud != null && diff.status != CollectionDiff.STATUS_RECREATED && ud.deletedValues != null)
			{
				for (int i = 0; i < ud.deletedValues.Length; i++)
				{
					deleteLinkRows(owner, lf, lf.valueColumns, ud.deletedValues[i]);
				}
			}
			Object[] inserted = diff.insertedValues;
			for (int i = 0; inserted != null && i < inserted.Length; i++)
			{
				int seq = od != null && od.insertedIndexes != null ? od.insertedIndexes[i] : i;
				insertLinkRow(owner, lf, seq, inserted[i], null, null);
			}
		}

		private static Object[] concat(Object[] a, Object[] b)
		{
			Object[] r = new Object[(a == null ? 0 : a.Length) + (b == null ? 0 : b.Length)];
			if (a != null)
			{
				System.Array.Copy(a, r, a.Length);
			}
			if (b != null)
			{
				System.Array.Copy(b, 0, r, a == null ? 0 : a.Length, b.Length);
			}
			return r;
		}

		/// <summary>Deletes the link rows of the owner; with extraCols only those whose columns
		/// hold value (an element, key or position).</summary>
		private void deleteLinkRows(OID owner, JdbcLinkCollectionField lf, JdbcColumn[] extraCols, Object value)
		{
			CharBuf s = new CharBuf();
			s.append("DELETE FROM ");
			s.append(lf.linkTable.name);
			s.append(" WHERE ");
			sqlDriver.appendWhereParams(s, lf.ourPkColumns);
			if (extraCols != null)
			{
				s.append(" and ");
				sqlDriver.appendWhereParams(s, extraCols);
			}
			String sql = s.ToString();
			PreparedStatement ps = prepare(sql);
			try
			{
				int index = setKey(ps, 1, owner, lf.ourPkColumns);
				if (extraCols != null)
				{
					setValue(ps, index, extraCols, value);
				}
				executeUpdate(ps, sql);
			}
			finally
			{
				close(ps);
			}
		}

		/// <summary>Inserts a link row: owner, position (lists), key (maps) and element.</summary>
		private void insertLinkRow(OID owner, JdbcLinkCollectionField lf, int seq, Object value, JdbcColumn[] keyCols, Object key)
		{
			CharBuf s = new CharBuf();
			s.append("INSERT INTO ");
			s.append(lf.linkTable.name);
			s.append(" (");
			sqlDriver.appendColumnNameList(lf.ourPkColumns, s);
			int n = lf.ourPkColumns.Length;
			if (lf.sequenceColumn != null && seq >= 0)
			{
				s.append(", ");
				s.append(lf.sequenceColumn.name);
				n++;
			}
			if (keyCols != null)
			{
				s.append(", ");
				sqlDriver.appendColumnNameList(keyCols, s);
				n += keyCols.Length;
			}
			s.append(", ");
			sqlDriver.appendColumnNameList(lf.valueColumns, s);
			n += lf.valueColumns.Length;
			s.append(") VALUES (");
			for (int i = 0; i < n; i++)
			{
				s.append(i > 0 ? ", ?" : "?");
			}
			s.append(')');
			String sql = s.ToString();
			PreparedStatement ps = prepare(sql);
			try
			{
				int index = setKey(ps, 1, owner, lf.ourPkColumns);
				if (lf.sequenceColumn != null && seq >= 0)
				{
					lf.sequenceColumn.set(ps, index++, seq);
				}
				if (keyCols != null)
				{
					index = setValue(ps, index, keyCols, key);
				}
				setValue(ps, index, lf.valueColumns, value);
				executeUpdate(ps, sql);
			}
			finally
			{
				close(ps);
			}
		}

		/// <summary>Sets an element, key or position as the parameters of cols: the key of an
		/// OID, else the value itself.</summary>
		private static int setValue(PreparedStatement ps, int index, JdbcColumn[] cols, Object value)
		{
			OID oid = value as OID;
			if (oid != null)
			{
				return setKey(ps, index, oid.isNew() ? oid.getRealOID() : oid, cols);
			}
			cols[0].set(ps, index, value);
			return index + 1;
		}

		/// <summary>
		/// Applies the diff of a one-to-many collection kept by the foreign key of the element
		/// table: added elements get the owner's key, removed ones NULL.
		/// </summary>
		private void storeFKCollection(OID owner, FieldMetaData fmd, JdbcFKCollectionField ff, CollectionDiff diff)
		{
			if (diff == null || ff.fkField.fmd.isReadOnly == false && fmd.inverseFieldMetaData != null && !fmd.inverseFieldMetaData.fake)
			{
				// the reference field of the elements is stored with the elements
				return;
			}
			JdbcTable elementTable = tableOf(fmd.elementTypeMetaData);
			UnorderedCollectionDiff ud = diff as UnorderedCollectionDiff;
			if (ud != null && ud.deletedValues != null)
			{
				for (int i = 0; i < ud.deletedValues.Length; i++)
				{
					setForeignKey(elementTable, ff.fkField.mainTableColsForUpdate, (OID) ud.deletedValues[i], null);
				}
			}
			for (int i = 0; diff.insertedValues != null && i < diff.insertedValues.Length; i++)
			{
				setForeignKey(elementTable, ff.fkField.mainTableColsForUpdate, (OID) diff.insertedValues[i], owner);
			}
		}

		/// <summary>Sets the columns fkCols of the row of element in table to the key of owner
		/// (NULL for none).</summary>
		private void setForeignKey(JdbcTable table, JdbcColumn[] fkCols, OID element, OID owner)
		{
			CharBuf s = new CharBuf();
			s.append("UPDATE ");
			s.append(table.name);
			s.append(" SET ");
			for (int i = 0; i < fkCols.Length; i++)
			{
				if (i > 0)
				{
					s.append(", ");
				}
				s.append(fkCols[i].name);
				s.append("=?");
			}
			s.append(" WHERE ");
			sqlDriver.appendWhereParams(s, table.pk);
			String sql = s.ToString();
			PreparedStatement ps = prepare(sql);
			try
			{
				int index = setKey(ps, 1, owner, fkCols);
				setKey(ps, index, element.isNew() ? element.getRealOID() : element, table.pk);
				executeUpdate(ps, sql);
			}
			finally
			{
				close(ps);
			}
		}

		// ================================================================ queries

		public virtual CompiledQuery compileQuery(com.valvirel.core.jdo.QueryDetails query)
		{
			return new com.valvirel.core.jdbc.query.JdbcQueryCompiler(jmd, sqlDriver).compile(query);
		}

		private static com.valvirel.core.jdbc.query.JdbcCompiledQuery jdbcQuery(CompiledQuery cq)
		{
			com.valvirel.core.jdbc.query.JdbcCompiledQuery jcq = cq as com.valvirel.core.jdbc.query.JdbcCompiledQuery;
			if (jcq == null)
			{
				throw BindingSupportImpl.getInstance().invalidOperation("The query was not compiled for a JDBC store");
			}
			return jcq;
		}

		/// <summary>
		/// The fields a query's select reads for the instances of cmd: those of the fetch plan
		/// given, else of the fetch plan of the persistence manager that runs the query.
		/// </summary>
		private static FieldMetaData[] fetchPlanFields(ApplicationContext context, FetchPlanIF fetchPlan, ClassMetaData cmd)
		{
			if (fetchPlan == null && context is OpenAccess.RT.PersistenceManager)
			{
				fetchPlan = (FetchPlanIF) ((OpenAccess.RT.PersistenceManager) context).getFetchPlan();
			}
			FetchGroupField[] fgFields = fetchPlan == null ? new FetchGroupField[0] : fetchPlan.getFGFields(cmd);
			FieldMetaData[] a = new FieldMetaData[fgFields.Length];
			for (int i = 0; i < a.Length; i++)
			{
				a[i] = fgFields[i].getFmd();
			}
			return a;
		}

		/// <summary>
		/// Runs a query and reads all its rows. For the instances of the candidate class (the
		/// default result) the select reads the key, the class id and the fields of the fetch plan,
		/// so each row gives an OID and its state (put into the result's StatesReturned); a
		/// projection's rows are read by its FetchOps; a SQL query gives its rows as they are, or
		/// the instances whose key its first columns hold when it has a result class.
		/// </summary>
		private QueryResultContainer runQuery(ApplicationContext context, FetchPlanIF fetchPlan, com.valvirel.core.jdbc.query.JdbcCompiledQuery jcq, Object[] @params)
		{
			QueryResultContainer result = new QueryResultContainer(new StatesReturned(context));
			bool forUpdate = txActive && !optimistic && lockingMode == LOCK_ALL;
			ClassMetaData cmd = jcq.getCmd();
			FieldMetaData[] selected = null;
			bool instances = !jcq.isSqlQuery() && jcq.isDefaultResult();
			if (instances)
			{
				selected = jcq.selectInstances(fetchPlanFields(context, fetchPlan, cmd));
			}
			String sql = jcq.getSql(forUpdate, false);
			PreparedStatement ps = prepare(sql);
			ResultSet rs = null;
			try
			{
				jcq.setParameters(ps, @params);
				int maxRows = jcq.getQueryDetails().getMaxResultCount();
				if (maxRows > 0)
				{
					ps.setMaxRows(maxRows);
				}
				if (!jcq.isSqlQuery() && !instances)
				{
					com.valvirel.core.jdbc.fetch.FetchResultImp fr = new com.valvirel.core.jdbc.fetch.FetchResultImp(jcq.getFetchSpec(), ps, sql, false, this, connection(), forUpdate, false, @params);
					try
					{
						while (fr.hasNext())
						{
							result.results.add(fr.next(result.container));
						}
					}
					finally
					{
						ps = null;
						fr.close();
					}
					result.allResults = true;
					return result;
				}
				rs = executeQuery(ps, sql);
				while (rs.next())
				{
					if (instances)
					{
						result.results.add(readInstance(rs, cmd, selected, result.container));
					}
					else if (cmd != null)
					{
						JdbcTable table = tableOf(cmd);
						Object[] key = readKey(rs, 1, table.pk);
						result.results.add(key == null ? null : newOID(cmd, key, cmd.pcSubclasses == null));
					}
					else
					{
						result.results.add(jcq.readSqlRow(rs));
					}
				}
				result.allResults = true;
				return result;
			}
			catch (SQLException e)
			{
				throw mapException(e, sql);
			}
			finally
			{
				close(rs);
				close(ps);
			}
		}

		/// <summary>One row of an instance select: the key, the class id (class with
		/// subclasses), then the columns of the selected fields.</summary>
		private OID readInstance(ResultSet rs, ClassMetaData cmd, FieldMetaData[] selected, StatesReturned container)
		{
			JdbcTable table = tableOf(cmd);
			JdbcClass jc = jdbcClass(cmd);
			Object[] key = readKey(rs, 1, table.pk);
			int index = 1 + table.pk.Length;
			ClassMetaData exact = cmd;
			if (cmd.pcSubclasses != null && jc.classIdCol != null)
			{
				ClassMetaData c = findClass(cmd, jc.classIdCol.get(rs, index++));
				if (c != null)
				{
					exact = c;
				}
			}
			OID oid = newOID(exact, key, true);
			State state = exact.createState();
			for (int i = 0; i < selected.Length; i++)
			{
				FieldMetaData fmd = selected[i];
				JdbcField jf = (JdbcField) fmd.storeField;
				state.setInternalObjectField(fmd.stateFieldNo, readField(rs, index, fmd, jf));
				index += jf.mainTableCols.Length;
			}
			container.add(oid, state);
			return oid;
		}

		/// <summary>Runs the query; its rows are handed out in batches by fetchNextQueryResult.</summary>
		public virtual ExecuteQueryReturn executeQuery(ApplicationContext context, FetchPlanIF fetchPlan, CompiledQuery cq, Object[] @params)
		{
			try
			{
				return new RunningQuery(runQuery(context, fetchPlan, jdbcQuery(cq), @params));
			}
			finally
			{
				endNonTxRead();
			}
		}

		public virtual QueryResultContainer executeQueryAll(ApplicationContext context, FetchPlanIF fetchPlan, CompiledQuery cq, Object[] @params)
		{
			try
			{
				return runQuery(context, fetchPlan, jdbcQuery(cq), @params);
			}
			finally
			{
				endNonTxRead();
			}
		}

		/// <summary>The number of results of the query (SELECT COUNT).</summary>
		public virtual int executeQueryCount(FetchPlanIF fetchPlan, CompiledQuery cq, Object[] @params)
		{
			com.valvirel.core.jdbc.query.JdbcCompiledQuery jcq = jdbcQuery(cq);
			if (jcq.isSqlQuery())
			{
				return executeQueryAll(null, fetchPlan, cq, @params).size();
			}
			if (jcq.isDefaultResult())
			{
				jcq.selectInstances(new FieldMetaData[0]);
			}
			String sql = jcq.getSql(false, true);
			PreparedStatement ps = prepare(sql);
			ResultSet rs = null;
			try
			{
				jcq.setParameters(ps, @params);
				rs = executeQuery(ps, sql);
				return rs.next() ? rs.getInt(1) : 0;
			}
			catch (SQLException e)
			{
				throw mapException(e, sql);
			}
			finally
			{
				close(rs);
				close(ps);
				endNonTxRead();
			}
		}

		public virtual QueryResultContainer fetchNextQueryResult(ApplicationContext context, Object runningQuery, int skipAmount)
		{
			return ((RunningQuery) runningQuery).next(skipAmount);
		}

		public virtual QueryResultContainer fetchRandomAccessQueryResult(ApplicationContext context, Object runningQuery, int index, int fetchAmount)
		{
			return ((RunningQuery) runningQuery).get(index, fetchAmount);
		}

		public virtual int getRandomAccessQueryCount(ApplicationContext context, Object runningQuery)
		{
			return ((RunningQuery) runningQuery).count();
		}

		public virtual void closeQuery(Object runningQuery)
		{
			((RunningQuery) runningQuery).close();
		}

		/// <summary>
		/// A query that has run: its rows are read, and handed out from the first batch on. The
		/// first batch also carries the states read with the rows.
		/// </summary>
		private sealed class RunningQuery : ExecuteQueryReturn
		{
			private QueryResultContainer all;
			private int pos;

			public RunningQuery(QueryResultContainer all)
			{
				this.all = all;
			}

			public Object getRunningQuery()
			{
				return this;
			}

			/// <summary>The rows after skipping skipAmount, the rest of the rows at most.</summary>
			public QueryResultContainer next(int skipAmount)
			{
				if (all == null)
				{
					throw BindingSupportImpl.getInstance().invalidOperation("The query has been closed");
				}
				pos += skipAmount;
				QueryResultContainer r = get(pos, all.size() - pos);
				pos = all.size();
				return r;
			}

			public QueryResultContainer get(int index, int amount)
			{
				if (all == null)
				{
					throw BindingSupportImpl.getInstance().invalidOperation("The query has been closed");
				}
				QueryResultContainer r = new QueryResultContainer(all.container);
				for (int i = index; i < index + amount && i < all.size(); i++)
				{
					r.results.add(all.get(i));
				}
				r.allResults = index + amount >= all.size();
				return r;
			}

			public int count()
			{
				return all == null ? 0 : all.size();
			}

			public void close()
			{
				all = null;
			}
		}
	}
}
