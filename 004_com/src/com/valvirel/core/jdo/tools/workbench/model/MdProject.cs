/*
 * Holds the workbench's in-memory model of one mapping project. It keeps the editable settings
 * behind getter and setter pairs, the list of mapping files (MdJdoFile), a single MdDataStore, and
 * lists of all classes, interfaces and names derived from those files. load builds the code
 * models, a data store named "main" and the mapping files, then calls syncAllClassesAndInterfaces.
 * That call rebuilds the derived lists, the class-to-model map, the subclass links and the
 * per-class analysis. Changes go out to listeners as MdProjectEvent notifications through
 * fireProjectEvent, which also resets the metaDataUpToDate and databaseUpToDate flags for some
 * event ids. startEngine and stopEngine manage the persistence manager factory, which is built
 * from toProperties plus the parsed mapping documents.
 */
namespace com.valvirel.core.jdo.tools.workbench.model {

using System;
using System.ComponentModel;
using com.ms.vjsharp.cor;
using com.valvirel.core.metadata;
    using EditorBrowsable=System.ComponentModel.EditorBrowsableAttribute;
    using EditorBrowsableState=System.ComponentModel.EditorBrowsableState;

[JavaInterfaces("4;com/valvirel/core/jdo/tools/workbench/model/MdChangeListener;com/valvirel/core/jdo/tools/workbench/model/MdDsTypeChangedListener;com/valvirel/core/jdo/tools/workbench/model/MdProjectProvider;OpenAccess/Sdk/IDEMetaData/IMdProject;")]
public partial class MdProject : MdBase, MdChangeListener, MdDsTypeChangedListener, MdProjectProvider, OpenAccess.Sdk.IDEMetaData.IMdProject {

