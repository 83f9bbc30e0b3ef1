/*
 * Models one persistent class in the workbench's metadata tree. Its settings live as attributes
 * and numbered extension children of a JDOM-style XML element, and in-memory lists (fields, fetch
 * groups, indexes, queries) are derived from that element. analyze rebuilds those lists from the
 * element and from the wrapped code-model class, and analyzePass2 is a second step that copies
 * inherited identity fields, analyzes each field and registers fake inverse fields on element
 * classes. Paired get/set methods wrap each setting in an MdValue carrying a pick list and a
 * default taken from the data store. Setters write back into the element, often re-running
 * analyzeFields and notifying the data store. Table and column methods walk the inheritance chain
 * to find the class that owns a table and the columns that form its primary key.
 */
namespace com.valvirel.core.jdo.tools.workbench.model {
[com.ms.vjsharp.cor.JavaInterfaces("1;OpenAccess/Sdk/IDEMetaData/IMdClass;")]
public partial class MdClass : com.valvirel.core.jdo.tools.workbench.model.MdClassOrInterface, OpenAccess.Sdk.IDEMetaData.IMdClass
{
	/// <summary>
	/// Keys for extension children of the class element, passed to the XmlUtils find, get, set and
	/// remove calls; each getter and setter below touches only the extension key it names.
	/// </summary>
	private const int EXT_READ_ONLY = 3;
	private const int EXT_FIELD = 5;
	private const int EXT_FETCH_GROUP = 6;
	private const int EXT_CACHE_STRATEGY = 12;
	private const int EXT_REFS_IN_DEFAULT_FETCH_GROUP = 13;
	private const int EXT_DELETE_ORPHANS = 16;
	private const int EXT_CONSTRAINT_DEP = 20;
	private const int EXT_EMBEDDED_ONLY = 47;
	private const int EXT_INDEX = 111;
	private const int EXT_JDBC_KEY_GENERATOR = 115;
	private const int EXT_JDBC_OPTIMISTIC_LOCKING = 120;
	private const int EXT_JDBC_TABLE_NAME = 126;
	private const int EXT_JDBC_USE_JOIN = 128;
	private const int EXT_JDBC_USE_SUBCLASS_JOIN = 129;
	private const int EXT_JDBC_CLASS_ID = 135;
	private const int EXT_JDBC_INHERITANCE = 139;
	private const int EXT_JDBC_DO_NOT_CREATE_TABLE = 141;
	/// <summary>
	/// PM_ values are compared with MdField.getPersistenceModifierInt and passed to
	/// setPersistenceModifierInt; the CATEGORY_ values are compared with a field's category.
	/// </summary>
	private const int PM_PERSISTENT = 1;
	private const int PM_NONE = 3;
	private const int CATEGORY_DATASTORE_PK = 1;
	private const int CATEGORY_REF = 5;
	private const int CATEGORY_COLLECTION = 7;
	/// <summary>
	/// Static, so one value is seen by every MdClass; when it is non-null, getJdbcTableName turns
	/// the table name into a case-insensitive pick list of its table names.
	/// </summary>
	private static com.valvirel.core.jdo.tools.workbench.model.DatabaseMetaData databaseMetaData;
	/// <summary>
	/// Ordered field list; addFieldImp and removeFieldImp keep it in step with fieldMap, and
	/// syncFieldElements reorders the element's field children to match it.
	/// </summary>
	private java.util.List fieldList;
	/// <summary>
	/// Either the very same list object as fieldList, or, after analyzeHorInh copies a horizontal
	/// superclass's fields, a new list whose first entry is the list of copies, followed by this
	/// class's own fields.
	/// </summary>
	private java.util.List treeFieldList;
	/// <summary>
	/// Collection fields of other classes whose inverse is a FakeOne2ManyField; analyzePass2 of the
	/// owning class adds them here, and addColumnsToTableImp adds their inverse fields' columns to
	/// this class's table.
	/// </summary>
	private java.util.Set fakeFields;
	/// <summary>
	/// Rebuilt from the fetch-group extensions by analyze and extended or shrunk by addFetchGroup
	/// and removeFetchGroup.
	/// </summary>
	private java.util.List fetchGroupList;
	private java.util.List indexList;
	/// <summary>
	/// Created by analyze when the extension exists or on demand by addConstraintDepClass, and set
	/// back to null when its last dependent class is removed.
	/// </summary>
	private com.valvirel.core.jdo.tools.workbench.model.MdConstraintDep constraintDep;
	/// <summary>
	/// Name-to-field index over fieldList; findField reads only this map, so a field added to the
	/// list without going through addFieldImp cannot be found by name.
	/// </summary>
	private java.util.HashMap fieldMap;
	/// <summary>
	/// The two identity holders read by getPkColumn: analyzePass2 copies both from a non-horizontal
	/// superclass, and analyzeHorInh sets them when the superclass is horizontal.
	/// </summary>
	private com.valvirel.core.jdo.tools.workbench.model.MdField datastorePkField;
	private com.valvirel.core.jdo.tools.workbench.model.MdField[] appIdentityFields;
	/// <summary>
	/// Created lazily by getSuperRef and re-initialised on each call there; analyzePass2 resets it
	/// to null when a superclass is present so that the next getSuperRef builds a fresh one.
	/// </summary>
	private com.valvirel.core.jdo.tools.workbench.model.MdJdbcRef superRef;
	/// <summary>
	/// Wrapped code-model class; setCls assigns it, and getPcSuperclassStr replaces it on every
	/// call with the class the project loads for this qualified name.
	/// </summary>
	private OpenAccess.Sdk.CodeModelWrapper.Class cls;
	private string clsPackage;
	private java.util.List subclasses;
	/// <summary>
	/// Rebuilt by analyze with at most one name and handed to getPcSuperclass as its pick list.
	/// </summary>
	private java.util.List availablePCSuperclasses;
	private java.util.ArrayList queryList;
	/// <summary>
	/// When false, identity type, object-id class, key generator and optimistic-locking values
	/// report NA and their setters return without writing; analyzeHorInh sets it to true.
	/// </summary>
	private bool noPCSuperclass;
	/// <summary>
	/// Used as the default and as a pick-list entry by getJdbcClassId and by setJdbcClassIdNo;
	/// getDefJdbcClassId does not read it but derives its answer from jdbcClass.
	/// </summary>
	private string defJdbcClassId;
	/// <summary>
	/// Runtime metadata consulted for errors, the struct flag and the table; jdbcClass supplies the
	/// default table name, its primary-key columns and the class id.
	/// </summary>
	private com.valvirel.core.metadata.ClassMetaData classMetaData;
	private com.valvirel.core.jdbc.metadata.JdbcClass jdbcClass;
	/// <summary>
	/// Tree icons picked by getTreeIcon according to whether the class has a superclass name and
	/// whether it has subclasses.
	/// </summary>
	public const string ICON = "TreeClass16.gif";
	public const string ICON_BASE = "TreeClassBase16.gif";
	public const string ICON_MIDDLE = "TreeClassMiddle16.gif";
	public const string ICON_LEAF = "TreeClassLeaf16.gif";
	/// <summary>
	/// Only allocates the empty working collections; nothing is read from the element until analyze
	/// runs. fieldMap starts with room for 31 entries.
	/// </summary>
	public MdClass(com.valvirel.core.jdo.tools.workbench.model.MdProject mdProject, com.valvirel.core.jdo.tools.workbench.model.MdPackage mdPackage, com.valvirel.core.jdo.tools.workbench.model.MdElement element) 
		: base(mdProject, mdPackage, element)
	{
		this.fieldList = new java.util.ArrayList();
		this.treeFieldList = new java.util.ArrayList();
		this.fakeFields = new java.util.HashSet();
		this.fetchGroupList = new java.util.ArrayList();
		this.indexList = new java.util.ArrayList();
		this.fieldMap = new java.util.HashMap(31);
		this.subclasses = new java.util.ArrayList();
		this.availablePCSuperclasses = new java.util.ArrayList();
		this.queryList = new java.util.ArrayList();
	}
	/// <summary>
	/// Builds a fresh "class" element and stores the name on it, without running any analysis.
	/// </summary>
	public MdClass(com.valvirel.core.jdo.tools.workbench.model.MdProject mdProject, com.valvirel.core.jdo.tools.workbench.model.MdPackage mdPackage, string name) 
		: this(mdProject, mdPackage, new com.valvirel.core.jdo.tools.workbench.model.MdElement("class"))
	{
		com.valvirel.core.jdo.tools.workbench.model.XmlUtils.setAttribute(this.element, "name", name);
	}
	/// <summary>
	/// Rebuilds derived state in a fixed order: fields, fetch groups, constraint dependency,
	/// indexes, superclass candidates and queries. It then notifies the data store if asked and
	/// finally writes the superclass and identity attributes inferred from the wrapped class.
	/// Change listeners fire twice, after the fetch groups and after the indexes.
	/// </summary>
	public override void analyze(bool notifyDatastore) 
	{
		this.analyzeFields();
		{
			// The list is cleared first so that repeated analyze calls do not duplicate fetch
			// groups; each extension element becomes one MdFetchGroup owned by this class.
			java.util.List extensions = com.valvirel.core.jdo.tools.workbench.model.XmlUtils.findExtensions(this.element, EXT_FETCH_GROUP);
			this.fetchGroupList.clear();
			java.util.Iterator i = extensions.iterator();
			for (; i.hasNext(); ) {
				com.valvirel.core.jdo.tools.workbench.model.MdElement c = (com.valvirel.core.jdo.tools.workbench.model.MdElement)i.next();
				this.fetchGroupList.add(new com.valvirel.core.jdo.tools.workbench.model.MdFetchGroup(this, c));
			}
		}
		this.fireMdClassChangeEvent();
		{
			// The existing constraintDep is only replaced when the extension is present; without
			// the extension the previous object is kept.
			com.valvirel.core.jdo.tools.workbench.model.MdElement depElement = com.valvirel.core.jdo.tools.workbench.model.XmlUtils.findExtension(this.element, EXT_CONSTRAINT_DEP);
			if (depElement != null) {
				this.constraintDep = new com.valvirel.core.jdo.tools.workbench.model.MdConstraintDep(depElement);
			}
		}
		{
			// Indexes are rebuilt the same way as fetch groups: cleared, then one MdIndex per
			// index extension.
			java.util.List extensions = com.valvirel.core.jdo.tools.workbench.model.XmlUtils.findExtensions(this.element, EXT_INDEX);
			this.indexList.clear();
			java.util.Iterator i = extensions.iterator();
			for (; i.hasNext(); ) {
				com.valvirel.core.jdo.tools.workbench.model.MdElement c = (com.valvirel.core.jdo.tools.workbench.model.MdElement)i.next();
				this.indexList.add(new com.valvirel.core.jdo.tools.workbench.model.MdIndex(this, c));
			}
		}
		this.fireMdClassChangeEvent();
		this.availablePCSuperclasses.clear();
		if (this.cls != null) {
			OpenAccess.Sdk.CodeModelWrapper.Class superclass;
			// Walks the wrapped class's superclass chain upward until it ends or reaches
			// java.lang.Object, stopping at the first ancestor the project knows in the same data
			// store. Example: C extends B extends A, with B unmapped and A mapped in C's store;
			// the list becomes just A's name.
			for (superclass = this.cls.getSuperclass(); superclass != null && !com.ms.vjsharp.lang.StringImpl.equals(superclass.getName(), "java.lang.Object"); superclass = superclass.getSuperclass()) {
				com.valvirel.core.jdo.tools.workbench.model.MdClass c;
				c = this.mdProject.findClass(superclass.getName());
				if (c != null && c.mdDataStore == this.mdDataStore) {
					// The short MdClass name is stored when the ancestor is in the same package,
					// otherwise the code model's full name, so the list holds zero or one entry.
					if (c.mdPackage == this.mdPackage) {
						this.availablePCSuperclasses.add(c.getName());
						break;
					}
					else {
						this.availablePCSuperclasses.add(superclass.getName());
						break;
					}
				}
			}
		}
		// While noPCSuperclass is false, any key-generator extension is stripped from the element,
		// because key generators are only read for classes that pass the noPCSuperclass check.
		if (!this.noPCSuperclass) {
			com.valvirel.core.jdo.tools.workbench.model.XmlUtils.removeExtensions(this.element, EXT_JDBC_KEY_GENERATOR);
		}
		this.queryList.clear();
		{
			// Each "query" child becomes an MdQuery tied to this class; the list was cleared just
			// before, so removed queries disappear.
			java.util.List queries = this.element.getChildren("query");
			java.util.Iterator iterator = queries.iterator();
			for (; iterator.hasNext(); ) {
				com.valvirel.core.jdo.tools.workbench.model.MdElement queryElement = (com.valvirel.core.jdo.tools.workbench.model.MdElement)iterator.next();
				com.valvirel.core.jdo.tools.workbench.model.MdQuery query = new com.valvirel.core.jdo.tools.workbench.model.MdQuery(this.mdProject, this, queryElement);
				this.queryList.add(query);
			}
		}
		// setName passes true; callers that pass false skip the data store callback.
		if (notifyDatastore && this.mdDataStore != null) {
			this.mdDataStore.classAnalyzed(this);
		}
		if (this.cls != null) {
			{
				OpenAccess.Sdk.CodeModelWrapper.Class s;
				s = this.cls.getSuperclass();
				// The superclass attribute is written only when the direct superclass is neither
				// java.lang.Object nor unknown to this package; otherwise the attribute is left as
				// it was and s is just discarded.
				if (s != null && !com.ms.vjsharp.lang.StringImpl.equals(s.getName(), "java.lang.Object") && this.findClass(s.getName()) != null) {
					string cname;
					cname = s.getName();
					com.valvirel.core.jdo.tools.workbench.model.XmlUtils.setAttribute(this.element, "persistence-capable-superclass", cname);
				}
				else {
					s = null;
				}
			}
			{
				string identityType;
				identityType = this.element.getAttributeValue("identity-type");
				// Unless identity-type is explicitly "datastore", an application-id class reported
				// by the code model forces identity-type to "application" and records that id
				// class as objectid-class.
				if (identityType == null || !com.ms.vjsharp.lang.StringImpl.equals(identityType, "datastore")) {
					string appIdClassName;
					appIdClassName = this.cls.getAppIdClassName();
					if (appIdClassName != null) {
						com.valvirel.core.jdo.tools.workbench.model.XmlUtils.setAttribute(this.element, "identity-type", "application");
						com.valvirel.core.jdo.tools.workbench.model.XmlUtils.setAttribute(this.element, "objectid-class", appIdClassName);
					}
				}
			}
		}
	}
	public virtual com.valvirel.core.jdo.tools.workbench.model.MdConstraintDep getConstraintDep() 
	{
		com.valvirel.core.jdo.tools.workbench.model.MdConstraintDep result = this.constraintDep;
		return result;
	}
	/// <summary>
	/// Creates the dependency holder on demand, bound to this class, before recording the class
	/// name.
	/// </summary>
	public virtual void addConstraintDepClass(string name) 
	{
		if (this.constraintDep == null) {
			this.constraintDep = new com.valvirel.core.jdo.tools.workbench.model.MdConstraintDep(this);
		}
		this.constraintDep.addDepClass(name);
	}
	public virtual void removeConstraintDepClass(string e) 
	{
		// The name is passed to the dependency's removeField.
		if (this.constraintDep != null) this.constraintDep.removeField(e);
		// The XML extension and the constraintDep object are dropped once the last dependent
		// class goes.
		if (this.constraintDep != null && this.constraintDep.getDepList().isEmpty()) {
			com.valvirel.core.jdo.tools.workbench.model.XmlUtils.removeExtensions(this.element, EXT_CONSTRAINT_DEP);
			this.constraintDep = null;
		}
	}
	/// <summary>
	/// Returns a new empty list when there is no dependency holder, so callers can iterate without
	/// a null check; otherwise the holder's live list is returned.
	/// </summary>
	public virtual java.util.List getConstraintDepList() 
	{
		java.util.List result;
		if (this.constraintDep == null) {
			result = new java.util.ArrayList();
		}
		else {
			result = this.constraintDep.getDepList();
		}
		return result;
	}
	/// <summary>
	/// A second field with the same name replaces the map entry while the list keeps both, so
	/// fieldList and fieldMap can then disagree on that name.
	/// </summary>
	private void addFieldImp(com.valvirel.core.jdo.tools.workbench.model.MdField f) 
	{
		this.fieldList.add(f);
		this.fieldMap.put(f.getName(), f);
	}
	public virtual void removeMdQuery(com.valvirel.core.jdo.tools.workbench.model.MdQuery query) 
	{
		// The element is only detached and marked dirty when the query was actually in the list.
		if (this.queryList.remove(query)) {
			this.element.removeContent(query.getElement());
			com.valvirel.core.jdo.tools.workbench.model.XmlUtils.makeDirty(this.element);
		}
	}
	public virtual void addMdQuery(com.valvirel.core.jdo.tools.workbench.model.MdQuery query) 
	{
		// Duplicates are ignored. The query's element is moved from any previous parent into this
		// element, and the list is re-sorted, so MdQuery must be comparable for Collections.sort.
		if (this.queryList.contains(query)) return ;
		this.queryList.add(query);
		{
			com.valvirel.core.jdo.tools.workbench.model.MdElement newElement;
			com.valvirel.core.jdo.tools.workbench.model.MdElement parent;
			newElement = query.getElement();
			parent = (com.valvirel.core.jdo.tools.workbench.model.MdElement)newElement.getParent();
			if (parent != null) parent.removeContent(newElement);
			this.element.addContent(newElement);
		}
		com.valvirel.core.jdo.tools.workbench.model.XmlUtils.makeDirty(this.element);
		java.util.Collections.sort(this.queryList);
	}
	/// <summary>
	/// A null search sorts and returns the live queryList itself. Otherwise it returns a new sorted
	/// list of queries whose names start with the search text, ignoring case. Example: "find"
	/// matches "findAll" and "FINDById" but not "getFind".
	/// </summary>
	public virtual java.util.ArrayList getQueries(string search) 
	{
		if (search != null) {
			search = com.ms.vjsharp.lang.StringImpl.toLowerCase(search);
			java.util.ArrayList results;
			results = new java.util.ArrayList();
			string tmpName;
			tmpName = null;
			java.util.Iterator it;
			it = this.queryList.iterator();
			for (; it.hasNext(); ) {
				com.valvirel.core.jdo.tools.workbench.model.MdQuery tmpQuery;
				tmpQuery = (com.valvirel.core.jdo.tools.workbench.model.MdQuery)it.next();
				tmpName = com.ms.vjsharp.lang.StringImpl.toLowerCase(tmpQuery.getName());
				if (com.ms.vjsharp.lang.StringImpl.startsWith(tmpName, search)) results.add(tmpQuery);
			}
			java.util.Collections.sort(results);
			return results;
		}
		java.util.Collections.sort(this.queryList);
		return this.queryList;
	}
	[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/NoSuchFieldException;")]
	public virtual OpenAccess.Sdk.CodeModelWrapper.Field getDeclaredField(string fname) 
	{
		// Returns null when no code-model class is attached; otherwise the lookup can raise
		// NoSuchFieldException.
		if (this.cls != null) {
			return this.cls.getDeclaredField(fname);
		}
		else {
			return null;
		}
	}
	private bool isJDBC() 
	{
		// Without a data store the class is treated as JDBC.
		if (this.mdDataStore != null) {
			return this.mdDataStore.isJDBC();
		}
		else {
			return true;
		}
	}
	/// <summary>
	/// Second analysis step, kept separate from analyze. It settles horizontal-inheritance copies
	/// first, then inherits identity from a mapped superclass, analyzes every own field, and
	/// registers fake inverse collections on their element classes.
	/// </summary>
	public virtual void analyzePass2() 
	{
		{
			// analyzeHorInh runs first; for a horizontal parent getPcSuperclassMdClass then
			// returns null, so the identity fields set by analyzeHorInh are not overwritten by the
			// copy below.
			this.analyzeHorInh();
			com.valvirel.core.jdo.tools.workbench.model.MdClass parent = this.getPcSuperclassMdClass();
			if (parent != null) {
				// Subclasses share the parent's identity field objects by reference, so the pk
				// column found later is the parent's.
				this.appIdentityFields = parent.appIdentityFields;
				this.datastorePkField = parent.datastorePkField;
				this.superRef = null;
			}
		}
		{
			int n;
			int i;
			n = this.fieldList.size();
			// Each field gets both of its own passes before the next field is touched.
			for (i = 0; i < n; i++) {
				com.valvirel.core.jdo.tools.workbench.model.MdField f;
				f = (com.valvirel.core.jdo.tools.workbench.model.MdField)this.fieldList.get(i);
				f.analyze();
				f.analyzePass2();
			}
		}
		{
			java.util.List allFields;
			// Covers embedded and fake fields too. A persistent collection with an inverse name
			// whose inverse resolves to a FakeOne2ManyField is added once to the element class's
			// fakeFields. The element class is looked up by the collection's element type name in
			// this package.
			allFields = this.getFieldsIncEmbAndFake();
			for (int i = 0; i < allFields.size(); i++) {
				com.valvirel.core.jdo.tools.workbench.model.MdField f;
				f = (com.valvirel.core.jdo.tools.workbench.model.MdField)allFields.get(i);
				if ((f.category == CATEGORY_COLLECTION) && (f.getPersistenceModifierInt() == PM_PERSISTENT) && f.getInverseStr() != null) {
					com.valvirel.core.jdo.tools.workbench.model.MdField inverseField;
					inverseField = f.getInverseField();
					if (inverseField is com.valvirel.core.jdo.tools.workbench.model.FakeOne2ManyField) {
						string elementType;
						elementType = f.getColElementTypeStr();
						if (elementType != null) {
							com.valvirel.core.jdo.tools.workbench.model.MdClass elementClass;
							elementClass = this.findClass(elementType);
							if (elementClass != null && !elementClass.fakeFields.contains(f)) elementClass.fakeFields.add(f);
						}
					}
				}
			}
		}
		this.fireMdClassChangeEvent();
	}
	/// <summary>
	/// Listeners are stored in the inherited listenerList, and removal uses the same cast to
	/// MdEventListener.
	/// </summary>
	public virtual void addMdClassChangeListener(com.valvirel.core.jdo.tools.workbench.model.MdClassChangeListener listener) 
	{
		this.listenerList.addListener((com.valvirel.core.jdo.tools.workbench.model.MdEventListener)listener);
	}
	public virtual void removeMdClassChangeListener(com.valvirel.core.jdo.tools.workbench.model.MdClassChangeListener listener) 
	{
		this.listenerList.removeListener((com.valvirel.core.jdo.tools.workbench.model.MdEventListener)listener);
	}
	/// <summary>
	/// One event is built per call and handed to each registered class-change listener through
	/// fieldChanged, stopping as soon as a listener marks it consumed.
	/// </summary>
	public virtual void fireMdClassChangeEvent() 
	{
		com.valvirel.core.jdo.tools.workbench.model.MdClassChangeEvent changeEvent;
		changeEvent = new com.valvirel.core.jdo.tools.workbench.model.MdClassChangeEvent(this, this.getMdProject(), this.getMdDataStore(), this);
		java.util.Iterator iterator;
		iterator = this.listenerList.getListeners(com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(com.valvirel.core.jdo.tools.workbench.model.MdClassChangeListener))));
		for (; iterator.hasNext() && !changeEvent.isConsumed(); ) {
			com.valvirel.core.jdo.tools.workbench.model.MdClassChangeListener listener;
			listener = (com.valvirel.core.jdo.tools.workbench.model.MdClassChangeListener)iterator.next();
			listener.fieldChanged(changeEvent);
		}
	}
	public virtual com.valvirel.core.metadata.ClassMetaData getClassMetaData() 
	{
		com.valvirel.core.metadata.ClassMetaData result = this.classMetaData;
		return result;
	}
	/// <summary>
	/// Static: replacing it changes table-name pick lists for every class at once.
	/// </summary>
	public static void setDatabaseMetaData(com.valvirel.core.jdo.tools.workbench.model.DatabaseMetaData newDatabaseMetaData) 
	{
		com.valvirel.core.jdo.tools.workbench.model.MdClass.databaseMetaData = newDatabaseMetaData;
	}
	public static com.valvirel.core.jdo.tools.workbench.model.DatabaseMetaData getDatabaseMetaData() 
	{
		com.valvirel.core.jdo.tools.workbench.model.DatabaseMetaData result = com.valvirel.core.jdo.tools.workbench.model.MdClass.databaseMetaData;
		return result;
	}
	/**
	 * Some MdFields may contain extensions specific to each data base.  This method
	 * is called a change in which data base is selected to affect any such extension.
	 */
	public virtual void selectedDBChanged(string selectedDB) 
	{
		// Walks the fields from last to first, passing the selected database name to each.
		for (int i = this.fieldList.size() - 1; i >= 0; i += -1) {
			com.valvirel.core.jdo.tools.workbench.model.MdField f;
			f = (com.valvirel.core.jdo.tools.workbench.model.MdField)this.fieldList.get(i);
			f.selectedDBChanged(selectedDB);
		}
	}
	public virtual string getSelectedDB() 
	{
		// Requires a data store; the selection itself is held there.
		string result = this.mdDataStore.getSelectedDBImp();
		return result;
	}
	public virtual void setDefJdbcClassId(string defJdbcClassId) 
	{
		this.defJdbcClassId = defJdbcClassId;
	}
	public virtual string getDefJdbcClassId() 
	{
		string result;
		// Derived from the runtime JDBC class id, turned into text; null when no JDBC class or id
		// exists.
		if (this.jdbcClass != null && this.jdbcClass.jdbcClassId != null) {
			result = com.ms.vjsharp.lang.ObjectImpl.toString((object)this.jdbcClass.jdbcClassId);
		}
		else {
			result = null;
		}
		return result;
	}
	public override OpenAccess.Sdk.CodeModelWrapper.Class getCls() 
	{
		OpenAccess.Sdk.CodeModelWrapper.Class result = this.cls;
		return result;
	}
	/// <summary>
	/// analyze reads the class set here, but the next getPcSuperclassStr call replaces it with a
	/// freshly loaded one.
	/// </summary>
	public virtual void setCls(OpenAccess.Sdk.CodeModelWrapper.Class cls) 
	{
		this.cls = cls;
	}
	public override string getClsPackage() 
	{
		string result = this.clsPackage;
		return result;
	}
	public virtual java.util.List getSubclasses() 
	{
		java.util.List result = this.subclasses;
		return result;
	}
	/// <summary>
	/// One level only: direct subclasses that do not use vertical inheritance, so they share this
	/// class's table.
	/// </summary>
	public virtual java.util.List getFlatSubclasses() 
	{
		java.util.ArrayList dest;
		dest = new java.util.ArrayList(this.subclasses.size());
		{
			int n;
			int i;
			n = this.subclasses.size();
			for (i = 0; i < n; i++) {
				com.valvirel.core.jdo.tools.workbench.model.MdClass c;
				c = (com.valvirel.core.jdo.tools.workbench.model.MdClass)this.subclasses.get(i);
				if (!c.isVerticalInheritance()) dest.add(c);
			}
		}
		java.util.List result;
		result = dest;
		return result;
	}
	/// <summary>
	/// Collects the nearest vertical subclasses at any depth below this class.
	/// </summary>
	public virtual java.util.List getVerticalSubclasses() 
	{
		java.util.ArrayList dest;
		dest = new java.util.ArrayList(this.subclasses.size());
		this.getVerticalSubclassesImp(dest);
		java.util.List result;
		result = dest;
		return result;
	}
	/// <summary>
	/// A vertical subclass is added and not descended into, since it starts its own table; a flat
	/// one is searched further. Example: A has flat B (with vertical C) and vertical D, listed in
	/// that order; the result is [C, D].
	/// </summary>
	private void getVerticalSubclassesImp(java.util.ArrayList dest) 
	{
		int n;
		int i;
		n = this.subclasses.size();
		for (i = 0; i < n; i++) {
			com.valvirel.core.jdo.tools.workbench.model.MdClass c;
			c = (com.valvirel.core.jdo.tools.workbench.model.MdClass)this.subclasses.get(i);
			if (c.isVerticalInheritance()) {
				dest.add(c);
			}
			else {
				c.getVerticalSubclassesImp(dest);
			}
		}
	}
	public virtual java.util.List getFieldList() 
	{
		java.util.List result = this.fieldList;
		return result;
	}
	/**
	 * Add the field with the specified name.
	 */
	[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/NoSuchFieldException;")]
	public virtual void addField(string name) 
	{
		OpenAccess.Sdk.CodeModelWrapper.Class declaringClass;
		declaringClass = this.getCls();
		if (declaringClass != null) {
			com.valvirel.core.jdo.tools.workbench.model.MdProject mdProject;
			mdProject = this.getMdProject();
			OpenAccess.Sdk.CodeModelWrapper.Field fieldForDataStore;
			fieldForDataStore = declaringClass.getDeclaredField(name);
			if (this.findField(name) == null && mdProject.isPersistableField(this.getMdDataStore().getName(), fieldForDataStore)) {
				com.valvirel.core.jdo.tools.workbench.model.MdField f;
				f = new com.valvirel.core.jdo.tools.workbench.model.MdField();
				f.init(this, fieldForDataStore);
				this.addField(f);
				bool def;
				def = this.getMdProject().isDefaultPersistentField(this.getMdDataStore().getName(), fieldForDataStore);
				f.setPersistenceModifierInt(PM_PERSISTENT);
				if (!def) {
					f.setExternalizerStr("SERIALIZED");
				}
			}
		}
	}
	/// <summary>
	/// Registers the field in memory and notifies the data store; the field's element is not added
	/// to this class's element here.
	/// </summary>
	public virtual void addField(com.valvirel.core.jdo.tools.workbench.model.MdField f) 
	{
		this.addFieldImp(f);
		this.mdDataStore.classAnalyzed(this);
	}
	/// <summary>
	/// A field the project treats as persistent by default is only marked PM_NONE, so its element
	/// stays; any other field is removed completely. The name must resolve to a field, since the
	/// lookup result is used directly.
	/// </summary>
	public virtual void removeField(string name) 
	{
		com.valvirel.core.jdo.tools.workbench.model.MdField f;
		f = this.findField(name);
		{
			OpenAccess.Sdk.CodeModelWrapper.Field field;
			field = f.getField();
			if (field != null && this.getMdProject().isDefaultPersistentField(this.getMdDataStore().getName(), field)) f.setPersistenceModifierInt(PM_NONE); else this.removeField(f);
		}
	}
	/// <summary>
	/// Detaches the field's element, marks the class dirty, drops it from the list and map, then
	/// notifies the data store.
	/// </summary>
	public virtual void removeField(com.valvirel.core.jdo.tools.workbench.model.MdField f) 
	{
		this.element.removeContent(f.getElement());
		com.valvirel.core.jdo.tools.workbench.model.XmlUtils.makeDirty(this.element);
		this.removeFieldImp(f);
		this.mdDataStore.classAnalyzed(this);
	}
	private void removeFieldImp(com.valvirel.core.jdo.tools.workbench.model.MdField f) 
	{
		this.fieldList.remove(f);
		this.fieldMap.remove(f.getName());
	}
	public virtual com.valvirel.core.jdo.tools.workbench.model.MdField findField(string name) 
	{
		com.valvirel.core.jdo.tools.workbench.model.MdField result = (com.valvirel.core.jdo.tools.workbench.model.MdField)this.fieldMap.get(name);
		return result;
	}
	/// <summary>
	/// Returns the field's new index, or the unchanged index when it is already first (0) or not
	/// present (-1). Example: [a, b, c], moving c gives [a, c, b] and returns 1.
	/// </summary>
	public virtual int moveFieldUp(com.valvirel.core.jdo.tools.workbench.model.MdField f) 
	{
		int index;
		index = this.fieldList.indexOf(f);
		if (index < 1) return index;
		com.valvirel.core.jdo.tools.workbench.model.MdField t;
		t = (com.valvirel.core.jdo.tools.workbench.model.MdField)this.fieldList.get(index - 1);
		this.fieldList.set(index - 1, f);
		this.fieldList.set(index, t);
		this.syncFieldElements();
		return index - 1;
	}
	/// <summary>
	/// Returns the unchanged index when the field is absent (-1) or already last; otherwise it
	/// swaps with the next field and returns index + 1.
	/// </summary>
	public virtual int moveFieldDown(com.valvirel.core.jdo.tools.workbench.model.MdField f) 
	{
		int index;
		index = this.fieldList.indexOf(f);
		if (index < 0 || index >= this.fieldList.size() - 1) return index;
		com.valvirel.core.jdo.tools.workbench.model.MdField t;
		t = (com.valvirel.core.jdo.tools.workbench.model.MdField)this.fieldList.get(index + 1);
		this.fieldList.set(index + 1, f);
		this.fieldList.set(index, t);
		this.syncFieldElements();
		return index + 1;
	}
	/// <summary>
	/// Removes every field element and appends them again in list order, so the element's field
	/// children follow the list order and come after any other children.
	/// </summary>
	private void syncFieldElements() 
	{
		int n;
		n = this.fieldList.size();
		{
			int i;
			for (i = 0; i < n; i++) {
				com.valvirel.core.jdo.tools.workbench.model.MdField f;
				f = (com.valvirel.core.jdo.tools.workbench.model.MdField)this.fieldList.get(i);
				this.element.removeContent(f.getElement());
			}
		}
		{
			int i;
			for (i = 0; i < n; i++) {
				com.valvirel.core.jdo.tools.workbench.model.MdField f;
				f = (com.valvirel.core.jdo.tools.workbench.model.MdField)this.fieldList.get(i);
				this.element.addContent(f.getElement());
			}
		}
		com.valvirel.core.jdo.tools.workbench.model.XmlUtils.makeDirty(this.element);
	}
	public virtual java.util.List getIndexList() 
	{
		java.util.List result = this.indexList;
		return result;
	}
	/// <summary>
	/// For JDBC, works on a copy of the field list and keeps only persistent collections that
	/// neither name an inverse nor are another field's inverse. Every other field is removed, but
	/// an embedded reference first appends its embedded fields, which the same loop then examines.
	/// Without JDBC a shared empty list is returned.
	/// </summary>
	public virtual java.util.List getTableFieldList() 
	{
		java.util.List result;
		if (this.isJDBC()) {
			java.util.ArrayList tableFields;
			tableFields = new java.util.ArrayList(this.getFieldList());
			{
				int i;
				i = 0;
				for (; i < tableFields.size(); i++) {
					{
						com.valvirel.core.jdo.tools.workbench.model.MdField fi;
						fi = (com.valvirel.core.jdo.tools.workbench.model.MdField)tableFields.get(i);
						int pm;
						pm = fi.getPersistenceModifierInt();
						if (pm == PM_PERSISTENT && fi.getCategory() == CATEGORY_COLLECTION && fi.getInverseStr() == null && fi.getFieldWeAreInverseFor() == null) {
							continue;
						}
						if (fi.isEmbeddedRef()) {
							java.util.List embFields;
							embFields = fi.getEmbeddedFields();
							if (embFields != null) {
								tableFields.addAll(embFields);
							}
						}
						// Decrementing i after the removal makes the loop revisit the slot that
						// the next element just moved into. Example: [id, emb(x, y), tags] becomes
						// [tags].
						tableFields.remove(i);
						i--;
					}
				}
			}
			result = tableFields;
		}
		else {
			result = java.util.Collections.EMPTY_LIST;
		}
		return result;
	}
	public virtual com.valvirel.core.jdbc.metadata.JdbcTable getTable() 
	{
		com.valvirel.core.jdbc.metadata.JdbcTable result;
		{
			com.valvirel.core.metadata.ClassMetaData metaData;
			metaData = this.getClassMetaData();
			// The store class is cast to JdbcClass; null is returned when no metadata exists or
			// the class is marked not to create its table.
			if (metaData != null) {
				com.valvirel.core.jdbc.metadata.JdbcClass jdbcClass;
				jdbcClass = (com.valvirel.core.jdbc.metadata.JdbcClass)metaData.storeClass;
				if (jdbcClass.doNotCreateTable) {
					result = null;
				}
				else {
					result = jdbcClass.table;
				}
			}
			else {
				result = null;
			}
		}
		return result;
	}
	/// <summary>
	/// The index element is appended to the class element and the index is recorded in memory;
	/// removeIndex undoes both.
	/// </summary>
	public virtual void addIndex(com.valvirel.core.jdo.tools.workbench.model.MdIndex idx) 
	{
		this.element.addContent(idx.getElement());
		com.valvirel.core.jdo.tools.workbench.model.XmlUtils.makeDirty(this.element);
		this.indexList.add(idx);
	}
	public virtual void removeIndex(com.valvirel.core.jdo.tools.workbench.model.MdIndex idx) 
	{
		this.element.removeContent(idx.getElement());
		com.valvirel.core.jdo.tools.workbench.model.XmlUtils.makeDirty(this.element);
		this.indexList.remove(idx);
	}
	/// <summary>
	/// NA for a class with a persistence-capable superclass; otherwise the identity-type attribute
	/// with "datastore" as default.
	/// </summary>
	public virtual com.valvirel.core.jdo.tools.workbench.model.MdValue getIdentityType() 
	{
		com.valvirel.core.jdo.tools.workbench.model.MdValue result;
		if (!this.noPCSuperclass) {
			result = com.valvirel.core.jdo.tools.workbench.model.MdValue.NA;
		}
		else {
			com.valvirel.core.jdo.tools.workbench.model.MdValue v;
			v = new com.valvirel.core.jdo.tools.workbench.model.MdValue(this.element.getAttributeValue("identity-type"));
			v.setPickList(com.valvirel.core.jdo.tools.workbench.model.PickLists.IDENTITY_TYPE);
			v.setDefText("datastore");
			result = v;
		}
		return result;
	}
	/// <summary>
	/// An empty value is turned into "datastore" and objectid-class is cleared; the passed MdValue
	/// is changed in place. All classes and interfaces in the project are then re-synced, because
	/// identity affects related classes.
	/// </summary>
	public virtual void setIdentityType(com.valvirel.core.jdo.tools.workbench.model.MdValue v) 
	{
		if (!this.noPCSuperclass) return ;
		if (com.valvirel.core.jdo.tools.workbench.model.XmlUtils.isEmpty(v.getText())) {
			v.setText("datastore");
			com.valvirel.core.jdo.tools.workbench.model.XmlUtils.setAttribute(this.element, "objectid-class", (string)null);
		}
		com.valvirel.core.jdo.tools.workbench.model.XmlUtils.setAttribute(this.element, "identity-type", v.getText());
		this.getMdProject().syncAllClassesAndInterfaces();
	}
	public virtual string getObjectIdClassStr() 
	{
		string result = this.element.getAttributeValue("objectid-class");
		// An explicit objectid-class attribute wins; otherwise the code model's application-id
		// class is used, or null without a wrapped class.
		return result != null || this.cls == null ? result : this.cls.getAppIdClassName();
	}
	public virtual com.valvirel.core.jdo.tools.workbench.model.MdValue getObjectIdClass() 
	{
		com.valvirel.core.jdo.tools.workbench.model.MdValue result;
		if (!this.noPCSuperclass) {
			result = com.valvirel.core.jdo.tools.workbench.model.MdValue.NA;
		}
		else {
			com.valvirel.core.jdo.tools.workbench.model.MdClassNameValue v;
			v = new com.valvirel.core.jdo.tools.workbench.model.MdClassNameValue(this.getObjectIdClassStr());
			// Offers every application-id class from the project's code models but also accepts
			// free text.
			v.setPickList(OpenAccess.Sdk.CodeModelWrapper.Utils.GetAllAppIdClasses(this.mdProject.getCodeModels()));
			v.setOnlyFromPickList(false);
			result = v;
		}
		return result;
	}
	public virtual void setObjectIdClass(com.valvirel.core.jdo.tools.workbench.model.MdValue v) 
	{
		if (!this.noPCSuperclass) return ;
		com.valvirel.core.jdo.tools.workbench.model.XmlUtils.setAttribute(this.element, "objectid-class", v.getText());
	}
	public virtual com.valvirel.core.jdo.tools.workbench.model.MdValue getRequiresExtent() 
	{
		com.valvirel.core.jdo.tools.workbench.model.MdValue v;
		// Read directly from the requires-extent attribute, defaulting to "true".
		v = new com.valvirel.core.jdo.tools.workbench.model.MdValue(this.element.getAttributeValue("requires-extent"));
		v.setPickList(com.valvirel.core.jdo.tools.workbench.model.PickLists.BOOLEAN);
		v.setDefText("true");
		com.valvirel.core.jdo.tools.workbench.model.MdValue result = v;
		return result;
	}
	public virtual void setRequiresExtent(com.valvirel.core.jdo.tools.workbench.model.MdValue v) 
	{
		com.valvirel.core.jdo.tools.workbench.model.XmlUtils.setAttribute(this.element, "requires-extent", v.getText());
	}
	public virtual string getPcSuperclassStr() 
	{
		// Reloads the wrapped class by qualified name on every call, then reports the direct
		// superclass's name only if it is not java.lang.Object and is a class known to this
		// package. Unlike analyze, it does not look past the direct superclass.
		this.cls = this.mdProject.loadClass(this.getQName());
		string result;
		result = null;
		if (this.cls != null && this.cls.getSuperclass() != null) {
			OpenAccess.Sdk.CodeModelWrapper.Class superClass;
			superClass = this.cls.getSuperclass();
			string cname;
			cname = superClass.getName();
			if (com.ms.vjsharp.lang.StringImpl.equals(cname, "java.lang.Object")) {
				result = null;
			}
			else if (this.findClass(cname) != null) {
				result = cname;
			}
		}
		return result;
	}
	/// <summary>
	/// Hides a horizontally mapped parent, returning null for it; getPcSuperclassMdClassInh returns
	/// that parent as well.
	/// </summary>
	public virtual com.valvirel.core.jdo.tools.workbench.model.MdClass getPcSuperclassMdClass() 
	{
		com.valvirel.core.jdo.tools.workbench.model.MdClass parent;
		parent = this.getPcSuperclassMdClassInh();
		com.valvirel.core.jdo.tools.workbench.model.MdClass result;
		if (parent != null && parent.isHorizontalInheritance()) {
			result = null;
		}
		else {
			result = parent;
		}
		return result;
	}
	public virtual com.valvirel.core.jdo.tools.workbench.model.MdClass getPcSuperclassMdClassInh() 
	{
		string scname;
		scname = this.getPcSuperclassStr();
		com.valvirel.core.jdo.tools.workbench.model.MdClass result;
		if (scname == null) {
			result = null;
		}
		else {
			result = this.findClass(scname);
		}
		return result;
	}
	public virtual com.valvirel.core.jdo.tools.workbench.model.MdValue getPcSuperclass() 
	{
		com.valvirel.core.jdo.tools.workbench.model.MdClassNameValue v;
		v = new com.valvirel.core.jdo.tools.workbench.model.MdClassNameValue(this.getPcSuperclassStr());
		v.setDefText("none");
		v.setPickList(this.availablePCSuperclasses);
		com.valvirel.core.jdo.tools.workbench.model.MdValue result = v;
		return result;
	}
	/// <summary>
	/// Returns early when the name is unchanged. Otherwise it detaches this class from the old
	/// superclass's subclass list, attaches it to the new one, re-analyzes both and this class, and
	/// notifies the data store for each. Superclasses are looked up in this package only.
	/// </summary>
	public virtual void setPcSuperclass(com.valvirel.core.jdo.tools.workbench.model.MdValue v) 
	{
		string oldName;
		oldName = this.getPcSuperclassStr();
		string newName;
		newName = v.getText();
		if (oldName != null) {
			if (newName != null && com.ms.vjsharp.lang.StringImpl.equals(oldName, newName)) {
				return;
			}
			com.valvirel.core.jdo.tools.workbench.model.MdClass cls;
			cls = this.mdPackage.findClass(oldName);
			if (cls != null) {
				cls.subclasses.remove(this);
				cls.analyzeFields();
				cls.mdDataStore.classAnalyzed(cls);
			}
		}
		if (newName != null) {
			com.valvirel.core.jdo.tools.workbench.model.MdClass cls;
			cls = this.mdPackage.findClass(newName);
			if (cls != null) {
				cls.subclasses.add(this);
				cls.analyzeFields();
				cls.mdDataStore.classAnalyzed(cls);
			}
		}
		// A null new name is passed straight to setAttribute.
		com.valvirel.core.jdo.tools.workbench.model.XmlUtils.setAttribute(this.element, "persistence-capable-superclass", newName);
		this.analyzeFields();
		this.mdDataStore.classAnalyzed(this);
	}
	public virtual com.valvirel.core.jdo.tools.workbench.model.MdElement getJdbcInheritanceElement() 
	{
		// Creates the inheritance extension if it is missing, so getSuperRef always has an element
		// to hand to the reference.
		com.valvirel.core.jdo.tools.workbench.model.MdElement result = com.valvirel.core.jdo.tools.workbench.model.XmlUtils.findOrCreateExtension(this.element, EXT_JDBC_INHERITANCE);
		return result;
	}
	public virtual string getJdbcInheritanceStr() 
	{
		string result = com.valvirel.core.jdo.tools.workbench.model.XmlUtils.getExtension(this.element, EXT_JDBC_INHERITANCE);
		return result;
	}
	/// <summary>
	/// "vertical" when the top class uses no class id; otherwise the data store's inheritance
	/// setting, or null without a data store.
	/// </summary>
	public virtual string getJdbcInheritanceDefault() 
	{
		com.valvirel.core.jdo.tools.workbench.model.MdClass top;
		top = this.getTopClass();
		string result;
		if (top.isJdbcClassIdNo()) {
			result = "vertical";
		}
		else if (this.mdDataStore == null) {
			result = null;
		}
		else {
			result = this.mdDataStore.getJdbcInheritanceStr();
		}
		return result;
	}
	public virtual com.valvirel.core.jdo.tools.workbench.model.MdValue getJdbcInheritance() 
	{
		com.valvirel.core.jdo.tools.workbench.model.MdClass parent;
		parent = this.getPcSuperclassMdClass();
		com.valvirel.core.jdo.tools.workbench.model.MdValue result;
		if (parent == null) {
			// && binds tighter than ||: NA when this root has no subclasses and is not itself
			// horizontal, or whenever a superclass name exists but is hidden as horizontal. A root
			// that can choose is offered only "horizontal".
			if (this.getSubclasses().size() == 0 && !this.isHorizontalInheritance() || this.getPcSuperclassStr() != null) {
				result = com.valvirel.core.jdo.tools.workbench.model.MdValue.NA;
			}
			else {
				com.valvirel.core.jdo.tools.workbench.model.MdValue v;
				v = new com.valvirel.core.jdo.tools.workbench.model.MdValue(this.getJdbcInheritanceStr());
				v.setDefText(this.getJdbcInheritanceDefault());
				java.util.ArrayList hv;
				hv = new java.util.ArrayList();
				hv.add("horizontal");
				v.setPickList(hv);
				result = v;
			}
		}
		else if (parent.isHorizontalInheritance()) {
			result = com.valvirel.core.jdo.tools.workbench.model.MdValue.NA;
		}
		else {
			// Subclass of a mapped, non-horizontal parent: full inheritance pick list with the
			// computed default.
			com.valvirel.core.jdo.tools.workbench.model.MdValue v;
			v = new com.valvirel.core.jdo.tools.workbench.model.MdValue(this.getJdbcInheritanceStr());
			v.setDefText(this.getJdbcInheritanceDefault());
			v.setPickList(com.valvirel.core.jdo.tools.workbench.model.PickLists.JDBC_INHERITANCE);
			result = v;
		}
		return result;
	}
	/// <summary>
	/// Considers only the explicit extension, never the default, so the default cannot make a class
	/// horizontal.
	/// </summary>
	private bool isHorizontalInheritance() 
	{
		bool result = com.ms.vjsharp.lang.StringImpl.equals("horizontal", this.getJdbcInheritanceStr());
		return result;
	}
	public virtual void setJdbcInheritance(com.valvirel.core.jdo.tools.workbench.model.MdValue v) 
	{
		com.valvirel.core.jdo.tools.workbench.model.XmlUtils.setExtension(this.element, EXT_JDBC_INHERITANCE, v.getText());
		this.getMdProject().syncAllClassesAndInterfaces();
	}
	/// <summary>
	/// Falls back to getJdbcInheritanceDefault when no extension is set, so a hierarchy whose top
	/// class uses no class id reads as vertical.
	/// </summary>
	public virtual bool isVerticalInheritance() 
	{
		string s;
		s = this.getJdbcInheritanceStr();
		if (s == null) s = this.getJdbcInheritanceDefault();
		bool result = com.ms.vjsharp.lang.StringImpl.equals("vertical", s);
		return result;
	}
	/// <summary>
	/// True only if this class and every subclass at every depth are vertical.
	/// </summary>
	public virtual bool isVerticalInheritanceHierarchy() 
	{
		if (!this.isVerticalInheritance()) {
			return false;
		}
		int n;
		n = this.subclasses.size();
		for (; n-- > 0; ) {
			com.valvirel.core.jdo.tools.workbench.model.MdClass sub;
			sub = (com.valvirel.core.jdo.tools.workbench.model.MdClass)this.subclasses.get(n);
			if (!sub.isVerticalInheritanceHierarchy()) {
				return false;
			}
		}
		return true;
	}
	public virtual com.valvirel.core.jdo.tools.workbench.model.MdValue getReadOnly() 
	{
		com.valvirel.core.jdo.tools.workbench.model.MdValue v;
		v = new com.valvirel.core.jdo.tools.workbench.model.MdValue(com.valvirel.core.jdo.tools.workbench.model.XmlUtils.getExtension(this.element, EXT_READ_ONLY));
		v.setPickList(com.valvirel.core.jdo.tools.workbench.model.PickLists.BOOLEAN);
		// The default shown comes from the data store, which must be present.
		v.setDefText(this.mdDataStore.getReadOnlyStr());
		com.valvirel.core.jdo.tools.workbench.model.MdValue result = v;
		return result;
	}
	public virtual void setReadOnly(com.valvirel.core.jdo.tools.workbench.model.MdValue v) 
	{
		com.valvirel.core.jdo.tools.workbench.model.XmlUtils.setExtension(this.element, EXT_READ_ONLY, v.getText());
	}
	public virtual string getJdbcTableNameStr() 
	{
		string result;
		// Null for a class that has a superclass and shares its table (not vertical); such a class
		// has no table name of its own.
		if (!this.noPCSuperclass && !this.isVerticalInheritance()) {
			result = null;
		}
		else {
			result = com.valvirel.core.jdo.tools.workbench.model.XmlUtils.getExtension(this.element, EXT_JDBC_TABLE_NAME);
		}
		return result;
	}
	public virtual string getDefTableName() 
	{
		string result;
		if (this.jdbcClass != null && this.jdbcClass.table != null) {
			result = this.jdbcClass.table.name;
		}
		else {
			result = null;
		}
		return result;
	}
	/// <summary>
	/// Climbs from this class while the class has a superclass and is not vertical, to reach the
	/// class that names the table. If it climbed, the value is read-only because the name belongs
	/// to an ancestor. Example: C flat under B vertical under A; the walk stops at B and shows B's
	/// name as read-only.
	/// </summary>
	public virtual com.valvirel.core.jdo.tools.workbench.model.MdValue getJdbcTableName() 
	{
		com.valvirel.core.jdo.tools.workbench.model.MdClass cls;
		cls = this;
		bool readOnly;
		readOnly = false;
		while (!cls.isNoPCSuperclass() && !cls.isVerticalInheritance()) {
			com.valvirel.core.jdo.tools.workbench.model.MdClass superClass;
			superClass = cls.getPcSuperclassMdClass();
			if (superClass == null) break;
			cls = superClass;
			readOnly = true;
		}
		com.valvirel.core.jdo.tools.workbench.model.MdValue v;
		v = new com.valvirel.core.jdo.tools.workbench.model.MdValue(cls.getJdbcTableNameStr());
		v.setDefText(cls.getDefTableName());
		v.setReadOnly(readOnly);
		// With database metadata the name must come from the existing table list; case is ignored
		// and a mismatch is reported as a warning.
		if (com.valvirel.core.jdo.tools.workbench.model.MdClass.databaseMetaData != null) {
			v.setCaseSensitive(false);
			v.setWarningOnError(true);
			v.setOnlyFromPickList(true);
			v.setPickList(com.valvirel.core.jdo.tools.workbench.model.MdClass.databaseMetaData.getAllTableNames());
		}
		com.valvirel.core.jdo.tools.workbench.model.MdValue result = v;
		return result;
	}
	public virtual string getJdbcTableFinalName() 
	{
		com.valvirel.core.jdo.tools.workbench.model.MdClass cls;
		cls = this;
		// Climbs to the topmost mapped, non-horizontal ancestor regardless of vertical mapping,
		// then uses its explicit table name or else its default.
		for (; cls.getPcSuperclassMdClass() != null; cls = cls.getPcSuperclassMdClass()) {
		}
		string name;
		name = cls.getJdbcTableNameStr();
		if (name == null) name = cls.getDefTableName();
		string result = name;
		return result;
	}
	public virtual void setJdbcTableName(com.valvirel.core.jdo.tools.workbench.model.MdValue v) 
	{
		com.valvirel.core.jdo.tools.workbench.model.MdClass cls;
		cls = this;
		com.valvirel.core.jdo.tools.workbench.model.MdClass parent;
		// Same upward walk as getJdbcTableName, so the name is written on the class that actually
		// owns the table.
		for (; !cls.isNoPCSuperclass() && !cls.isVerticalInheritance(); cls = parent) {
			parent = cls.getPcSuperclassMdClass();
			if (parent == null) break;
		}
		com.valvirel.core.jdo.tools.workbench.model.XmlUtils.setExtension(cls.getElement(), EXT_JDBC_TABLE_NAME, v.getText());
	}
	public virtual bool isApplicationIdentity() 
	{
		string s;
		s = this.element.getAttributeValue("identity-type");
		bool result = s != null && com.ms.vjsharp.lang.StringImpl.equals(s, "application");
		return result;
	}
	/// <summary>
	/// Read only for classes without a persistence-capable superclass; others always get null.
	/// </summary>
	public virtual string getJdbcKeyGeneratorStr() 
	{
		string result;
		if (this.noPCSuperclass) {
			result = com.valvirel.core.jdo.tools.workbench.model.XmlUtils.getExtension(this.element, EXT_JDBC_KEY_GENERATOR);
		}
		else {
			result = null;
		}
		return result;
	}
	/**
	 * Get jdbc key generator or NA if our pc superclass is not NA.
	 */
	public virtual com.valvirel.core.jdo.tools.workbench.model.MdValue getJdbcKeyGenerator() 
	{
		com.valvirel.core.jdo.tools.workbench.model.MdValue result;
		if (!this.noPCSuperclass) {
			result = com.valvirel.core.jdo.tools.workbench.model.MdValue.NA;
		}
		else {
			com.valvirel.core.jdo.tools.workbench.model.MdClassNameValue v;
			v = new com.valvirel.core.jdo.tools.workbench.model.MdClassNameValue(this.getJdbcKeyGeneratorStr());
			v.setPickList(com.valvirel.core.jdo.tools.workbench.model.PickLists.JDBC_KEY_GENERATOR);
			// Application identity defaults to "none"; otherwise the data store's key generator is
			// the default. Names outside the pick list are accepted.
			if (this.isApplicationIdentity()) {
				v.setDefText("none");
			}
			else {
				v.setDefText(this.mdDataStore.getJdbcKeyGeneratorStr());
			}
			v.setOnlyFromPickList(false);
			result = v;
		}
		return result;
	}
	public virtual void setJdbcKeyGenerator(com.valvirel.core.jdo.tools.workbench.model.MdValue v) 
	{
		com.valvirel.core.jdo.tools.workbench.model.XmlUtils.setExtension(this.element, EXT_JDBC_KEY_GENERATOR, v.getText());
	}
	public virtual string getCacheStrategyStr() 
	{
		string result = com.valvirel.core.jdo.tools.workbench.model.XmlUtils.getExtension(this.element, EXT_CACHE_STRATEGY);
		return result;
	}
	public virtual com.valvirel.core.jdo.tools.workbench.model.MdValue getCacheStrategy() 
	{
		com.valvirel.core.jdo.tools.workbench.model.MdValue v;
		v = new com.valvirel.core.jdo.tools.workbench.model.MdValue(this.getCacheStrategyStr());
		// Per-class cache strategy with the data store's value as default.
		v.setPickList(com.valvirel.core.jdo.tools.workbench.model.PickLists.CACHE_STRATEGY);
		v.setDefText(this.mdDataStore.getCacheStrategyStr());
		com.valvirel.core.jdo.tools.workbench.model.MdValue result = v;
		return result;
	}
	public virtual void setCacheStrategy(com.valvirel.core.jdo.tools.workbench.model.MdValue v) 
	{
		com.valvirel.core.jdo.tools.workbench.model.XmlUtils.setExtension(this.element, EXT_CACHE_STRATEGY, v.getText());
	}
	public virtual string getDeleteOrphansStr() 
	{
		string result = com.valvirel.core.jdo.tools.workbench.model.XmlUtils.getExtension(this.element, EXT_DELETE_ORPHANS);
		return result;
	}
	public virtual bool isDeleteOrphansBool() 
	{
		string s;
		s = this.getDeleteOrphansStr();
		// Only the exact text "true" counts; a missing extension means false.
		bool result = s != null && com.ms.vjsharp.lang.StringImpl.equals(s, "true");
		return result;
	}
	public virtual com.valvirel.core.jdo.tools.workbench.model.MdValue getDeleteOrphans() 
	{
		com.valvirel.core.jdo.tools.workbench.model.MdValue v;
		v = new com.valvirel.core.jdo.tools.workbench.model.MdValue(this.getDeleteOrphansStr());
		v.setPickList(com.valvirel.core.jdo.tools.workbench.model.PickLists.BOOLEAN);
		v.setDefText("false");
		com.valvirel.core.jdo.tools.workbench.model.MdValue result = v;
		return result;
	}
	public virtual void setDeleteOrphans(com.valvirel.core.jdo.tools.workbench.model.MdValue v) 
	{
		this.setDeleteOrphansStr(v.getText());
	}
	public virtual void setDeleteOrphansStr(string s) 
	{
		com.valvirel.core.jdo.tools.workbench.model.XmlUtils.setExtension(this.element, EXT_DELETE_ORPHANS, s);
	}
	public virtual com.valvirel.core.jdo.tools.workbench.model.MdValue getJdbcUseSubclassJoin() 
	{
		com.valvirel.core.jdo.tools.workbench.model.MdValue v;
		v = new com.valvirel.core.jdo.tools.workbench.model.MdValue(com.valvirel.core.jdo.tools.workbench.model.XmlUtils.getExtension(this.element, EXT_JDBC_USE_SUBCLASS_JOIN));
		v.setPickList(com.valvirel.core.jdo.tools.workbench.model.PickLists.BOOLEAN);
		// Defaults shown are fixed: "true" for subclass join, "outer" for the join value below.
		v.setDefText("true");
		com.valvirel.core.jdo.tools.workbench.model.MdValue result = v;
		return result;
	}
	public virtual void setJdbcUseSubclassJoin(com.valvirel.core.jdo.tools.workbench.model.MdValue v) 
	{
		com.valvirel.core.jdo.tools.workbench.model.XmlUtils.setExtension(this.element, EXT_JDBC_USE_SUBCLASS_JOIN, v.getText());
	}
	public virtual string getJdbcUseJoinStr() 
	{
		string result = com.valvirel.core.jdo.tools.workbench.model.XmlUtils.getExtension(this.element, EXT_JDBC_USE_JOIN);
		return result;
	}
	public virtual com.valvirel.core.jdo.tools.workbench.model.MdValue getJdbcUseJoin() 
	{
		com.valvirel.core.jdo.tools.workbench.model.MdValue v;
		v = new com.valvirel.core.jdo.tools.workbench.model.MdValue(this.getJdbcUseJoinStr());
		v.setPickList(com.valvirel.core.jdo.tools.workbench.model.PickLists.JDBC_USE_JOIN);
		v.setDefText("outer");
		com.valvirel.core.jdo.tools.workbench.model.MdValue result = v;
		return result;
	}
	public virtual void setJdbcUseJoin(com.valvirel.core.jdo.tools.workbench.model.MdValue v) 
	{
		com.valvirel.core.jdo.tools.workbench.model.XmlUtils.setExtension(this.element, EXT_JDBC_USE_JOIN, v.getText());
	}
	public virtual string getJdbcClassIdStr() 
	{
		string result = com.valvirel.core.jdo.tools.workbench.model.XmlUtils.getExtension(this.element, EXT_JDBC_CLASS_ID);
		return result;
	}
	public virtual bool isJdbcClassIdNo() 
	{
		string s;
		s = this.getJdbcClassIdStr();
		// Without an explicit extension the data store's no-class-id flag decides, and the answer
		// is false when there is no data store. An explicit value counts only if it is exactly
		// "{no}".
		if (s == null) {
			return this.mdDataStore != null && this.mdDataStore.getInheritanceNoClassIdBool();
		}
		bool result = com.ms.vjsharp.lang.StringImpl.equals("{no}", s);
		return result;
	}
	/// <summary>
	/// true stores "{no}". false stores defJdbcClassId when the data store defaults to no class id,
	/// since an explicit id is then needed to override it; otherwise it stores null, which removes
	/// the setting.
	/// </summary>
	public virtual void setJdbcClassIdNo(bool no) 
	{
		string s;
		if (no) {
			s = "{no}";
		}
		else if (this.getMdDataStore().getInheritanceNoClassIdBool()) {
			s = this.defJdbcClassId;
		}
		else {
			s = null;
		}
		this.setJdbcClassId(new com.valvirel.core.jdo.tools.workbench.model.MdValue(s));
	}
	public virtual com.valvirel.core.jdo.tools.workbench.model.MdValue getJdbcClassId() 
	{
		com.valvirel.core.jdo.tools.workbench.model.MdValue v;
		v = new com.valvirel.core.jdo.tools.workbench.model.MdValue(this.getJdbcClassIdStr());
		// When the data store defaults to no class id, only that choice is listed. Otherwise
		// "{no}" is offered only to root classes, alongside the default id, "{name}" and
		// "{fullname}", and free text is allowed.
		if (this.getMdDataStore().getInheritanceNoClassIdBool()) {
			v.setPickList(com.valvirel.core.jdo.tools.workbench.model.PickLists.NO);
			v.setDefText(this.defJdbcClassId);
		}
		else {
			java.util.ArrayList l;
			l = new java.util.ArrayList();
			if (this.getPcSuperclassStr() == null) l.add("{no}");
			l.add(this.defJdbcClassId);
			l.add("{name}");
			l.add("{fullname}");
			v.setPickList(l);
			v.setDefText(this.defJdbcClassId);
			v.setOnlyFromPickList(false);
		}
		return v;
	}
	public virtual void setJdbcClassId(com.valvirel.core.jdo.tools.workbench.model.MdValue v) 
	{
		string s;
		s = v.getText();
		com.valvirel.core.jdo.tools.workbench.model.MdElement e;
		e = com.valvirel.core.jdo.tools.workbench.model.XmlUtils.findExtension(this.element, EXT_JDBC_CLASS_ID);
		// An empty value removes just the value attribute if the extension has child content, or
		// the whole extension otherwise; a non-empty value creates the extension if needed and
		// sets it. Fields are then re-analyzed and the data store notified.
		if (com.valvirel.core.jdo.tools.workbench.model.XmlUtils.isEmpty(s)) {
			if (e != null) {
				if (e.getContentSize() > 0) e.removeAttribute("value"); else this.element.removeContent(e);
			}
		}
		else {
			if (e == null) {
				e = com.valvirel.core.jdo.tools.workbench.model.XmlUtils.createExtension(EXT_JDBC_CLASS_ID, this.element);
				this.element.addContent(e);
			}
			e.setAttribute("value", s);
		}
		com.valvirel.core.jdo.tools.workbench.model.XmlUtils.makeDirty(this.element);
		this.analyzeFields();
		this.mdDataStore.classAnalyzed(this);
	}
	public virtual string getJdbcOptimisticLockingStr() 
	{
		string result;
		if (this.noPCSuperclass) {
			result = com.valvirel.core.jdo.tools.workbench.model.XmlUtils.getExtension(this.element, EXT_JDBC_OPTIMISTIC_LOCKING);
		}
		else {
			result = null;
		}
		return result;
	}
	public virtual com.valvirel.core.jdo.tools.workbench.model.MdValue getJdbcOptimisticLocking() 
	{
		com.valvirel.core.jdo.tools.workbench.model.MdValue result;
		// Only root classes carry an optimistic-locking setting, with the data store's value as
		// default; others get NA.
		if (this.noPCSuperclass) {
			com.valvirel.core.jdo.tools.workbench.model.MdValue optimisticLocking;
			optimisticLocking = new com.valvirel.core.jdo.tools.workbench.model.MdValue(this.getJdbcOptimisticLockingStr());
			optimisticLocking.setPickList(com.valvirel.core.jdo.tools.workbench.model.PickLists.JDBC_OPTIMISTIC_LOCKING);
			optimisticLocking.setDefText(this.mdDataStore.getJdbcOptimisticLockingStr());
			result = optimisticLocking;
		}
		else {
			result = com.valvirel.core.jdo.tools.workbench.model.MdValue.NA;
		}
		return result;
	}
	public virtual void setJdbcOptimisticLocking(com.valvirel.core.jdo.tools.workbench.model.MdValue v) 
	{
		// The write is silently skipped for classes with a persistence-capable superclass, so
		// nothing is re-analyzed for them.
		if (!this.noPCSuperclass) return ;
		com.valvirel.core.jdo.tools.workbench.model.XmlUtils.setExtension(this.element, EXT_JDBC_OPTIMISTIC_LOCKING, v.getText());
		this.analyzeFields();
		this.mdDataStore.classAnalyzed(this);
	}
	public virtual com.valvirel.core.jdo.tools.workbench.model.MdValue getJdbcOptimsticLockingField() 
	{
		if (this.noPCSuperclass) {
			string optimisticLockingStrategy;
			// The strategy is the explicit extension or else the data store's setting. "version"
			// asks for an int field of this class and "timestamp" for a System.DateTime field; any
			// other named strategy yields NA.
			optimisticLockingStrategy = com.valvirel.core.jdo.tools.workbench.model.XmlUtils.getExtension(this.element, EXT_JDBC_OPTIMISTIC_LOCKING);
			if (optimisticLockingStrategy == null) {
				optimisticLockingStrategy = this.mdDataStore.getJdbcOptimisticLockingStr();
			}
			com.valvirel.core.jdo.tools.workbench.model.MdClass fieldLocation;
			fieldLocation = null;
			string fieldTypeName;
			fieldTypeName = null;
			if (optimisticLockingStrategy != null) {
				if (com.ms.vjsharp.lang.StringImpl.equals(optimisticLockingStrategy, "version")) {
					fieldLocation = this;
					fieldTypeName = "int";
				}
				else if (com.ms.vjsharp.lang.StringImpl.equals(optimisticLockingStrategy, "timestamp")) {
					fieldLocation = this;
					fieldTypeName = "System.DateTime";
				}
				else {
					return com.valvirel.core.jdo.tools.workbench.model.MdValue.NA;
				}
			}
			com.valvirel.core.jdo.tools.workbench.model.MdValue optimisticLockingField;
			// The field name is a nested extension under the optimistic-locking extension. With no
			// strategy at all, the value is built with a null class and null type.
			optimisticLockingField = new com.valvirel.core.jdo.tools.workbench.model.MdFieldValue(com.valvirel.core.jdo.tools.workbench.model.XmlUtils.getExtension(this.element, EXT_JDBC_OPTIMISTIC_LOCKING, EXT_FIELD), fieldLocation, fieldTypeName, false);
			optimisticLockingField.setDefText("<opt-lock>");
			return optimisticLockingField;
		}
		else {
			return com.valvirel.core.jdo.tools.workbench.model.MdValue.NA;
		}
	}
	public virtual void setJdbcOptimsticLockingField(com.valvirel.core.jdo.tools.workbench.model.MdValue v) 
	{
		if (!this.noPCSuperclass) return ;
		com.valvirel.core.jdo.tools.workbench.model.XmlUtils.setExtension(this.element, EXT_JDBC_OPTIMISTIC_LOCKING, EXT_FIELD, v.getText());
		this.analyzeFields();
		this.mdDataStore.classAnalyzed(this);
	}
	public virtual java.util.List getFetchGroupList() 
	{
		java.util.List result = this.fetchGroupList;
		return result;
	}
	/**
	 * List of Strings.
	 */
	public virtual java.util.List getFetchGroupNameList() 
	{
		// Names are copied in list order into a new list, so changes to it do not affect the fetch
		// groups.
		int n;
		n = this.fetchGroupList.size();
		java.util.ArrayList dest;
		dest = new java.util.ArrayList(n);
		{
			int i;
			for (i = 0; i < n; i++) {
				com.valvirel.core.jdo.tools.workbench.model.MdFetchGroup fg;
				fg = (com.valvirel.core.jdo.tools.workbench.model.MdFetchGroup)this.fetchGroupList.get(i);
				dest.add(fg.getName());
			}
		}
		java.util.List result;
		result = dest;
		return result;
	}
	public virtual void addFetchGroup(com.valvirel.core.jdo.tools.workbench.model.MdFetchGroup fg) 
	{
		org.jdom.Parent p;
		p = fg.getElement().getParent();
		// A JDOM node can have one parent, so the element is detached from a document or another
		// element before being added here. It is added to the list even if already present.
		if (p != this.element) {
			if (p != null) {
				if (p is org.jdom.Document) {
					((org.jdom.Document)p).removeContent(fg.getElement());
				}
				else {
					((org.jdom.Element)p).removeContent(fg.getElement());
				}
			}
			this.element.addContent(fg.getElement());
		}
		com.valvirel.core.jdo.tools.workbench.model.XmlUtils.makeDirty(this.element);
		this.fetchGroupList.add(fg);
	}
	public virtual void removeFetchGroup(com.valvirel.core.jdo.tools.workbench.model.MdFetchGroup fg) 
	{
		// Detaches the element, marks the class dirty and drops the group from the list.
		this.element.removeContent(fg.getElement());
		com.valvirel.core.jdo.tools.workbench.model.XmlUtils.makeDirty(this.element);
		this.fetchGroupList.remove(fg);
	}
	public virtual bool isEmbeddedOnly() 
	{
		// Only exact "true" counts as embedded-only.
		bool result = com.ms.vjsharp.lang.StringImpl.equals("true", com.valvirel.core.jdo.tools.workbench.model.XmlUtils.getExtension(this.element, EXT_EMBEDDED_ONLY));
		return result;
	}
	public virtual void setEmbeddedOnly(bool embeddedOnly) 
	{
		// Writes "true" or "false" explicitly rather than removing the extension, then re-analyzes
		// fields.
		com.valvirel.core.jdo.tools.workbench.model.XmlUtils.setExtension(this.element, EXT_EMBEDDED_ONLY, !embeddedOnly ? "false" : "true");
		this.analyzeFields();
	}
	public virtual com.valvirel.core.jdo.tools.workbench.model.MdValue getEmbeddedOnly() 
	{
		com.valvirel.core.jdo.tools.workbench.model.MdValue v;
		v = new com.valvirel.core.jdo.tools.workbench.model.MdValue(com.valvirel.core.jdo.tools.workbench.model.XmlUtils.getExtension(this.element, EXT_EMBEDDED_ONLY));
		v.setPickList(com.valvirel.core.jdo.tools.workbench.model.PickLists.BOOLEAN);
		v.setDefText("false");
		com.valvirel.core.jdo.tools.workbench.model.MdValue result = v;
		return result;
	}
	public virtual void setEmbeddedOnly(com.valvirel.core.jdo.tools.workbench.model.MdValue v) 
	{
		com.valvirel.core.jdo.tools.workbench.model.XmlUtils.setExtension(this.element, EXT_EMBEDDED_ONLY, v.getText());
		this.analyzeFields();
	}
	public virtual string getJdbcDoNotCreateTableStr() 
	{
		string result = com.valvirel.core.jdo.tools.workbench.model.XmlUtils.getExtension(this.element, EXT_JDBC_DO_NOT_CREATE_TABLE);
		return result;
	}
	public virtual bool getJdbcDoNotCreateTableBool() 
	{
		string jdbcDoNotCreateTable;
		jdbcDoNotCreateTable = this.getJdbcDoNotCreateTableStr();
		// Falls back to the data store's setting when the class has none; only exact "true"
		// counts.
		if (jdbcDoNotCreateTable == null) {
			jdbcDoNotCreateTable = this.mdDataStore.getJdbcDoNotCreateTableStr();
		}
		bool result = com.ms.vjsharp.lang.StringImpl.equals("true", jdbcDoNotCreateTable);
		return result;
	}
	public virtual com.valvirel.core.jdo.tools.workbench.model.MdValue getJdbcDoNotCreateTable() 
	{
		com.valvirel.core.jdo.tools.workbench.model.MdValue v;
		v = new com.valvirel.core.jdo.tools.workbench.model.MdValue(this.getJdbcDoNotCreateTableStr());
		v.setPickList(com.valvirel.core.jdo.tools.workbench.model.PickLists.BOOLEAN);
		v.setDefText(this.mdDataStore.getJdbcDoNotCreateTableStr());
		com.valvirel.core.jdo.tools.workbench.model.MdValue result = v;
		return result;
	}
	public virtual void setJdbcDoNotCreateTable(com.valvirel.core.jdo.tools.workbench.model.MdValue v) 
	{
		// Stores the text as given, without re-analysis or data store notification.
		com.valvirel.core.jdo.tools.workbench.model.XmlUtils.setExtension(this.element, EXT_JDBC_DO_NOT_CREATE_TABLE, v.getText());
	}
	public virtual com.valvirel.core.jdo.tools.workbench.model.MdValue getRefsInDefaultFetchGroup() 
	{
		com.valvirel.core.jdo.tools.workbench.model.MdValue v;
		// Default text comes from the data store's setting for references in the default fetch
		// group.
		v = new com.valvirel.core.jdo.tools.workbench.model.MdValue(com.valvirel.core.jdo.tools.workbench.model.XmlUtils.getExtension(this.element, EXT_REFS_IN_DEFAULT_FETCH_GROUP));
		v.setPickList(com.valvirel.core.jdo.tools.workbench.model.PickLists.BOOLEAN);
		v.setDefText(this.mdDataStore.getRefsInDefaultFetchGroupStr());
		com.valvirel.core.jdo.tools.workbench.model.MdValue result = v;
		return result;
	}
	public virtual void setRefsInDefaultFetchGroup(com.valvirel.core.jdo.tools.workbench.model.MdValue v) 
	{
		com.valvirel.core.jdo.tools.workbench.model.XmlUtils.setExtension(this.element, EXT_REFS_IN_DEFAULT_FETCH_GROUP, v.getText());
	}
	public virtual int getFieldCategory(int pm, OpenAccess.Sdk.CodeModelWrapper.Class type) 
	{
		// Delegates to the project so category rules are shared across classes.
		int result = this.mdProject.getFieldCategory(pm, type);
		return result;
	}
	public virtual bool isNoPCSuperclass() 
	{
		bool result = this.noPCSuperclass;
		return result;
	}
	public virtual com.valvirel.core.jdo.tools.workbench.model.MetaDataUtils getMdutils() 
	{
		com.valvirel.core.jdo.tools.workbench.model.MetaDataUtils result = this.mdProject.getMdutils();
		return result;
	}
	/**
	 * returns the mdColumn used as the id, only works for non composite id
	 */
	public virtual com.valvirel.core.jdo.tools.workbench.model.MdColumn getPkColumn() 
	{
		com.valvirel.core.jdo.tools.workbench.model.MdColumn result;
		// Datastore identity wins; otherwise a single application-identity field's column is used,
		// and null is returned for none or for a composite key.
		if (this.datastorePkField != null) result = this.datastorePkField.col; else if (this.appIdentityFields == null || this.appIdentityFields.Length != 1) result = null; else result = this.appIdentityFields[0].col;
		return result;
	}
	public virtual com.valvirel.core.jdo.tools.workbench.model.MdField[] getAppIdentityFields() 
	{
		com.valvirel.core.jdo.tools.workbench.model.MdField[] result = this.appIdentityFields;
		return result;
	}
	public virtual bool isCompositePrimaryKey() 
	{
		// More than one application-identity field counts as composite; null or one field does
		// not.
		bool result = this.appIdentityFields != null && this.appIdentityFields.Length > 1;
		return result;
	}
	public virtual com.valvirel.core.jdo.tools.workbench.model.MdClass findClass(string cname) 
	{
		// Lookups are scoped to this class's package.
		com.valvirel.core.jdo.tools.workbench.model.MdClass result = this.mdPackage.findClass(cname);
		return result;
	}
	[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/Exception;")]
	public virtual void writeMappingsToMetaData() 
	{
		// Skipped when no runtime JDBC class exists. A root class without an explicit table name
		// has its computed default stored as an explicit extension, and then every own field
		// writes its mappings. A progress line is printed to standard output.
		if (this.jdbcClass == null) return ;
		java.lang.System.@out.println("Locking meta data for " + this.getQName());
		if (this.getPcSuperclassStr() == null && this.getJdbcTableNameStr() == null) {
			this.setJdbcTableName(new com.valvirel.core.jdo.tools.workbench.model.MdValue(this.getDefTableName()));
		}
		{
			java.util.Iterator iterator;
			iterator = this.fieldList.iterator();
			for (; iterator.hasNext(); ) {
				com.valvirel.core.jdo.tools.workbench.model.MdField f;
				f = (com.valvirel.core.jdo.tools.workbench.model.MdField)iterator.next();
				f.writeMappingsToMetaData();
			}
		}
	}
	public virtual com.valvirel.core.jdo.tools.workbench.model.MdJdbcRef getSuperRef(com.valvirel.core.jdo.tools.workbench.model.MdClassTable srcTable, com.valvirel.core.jdo.tools.workbench.model.MdClassTable destTable) 
	{
		// A class sharing another's table delegates to the table-owning class. A root class
		// returns null. Otherwise the reference is created once with join ignored, then
		// re-initialised on each call with the inheritance element, the parent and this table's
		// primary-key columns when known.
		com.valvirel.core.jdo.tools.workbench.model.MdClass cls;
		cls = this.getTableClass();
		com.valvirel.core.jdo.tools.workbench.model.MdJdbcRef result;
		if (cls != this) {
			result = cls.getSuperRef(srcTable, destTable);
		}
		else if (this.noPCSuperclass) {
			result = null;
		}
		else {
			com.valvirel.core.jdo.tools.workbench.model.MdClass parent;
			parent = this.getPcSuperclassMdClass();
			if (this.superRef == null) {
				this.superRef = new com.valvirel.core.jdo.tools.workbench.model.MdJdbcRef();
				this.superRef.setIgnoreJoin(true);
			}
			com.valvirel.core.jdbc.metadata.JdbcColumn[] cols;
			cols = null;
			if (this.jdbcClass != null && this.jdbcClass.table != null) cols = this.jdbcClass.table.pk;
			this.superRef.init(this.getJdbcInheritanceElement(), srcTable, parent, destTable, this.getMdDataStore(), this.getMdPackage(), cols);
			result = this.superRef;
		}
		return result;
	}
	/// <summary>
	/// Four cases: delegate to the table-owning class; for a subclass, mark the superclass
	/// reference columns as primary key in this table; for a composite key, add each identity
	/// field's column; otherwise add the single pk column. Each column added is flagged primary key
	/// and re-pointed at the table.
	/// </summary>
	public virtual void addPKColumnsToTable(com.valvirel.core.jdo.tools.workbench.model.MdTable table) 
	{
		com.valvirel.core.jdo.tools.workbench.model.MdClass tableClass;
		tableClass = this.getTableClass();
		if (tableClass != this) {
			tableClass.addPKColumnsToTable(table);
		}
		else if (!this.noPCSuperclass) {
			com.valvirel.core.jdo.tools.workbench.model.MdJdbcRef superRef;
			// Null tables are passed, so the reference is initialised without source or
			// destination tables.
			superRef = this.getSuperRef(null, null);
			com.valvirel.core.jdo.tools.workbench.model.MdColumn[] superCols;
			superCols = superRef.getRefCols();
			for (int i = 0; i < superCols.Length; i++) {
				{
					superCols[i].setPrimaryKey(true);
					superCols[i].setTable(table);
					table.addCol(superCols[i]);
				}
			}
		}
		else if (this.isCompositePrimaryKey()) {
			com.valvirel.core.jdo.tools.workbench.model.MdField[] fields;
			fields = this.getAppIdentityFields();
			for (int i = 0; i < fields.Length; i++) {
				{
					com.valvirel.core.jdo.tools.workbench.model.MdField field;
					field = fields[i];
					com.valvirel.core.jdo.tools.workbench.model.MdColumn adfCol;
					adfCol = field.getCol();
					if (adfCol != null) {
						adfCol.setPrimaryKey(true);
						adfCol.setTable(table);
						table.addCol(adfCol);
					}
				}
			}
		}
		else {
			com.valvirel.core.jdo.tools.workbench.model.MdColumn column;
			column = this.getPkColumn();
			if (column != null) {
				column.setPrimaryKey(true);
				column.setTable(table);
				table.addCol(column);
			}
		}
	}
	public virtual void addColumnsToTable(com.valvirel.core.jdo.tools.workbench.model.MdTable table) 
	{
		// Must be called on the table-owning class; otherwise it throws IllegalStateException.
		if (this != this.getTableClass()) {
			throw new java.lang.IllegalStateException("this != getTableClass()");
		}
		// Primary-key columns go first; the column loop below then skips pk fields to avoid adding
		// them twice.
		this.addPKColumnsToTable(table);
		java.util.ArrayList subClasses;
		subClasses = new java.util.ArrayList();
		subClasses.add(this);
		// Order is this class, then flat subclasses grouped by parent. Example: A with flat B, C;
		// B with D; D with E; C with F gives [A, B, C, D, E, F].
		this.addFlatSubclassesBreadthFirst(subClasses);
		int n;
		n = subClasses.size();
		{
			int i;
			for (i = 0; i < n; i++) {
				com.valvirel.core.jdo.tools.workbench.model.MdClass c;
				c = (com.valvirel.core.jdo.tools.workbench.model.MdClass)subClasses.get(i);
				c.addColumnsToTableImp(table);
			}
		}
	}
	private void addColumnsToTableImp(com.valvirel.core.jdo.tools.workbench.model.MdTable table) 
	{
		int n;
		n = this.fieldList.size();
		{
			int i;
			for (i = 0; i < n; i++) {
				com.valvirel.core.jdo.tools.workbench.model.MdField f;
				f = (com.valvirel.core.jdo.tools.workbench.model.MdField)this.fieldList.get(i);
				// Primary-key fields are skipped because addPKColumnsToTable already added their
				// columns.
				if (!f.isPrimaryKeyField()) f.addColumnsToTable(table);
			}
		}
		{
			java.util.Iterator iterator;
			iterator = this.fakeFields.iterator();
			for (; iterator.hasNext(); ) {
				com.valvirel.core.jdo.tools.workbench.model.MdField fakeField;
				fakeField = (com.valvirel.core.jdo.tools.workbench.model.MdField)iterator.next();
				com.valvirel.core.jdo.tools.workbench.model.MdField f;
				// The inverse field's owning class is re-pointed to this class before its columns
				// are added, so they attach to this table; the change to that field stays after
				// the call.
				f = fakeField.getInverseField();
				f.mdClass = this;
				f.addColumnsToTable(table);
			}
		}
	}
	/// <summary>
	/// Appends all direct flat subclasses of a class before descending into each, giving the
	/// grouping traced in addColumnsToTable.
	/// </summary>
	private void addFlatSubclassesBreadthFirst(java.util.ArrayList dest) 
	{
		java.util.List list;
		list = this.getFlatSubclasses();
		dest.addAll(list);
		{
			java.util.Iterator iterator;
			iterator = list.iterator();
			for (; iterator.hasNext(); ) {
				com.valvirel.core.jdo.tools.workbench.model.MdClass c;
				c = (com.valvirel.core.jdo.tools.workbench.model.MdClass)iterator.next();
				c.addFlatSubclassesBreadthFirst(dest);
			}
		}
	}
	public virtual java.util.List getRefFieldsUsedAsInverse() 
	{
		java.util.List results;
		results = new java.util.ArrayList();
		{
			com.valvirel.core.jdo.tools.workbench.model.MdClass c;
			c = this;
			// Climbs through mapped, non-horizontal superclasses, collecting from each level.
			for (; c != null; c = c.getPcSuperclassMdClass()) {
				c.getRefFieldsUsedAsInverseImp(results);
			}
		}
		java.util.List result = results;
		return result;
	}
	private void getRefFieldsUsedAsInverseImp(java.util.List ans) 
	{
		int n;
		n = this.fieldList.size();
		{
			int i;
			for (i = 0; i < n; i++) {
				com.valvirel.core.jdo.tools.workbench.model.MdField f;
				f = (com.valvirel.core.jdo.tools.workbench.model.MdField)this.fieldList.get(i);
				// Keeps only reference fields that some other field names as its inverse.
				if (f.getCategory() != CATEGORY_REF) continue;
				if (f.getFieldWeAreInverseFor() != null) ans.add(f);
			}
		}
	}
	/// <summary>
	/// Follows getPcSuperclassMdClass to the end, so the chain stops below a horizontal parent.
	/// </summary>
	public virtual com.valvirel.core.jdo.tools.workbench.model.MdClass getTopClass() 
	{
		com.valvirel.core.jdo.tools.workbench.model.MdClass c;
		c = this;
		for (; ; ) {
			com.valvirel.core.jdo.tools.workbench.model.MdClass parent;
			parent = c.getPcSuperclassMdClass();
			if (parent == null) return c;
			c = parent;
		}
	}
	public virtual com.valvirel.core.jdo.tools.workbench.model.MdClass getTableClass() 
	{
		com.valvirel.core.jdo.tools.workbench.model.MdClass c;
		c = this;
		for (; ; ) {
			// Stops at the first vertical class, which owns its table, or at the top of the chain.
			if (c.isVerticalInheritance()) {
				return c;
			}
			com.valvirel.core.jdo.tools.workbench.model.MdClass parent;
			parent = c.getPcSuperclassMdClass();
			if (parent == null) return c;
			c = parent;
		}
	}
	public virtual bool isSameTable(com.valvirel.core.jdo.tools.workbench.model.MdClass c) 
	{
		// Compares top classes, so false for null and true for classes under the same root.
		bool result = c != null && this.getTopClass() == c.getTopClass();
		return result;
	}
	public override string getTreeIcon() 
	{
		string result;
		if (this.getPcSuperclassStr() == null) {
			// No superclass name: ICON without subclasses, ICON_BASE with them. With a superclass
			// name: ICON_LEAF or ICON_MIDDLE. A horizontal class counts as having subclasses.
			result = (!this.hasSubclasses()) ? com.valvirel.core.jdo.tools.workbench.model.MdClass.ICON : com.valvirel.core.jdo.tools.workbench.model.MdClass.ICON_BASE;
		}
		else {
			result = (!this.hasSubclasses()) ? com.valvirel.core.jdo.tools.workbench.model.MdClass.ICON_LEAF : com.valvirel.core.jdo.tools.workbench.model.MdClass.ICON_MIDDLE;
		}
		return result;
	}
	/**
	 * True if we need to draw a tree expander.
	 */
	public virtual bool hasSubclasses() 
	{
		// A horizontal class gets an expander even without subclasses, because its copied fields
		// show under it.
		bool result = this.subclasses != null && !this.subclasses.isEmpty() || this.isHorizontalInheritance();
		return result;
	}
	public override string getMappingInfo() 
	{
		string s;
		s = this.getJdbcTableNameStr();
		// Explicit table name, else the default, else an empty string.
		if (s == null) s = this.getDefTableName();
		string result = s != null ? s : "";
		return result;
	}
	/**
	 * Get the name of the class.
	 */
	public override string getName() 
	{
		string result = this.element.getAttributeValue("name");
		return result;
	}
	/**
	 * Set the name of the class.
	 */
	public override void setName(string name) 
	{
		// Renaming re-runs full analysis with data store notification, because derived state
		// depends on the name.
		com.valvirel.core.jdo.tools.workbench.model.XmlUtils.setAttribute(this.element, "name", name);
		this.analyze(true);
	}
	[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/Exception;")]
	public virtual string getDDLText() 
	{
		com.valvirel.core.jdo.tools.workbench.model.MdProject mdProject;
		mdProject = this.getMdProject();
		com.valvirel.core.jdbc.JdbcStorageManagerFactory jsmf;
		jsmf = mdProject.getJdbcStorageManagerFactory();
		java.util.ArrayList tableList;
		tableList = new java.util.ArrayList();
		com.valvirel.core.jdbc.metadata.JdbcTable mainTable;
		mainTable = this.getTable();
		if (mainTable != null) tableList.add(mainTable);
		{
			java.util.Iterator iterator;
			iterator = this.getFieldsIncEmbAndFake().iterator();
			for (; iterator.hasNext(); ) {
				com.valvirel.core.jdo.tools.workbench.model.MdField f;
				f = (com.valvirel.core.jdo.tools.workbench.model.MdField)iterator.next();
				mainTable = f.getLinkTable();
				if (mainTable != null) tableList.add(mainTable);
			}
		}
		string result;
		if (tableList.size() == 0) {
			result = "No tables will be generated";
		}
		else {
			java.util.Collections.sort(tableList);
			java.io.ByteArrayOutputStream os;
			os = new java.io.ByteArrayOutputStream(1024);
			java.io.PrintWriter writer;
			writer = new java.io.PrintWriter(os, false);
			jsmf.getSqlDriver().generateDDL(tableList, (OpenAccess.RT.sql.Connection)null, writer, true);
			writer.flush();
			os.flush();
			try {
				// The buffer's text is taken before both streams are closed in the finally block.
				result = os.ToString();
			}
			finally {
				os.close();
				writer.close();
			}
		}
		return result;
	}
	public virtual java.lang.RuntimeException getFirstError() 
	{
		// Null without runtime metadata; hasErrors below is likewise false without it.
		java.lang.RuntimeException result = this.classMetaData != null ? this.classMetaData.getFirstError() : null;
		return result;
	}
	public override bool hasErrors() 
	{
		bool result = this.classMetaData != null && this.classMetaData.hasErrors();
		return result;
	}
	public virtual string getErrorText() 
	{
		// Lists every field with errors as "name, ", then prefixes the text and trims the last two
		// characters. Example: fields a and b give "Fields with errors: a, b". Without field
		// errors it falls back to the first class-level error.
		if (this.classMetaData != null && this.classMetaData.fields != null) {
			{
				java.lang.StringBuffer errors;
				errors = new java.lang.StringBuffer();
				int n;
				int i;
				n = this.classMetaData.fields.Length;
				for (i = 0; i < n; i++) {
					com.valvirel.core.metadata.FieldMetaData m;
					m = this.classMetaData.fields[i];
					if (m.hasErrors()) {
						errors.append(m.name);
						errors.append(", ");
					}
				}
				if (errors.length() > 0) {
					errors.insert(0, "Fields with errors: ");
					errors.setLength(errors.length() - 2);
					return com.valvirel.core.jdo.tools.workbench.model.MdUtils.getErrorHtml(new java.lang.RuntimeException(errors.ToString()));
				}
			}
		}
		return com.valvirel.core.jdo.tools.workbench.model.MdUtils.getErrorHtml(this.getFirstError());
	}
	/**
	 * For IDEConnector. Return a IMdClass rather then MdClass.
	 */
	public virtual OpenAccess.Sdk.IDEMetaData.IMdClass _getPcSuperclassMdClass() 
	{
		OpenAccess.Sdk.IDEMetaData.IMdClass result = this.getPcSuperclassMdClass();
		return result;
	}
	public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getJdbcTableName() 
	{
		OpenAccess.Sdk.IDEMetaData.IMdValue result = this.getJdbcTableName();
		return result;
	}
	public virtual void _setJdbcTableName(OpenAccess.Sdk.IDEMetaData.IMdValue v) 
	{
		this.setJdbcTableName((com.valvirel.core.jdo.tools.workbench.model.MdValue)v);
	}
	public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getPcSuperclass() 
	{
		OpenAccess.Sdk.IDEMetaData.IMdValue result = this.getPcSuperclass();
		return result;
	}
	public virtual void _setPcSuperclass(OpenAccess.Sdk.IDEMetaData.IMdValue v) 
	{
		this.setPcSuperclass((com.valvirel.core.jdo.tools.workbench.model.MdValue)v);
	}
	public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getIdentityType() 
	{
		OpenAccess.Sdk.IDEMetaData.IMdValue result = this.getIdentityType();
		return result;
	}
	public virtual void _setIdentityType(OpenAccess.Sdk.IDEMetaData.IMdValue v) 
	{
		this.setIdentityType((com.valvirel.core.jdo.tools.workbench.model.MdValue)v);
	}
	public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getObjectIdClass() 
	{
		OpenAccess.Sdk.IDEMetaData.IMdValue result = this.getObjectIdClass();
		return result;
	}
	public virtual void _setObjectIdClass(OpenAccess.Sdk.IDEMetaData.IMdValue v) 
	{
		this.setObjectIdClass((com.valvirel.core.jdo.tools.workbench.model.MdValue)v);
	}
	public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getJdbcKeyGenerator() 
	{
		OpenAccess.Sdk.IDEMetaData.IMdValue result = this.getJdbcKeyGenerator();
		return result;
	}
	public virtual void _setJdbcKeyGenerator(OpenAccess.Sdk.IDEMetaData.IMdValue v) 
	{
		this.setJdbcKeyGenerator((com.valvirel.core.jdo.tools.workbench.model.MdValue)v);
	}
	public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getJdbcOptimisticLocking() 
	{
		OpenAccess.Sdk.IDEMetaData.IMdValue result = this.getJdbcOptimisticLocking();
		return result;
	}
	public virtual void _setJdbcOptimisticLocking(OpenAccess.Sdk.IDEMetaData.IMdValue v) 
	{
		this.setJdbcOptimisticLocking((com.valvirel.core.jdo.tools.workbench.model.MdValue)v);
	}
	public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getJdbcOptimsticLockingField() 
	{
		OpenAccess.Sdk.IDEMetaData.IMdValue result = this.getJdbcOptimsticLockingField();
		return result;
	}
	public virtual void _setJdbcOptimsticLockingField(OpenAccess.Sdk.IDEMetaData.IMdValue v) 
	{
		this.setJdbcOptimsticLockingField((com.valvirel.core.jdo.tools.workbench.model.MdValue)v);
	}
	public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getJdbcInheritance() 
	{
		OpenAccess.Sdk.IDEMetaData.IMdValue result = this.getJdbcInheritance();
		return result;
	}
	public virtual void _setJdbcInheritance(OpenAccess.Sdk.IDEMetaData.IMdValue v) 
	{
		this.setJdbcInheritance((com.valvirel.core.jdo.tools.workbench.model.MdValue)v);
	}
	public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getJdbcClassId() 
	{
		OpenAccess.Sdk.IDEMetaData.IMdValue result = this.getJdbcClassId();
		return result;
	}
	public virtual void _setJdbcClassId(OpenAccess.Sdk.IDEMetaData.IMdValue v) 
	{
		this.setJdbcClassId((com.valvirel.core.jdo.tools.workbench.model.MdValue)v);
	}
	public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getJdbcDoNotCreateTable() 
	{
		OpenAccess.Sdk.IDEMetaData.IMdValue result = this.getJdbcDoNotCreateTable();
		return result;
	}
	public virtual void _setJdbcDoNotCreateTable(OpenAccess.Sdk.IDEMetaData.IMdValue v) 
	{
		this.setJdbcDoNotCreateTable((com.valvirel.core.jdo.tools.workbench.model.MdValue)v);
	}
	/**
	 * For IDEConnector. Return a IMdField rather then MdField.
	 */
	public virtual OpenAccess.Sdk.IDEMetaData.IMdField _findField(string name) 
	{
		OpenAccess.Sdk.IDEMetaData.IMdField result = this.findField(name);
		return result;
	}
	/**
	 * For IDEConnector.  This needs to be called after the mdfields have had their
	 * persistencemodifiers set.
	 */
	public virtual void _setPrimaryKeyFields() 
	{
		// Datastore-pk fields are skipped; every other field gets primary-key "true" or has the
		// attribute removed through a null value.
		java.util.Iterator iterator;
		iterator = this.fieldList.iterator();
		for (; iterator.hasNext(); ) {
			com.valvirel.core.jdo.tools.workbench.model.MdField f;
			f = (com.valvirel.core.jdo.tools.workbench.model.MdField)iterator.next();
			if (f.getCategory() != CATEGORY_DATASTORE_PK) {
				string value;
				value = !f.isPrimaryKeyField() ? null : "true";
				com.valvirel.core.jdo.tools.workbench.model.XmlUtils.setAttribute(f.getElement(), "primary-key", value);
			}
		}
	}
	/**
	 * For IDEConnector. Arguement is a IMdField rather then MdField.
	 */
	public virtual void _removeField(OpenAccess.Sdk.IDEMetaData.IMdField f) 
	{
		// Casts to MdField, so only MdField instances are accepted.
		this.removeField((com.valvirel.core.jdo.tools.workbench.model.MdField)f);
	}
	public virtual bool _isStruct() 
	{
		// False when no runtime metadata exists.
		bool result = this.classMetaData != null ? this.classMetaData.structType : false;
		return result;
	}
	/**
	 * If the pc superclass is horizontal then we have to copy all its
	 * fields because they will appear in our table.
	 */
	public virtual void analyzeHorInh() 
	{
		com.valvirel.core.jdo.tools.workbench.model.MdClass parent;
		parent = this.getPcSuperclassMdClassInh();
		// Each non-special parent field becomes a field named "Parent.field", reusing an existing
		// copy by that name and sharing the parent's code-model field. Example: parent Base with
		// id and name gives "Base.id" and "Base.name". The class then detaches from the parent's
		// subclass list, takes its pk fields as identity and marks itself as having no
		// persistence-capable superclass.
		if (parent != null && parent.isHorizontalInheritance()) {
			string pname;
			pname = parent.getName();
			java.util.List nfList;
			nfList = parent.fieldList;
			java.util.List nfList2;
			nfList2 = new java.util.ArrayList(nfList.size());
			int l;
			int i;
			l = nfList.size();
			for (i = 0; i < l; i++) {
				com.valvirel.core.jdo.tools.workbench.model.MdField origF;
				origF = (com.valvirel.core.jdo.tools.workbench.model.MdField)nfList.get(i);
				if (origF is com.valvirel.core.jdo.tools.workbench.model.MdSpecialField) {
					continue;
				}
				string newName;
				newName = pname + "." + origF.getName();
				com.valvirel.core.jdo.tools.workbench.model.MdField dest;
				dest = (com.valvirel.core.jdo.tools.workbench.model.MdField)this.fieldMap.get(newName);
				if (dest == null) {
					dest = new com.valvirel.core.jdo.tools.workbench.model.MdField();
					dest.init(this, dest.createElement());
					dest.setName(newName);
					OpenAccess.Sdk.CodeModelWrapper.Field field;
					field = origF.field;
					if (field != null) {
						dest.setField(field);
					}
				}
				else {
					// An existing copy is taken out of the list and map here so that it is
					// re-added with the other copies below, after this class's own fields.
					this.removeFieldImp(dest);
					OpenAccess.Sdk.CodeModelWrapper.Field field;
					field = origF.field;
					if (field != null) {
						dest.setField(field);
					}
				}
				// The copy of the parent's datastore pk field becomes this class's datastore pk
				// field.
				if (origF == parent.datastorePkField) {
					this.datastorePkField = dest;
				}
				nfList2.add(dest);
				dest.analyze();
			}
			// The tree list holds the copied-field list as a single first entry, then the own
			// fields, which at this point exclude the copies.
			this.treeFieldList = new java.util.ArrayList(this.fieldList.size() + 1);
			this.treeFieldList.add(nfList2);
			this.treeFieldList.addAll(this.fieldList);
			{
				java.util.Iterator iterator;
				iterator = nfList2.iterator();
				for (; iterator.hasNext(); ) {
					com.valvirel.core.jdo.tools.workbench.model.MdField f;
					f = (com.valvirel.core.jdo.tools.workbench.model.MdField)iterator.next();
					// Copies go into fieldList and fieldMap after the own fields, so the pk scan
					// below sees both.
					this.addFieldImp(f);
				}
			}
			java.util.List oldFields;
			oldFields = new java.util.ArrayList(nfList.size());
			{
				java.util.Iterator iterator;
				iterator = this.fieldList.iterator();
				for (; iterator.hasNext(); ) {
					com.valvirel.core.jdo.tools.workbench.model.MdField f;
					f = (com.valvirel.core.jdo.tools.workbench.model.MdField)iterator.next();
					if (f.isPrimaryKeyField()) {
						oldFields.add(f);
					}
				}
			}
			parent.subclasses.remove(this);
			int cnt;
			cnt = oldFields.size();
			// Every pk field, own or copied, becomes an application-identity field; an empty array
			// results when there are none.
			this.appIdentityFields = new com.valvirel.core.jdo.tools.workbench.model.MdField[cnt];
			oldFields.toArray(this.appIdentityFields);
			this.noPCSuperclass = true;
		}
		else {
			// Without a horizontal parent the tree list is the field list itself, so later field
			// changes show in both.
			this.treeFieldList = this.fieldList;
		}
	}
	public virtual java.util.List getTreeFieldList() 
	{
		java.util.List result = this.treeFieldList;
		return result;
	}
}
}
