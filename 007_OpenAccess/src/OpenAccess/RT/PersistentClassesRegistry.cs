/*
 * Keeps a process-wide table of metadata for persistence-capable classes in static maps: field
 * names, field types, field flags, persistence-capable superclass and a prototype instance.
 * Classes enter through registerClass; the Type overload converts its arguments to odbc.Class and
 * forwards to the main overload. The main overload stores a Meta entry and, when the class carries
 * PersistentAttribute, an alias. Lookups go through the single instance from getInstance and throw
 * for unregistered classes, and instance creation is delegated to the registered prototype.
 */
namespace OpenAccess.RT
{
  using System;
  using System.Reflection;

  using odbc = OpenAccess.Reflect;

  using OpenAccess.SPI.dataobjects;

  [System.CLSCompliant(false)]
  public class PersistentClassesRegistry
  {
    /// <summary>
    /// Static, so shared by every caller; registering a class again under an equal key replaces its
    /// earlier Meta.
    /// </summary>
    private static java.util.Map registeredClasses = new java.util.HashMap(250);

    private static PersistentClassesRegistry theRegistry = new PersistentClassesRegistry();

    /// <summary>
    /// Maps an alias, either the attribute's Alias value or the simple class name, to the full
    /// class name; filled only for classes carrying PersistentAttribute.
    /// </summary>
    private static java.util.Map alias2ClassName = new java.util.HashMap(250);


    /// <summary>
    /// Private, so outside code reaches the registry only through getInstance.
    /// </summary>
    private PersistentClassesRegistry()
    {
    }


    /** Dies liefert den einzigen Eintrag im registry.
    */
    public static PersistentClassesRegistry getInstance() {
      return theRegistry;
    }


    public virtual string[] getFieldNames(odbc.Class pcClass) {
      // Returns only the fields declared by the class itself; getAllFieldNames adds inherited
      // ones.
      Meta meta = getMeta(pcClass);
      return meta.getFieldNames();
    }


    public virtual string[] getAllFieldNames(odbc.Class pcClass) {
      Meta meta = getMeta(pcClass);
      // Passes this registry so Meta can walk the superclass chain through it; the combined array
      // is cached in Meta after the first call.
      return meta.getAllFieldNames(this);
    }


    public virtual object newObjectIdInstance(odbc.Class pcClass, string str) {
      // The prototype builds the identity object from the string; null when the class was
      // registered without a prototype.
      Meta meta = getMeta(pcClass);
      PersistenceCapable pc = meta.getPC();
      return pc == null ? null : pc.OpenAccessEnhancedNewObjectIdInstance(str);
    }


    public virtual object newObjectIdInstance(odbc.Class pcClass) {
      Meta meta = getMeta(pcClass);
      PersistenceCapable pc = meta.getPC();
      return pc == null ? null : pc.OpenAccessEnhancedNewObjectIdInstance();
    }


    public virtual odbc.Class[] getFieldTypes(odbc.Class pcClass) {
      Meta meta = getMeta(pcClass);
      return meta.getFieldTypes();
    }


    public virtual sbyte[] getFieldFlags(odbc.Class pcClass) {
      Meta meta = getMeta(pcClass);
      return meta.getFieldFlags();
    }


    public virtual odbc.Class getPersistenceCapableSuperclass(odbc.Class pcClass) {
      Meta meta = getMeta(pcClass);
      return meta.getPersistenceCapableSuperclass();
    }


    /// <summary>
    /// The prototype acts as a factory for a new instance bound to the given StateManager, or null
    /// when no prototype was registered.
    /// </summary>
    public virtual PersistenceCapable newInstance(odbc.Class pcClass, StateManager sm) {
      Meta meta = getMeta(pcClass);
      PersistenceCapable pc = meta.getPC();
      return pc == null ? null : pc.OpenAccessEnhancedNewInstance(sm);
    }


    public virtual PersistenceCapable newInstance(odbc.Class pcClass, StateManager sm, object oid) {
      Meta meta = getMeta(pcClass);
      PersistenceCapable pc = meta.getPC();
      return pc == null ? null : pc.OpenAccessEnhancedNewInstance(sm, oid);
    }



    public static void registerClass(
      Type _pcClass, 
      string[] fieldNames,
      Type[] _fieldTypes, 
      sbyte[] fieldFlags, 
      Type _persistenceCapableSuperclass, 
      PersistenceCapable pc) 
    {
      // A null superclass type stays null, marking a class without a persistence-capable
      // superclass; field types are converted one by one, keeping their order aligned with
      // fieldNames.
      odbc.Class pcClass = ClassHelper.FromType(_pcClass);
      odbc.Class persistenceCapableSuperclass =
        _persistenceCapableSuperclass != null ?
        ClassHelper.FromType(_persistenceCapableSuperclass)
        : null;
      odbc.Class[] fieldTypes = new odbc.Class[_fieldTypes.Length];
      for(int i = 0; i < fieldTypes.Length; i++) {
        fieldTypes[i] = ClassHelper.FromType(_fieldTypes[i]);
      }

      registerClass(pcClass, fieldNames, fieldTypes, fieldFlags, persistenceCapableSuperclass, pc);
    }