    /// <summary>
    /// Explicit dirty flag. isDirty also looks at the data store, every mapping file, every class
    /// diagram and a properties comparison, and it sets this flag itself when that comparison finds
    /// a difference.
    /// </summary>
    private bool dirty;
    private Logger logger;
    private java.io.File file;
    /// <summary>
    /// Classpath roots as java.io.File entries. toResourceName matches files against them, and
    /// adding or removing an entry resets projectClassLoader.
    /// </summary>
    private java.util.List classPathList = new java.util.ArrayList();
    private java.io.File srcDir;
    private String description = "";
    private String serverName = "valvirel";
    private String remoteHost;
    private bool allowRemotePMs = true;
    private String remoteUsername;
    private String remotePassword;
    private String rmiRegistryPort;
    private String serverPort;
    private String defaultFlushThreshold;
    private bool allowPmCloseWithOpenTx;
    private bool precompileNamedQueries = true;
    private bool checkModelConsistencyOnCommit;
    private String testing;
    private bool pmpoolEnabled = true;
    private String pmpoolMaxIdleT;
    private bool remotePmpoolEnabled = true;
    private String remotePmpoolMaxIdleT;
    private String remotePmpoolMaxActiveT;
    private String remoteProtocols;
    private bool hyperdrive = true;
    private java.util.List jdoFileList = new java.util.ArrayList();
    private MdDataStore dataStore = null;
    /// <summary>
    /// allClasses and allInterfaces are rebuilt by syncAllClassesAndInterfaces and kept in ordinal
    /// order of qualified name. The getters hand out these same list instances, so callers see
    /// every later rebuild.
    /// </summary>
    private java.util.List allClasses = new java.util.ArrayList();
    private java.util.List allClassNames = new java.util.ArrayList();
    private java.util.List allInterfaces = new java.util.ArrayList();
    private java.util.List allInterfaceNames = new java.util.ArrayList();
    /// <summary>
    /// Holds ELEMENT_TYPE_NAMES first, then the sorted class names, plus the interface names when
    /// the data store is a VDS. It is rebuilt on every sync.
    /// </summary>
    private java.util.List allElementNames = new java.util.ArrayList();
    /// <summary>
    /// Maps the code-model class returned by loadClassImp to its MdClassOrInterface. The mdutils
    /// field-classification calls receive this map. A name that fails to load gets no entry.
    /// </summary>
    private java.util.HashMap classTypeMap = new java.util.HashMap();
    private java.util.List externalizerList = new java.util.ArrayList();
    private java.util.List remoteList = new java.util.ArrayList();
    private String pmfClassName = java.lang.Class.FromType(typeof(BootstrapPMF)).getName();
    private bool optimistic = true;
    private bool retainValues;
    private bool restoreValues;
    private bool ignoreCache;
    private bool nontransactionalRead;
    private bool nontransactionalWrite;
    private bool multithreaded;
    private String datastoreTxLocking;
    private String pmCacheRefType;
    private MdPropertySet perfProps;
    private bool useCache = true;
    private String cacheMaxObjectsT = "10000";
    private String cacheListenerClass;
    private MdPropertySet cacheListenerProps;
    private bool queryCacheEnabled = true;
    private String maxQueriesToCacheT = (new java.lang.Integer(1000)).toString();
    private String logDownloaderClass;
    private MdPropertySet logDownloaderProps;
    private String metricStoreCapacity;
    private String metricSnapshotIntervalMs;
    private java.util.List userBaseMetrics = new java.util.ArrayList();
    private java.io.File lastClasspathDir;
    private java.io.File lastJdoFileDir;
    private java.lang.ClassLoader projectClassLoader;
    private java.util.Properties configProps;
    private EnvDTE.CodeModel[] codeModels;
    /// <summary>
    /// A non-null pmf is what isEngineRunning reports as a running engine. startEngine sets it and
    /// stopEngine closes it and sets it back to null.
    /// </summary>
    private ValvirelPMFInternal pmf;
    /// <summary>
    /// modelMetaData, smf, metaDataUpToDate and metaDataError are reset together by clearMetaData.
    /// isMetaDataCompiled needs modelMetaData set and metaDataError null.
    /// </summary>
    private com.valvirel.core.metadata.ModelMetaData modelMetaData;
    private com.valvirel.core.storagemanager.StorageManagerFactory smf;
    private bool metaDataUpToDate;
    private java.lang.Exception metaDataError;
    private bool metaDataCompileBusy;
    private readonly Object parseDatabaseLock = new Object();
    private DatabaseMetaData databaseMetaData;
    private bool databaseUpToDate;
    private java.lang.Exception databaseMetaDataError;
    /// <summary>
    /// Loaded by setTokenPropsFile from tokenPropsFile. It is null when no file is set, and
    /// resolveToken then returns every token unchanged.
    /// </summary>
    private java.util.Properties tokenProps;
    private java.io.File tokenPropsFile;
    private MetaDataUtils mdutils = new MetaDataUtils();
    private java.util.List classDiagramList = new java.util.ArrayList();
    private static readonly java.util.List ELEMENT_TYPE_NAMES;
    private bool disableHyperdriveInWorkbench = true;
    public java.io.File currentQueryDir;
    private bool upgraded;
    /// <summary>
    /// One of the PropertySaver fill-mode constants, shown to the user as Minimal, Preserve or
    /// Verbose. saveProps(OutputStream, OutputStream) passes it to both savers.
    /// </summary>
    private int propFillMode = PropertySaver.PROP_FILL_MODE_KEEP;
    /// <summary>
    /// When true, the stream-writing saveProps puts the workbench settings into the second stream
    /// instead of mixing them into the project properties.
    /// </summary>
    private bool splitPropFile = true;
    /// <summary>
    /// Snapshot of toProperties(false), taken whenever setDirty(false) runs. isDirty compares the
    /// current properties against it.
    /// </summary>
    private java.util.Properties loadedProperties;
private const string REMOTE_PROTOCOLS = "workbench.remoteProtocols";
[JavaFlags(0)]
    public virtual EnvDTE.CodeModel[] getCodeModels() {
        // Returns the array stored by load without copying it. Elements changed through the result
        // therefore change what loadClassImp searches.
        EnvDTE.CodeModel[] re = codeModels;
        return re;
    }
    [JavaThrownExceptions("1;java/lang/Exception;")]
    public MdProject(Logger logger, java.io.File file) {
        this.logger = logger;
        this.file = file;
        perfProps = new MdPropertySet(this, true);
        perfProps.setBean(new com.valvirel.core.logging.LogEventStore());
        cacheListenerProps = new MdPropertySet(this, true);
        logDownloaderProps = new MdPropertySet(this, true);
    }
    #region GENERIC
[JavaThrownExceptions("1;java/lang/Exception;")]
    public virtual void initNewProject() {
        createCacheListener();
        createLogDownloader();
    }
    #endregion
    ///<summary>
/// get() the value of allowPmCloseWithOpenTx.
/// true when the pm is to be allowed closed with an active transaction.
/// </summary>
public virtual bool isAllowPmCloseWithOpenTx() {
        bool temp = allowPmCloseWithOpenTx;
        return temp;
    }
    ///<summary>
/// set() the value of allowPmCloseWithOpenTx.
/// true when the pm is to be allowed closed with an active transaction.
/// </summary>
public virtual void setAllowPmCloseWithOpenTx(bool allowPmCloseWithOpenTx) {
        this.allowPmCloseWithOpenTx = allowPmCloseWithOpenTx;
    }
    ///<summary>
/// get() the value of precompileNamedQueries.
/// </summary>
public virtual bool isPrecompileNamedQueries() {
        bool temp = precompileNamedQueries;
        return temp;
    }
    ///<summary>
/// set() the value of precompileNamedQueries.
/// </summary>
public virtual void setPrecompileNamedQueries(bool precompileNamedQueries) {
        this.precompileNamedQueries = precompileNamedQueries;
    }
    ///<summary>
/// get() the value of checkModelConsistencyOnCommit.
/// </summary>
public virtual bool isCheckModelConsistencyOnCommit() {
        bool temp = checkModelConsistencyOnCommit;
        return temp;
    }
    ///<summary>
/// set() the value of checkModelConsistencyOnCommit.
/// </summary>
public virtual void setCheckModelConsistencyOnCommit(bool on) {
        checkModelConsistencyOnCommit = on;
    }
    ///<summary>
/// get() the value of logger.
/// </summary>
public virtual Logger getLogger() {
        Logger temp = logger;
        return temp;
    }
    ///<summary>
/// set() the value of logger.
/// </summary>
public virtual void setLogger(Logger logger) {
        this.logger = logger;
    }
    ///<summary>
/// get() the value of file.
/// </summary>
public virtual java.io.File getFile() {
        java.io.File temp = file;
        return temp;
    }
    ///<summary>
/// set() the value of file.
/// </summary>
public virtual void setFile(java.io.File file) {
        this.file = file;
    }
    #region MdProvider
public virtual String getTitle() {
        // Falls back to "(new project)" while no file has been assigned.
        return (file == null) ? "(new project)" : file.ToString();
    }
/// <summary>
/// The cheap checks come first: the own flag, the data store, then the mapping files and class
/// diagrams from last to first. The last check serializes the current settings on every call. An
/// IOException from it is swallowed and counts as not dirty. A difference found there sets the flag
/// without firing an event.
/// </summary>
public virtual bool isDirty() {
        if (dirty) {
            return true;
        }
        if (dataStore.isDirty()) {
            return true;
        }
        for (int i = jdoFileList.size() - 1; i >= 0; i--) {
            MdJdoFile jdoFile = (MdJdoFile)jdoFileList.get(i);
            if (jdoFile.isDirty()) {
                return true;
            }
        }
        for (int i = classDiagramList.size() - 1; i >= 0; i--) {
            ClassDiagram classDiagram = (ClassDiagram)classDiagramList.get(i);
            if (classDiagram.isDirty()) {
                return true;
            }
        }
        try {
            if (!loadedProperties.Equals(toProperties(false))) {
                dirty = true;
                return true;
            }
        }
        catch (java.io.IOException x) {
            ;
        }
        return false;
    }
/// <summary>
/// ID_DIRTY_FLAG fires only when the value actually changes, and that event also clears
/// metaDataUpToDate. Clearing the flag retakes the loadedProperties snapshot, so after a save
/// isDirty stays false until the settings differ again. A failed snapshot leaves the old one in
/// place.
/// </summary>
public virtual void setDirty(bool dirty) {
        if (this.dirty != dirty) {
            this.dirty = dirty;
            fireProjectEvent(MdProjectEvent.ID_DIRTY_FLAG);
        }
        if (!dirty) {
            try {
            loadedProperties = toProperties(false);
            } catch(java.io.IOException ex) {}
        }
    }
/// <summary>
/// Called back by the data store, this project's registered change source. ID_PARSED_META_DATA
/// makes fireProjectEvent mark both the database and the metadata as out of date.
/// </summary>
public virtual void metaDataChanged(MdChangeEvent e) {
        fireProjectEvent(MdProjectEvent.ID_PARSED_META_DATA);
    }
public virtual java.util.Properties getTokenProps() {
        java.util.Properties temp = tokenProps;
        return temp;
    }
public virtual java.io.File getTokenPropsFile() {
        java.io.File temp = tokenPropsFile;
        return temp;
    }
[JavaThrownExceptions("1;java/lang/Exception;")]
    public virtual void setTokenPropsFile(java.io.File tokenPropsFile) {
        // tokenProps is cleared first, so a null file leaves no tokens and resolveToken passes
        // text through. The stream is closed and the data store is notified in the finally block.
        // A load that throws part-way therefore still notifies the data store, leaves tokenProps
        // partly filled, and the exception propagates to the caller.
        this.tokenPropsFile = tokenPropsFile;
        tokenProps = null;
        if (tokenPropsFile != null) {
            tokenProps = new java.util.Properties();
            java.io.FileInputStream in0 = null;
            try {
                in0 = new java.io.FileInputStream(tokenPropsFile);
                tokenProps.load(in0);
            }
            finally {
                if (in0 != null) {
                    in0.close();
                }
                if (dataStore != null) {
                    dataStore.tokenPropsChanged();
                }
            }
        }
    }
public virtual java.util.List getJdoFileList() {
        java.util.List temp = jdoFileList;
        return temp;
    }
/// <summary>
/// Order matters here. The lists are resynced first. reloadProjectClasses then clears the type map,
/// syncs again, stops the engine and drops compiled metadata. Only after that is the project marked
/// dirty.
/// </summary>
public virtual void removeJdoFile(MdJdoFile f) {
        jdoFileList.remove(f);
        syncAllClassesAndInterfaces();
        reloadProjectClasses();
        setDirty(true);
    }
/// <summary>
/// Returns at most one package per mapping file, in file-list order. The list is empty when no file
/// has the name.
/// </summary>
public virtual java.util.List findPackages(String name) {
        java.util.List temp = new java.util.ArrayList();
        for (int i = 0, count = jdoFileList.size(); i < count; i++) {
            MdJdoFile jdoFile = (MdJdoFile)jdoFileList.get(i);
            MdPackage mdPackage = jdoFile.findPackage(name);
            if (mdPackage != null) {
                temp.add(mdPackage);
            }
        }
        return temp;
    }
public virtual java.util.List getAllClasses() {
        java.util.List temp = allClasses;
        return temp;
    }
public virtual java.util.List getAllClassNames() {
        java.util.List temp = allClassNames;
        return temp;
    }
public virtual java.util.List getAllInterfaces() {
        java.util.List temp = allInterfaces;
        return temp;
    }
public virtual java.util.List getAllInterfaceNames() {
        java.util.List temp = allInterfaceNames;
        return temp;
    }
public virtual java.util.List getAllElementNames() {
        java.util.List temp = allElementNames;
        return temp;
    }
/// <summary>
/// Gathers packages from every mapping file into a new list and sorts it by MdPackage's natural
/// order. The caller may change the result without affecting the project.
/// </summary>
public virtual java.util.List getPackages() {
        java.util.List temp = new java.util.ArrayList();
        for (int i = 0, count = jdoFileList.size(); i < count; i++) {
            MdJdoFile jdoFile = (MdJdoFile)jdoFileList.get(i);
            temp.addAll(jdoFile.getPackageList());
        }
        java.util.Collections.sort(temp);
        return temp;
    }
/// <summary>
/// Collects the matching queries of every class from the last sync into a new list, sorted by the
/// queries' natural order.
/// </summary>
public virtual java.util.List getQueries(String search) {
        java.util.List temp = new java.util.ArrayList();
        for (java.util.Iterator i = allClasses.iterator(); i.hasNext(); ) {
            MdClass mdClass = (MdClass)i.next();
            temp.addAll(mdClass.getQueries(search));
        }
        java.util.Collections.sort(temp);
        return temp;
    }
/// <summary>
/// Linear scan of classes only. C# == on strings compares values, and the method returns null when
/// no class has the name.
/// </summary>
public virtual MdClass findClass(String qname) {
        for (int i = 0, count = allClasses.size(); i < count; i++) {
            MdClass cls = (MdClass)allClasses.get(i);
            if (cls.getQName() == qname) {
                return cls;
            }
        }
        return null;
    }
/// <summary>
/// Classes are searched before interfaces, so if a class and an interface share a qualified name,
/// the class is returned.
/// </summary>
public virtual MdClassOrInterface findClassOrInterface(String qname) {
        int count = allClasses.size();
        for (int i = 0; i < count; i++) {
            MdClassOrInterface cls = (MdClassOrInterface)allClasses.get(i);
            if (cls.getQName() == qname) {
                return cls;
            }
        }
        count = allInterfaces.size();
        for (int i = 0; i < count; i++) {
            MdClassOrInterface cls = (MdClassOrInterface)allInterfaces.get(i);
            if (cls.getQName() == qname) {
                return cls;
            }
        }
        return null;
    }
/// <summary>
/// classTypeMap is filled here and then cleared again by syncAllClassesAndInterfaces, which
/// rebuilds it. The engine is stopped and compiled metadata dropped because both were built from
/// the old classes. Listeners receive SOURCE_CHANGED twice, once from the sync and once here.
/// </summary>
public virtual void reloadProjectClasses() {
        projectClassLoader = null;
        classTypeMap.clear();
        loadAllClassOrInterfaces(allClasses);
        loadAllClassOrInterfaces(allInterfaces);
        syncAllClassesAndInterfaces();
        stopEngine();
        clearMetaData();
        fireMdChangeEvent(this, null, MdChangeEvent.SOURCE_CHANGED);
    }
/// <summary>
/// Names that fail to load are skipped silently, so they simply have no map entry.
/// </summary>
private void loadAllClassOrInterfaces(java.util.List all) {
        for (int i = 0, len = all.size(); i < len; i++) {
            MdClassOrInterface mdo = (MdClassOrInterface)all.get(i);
            String s = mdo.getQName();
            try {
                classTypeMap.put(loadClassImp(s), mdo);
            }
            catch (System.Exception x) {
                ;
            }
        }
    }
/// <summary>
/// Every class completes analyze(false) before any class runs analyzePass2, so the second pass can
/// rely on the first pass being done for all classes. dataStore.syncFields runs last, after both
/// passes.
/// </summary>
private void analyzeAllClasses() {
        int count = allClasses.size();
        for (int i = 0; i < count; i++) {
            MdClass mdClass = (MdClass)allClasses.get(i);
            mdClass.analyze(false);
        }
        for (int i = 0; i < count; i++) {
            MdClass cls = (MdClass)allClasses.get(i);
            cls.analyzePass2();
        }
        dataStore.syncFields();
    }
    
    /**
 * Call this to resync the complete project after a file has been
 * added, removed or reloaded.
 */
    public virtual void syncAllClassesAndInterfaces() {
		// Class lookups are cached only for the length of the rebuild. The finally block turns
		// caching off again even when a step throws.
		OpenAccess.Sdk.CodeModelWrapper.Class.enableCaching();
		try {
			
        // The derived lists, the type map and the externalized-type registrations in mdutils are
        // cleared so that nothing from the previous sync survives.
        allClasses.clear();
        classTypeMap.clear();
        mdutils.clear();
        allInterfaces.clear();

        // register all externalized types
        for (int i = 0, c = externalizerList.size(); i < c; i++) {
            // loadClass logs and returns null for an unknown type name, and that null is passed on
            // to registerExternalizedType as it is.
            MdExternalizer ext = (MdExternalizer)externalizerList.get(i);
            OpenAccess.Sdk.CodeModelWrapper.Class cls = loadClass(ext.getTypeName());
            mdutils.registerExternalizedType(cls);
        }
        // The data store adds its own extended types to the same mdutils instance the project uses
        // for field classification.
        dataStore.registerExtendedTypes(mdutils);

        for (int i = 0, c = jdoFileList.size(); i < c; i++) {
            MdJdoFile jdoFile = (MdJdoFile)jdoFileList.get(i);
            // Each mapping file appends its classes and interfaces to the shared lists, in
            // file-list order, before they are sorted.
            jdoFile.getAllClasses(allClasses);
            jdoFile.getAllInterfaces(allInterfaces);
        }

        // The comparator orders by ordinal string comparison, so "a.B" sorts before "a.a" because
        // uppercase letters have lower code points.
        java.util.Comparator comparator =
            new MdProject.QNameComparator(this);
        java.util.Collections.sort(allClasses, comparator);
        java.util.Collections.sort(allInterfaces, comparator);

        // For each class this records its name, maps its loaded code-model class, and sets its
        // default JDBC class id. The id is the decimal text of mdutils.generateClassId for the
        // qualified name. It also attaches the current data store.
        allClassNames.clear();
        for (int i = 0, count = allClasses.size(); i < count; i++) {
            MdClass cls = (MdClass)allClasses.get(i);
            String name = cls.getQName();
            allClassNames.add(name);
            try {
                classTypeMap.put(loadClassImp(name), cls);
            }
            catch (System.Exception x) {
                ;
            }
            cls.setDefJdbcClassId(java.lang.Integer.toString(
                mdutils.generateClassId(name)));
            cls.setMdDataStore(dataStore);
        }

        // All subclass lists are cleared before any link is rebuilt, so links from an earlier sync
        // do not remain.
        for (int i = 0, count = allClasses.size(); i < count; i++) {
            MdClass cls = (MdClass)allClasses.get(i);
            cls.getSubclasses().clear();
        }
        for (int i = 0, count = allClasses.size(); i < count; i++) {
            MdClass cls = (MdClass)allClasses.get(i);
            // The superclass name is resolved through the class's own package. A name that package
            // cannot find leaves no link.
            String superclass = cls.getPcSuperclassStr();
            if (superclass != null) {
                MdClass superc = cls.getMdPackage().findClass(superclass);
                if (superc != null) {
                    superc.getSubclasses().add(cls);
                }
            }
        }

        // Interfaces get names, type-map entries and the data store the same way, but no class id
        // and no subclass links.
        allInterfaceNames.clear();
        for (int i = 0, count = allInterfaces.size(); i < count; i++) {
            MdInterface cls = (MdInterface)allInterfaces.get(i);
            String name = cls.getQName();
            allInterfaceNames.add(name);
            try {
                classTypeMap.put(loadClassImp(name), cls);
            }
            catch (System.Exception x) {
                ;
            }
            cls.setMdDataStore(dataStore);
        }

        // Analysis runs only after names, ids, data store and subclass links are all in place.
        analyzeAllClasses();

        java.util.Collections.sort(allClassNames);

        // setup allElementNames
        allElementNames.clear();
        // Interface names join the element names only for a VDS data store, and the combined list
        // is then sorted again. ELEMENT_TYPE_NAMES are inserted at index 0 afterwards, so they
        // always lead, in their own order, ahead of the sorted names.
        allElementNames.addAll(allClassNames);
        if (isVds()) {
            allElementNames.addAll(allInterfaceNames);
            java.util.Collections.sort(allElementNames);
        }
        allElementNames.addAll(0, ELEMENT_TYPE_NAMES);
        // The event fires inside the try block, so caching is still on while listeners run.
        fireMdChangeEvent(this, null, MdChangeEvent.SOURCE_CHANGED);
		}finally{
			OpenAccess.Sdk.CodeModelWrapper.Class.disableCaching();
			}
    }
public virtual void classDataStoreChanged() {
        syncAllClassesAndInterfaces();
    }
/// <summary>
/// These four classification methods ignore their store name and pass the query to mdutils together
/// with classTypeMap. Their answers therefore reflect the classes loaded by the last sync.
/// </summary>
public virtual bool isDefaultPersistentField(String storeName, OpenAccess.Sdk.CodeModelWrapper.Field f) {
        bool temp = mdutils.isDefaultPersistentField(f, classTypeMap);
        return temp;
    }
public virtual bool isPersistableField(String storeName, OpenAccess.Sdk.CodeModelWrapper.Field f) {
        bool temp = mdutils.isPersistableField(f, classTypeMap);
        return temp;
    }
public virtual bool isPersistableOnlyUsingExternalization(String storeName, OpenAccess.Sdk.CodeModelWrapper.Class type) {
        bool temp = mdutils.isPersistableOnlyUsingExternalization(type, classTypeMap);
        return temp;
    }
public virtual int getFieldCategory(int pm, OpenAccess.Sdk.CodeModelWrapper.Class type) {
        int temp = mdutils.getFieldCategory(pm, type, classTypeMap);
        return temp;
    }
public virtual bool isEmbeddedField(OpenAccess.Sdk.CodeModelWrapper.Class type) {
        bool temp = mdutils.isEmbeddedType(type);
        return temp;
    }
/// <summary>
/// Passing the current store again does nothing. The old store is detached from both listener lists
/// and nuked. The new store must not be null, since it is registered right away. A full sync
/// follows and the project is marked dirty.
/// </summary>
public virtual void setDataStore(MdDataStore dataStore) {
        if (this.dataStore == dataStore) {
            return;
        }
        if (this.dataStore != null) {
            this.dataStore.removeMdChangeListener(this);
            this.dataStore.removeMdDsTypeChangedListener(this);
            this.dataStore.nuke();
        }
        this.dataStore = dataStore;
        dataStore.addMdChangeListener(this);
        dataStore.addMdDsTypeChangedListener(this);
        syncAllClassesAndInterfaces();
        setDirty(true);
    }
public virtual MdDataStore getDataStore() {
        MdDataStore temp = dataStore;
        return temp;
    }
    ///<summary>
/// get() the value of description.
/// </summary>
public virtual String getDescription() {
        String temp = description;
        return temp;
    }
    ///<summary>
/// set() the value of description.
/// </summary>
public virtual void setDescription(String description) {
        this.description = description;
        setDirty(true);
    }
    ///<summary>
/// get() the value of serverName.
/// </summary>
public virtual String getServerName() {
        String temp = serverName;
        return temp;
    }
    ///<summary>
/// set() the value of serverName.
/// </summary>
public virtual void setServerName(String serverName) {
        this.serverName = serverName;
        setDirty(true);
    }
    ///<summary>
/// get() the value of classPathList.
/// </summary>
public virtual java.util.List getClassPathList() {
        java.util.List temp = classPathList;
        return temp;
    }
    
    ///<summary>
/// Add f to the list of classpath element files.
/// </summary>
public virtual void addClassPathFile(java.io.File f) {
        classPathList.add(f);
        projectClassLoader = null;
        setDirty(true);
    }
    ///<summary>
/// Remove f from the list of classpath element files.
/// </summary>
public virtual void removeClassPathFile(java.io.File f) {
        classPathList.remove(f);
        projectClassLoader = null;
        setDirty(true);
    }
    ///<summary>
/// Convert file to a classpath resource name.
/// </summary>
public virtual String toResourceName(java.io.File file) {
        // Every classpath root that is a plain string prefix of the file is tried, and the
        // shortest resulting resource wins. Example: with roots C:\a and C:\a\b, the file
        // C:\a\b\x\Y.class gives "b/x/Y.class" and "x/Y.class", and the method returns
        // "x/Y.class". It returns null when no root matches.
        String fileStr = file.ToString();
        int count = classPathList.size();
        String shortestSoFarStr = null;
        for (int i = 0; i < count; i++) {
            java.io.File cp = (java.io.File)classPathList.get(i);
            String cpStr = cp.ToString();
            if (fileStr.StartsWith(cpStr, StringComparison.Ordinal)) {
                String resource = fileStr.Substring(
                    cpStr.Length);
                if (resource.StartsWith(java.io.File.separator, StringComparison.Ordinal)) {
                    // strip leading separator
                    resource = resource.Substring(1);
                }
                // Backslashes are turned into forward slashes only when the platform separator is
                // a backslash.
                if (java.io.File.separatorChar == '\\') {
                    resource = resource.Replace('\\', '/');
                }
                if (shortestSoFarStr == null) {
                    shortestSoFarStr = resource;
                }
                else if (resource.Length <
                        shortestSoFarStr.Length) {
                    shortestSoFarStr = resource;
                }
            }
        }
        return shortestSoFarStr;
    }
/// <summary>
/// Shows the server name, or "(unnamed)" when it has been set to null.
/// </summary>
public override System.String ToString() {
        return (serverName == null) ? "(unnamed)" : serverName;
    }
    