    public static void registerClass
    (
      odbc.Class pcClass, // the .NET class object for the persistence capable class

      string[] fieldNames, // names of persistent fields,
                           // does NOT include those fields declared in a persistence capable superclass

      odbc.Class[] fieldTypes,

      sbyte[] fieldFlags,

      odbc.Class persistenceCapableSuperclass,

      PersistenceCapable pc // the "prototype" persistence capable object
    )
    {
      // Rejected before anything is stored, since the class is the map key.
      if(pcClass == null) throw new java.lang.NullPointerException();
      Meta meta = new Meta(
        fieldNames,
        fieldTypes,
        fieldFlags,
        persistenceCapableSuperclass,
        pc
      );
      // Stored before the alias lookup, so if that lookup throws, the metadata stays registered
      // without an alias.
      registeredClasses.put(pcClass, meta);

      Type javaAttributeClass = null;
      // The attribute type is located by name on every registration; a failed lookup is rethrown
      // as an internal error.
      try {
        javaAttributeClass = ClassHelper.forName(
          "OpenAccess.PersistentAttribute").ToType();
      }
      catch(java.lang.ClassNotFoundException e) {
        throw Helper.exc("Internal error: class PersistentAttribute not found.", e);
      }
      // Only attributes declared directly on the class count, because inherit is false, so a
      // subclass does not take over its base class's alias.
      object[] javaAttributeInstances = pcClass.ToType().GetCustomAttributes(
        javaAttributeClass, false);
      if (javaAttributeInstances != null && javaAttributeInstances.Length > 0) {
        // The Alias property is read through its getter by reflection, and only the first
        // attribute instance is used.
        MethodInfo getAlias = javaAttributeClass.GetMethod("get_Alias");
        string aliasString = (string) getAlias.Invoke(
          javaAttributeInstances[0], new object[0]);
        if (aliasString != null) {
          alias2ClassName.put(aliasString, pcClass.getName());
        } else {
          // Without an explicit alias the simple name is used: for Shop.Model.Order the last dot
          // is at index 10, so the substring from 11 gives Order; with no dot LastIndexOf returns
          // -1 and the whole name is kept.
          int lastIndexOfDot = pcClass.getName().LastIndexOf('.');
          alias2ClassName.put(pcClass.getName().Substring(lastIndexOfDot+1), pcClass.getName());
        }
      }
    }

    /// <summary>
    /// Returns the full class name registered for an alias, or the argument unchanged when it is
    /// not a known alias, so full names pass straight through.
    /// </summary>
    public static string ResolveAlias(string aliasOrRealName) {
      string className = (string) alias2ClassName.get(aliasOrRealName);
      return className == null ? aliasOrRealName : className;
    }


    public virtual java.util.Collection getRegisteredClasses()
    {
      // A read-only view over the key set rather than a copy, so classes registered later show up
      // in it.
      return java.util.Collections.unmodifiableCollection(registeredClasses.keySet());
    }
    

    /// <summary>
    /// Shared lookup for every instance method; an unregistered class raises the exception built by
    /// Helper.exc instead of returning null.
    /// </summary>
    private static Meta getMeta(odbc.Class pcClass)
    {
      Meta m = (Meta)registeredClasses.get(pcClass);
      if(m == null) throw Helper.exc("No metadata has been registered for class "+pcClass.getName()
      +
      ". (This usually indicates, that either this class is not declared persistent or it is declared persistent but not enhanced.)"
      , null);
      return m;
    }


    public static void registerAuthorizedStateManagerClass(odbc.Class smClass) {
    }


    public static void checkAuthorizedStateManager(StateManager sm)
    {
    }


    /// <summary>
    /// Per-class record; allFieldNames starts null and is filled lazily by getAllFieldNames.
    /// </summary>
    public class Meta {
      public string[] fieldNames;
      public odbc.Class[] fieldTypes;
      public sbyte[] fieldFlags;
      public string[] allFieldNames;
      public odbc.Class persistenceCapableSuperclass;
      public PersistenceCapable pc;


      public Meta(string[] fieldNames, odbc.Class[] fieldTypes,
      sbyte[] fieldFlags, odbc.Class persistenceCapableSuperclass, PersistenceCapable pc) {
        this.fieldNames = fieldNames;
        this.fieldTypes = fieldTypes;
        this.fieldFlags = fieldFlags;
        this.persistenceCapableSuperclass = persistenceCapableSuperclass;
        this.pc = pc;
      }


      public virtual string[] getFieldNames() {
        return fieldNames;
      }


      public virtual odbc.Class[] getFieldTypes() {
        return fieldTypes;
      }


      public virtual sbyte[] getFieldFlags() {
        return fieldFlags;
      }


      /// <summary>
      /// Superclass fields come first, then the class's own: with superclass fields [id, name] and
      /// own [price] the result is [id, name, price]. The recursion runs through the registry, so
      /// every class up the chain must be registered or getMeta throws. The result is cached once;
      /// without a superclass the cache holds the same array as fieldNames.
      /// </summary>
      public virtual string[] getAllFieldNames(PersistentClassesRegistry reg) 
      {
        if(allFieldNames == null) {
          if(persistenceCapableSuperclass != null) {
            string[] superFieldNames = reg.getAllFieldNames(persistenceCapableSuperclass);

            int n1 = superFieldNames.Length;
            int n2 = fieldNames.Length;
            string[] tmp = new String[n1 + n2];
            for(int i = 0;   i < n1; i++) tmp[i] = superFieldNames[i];
            for(int i = 0;   i < n2; i++) tmp[i+n1] = fieldNames[i];
            allFieldNames = tmp;
          } else {
            allFieldNames = fieldNames;
          }
        }
        return allFieldNames;
      }


      public virtual odbc.Class getPersistenceCapableSuperclass()
      {
        return persistenceCapableSuperclass;
      }


      public virtual PersistenceCapable getPC()
      {
        return pc;
      }

      public override string ToString()
      {
        // Names the runtime class of the prototype, or null when none was registered.
        return "Meta-"+(pc == null ? "null" : com.ms.vjsharp.lang.ObjectImpl.getClass(pc).getName());
      }

    }
  }
}