    ///<summary>
/// get() the value of lastClasspathDir.
/// </summary>
public virtual java.io.File getLastClasspathDir() {
        java.io.File temp = lastClasspathDir;
        return temp;
    }
    ///<summary>
/// set() the value of lastClasspathDir.
/// </summary>
public virtual void setLastClasspathDir(java.io.File lastClasspathDir) {
        this.lastClasspathDir = lastClasspathDir;
    }
    ///<summary>
/// get() the value of lastJdoFileDir.
/// </summary>
public virtual java.io.File getLastJdoFileDir() {
        java.io.File temp = lastJdoFileDir;
        return temp;
    }
    ///<summary>
/// set() the value of lastJdoFileDir.
/// </summary>
public virtual void setLastJdoFileDir(java.io.File lastJdoFileDir) {
        this.lastJdoFileDir = lastJdoFileDir;
    }
    #endregion
    ///<summary>
/// Set the ClassLoader to be used for this project.
/// </summary>
public virtual void setProjectClassLoader(java.lang.ClassLoader projectClassLoader) {
        this.projectClassLoader = projectClassLoader;
    }
public virtual java.lang.ClassLoader getProjectClassLoader() {
        java.lang.ClassLoader temp = null;
        return temp;
    }
[JavaThrownExceptions("1;java/lang/Exception;")]
    private OpenAccess.Sdk.CodeModelWrapper.Class loadClassImp(String name) {
        if (codeModels == null) {
            throw new java.lang.ClassNotFoundException(
                    name + " [because no CodeModel was specified]");
        }
        OpenAccess.Sdk.CodeModelWrapper.Class ret =
                OpenAccess.Sdk.CodeModelWrapper.Class.loadClass(name, codeModels);
        if (ret == null) {
            throw new java.lang.ClassNotFoundException(name);
        }
        return ret;
    }
    /**
 * Load a class from the project's code models. Return null if the class
 * cannot be found.
 */
public virtual OpenAccess.Sdk.CodeModelWrapper.Class loadClass(String name) {
        try {
            return loadClassImp(name); 
        }
        catch (java.lang.ClassNotFoundException x) {
            getLogger().error(name + ": " + x);
        }
        catch (System.Exception x) {
            getLogger().error(name, com.ms.vjsharp.lang.ThrowableWrapper.wrapThrowable(x));
        }
        return null;
    }
/// <summary>
/// Swaps the last extension for ".workbench" in the same directory. Example: "demo.properties"
/// becomes "demo.workbench" and "demo" becomes "demo.workbench". For ".cfg" the dot is at index 0,
/// so the result is ".cfg.workbench".
/// </summary>
private java.io.File getWorkbenchFile(java.io.File prFile) {
        String name = prFile.getName();
        int p = name.LastIndexOf('.');
        String name2 = null;
        if (p > 0) {
            name2 = name.Substring(0, p) + ".workbench";
        } else {
            name2 = name + ".workbench";
        }
        java.io.File wbfile = new java.io.File(prFile.getParent(), name2);
        return wbfile;
    }
    private void saveProps(PropertySaver pr, PropertySaver wb,
            bool forWorkbench) {
        // Only the data store writes into the project saver here. With no data store the result is
        // empty.
        if (dataStore != null) {
            dataStore.save(pr);
        }
    }
private bool isDisableHyperdriveInWorkbench() {
        bool temp = disableHyperdriveInWorkbench;
        return temp;
    }

    ///<summary>
/// If disableHyperdriveInWorkbench is set to true then hyperdrive will be disabled 
/// by the workbench only and not in code happening outside of the workbench.
/// </summary>
public virtual void setDisableHyperdriveInWorkbench(bool disableHyperdriveInWorkbench) {
        this.disableHyperdriveInWorkbench = disableHyperdriveInWorkbench;
    }

/// <summary>
/// Classes are searched before interfaces, and the search stops at the first match. The element is
/// removed from its own package. A one-element ID_CLASSES_REMOVED event fires before the resync, so
/// listeners still see the old derived lists. The method returns false when no element has the
/// name.
/// </summary>
public virtual bool removeClassOrInterface(String name) {
        MdClassOrInterface toDelete = null;
        for (int i = 0; i < allClasses.size() && toDelete == null; i++) {
            MdClassOrInterface candidate = (MdClassOrInterface)allClasses.get(i);
            if (candidate.getQName() == name) {
                toDelete = candidate;
            }
        }
        for (int i = 0; i < allInterfaces.size() && toDelete == null; i++) {
            MdClassOrInterface candidate = (MdClassOrInterface)allInterfaces.get(i);
            if (candidate.getQName() == name) {
                toDelete = candidate;
            }
        }
        if (toDelete == null) {
            return false;
        }
        MdPackage pkg = toDelete.getMdPackage();
        pkg.removeClassOrInterface(toDelete);

        // fire event for removed element
        java.util.List removed = new java.util.ArrayList();
        removed.add(toDelete);
        fireProjectEvent(MdProjectEvent.ID_CLASSES_REMOVED, removed);

        syncAllClassesAndInterfaces();
        return true;
    }
[JavaThrownExceptions("1;java/lang/Exception;")]
    public virtual void load(OpenAccess.Sdk.IDEMetaData.IMappingData[] _mappingData,
                             java.util.Properties _configProps) {
        // At least one mapping entry is required, and the first entry may carry at most one
        // mapping element. Both checks throw RuntimeException.
        if (_mappingData == null || _mappingData.Length == 0) {
            throw new java.lang.RuntimeException("no mapping data specified!");
        }
        if (_mappingData[0].getMappings() != null 
            && _mappingData[0].getMappings().Length > 1) {
            throw new java.lang.RuntimeException("Current project must have only 1 mapping section");
        }
        // Builds one code model per mapping entry, in the same order. The mapping files created
        // below use codeModels[i] to match their entry.
        this.codeModels = new EnvDTE.CodeModel[_mappingData.Length];
        for (int i = 0; i < _mappingData.Length; i++) {
            codeModels[i] = _mappingData[i].getCodeModel();
        }
        
        String __name = "main";
        // The configuration and the mappings are loaded into the new store before the database
        // name is worked out, because the URL fallback reads the store's URL.
        MdDataStore __dataStore = new MdDataStore(this, __name);
        __dataStore.load(_configProps);
        __dataStore.loadMappings(_configProps);
        // If no db name is configured, it is taken from a Valvirel URL. A missing URL falls back
        // to "mssql". Any other URL leaves the name empty.
        String __dbT = _configProps.getProperty("valvirel.db");
        if (!MdUtils.isStringNotEmpty(__dbT)) {
            String url = __dataStore.getUrl();
            if (url != null) {
                if (com.valvirel.core.common.Utils.isValvirelURL(url)) {
                    __dbT = com.valvirel.core.jdbc.sql.SqlDriver.getNameFromURL(url);
                }
            } else {
                __dbT = "mssql";
            }
        }
        // setDataStore runs a sync and marks dirty while jdoFileList still holds the old files.
        // The store's own dirty flag is cleared after the database name is applied to it.
        setDataStore(__dataStore);
        __dataStore.setDbT(__dbT);
        __dataStore.setSelectedDB(new MdValue(__dbT));
        __dataStore.setDirty(false);

        jdoFileList.clear();
        // Each mapping entry yields one MdJdoFile per non-null mapping element. An entry with none
        // yields one empty file bound to its code model, so every code model has at least one
        // file.
        for (int i = 0; i < _mappingData.Length; i++) {
        System.Xml.XmlElement[] _maps = _mappingData[i].getMappings();
        bool somethingAdded = false;
            if (_maps != null) {
                for (int j = 0; j < _maps.Length; j++) {
                    if (_maps[j] != null) {
                        MdJdoFile __jdoFile = new MdJdoFile(this, _maps[j], codeModels[i]);
                        jdoFileList.add(__jdoFile);
                        somethingAdded = true;
                    }
                }
            }
            if (!somethingAdded) {
                jdoFileList.add(new MdJdoFile(this, null, codeModels[i]));                
            }
        }

        // somewhere, something forgot to create a valid MdJdoFile, we need to do it here
        int jdoFileSize = jdoFileList.size();
        if (jdoFileSize == 0) {
            jdoFileList.add(new MdJdoFile(this, null, codeModels[0]));                
            jdoFileSize = 1;
        }

        for (int i = 0; i < jdoFileSize; i++) {
            MdJdoFile __jdoFile = (MdJdoFile)jdoFileList.get(i);
            // Each file's document is requested once before the sync that reads the files'
            // classes.
            __jdoFile.getDocument();
        }

        // The sync runs on the new files. setDirty(false) then snapshots the loaded settings as
        // the clean baseline, and configProps is stored last.
        syncAllClassesAndInterfaces();
        setDirty(false);        
        configProps = _configProps;
    }
[JavaThrownExceptions("1;java/lang/Exception;")]
    public virtual System.Xml.XmlElement save(System.Xml.XmlDocument xmlDoc, String @namespace) {
        // Only the first mapping file is written into the given document. Afterwards the upgraded
        // flag and the dirty state are cleared, and the dirty reset retakes the properties
        // snapshot.
        MdJdoFile jdoFile = (MdJdoFile)jdoFileList.get(0);
        System.Xml.XmlElement result = jdoFile.save(xmlDoc, @namespace);
		upgraded = false;
        setDirty(false);
        return result;
    }
[JavaThrownExceptions("1;java/lang/Exception;")]
    public virtual void saveProps(System.Xml.XmlNode backendConfigNode) {
        // Writes the data store's mappings under the given backend configuration node.
        dataStore.saveMappings(backendConfigNode);
    }
public virtual java.util.List getCompileMetaDataErrors() {
        java.util.List temp;
        // Compiled metadata supplies its own error list. Without it, the result is a new list
        // holding metaDataError, or an empty list when no error is recorded.
        if (modelMetaData != null) {
            temp = modelMetaData.getErrors();
        } else {
            java.util.ArrayList ret = new java.util.ArrayList();
            if (metaDataError != null) {
                ret.add(metaDataError);
            }
            temp = ret;
        }
        return temp;
    }
private void loadExternalizer(java.util.Properties p, String ext, MdExternalizer e) {
        // Example: for ext "e1" it reads "e1.type", "e1.enabled" (default false) and "e1.class". A
        // key "e1.class.size" becomes the argument "size" with that key's value.
        e.setTypeName(p.getProperty(ext + ".type"));
        e.setEnabled(getBoolean(p, ext + ".enabled", false));
        e.setExternalizerStr(p.getProperty(ext + ".class"));
        java.util.Set keys = p.keySet();
        String prefix = ext + ".class" + ".";
        for (java.util.Iterator i = keys.iterator(); i.hasNext();) {
            String k = (String)i.next();
            if (k.StartsWith(prefix)) {
                String name = k.Substring(prefix.Length);
                e.getArgs().put(name, p.getProperty(k));
            }
        }
    }
private String getClassAndProps(java.util.Properties p,
            String property, MdPropertySet props) {
        // Clears props first, then copies every key under "property." with the prefix removed.
        // Example: "x.listener.port" becomes "port". It returns the value of the bare property, or
        // null when that is absent.
        props.clear();
        String ret = p.getProperty(property);
        java.util.Set keys = p.keySet();
        String prefix = property + '.';
        for (java.util.Iterator i = keys.iterator(); i.hasNext();) {
            String k = (String)i.next();
            if (k.StartsWith(prefix)) {
                String name = k.Substring(prefix.Length);
                props.getValues().put(name, p.getProperty(k));
            }
        }
        return ret;
    }
private bool getBoolean(java.util.Properties p, String s,
            bool def) {
        // A missing key gives def. Otherwise only "true" in any letter case counts as true, so
        // "yes" or "1" give false.
        String t = p.getProperty(s);
        return (t == null) ? def : (t.Equals("true", StringComparison.OrdinalIgnoreCase)
                ? true : false);
    }
public virtual int getCommonPackagePrefixLength() {
        // Collects the package names of every mapping file and asks MdUtils for the length of
        // their common prefix, split at '.'.
        java.util.ArrayList temp = new java.util.ArrayList();
        for (int i = jdoFileList.size() - 1; i >= 0; i--) {
            MdJdoFile jdoFile = (MdJdoFile)jdoFileList.get(i);
            java.util.List packages = jdoFile.getPackageList();
            for (int j = packages.size() - 1; j >= 0; j--) {
                MdPackage pkg = (MdPackage)packages.get(j);
                temp.add(pkg.getName());
            }
        }
        int result = MdUtils.getCommonPrefixLength(temp, '.');
        return result;
    }
public virtual String getPmfClassName() {
        String temp = pmfClassName;
        return temp;
    }
    ///<summary>
/// get() the value of optimistic.
/// </summary>
public virtual bool getOptimistic() {
        bool temp = optimistic;
        return temp;
    }
    ///<summary>
/// set() the value of optimistic.
/// </summary>
public virtual void setOptimistic(bool optimistic) {
        this.optimistic = optimistic;
        setDirty(true);
    }
    ///<summary>
/// get() the value of retainValues.
/// </summary>
public virtual bool getRetainValues() {
        bool temp = retainValues;
        return temp;
    }
    ///<summary>
/// set() the value of retainValues.
/// </summary>
public virtual void setRetainValues(bool retainValues) {
        this.retainValues = retainValues;
        setDirty(true);
    }
    ///<summary>
/// get() the value of restoreValues.
/// </summary>
public virtual bool getRestoreValues() {
        bool temp = restoreValues;
        return temp;
    }
    ///<summary>
/// set() the value of restoreValues.
/// </summary>
public virtual void setRestoreValues(bool restoreValues) {
        this.restoreValues = restoreValues;
        setDirty(true);
    }
    ///<summary>
/// get() the value of ignoreCache.
/// </summary>
public virtual bool getIgnoreCache() {
        bool temp = ignoreCache;
        return temp;
    }
    ///<summary>
/// set() the value of ignoreCache.
/// </summary>
public virtual void setIgnoreCache(bool ignoreCache) {
        this.ignoreCache = ignoreCache;
        setDirty(true);
    }
    ///<summary>
/// get() the value of nontransactionalRead.
/// </summary>
public virtual bool getNontransactionalRead() {
        bool temp = nontransactionalRead;
        return temp;
    }
    ///<summary>
/// set() the value of nontransactionalRead.
/// </summary>
public virtual void setNontransactionalRead(bool nontransactionalRead) {
        this.nontransactionalRead = nontransactionalRead;
        setDirty(true);
    }
    ///<summary>
/// get() the value of nontransactionalWrite.
/// </summary>
public virtual bool getNontransactionalWrite() {
        bool temp = nontransactionalWrite;
        return temp;
    }
    ///<summary>
/// set() the value of nontransactionalWrite.
/// </summary>
public virtual void setNontransactionalWrite(bool nontransactionalWrite) {
        this.nontransactionalWrite = nontransactionalWrite;
        setDirty(true);
    }
    ///<summary>
/// get() the value of multithreaded.
/// </summary>
public virtual bool getMultithreaded() {
        bool temp = multithreaded;
        return temp;
    }
    ///<summary>
/// set() the value of multithreaded.
/// </summary>
public virtual void setMultithreaded(bool multithreaded) {
        this.multithreaded = multithreaded;
        setDirty(true);
    }
public virtual bool isEngineRunning() {
        bool temp = pmf != null ? true : false;
        return temp;
    }
[JavaThrownExceptions("1;java/io/IOException;")]
    public virtual java.util.Properties toProperties() {
        java.util.Properties temp = toProperties(true);
        return temp;
    }
[JavaThrownExceptions("1;java/io/IOException;")]
    public virtual java.util.Properties toProperties(bool forWorkbench) {
        java.io.ByteArrayOutputStream bout = new java.io.ByteArrayOutputStream(1024);
        PropertySaver props = new PropertySaver();
        saveProps(props, props, forWorkbench);
        props.store(bout);
        java.util.Properties temp16 = new java.util.Properties();
        temp16.load(new java.io.ByteArrayInputStream(bout.toByteArray()));
        java.util.Properties temp = temp16;
        return temp;
    }
    ///<summary>
///Parse all mapping files for project.
///</summary>
[JavaThrownExceptions("1;java/lang/Exception;")]
    public virtual com.valvirel.core.metadata.parser.JdoRoot[] parseJdoFiles() {
        // Produces one JdoRoot per mapping file in list order. A single parser is reused, and init
        // resets it before each document is streamed into it through the SAX outputter.
        int count = jdoFileList.size();
        com.valvirel.core.metadata.parser.JdoRoot[] roots = new com.valvirel.core.metadata.parser.JdoRoot[count];
        com.valvirel.core.metadata.parser.MetaDataParser h = new com.valvirel.core.metadata.parser.MetaDataParser();
        org.jdom.output.SAXOutputter so = new org.jdom.output.SAXOutputter(h);
        for (int i = 0; i < count; i++) {
            MdJdoFile mdJdoFile = (MdJdoFile)jdoFileList.get(i);
            h.init("<not a valid filename>");
            so.output(mdJdoFile.getDocument());
            roots[i] = h.getJdoRoot();
        }
        return roots;
    }
private void databaseMetaDataParseComplete() {
        // Runs the task at once on the calling thread.
        java.lang.Runnable r = new MdProject.DatabaseMetaDataParsedTask(this);
        r.run();
    }
private void clearMetaData() {
        modelMetaData = null;
        // The storage manager factory is destroyed before the reference is dropped, so its
        // resources are released and not just forgotten.
        if (smf != null) {
            smf.destroy();
            smf = null;
        }
        metaDataUpToDate = false;
        metaDataError = null;
    }
public virtual bool isMetaDataUpToDate() {
        bool temp = metaDataUpToDate;
        return temp;
    }
public virtual bool isMetaDataCompileBusy() {
        bool temp = metaDataCompileBusy;
        return temp;
    }
    /**
 * Clear all information we have on the database.
 */
public virtual void clearDatabaseMetaData() {
        databaseMetaData = null;
        databaseUpToDate = false;
        databaseMetaDataError = null;
    }
    /**
 * Did we checkParsedDatabase everything on the database on MdClass, etc successfully.
 */
public virtual bool isDatabaseUpToDate() {
        bool temp = databaseUpToDate;
        return temp;
    }
    /**
 * Has the database been parsed.
 */
public virtual bool isDatabaseParsed() {
        // Counts as parsed once databaseMetaData is non-null, even if isDatabaseUpToDate is false.
        bool temp = databaseMetaData != null ? true : false;
        return temp;
    }
public virtual bool isMetaDataCompiled() {
        bool temp = modelMetaData != null && metaDataError == null ? true : false;
        return temp;
    }
public virtual java.lang.Exception getMetaDataError() {
        java.lang.Exception temp = metaDataError;
        return temp;
    }
[JavaThrownExceptions("1;java/lang/Exception;")]
    public virtual void startEngine() {
        // Any running engine is closed first, and metadata is compiled before the properties are
        // built. The parsed mapping roots go into the properties as an object value, not text. If
        // creating the factory throws, pmf stays null and no ENGINE_STARTED event fires.
        stopEngine();
        compileMetaData(true, false);
        logger.info("Engine starting ...");
        long startTime = java.lang.System.currentTimeMillis();
        java.util.Properties props = toProperties();
        props.put("valvirel.jdoMetaData", parseJdoFiles());
        props.put("valvirel.ignore.con.factory.props", "true");
        pmf = new PersistenceManagerFactoryImp(props, getProjectClassLoader());
        int ms = (int)(java.lang.System.currentTimeMillis() - startTime);
        logger.info("Engine started in " + ms + " ms");
        fireProjectEvent(MdProjectEvent.ID_ENGINE_STARTED);
    }
public virtual void stopEngine() {
        // Does nothing when no engine is running, so repeated calls fire ID_ENGINE_STOPPED only
        // once.
        if (pmf != null) {
            pmf.close();
            logger.info("Engine stopped");
            pmf = null;
            fireProjectEvent(MdProjectEvent.ID_ENGINE_STOPPED);
        }
    }
public virtual ValvirelPersistenceManagerFactory getPmf() {
        ValvirelPersistenceManagerFactory temp = pmf;
        return temp;
    }
public virtual com.valvirel.core.metadata.ModelMetaData getJdoMetaData() {
        com.valvirel.core.metadata.ModelMetaData temp = modelMetaData;
        return temp;
    }
public virtual DatabaseMetaData getDatabaseMetaData() {
        DatabaseMetaData temp = databaseMetaData;
        return temp;
    }
[JavaThrownExceptions("1;java/lang/Exception;")]
    public virtual com.valvirel.core.jdbc.JdbcStorageManagerFactory getJdbcStorageManagerFactory() {
        // Compiles metadata only when no storage manager factory exists yet. The innermost factory
        // of the chain is then cast to the JDBC type, and C# throws InvalidCastException if it is
        // another kind.
        if (smf == null) {
            compileMetaData(false, false);
        }
        com.valvirel.core.jdbc.JdbcStorageManagerFactory temp = (com.valvirel.core.jdbc.JdbcStorageManagerFactory)getInnerSmf();
        return temp;
    }
private com.valvirel.core.storagemanager.StorageManagerFactory getInnerSmf() {
        // Follows getInnerStorageManagerFactory until it returns null. Example: for smf A wrapping
        // B, and B wrapping nothing, the result is B. smf must not be null.
        com.valvirel.core.storagemanager.StorageManagerFactory lsmf = smf;
        com.valvirel.core.storagemanager.StorageManagerFactory temp8;
        while (true) {
            com.valvirel.core.storagemanager.StorageManagerFactory tmp = lsmf.getInnerStorageManagerFactory();
            if (tmp == null) {
                temp8 = lsmf;
                break;
            }
            lsmf = tmp;
        }
        com.valvirel.core.storagemanager.StorageManagerFactory temp = temp8;
        return temp;
    }
[JavaThrownExceptions("1;java/lang/Exception;")]
    public virtual com.valvirel.core.jdbc.JdbcConnectionSource getJdbcConnectionSource() {
        // createPool is called on every request, before the connection source is returned.
        com.valvirel.core.jdbc.JdbcStorageManagerFactory sm = getJdbcStorageManagerFactory();
        sm.createPool(getProjectClassLoader());
        com.valvirel.core.jdbc.JdbcConnectionSource temp = sm.getConnectionSource();
        return temp;
    }
[JavaThrownExceptions("1;java/lang/Exception;")]
    public virtual OpenAccess.RT.sql.Connection getJdbcConnection(bool highPriority, bool autoCommit) {
        OpenAccess.RT.sql.Connection temp = getJdbcConnectionSource().getConnection(highPriority, autoCommit);
        return temp;
    }

public virtual void jdoFileChanged() {
        // Both mapping-file notifications fire ID_DIRTY_FLAG without touching the dirty field.
        // That event still clears metaDataUpToDate.
        fireProjectEvent(MdProjectEvent.ID_DIRTY_FLAG);
    }

public virtual void jdoQueryFileChanged() {
        fireProjectEvent(MdProjectEvent.ID_DIRTY_FLAG);
    }

    ///<summary>
/// Add l as a listener.
/// </summary>
public virtual void addMdProjectListener(com.valvirel.core.jdo.tools.workbench.model.MdProjectListener l) {
        listenerList.addListener(l);
    }

    ///<summary>
/// Remove l as a listener.
/// </summary>
public virtual void removeMdProjectListener(com.valvirel.core.jdo.tools.workbench.model.MdProjectListener l) {
        listenerList.removeListener(l);
    }

public virtual void fireProjectEvent(int id) {
        fireProjectEvent(id, null);
    }

public virtual void fireProjectEvent(int id, Object arg) {
        // The up-to-date flags are reset before any listener runs, so listeners already see the
        // model as stale. A single event object carrying arg is shared by all listeners, which are
        // called in listenerList order.
        if (id == MdProjectEvent.ID_PARSED_META_DATA) {
            databaseUpToDate = false;
            metaDataUpToDate = false;
        }
        if (id == MdProjectEvent.ID_DIRTY_FLAG) {
            metaDataUpToDate = false;
        }
        MdProjectEvent e = new MdProjectEvent(this, id);
        e.setArg(arg);
        java.util.Iterator listeners = listenerList.getListeners(
            com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(
                java.lang.Class.FromType(typeof(MdProjectListener))));
        while (listeners.hasNext()) {
            MdProjectListener l = (MdProjectListener)listeners.next();
            l.projectChanged(e);
        }
    }

public virtual bool getUseCache() {
        bool temp = useCache;
        return temp;
    }

public virtual void setUseCache(bool useCache) {
        // Turning the cache off also turns the query cache off. Turning it back on leaves the
        // query cache as it is.
        this.useCache = useCache;
        setDirty(true);
        if (!useCache) {
            setQueryCacheEnabled(false);
        }
    }

public virtual bool isQueryCacheEnabled() {
        bool temp = queryCacheEnabled;
        return temp;
    }

public virtual void setQueryCacheEnabled(bool queryCacheEnabled) {
        this.queryCacheEnabled = queryCacheEnabled;
        setDirty(true);
    }

    /**
 * Query cache size with tokens resolved.
 */
public virtual String getMaxQueriesToCache() {
        // Returns the stored text after token resolution, for example "@qmax@" becomes the value
        // of qmax in tokenProps.
        String temp = resolveToken(maxQueriesToCacheT);
        return temp;
    }

    /**
 * Query cache size with tokens intact.
 */
public virtual String getMaxQueriesToCacheT() {
        String temp = maxQueriesToCacheT;
        return temp;
    }

    /**
 * Query cache size with tokens intact.
 */
public virtual void setMaxQueriesToCacheT(String value) {
        maxQueriesToCacheT = value;
        setDirty(true);
    }

public virtual String getCacheMaxObjects() {
        return resolveToken(cacheMaxObjectsT);
    }

public virtual String getCacheMaxObjectsT() {
        return cacheMaxObjectsT;
    }

public virtual void setCacheMaxObjectsT(String s) {
        cacheMaxObjectsT = s;
    }

public virtual MdValue getCacheListener() {
        // Returns a new value object on each call, with the cluster-transport pick list as
        // suggestions while free text is still allowed. Callers change the setting through
        // setCacheListener, not through this object.
        MdValue temp = new MdClassNameValue(cacheListenerClass);
        temp.setPickList(PickLists.CLUSTER_TRANSPORT);
        temp.setOnlyFromPickList(false);
        MdValue temp19 = temp;
        return temp19;
    }

[JavaThrownExceptions("1;java/lang/Exception;")]
    public virtual void setCacheListener(MdValue v) {
        // Blank or whitespace-only text is stored as null, meaning no listener class.
        cacheListenerClass = v.getText();
        if (cacheListenerClass != null
                && cacheListenerClass.Trim().Length == 0) {
            cacheListenerClass = null;
        }
        createCacheListener();
    }

[JavaThrownExceptions("1;java/lang/Exception;")]
    private void createCacheListener() {
    }

    ///<summary>
/// get() the value of perfProps.
/// </summary>
public virtual java.util.List getPerfPropsList() {
        java.util.List temp = perfProps.getPropertyList();
        return temp;
    }

    ///<summary>
/// get() the value of cacheListenerProps.
/// </summary>
public virtual java.util.List getCachePropsList() {
        java.util.List temp = cacheListenerProps.getPropertyList();
        return temp;
    }

    ///<summary>
/// get() the value of logDownloaderProps.
/// </summary>
public virtual java.util.List getLogDownloaderPropsList() {
        java.util.List temp = logDownloaderProps.getPropertyList();
        return temp;
    }

public virtual String getRemoteAccess() {
        // Joins the protocol strings of entries marked for export at startup, separated by commas.
        // Example: A exported, B not, C exported gives "A,C". With none exported the result is
        // "false". The comma flag is true only before the first entry.
        java.lang.StringBuffer sb = new java.lang.StringBuffer();
        int count = remoteList.size();
        bool comma = true;
        for (int i = 0; i < count; i++) {
            MdRemoteProtocol rac = (MdRemoteProtocol)remoteList.get(i);
            if(rac.isExportOnStartup()) {
                if (comma) {
                    comma = false;
                } else {
                    sb.append(',');
                }
                sb.append(rac.getProtocolStr());
            }
        }
        String str = sb.length() != 0 ? sb.toString() : "false";
        return str;
    }

public virtual bool isAllowRemotePMs() {
        bool temp = allowRemotePMs;
        return temp;
    }

public virtual void setAllowRemotePMs(bool allowRemotePMs) {
        this.allowRemotePMs = allowRemotePMs;
    }

    ///<summary>
/// get() the value of remoteUsername.
/// </summary>
public virtual String getRemoteUsername() {
        String temp = remoteUsername;
        return temp;
    }

    ///<summary>
/// set() the value of remoteUsername.
/// </summary>
public virtual void setRemoteUsername(String remoteUsername) {
        this.remoteUsername = remoteUsername;
    }

    ///<summary>
/// get() the value of remotePassword.
/// </summary>
public virtual String getRemotePassword() {
        String temp = remotePassword;
        return temp;
    }

    ///<summary>
/// set() the value of remotePassword.
/// </summary>
public virtual void setRemotePassword(String remotePassword) {
        this.remotePassword = remotePassword;
    }

public virtual MdValue getRmiRegistryPort() {
        // The MdValue getters here each wrap the stored text in a fresh object with a default text
        // for display, and the setters store getText as it is, without trimming and without
        // marking the project dirty.
        MdValue temp = new MdValueInt(rmiRegistryPort);
        temp.setDefText((new java.lang.Integer(2388)).toString());
        MdValue temp20 = temp;
        return temp20;
    }

public virtual void setRmiRegistryPort(MdValue v) {
        rmiRegistryPort = v.getText();
    }

public virtual MdValue getServerPort() {
        MdValue temp = new MdValueInt(serverPort);
        temp.setDefText("auto");
        MdValue temp21 = temp;
        return temp21;
    }

public virtual void setServerPort(MdValue v) {
        serverPort = v.getText();
    }

public virtual MdValue getDefaultFlushThreshold() {
        MdValue temp = new MdValueInt(defaultFlushThreshold);
        temp.setDefText((new java.lang.Integer(0)).toString());
        MdValue temp22 = temp;
        return temp22;
    }

public virtual void setDefaultFlushThreshold(MdValue v) {
        defaultFlushThreshold = v.getText();
    }

public virtual String getRemoteHost() {
        // Never returns null: an unset host is reported as an empty string.
        String temp = remoteHost != null ? remoteHost : "";
        return temp;
    }

public virtual void setRemoteHost(String remoteHost) {
        // Blank input is stored as null, so getRemoteHost reports it as "".
        if (remoteHost != null
                && remoteHost.Trim().Length == 0) {
            this.remoteHost = null;
        } else {
            this.remoteHost = remoteHost;
        }
    }

public virtual bool isHyperdrive() {
        bool temp = hyperdrive;
        return temp;
    }

public virtual void setHyperdrive(bool hyperdrive) {
        this.hyperdrive = hyperdrive;
    }

public virtual bool hasLoadedClasses() {
        // True when there are no classes at all, or when at least one class has a loaded type
        // (getCls non-null). It is false only when every class lacks one.
        int count = allClasses.size();
        bool temp;
        if (count == 0) {
            temp = true;
        } else {
            temp = false;
            for (int i = 0; i < count; i++) {
                MdClass cls = (MdClass)allClasses.get(i);
                if (cls.getCls() != null) {
                    temp = true;
                    break;
                }
            }
        }
        return temp;
    }

public virtual MetaDataUtils getMdutils() {
        MetaDataUtils temp = mdutils;
        return temp;
    }

public virtual String resolveToken(String token) {
        String temp;
        // Only text at least three characters long that starts and ends with '@' is looked up.
        // Example: "@a@" looks up key "a" and returns its value, or "@a@" unchanged if the key is
        // missing. "@@", null, or any text while tokenProps is null is returned unchanged.
        if (tokenProps == null || token == null) {
            temp = token;
        } else {
            int c = token.Length;
            if (c < 3) {
                temp = token;
            } else if (token[0] == '@' && token[c - 1] == '@') {
                String tok = token.Substring(1, c - 2);
                String val = tokenProps.getProperty(tok);
                temp = (val != null) ? val : token;
            } else {
                temp = token;
            }
        }
        return temp;
    }

public virtual bool isPmpoolEnabled() {
        bool temp = pmpoolEnabled;
        return temp;
    }

public virtual void setPmpoolEnabled(bool pmpoolEnabled) {
        this.pmpoolEnabled = pmpoolEnabled;
    }

public virtual String getPmpoolMaxIdle() {
        String temp = resolveToken(pmpoolMaxIdleT);
        return temp;
    }

public virtual MdValue getPmpoolMaxIdleT() {
        MdValue temp = new MdValue(pmpoolMaxIdleT);
        temp.setDefText((new java.lang.Integer(8)).toString());
        MdValue temp23 = temp;
        return temp23;
    }

/// <summary>
/// null stays null, blank text becomes null, and any other text loses its surrounding whitespace.
/// Example: " 8 " becomes "8".
/// </summary>
private static String trim(String s) {
        String temp;
        if (s == null) {
            temp = s;
        } else {
            s = s.Trim();
            temp = (s.Length == 0) ? null : s;
        }
        return temp;
    }

public virtual void setPmpoolMaxIdleT(MdValue v) {
        // The pool setters trim through trim(), so a cleared field falls back to the default text
        // shown by the getter.
        pmpoolMaxIdleT = trim(v.getText());
    }

public virtual bool isRemotePmpoolEnabled() {
        bool temp = remotePmpoolEnabled;
        return temp;
    }

public virtual void setRemotePmpoolEnabled(bool remotePmpoolEnabled) {
        this.remotePmpoolEnabled = remotePmpoolEnabled;
    }

public virtual String getRemotePmpoolMaxIdle() {
        String temp = resolveToken(remotePmpoolMaxIdleT);
        return temp;
    }

public virtual MdValue getRemotePmpoolMaxIdleT() {
        MdValue temp = new MdValue(remotePmpoolMaxIdleT);
        temp.setDefText((new java.lang.Integer(2)).toString());
        MdValue temp24 = temp;
        return temp24;
    }

public virtual void setRemotePmpoolMaxIdleT(MdValue v) {
        remotePmpoolMaxIdleT = trim(v.getText());
    }

public virtual String getRemotePmpoolMaxActive() {
        String temp = resolveToken(remotePmpoolMaxActiveT);
        return temp;
    }

public virtual MdValue getRemotePmpoolMaxActiveT() {
        MdValue temp = new MdValue(remotePmpoolMaxActiveT);
        temp.setDefText((new java.lang.Integer(5)).toString());
        MdValue temp25 = temp;
        return temp25;
    }

public virtual void setRemotePmpoolMaxActiveT(MdValue v) {
        remotePmpoolMaxActiveT = trim(v.getText());
    }

public virtual java.util.List getClassDiagramList() {
        java.util.List temp = classDiagramList;
        return temp;
    }

public virtual void setClassDiagramList(java.util.List classDiagramList) {
        // Replaces the list reference itself, and isDirty then checks the diagrams of the new
        // list.
        this.classDiagramList = classDiagramList;
    }

public virtual void addClassDiagram(ClassDiagram diagram) {
        classDiagramList.add(diagram);
    }

public virtual void removeClassDiagram(ClassDiagram diagram) {
        classDiagramList.remove(diagram);
    }

public virtual MdValue getDatastoreTxLocking() {
        MdValue temp = new MdValue(datastoreTxLocking);
        temp.setPickList(PickLists.DATASTORE_TX_LOCKING);
        temp.setDefText("LOCKING_FIRST");
        MdValue temp26 = temp;
        return temp26;
    }

public virtual void setDatastoreTxLocking(MdValue v) {
        this.datastoreTxLocking = v.getText();
    }

public virtual MdValue getLogDownloader() {
        MdValue temp = new MdClassNameValue(logDownloaderClass);
        temp.setDefText(java.lang.Class.FromType(typeof(LogDownloader)).getName());
        temp.setOnlyFromPickList(false);
        MdValue temp27 = temp;
        return temp27;
    }

[JavaThrownExceptions("1;java/lang/Exception;")]
    public virtual void setLogDownloader(MdValue v) {
        logDownloaderClass = v.getText();
        if (logDownloaderClass != null
                && logDownloaderClass.Trim().Length == 0) {
            logDownloaderClass = null;
        }
        createLogDownloader();
    }

[JavaThrownExceptions("1;java/lang/Exception;")]
    private void createLogDownloader() {
        // A null class name gives the built-in LogDownloader. Otherwise BeanUtils creates the
        // named class through the project class loader, checked against ValvirelBackgroundTask.
        // The finally block binds the bean even when creation throws, so the set is then bound to
        // null and the exception propagates.
        ValvirelBackgroundTask ret = null;
        try {
            String className = logDownloaderClass;
            if (className == null) {
                ret = new LogDownloader();
            } else {
                ret = (ValvirelBackgroundTask)com.valvirel.core.util.BeanUtils.newInstance(
                    className, getProjectClassLoader(),
                    com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(
                        java.lang.Class.FromType(typeof(ValvirelBackgroundTask))));
            }
        } finally {
            logDownloaderProps.setBean(ret);
        }
    }

public virtual MdValue getMetricSnapshotIntervalMs() {
        MdValue temp = new MdValue(metricSnapshotIntervalMs);
        temp.setDefText((new java.lang.Integer(1000)).toString());
        MdValue temp28 = temp;
        return temp28;
    }

public virtual void setMetricSnapshotIntervalMs(MdValue v) {
        metricSnapshotIntervalMs = v.getText();
    }

public virtual MdValue getMetricStoreCapacity() {
        MdValue temp = new MdValue(metricStoreCapacity);
        temp.setDefText((new java.lang.Integer(3600)).toString());
        MdValue temp29 = temp;
        return temp29;
    }

public virtual void setMetricStoreCapacity(MdValue v) {
        metricStoreCapacity = v.getText();
    }

public virtual java.util.List getUserBaseMetrics() {
        java.util.List temp = userBaseMetrics;
        return temp;
    }

public virtual java.io.File getSrcDir() {
        java.io.File temp = srcDir;
        return temp;
    }

public virtual void setSrcDir(java.io.File srcDir) {
        this.srcDir = srcDir;
    }

public virtual java.util.List getCollectionAndMapFieldsInError() {
        // Reports collection fields without an element type, and map fields missing either the
        // element type or the key type. Fields of other categories are never reported.
        java.util.List classList = getAllClasses();
        java.util.ArrayList result = new java.util.ArrayList();
        for (java.util.Iterator it =
                classList.iterator(); it.hasNext();) {
            MdClass mdClass = (MdClass)it.next();
            java.util.List fieldList = mdClass.getFieldList();
            for (java.util.Iterator fieldIter = fieldList.iterator(); fieldIter.hasNext();) {
                MdField mdField = (MdField)fieldIter.next();
                switch (mdField.getCategory()) {
                    case MdField.CAT_COLLECTION:
                        if (mdField.getElementTypeStr() == null) {
                            result.add(mdField);
                        }
                        break;
                    case MdField.CAT_MAP:
                        if (mdField.getElementTypeStr() == null
                                || mdField.getKeyTypeStr() == null) {
                            result.add(mdField);
                        }
                        break;
                }
            }
        }
        return result;
    }

public virtual java.lang.Exception getDatabaseMetaDataError() {
        java.lang.Exception temp = databaseMetaDataError;
        return temp;
    }

public virtual java.io.File getCurrentQueryDir() {
        java.io.File temp = currentQueryDir;
        return temp;
    }

public virtual void setCurrentQueryDir(java.io.File currentQueryDir) {
        this.currentQueryDir = currentQueryDir;
    }

public virtual MdValue getPmCacheRefType() {
        MdValue temp = new MdValue(pmCacheRefType);
        temp.setPickList(PickLists.PM_CACHE_REF_TYPE);
        temp.setDefText("SOFT");
        MdValue temp30 = temp;
        return temp30;
    }

public virtual void setPmCacheRefType(MdValue v) {
        this.pmCacheRefType = v.getText();
    }

public virtual void addMdDsTypeChangedListener(MdDsTypeChangedListener listener) {
        listenerList.addListener(listener);
    }

public virtual void removeMdDsTypeChangedListener(MdDsTypeChangedListener listener) {
        listenerList.removeListener(listener);
    }

public virtual void dataStoreTypeChanged(MdDsTypeChangedEvent @event) {
        // Forwards the data store's type-change event to this project's own listeners in
        // registration order, and stops as soon as one of them consumes it.
        java.util.Iterator listeners = listenerList.getListeners(
            com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(
                java.lang.Class.FromType(typeof(MdDsTypeChangedListener))));
        while (listeners.hasNext() && !@event.isConsumed()) {
            MdDsTypeChangedListener l = (MdDsTypeChangedListener)listeners.next();
            l.dataStoreTypeChanged(@event);
        }
    }

public virtual java.util.List getExternalizerList() {
        java.util.List temp = externalizerList;
        return temp;
    }

public virtual void addExternalizer(MdExternalizer e) {
        externalizerList.add(e);
        setDirty(true);
    }

public virtual void removeExternalizer(MdExternalizer e) {
        externalizerList.remove(e);
        setDirty(true);
    }

public virtual bool isUpgraded() {
        bool temp = upgraded;
        return temp;
    }

public virtual MdValue getPropFillModeStr() {
        // Builds a fresh value limited to the three fixed labels, with the current mode's label as
        // its text.
        MdValue temp = new MdValue();
        java.util.ArrayList pickList = new java.util.ArrayList(3);
        pickList.add("Minimal");
        pickList.add("Preserve");
        pickList.add("Verbose");
        temp.setPickList(pickList);
        temp.setOnlyFromPickList(true);
        temp.setText(getPropFillModeString());
        MdValue temp31 = temp;
        return temp31;
    }

private String getPropFillModeString() {
        int currentMode = propFillMode;
        String temp;
        // Any mode other than the three known constants is shown as "Preserve".
        switch (currentMode) {
        case PropertySaver.PROP_FILL_MODE_MIN:
            temp = "Minimal";
            break;
        case PropertySaver.PROP_FILL_MODE_KEEP:
            temp = "Preserve";
            break;
        case PropertySaver.PROP_FILL_MODE_VERBOSE:
            temp = "Verbose";
            break;
        default:
            temp = "Preserve";
            break;
        }
        return temp;
    }

public virtual void setPropFillModeStr(MdValue propFillMode) {
        // Marks dirty before parsing. Matching is case-sensitive, so null, "minimal" or any
        // unknown text all select the KEEP mode.
        this.setDirty(true);
        String modeStr = propFillMode.getText();
        setPropFillModeString(modeStr);
    }

private void setPropFillModeString(String text) {
        if (text != null && text.Equals("Minimal")) {
            this.propFillMode = PropertySaver.PROP_FILL_MODE_MIN;
        }
        else if (text != null && text.Equals("Verbose")) {
            this.propFillMode = PropertySaver.PROP_FILL_MODE_VERBOSE;
        }
        else {
            this.propFillMode = PropertySaver.PROP_FILL_MODE_KEEP;
        }
    }

public virtual bool isSplitPropFile() {
        bool temp = splitPropFile;
        return temp;
    }

public virtual void setSplitPropFile(bool splitPropFile) {
        this.splitPropFile = splitPropFile;
        setDirty(true);
    }

private void setSplitPropFileString(String split) {
        // Only the exact text "false" turns splitting off, so null or "False" leave it on.
        this.splitPropFile = (split != null && split.Equals("false"))
                                  ? false : true;
    }

public virtual int getPropFillMode() {
        int temp = propFillMode;
        return temp;
    }

public virtual void setPropFillMode(int propFillMode) {
        this.propFillMode = propFillMode;
    }

[JavaThrownExceptions("1;java/lang/Exception;")]
    public virtual java.util.List getFilePreviewText() {
        // Returns the project properties text first and the workbench text second. When splitting
        // is off the workbench stream is never written, so the second entry is an empty string.
        java.io.ByteArrayOutputStream bout = new java.io.ByteArrayOutputStream(1024);
        java.io.ByteArrayOutputStream bout1 = new java.io.ByteArrayOutputStream(1024);
        saveProps(bout, bout1);
        String project = com.ms.vjsharp.lang.StringImpl.createString(bout.toByteArray());
        String workbench = com.ms.vjsharp.lang.StringImpl.createString(bout1.toByteArray());
        java.util.ArrayList temp = new java.util.ArrayList(2);
        temp.add(project);
        temp.add(workbench);
        return temp;
    }

[JavaThrownExceptions("1;java/lang/Exception;")]
    private void saveProps(java.io.OutputStream prOut, java.io.OutputStream wbOut) {
        PropertySaver pr = new PropertySaver();
        pr.setMode(propFillMode);
        // Existing file contents are loaded first, so the saver starts from what is on disk before
        // this project's settings are applied in the chosen fill mode.
        if (file != null && file.exists()) {
            pr.load(new java.io.FileInputStream(file));
        }
        PropertySaver wb = null;
        // When splitting, the workbench keys and marker comments are removed from the project
        // saver by wildcard, and a separate saver collects the workbench part. Without splitting,
        // both roles use the same saver.
        if (splitPropFile) {
            wb = new PropertySaver();
            wb.setMode(propFillMode);
            pr.removePropertyWild("valvirel.workbench");
            pr.removePropertyWild("# Workbench ");
            pr.removePropertyWild("# "
                            + com.valvirel.core.product.Product.get().getName()
                            + " Class Diagrams");
        } else {
            wb = pr;
        }
        saveProps(pr, wb, false);
        pr.store(prOut);
        if (splitPropFile) {
            wb.store(wbOut);
        }
    }

public virtual MdExternalizer getDefaultExternalizer(String type) {
        // Returns the first externalizer whose type name equals the given text, or null when none
        // matches.
        for (int i = 0, c = externalizerList.size(); i < c; i++) {
            MdExternalizer e = (MdExternalizer)externalizerList.get(i);
            if (e.getTypeName() == type) {
                return e;
            }
        }
        return null;
    }

public virtual bool isVds() {
        // False while no data store has been set.
        bool temp = dataStore != null && dataStore.isVds();
        return temp;
    }

public virtual MdProject getMdProject() {
        MdProject temp = this;
        return temp;
    }

public virtual java.util.List getRemoteList() {
        java.util.List temp = remoteList;
        return temp;
    }

public virtual java.util.List getTypeMappings() {
        // Both type-mapping getters delegate to the data store and require it to be set.
        java.util.List temp = dataStore.getTypeMappings();
        return temp;
    }
    
    public virtual java.util.List getJavaTypeMappings()
    {
        java.util.List temp = dataStore.getJavaTypeMappings();
        return temp;
    }

    [JavaInterfaces("1;java/util/Comparator;")]
    [JavaFlags(32)]
    [InnerAttribute()]
    public class QNameComparator : java.util.Comparator {
        [@EditorBrowsable(EditorBrowsableState.Never)]
        [JavaFlags(32770)]
        private MdProject project;

        public virtual int compare(Object o1, Object o2) {
            MdClassOrInterface first = (MdClassOrInterface)o1;
            MdClassOrInterface second = (MdClassOrInterface)o2;
            int temp = String.CompareOrdinal(first.getQName(), second.getQName());
            return temp;
        }

        public QNameComparator(MdProject project) {
            this.project = project;
        }
    }

    [JavaFlags(32)]
    [JavaInterfaces("1;java/lang/Runnable;")]
    [InnerAttribute()]
    public class DatabaseMetaDataParsedTask : java.lang.Runnable {
        [@EditorBrowsable(EditorBrowsableState.Never)]
        [JavaFlags(32770)]
        private MdProject project;

        public virtual void run() {
            // databaseUpToDate is set only when metadata was actually parsed. The possibly null
            // metadata is still published to MdClass, and ID_PARSED_DATABASE fires in both cases.
            if (project.databaseMetaData != null) {
                project.databaseUpToDate = true;
            }
            MdClass.setDatabaseMetaData(project.databaseMetaData);
            project.fireProjectEvent(MdProjectEvent.ID_PARSED_DATABASE);
        }

        public DatabaseMetaDataParsedTask(MdProject project) {
            this.project = project;
        }
    }

    [JavaInterfaces("1;java/lang/Runnable;")]
    [JavaFlags(32)]
    [InnerAttribute()]
    public class MetaDataCompiledTask : java.lang.Runnable {
        [@EditorBrowsable(EditorBrowsableState.Never)]
        [JavaFlags(32770)]
        private MdProject project;

        public virtual void run() {
            // The up-to-date flag is set first. Each class then gets its compiled ClassMetaData,
            // or null when no model exists or the model lacks the class. A project event fires
            // last.
            project.metaDataUpToDate = true;
            java.util.List classList = project.allClasses;
            for (int i = 0, count = classList.size(); i < count; i++) {
                MdClass mdClass = (MdClass)classList.get(i);
                ClassMetaData cmd = (project.modelMetaData != null)
                    ? project.modelMetaData.getClassMetaData(mdClass.getQName())
                    : null;
                mdClass.setClassMetaData(cmd, true);
            }
            project.fireProjectEvent(2);
        }

        public MetaDataCompiledTask(MdProject project) {
            this.project = project;
        }
    }
}
}
