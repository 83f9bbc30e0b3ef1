using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Security.Policy;
using OpenAccess;
using OpenAccess.RT;
using ZenreTra.Sdk.Addin.VSAddin;
using ZenreTra.Sdk.Addin.Model;

namespace ZenreTra.Sdk.Addin.Core
{
  /// <summary>
  /// Provides the metadata of the objects available in the ObjectAccess Application Domain.
  /// Returns a proxy of objects not in the Application Domain.
  /// </summary>
  [Serializable]
  internal class DesignTimeHelper
  {
    /// <summary>
    /// Joins the names of a flattened struct path, e.g. a property Address whose struct holds Zip
    /// becomes the property "Address:Zip".
    /// </summary>
    private const string SEP = ":";  // nested type separator
    /// <summary>
    /// Set by Initialize only for ReadProjects and cleared at its end, so the IDE's automation
    /// object is not serialized along when this helper is copied into the helper domain.
    /// </summary>
    private EnvDTE._DTE myDTE;
    /// <summary>
    /// Full name of the project globals variable that marks a project as enhanced; read by
    /// ReadProjects.
    /// </summary>
    private string propertyEnhancing;
    /// <summary>Each project's { output file, enhancing, referenced files }, see ReadProjects.</summary>
    private ArrayList projects;
    /// <summary>
    /// The IDE's domain; an AppDomain reaches the helper domain as a reference, so ReturnResult's
    /// callbacks run back in the IDE's domain.
    /// </summary>
    private AppDomain parentDomain;
    /// <summary>
    /// The builders are kept out of serialization; they are created and used only by CreateTypes in
    /// the IDE's domain.
    /// </summary>
    [NonSerialized]
    private AssemblyBuilder assembly;
    [NonSerialized]
    private ModuleBuilder module;
    /// <summary>
    /// Descriptions delivered by ProvideResult1 during DoWork and turned into types by Initialize
    /// right after; static because the callback lands in a static method.
    /// </summary>
    private static ArrayList retVal;
    /// <summary>
    /// All three caches are refilled by one Initialize run: the types by CreateTypes, the name
    /// lists by ProvideResult2 and ProvideResult3.
    /// </summary>
    private static IDictionary cachedCreatedTypes;
    private static ArrayList cachedHelperTypeNames;
    private static ArrayList cachedWebMethods;
    /// <summary>
    /// Pair types by their "Pair#key#value" name; an instance field, so each Initialize run starts
    /// with an empty map matching its new dynamic module.
    /// </summary>
    private Hashtable name2PairInstanceGetter = new Hashtable();
    /// <summary>
    /// Wrapper da Class.forName
    /// </summary>
    private Type ClassForName(string name)
    {
      return ClassHelper.forName(name).ToType();
    }

    public static IDictionary GetProxyTypes()
    {
      // Because && short-circuits, TryCache is skipped while the cache is empty, so the first
      // build records no timestamps; the next call then sees a count mismatch, builds once more
      // and stores them. The map holds name to object[] { created Type, is value type }.
      if (cachedCreatedTypes != null && TryCache()) return cachedCreatedTypes;
      Initialize();
      return cachedCreatedTypes;
    }

    public static string[] GetHelperTypeNames()
    {
      // The getters share lastTimestamps: whichever one first sees a change rebuilds all three
      // caches, and the others then find the timestamps current.
      if (cachedHelperTypeNames != null && TryCache()) return (string[])cachedHelperTypeNames.ToArray(typeof(string));
      Initialize();
      // Null when Initialize returned without an IDE and no earlier run filled the list.
      if (cachedHelperTypeNames == null) return null;
      return (string[])cachedHelperTypeNames.ToArray(typeof(string));
    }

    /// <summary>The web methods ("Type.Method") of the solution's binaries.</summary>
    public static ArrayList GetWebMethods()
    {
      // A copy is returned, so callers cannot change the cached list.
      if (cachedWebMethods != null && TryCache()) return new ArrayList(cachedWebMethods);
      Initialize();
      return cachedWebMethods == null ? null : new ArrayList(cachedWebMethods);
    }

    private static void Initialize()
    {
      // Without an IDE there is nothing to read; the caches keep their earlier values.
      if (BaseAddin.GetDTE() == null) return;
      AppDomainSetup setup = new AppDomainSetup();

      setup.LoaderOptimization = LoaderOptimization.SingleDomain;
      // the add-in's folder (its file path: a CodeBase URL is a path only on Windows, as "file:\")
      string baseString = Path.GetDirectoryName(typeof(DesignTimeHelper).Assembly.Location);
      string tempDir = baseString.Replace(@"file:\", "");
      // The helper domain resolves its assemblies from the add-in's folder and shares the IDE
      // domain's configuration file.
      setup.ApplicationBase = tempDir;
      setup.ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;

      AppDomain helperDomain = null;
      try
      {
        helperDomain = AppDomain.CreateDomain("ZenreTra.Sdk.Addin.Enhancer", null, setup);
      }
      catch (Exception)
      {
        throw;
      }
      DesignTimeHelper myDesignTimeHelper = null;
      try
      {
        // The helper is filled in this domain; DoCallBack then serializes it into the helper
        // domain and runs DoWork on that copy. Fields set there do not flow back, only the three
        // callbacks do.
        myDesignTimeHelper = new DesignTimeHelper();
        myDesignTimeHelper.myDTE = BaseAddin.GetDTE();
        myDesignTimeHelper.propertyEnhancing = BaseAddin.TheAddin.GetProjectExtenderPropertyFullname("Enhancing");
        myDesignTimeHelper.parentDomain = AppDomain.CurrentDomain;
        // Must run before DoCallBack: it needs myDTE, fills projects and clears myDTE before the
        // helper is serialized.
        myDesignTimeHelper.ReadProjects();
        helperDomain.DoCallBack(new CrossAppDomainDelegate(myDesignTimeHelper.DoWork));
      }
      catch (Exception)
      {
        throw;
      }
      finally
      {
        // In finally, so the helper domain and the target assemblies loaded into it are unloaded
        // even when DoWork throws.
        AppDomain.Unload(helperDomain);
      }
      // DoCallBack returns only after DoWork and its callbacks have finished, so retVal is set
      // here; the types are built in this domain.
      cachedCreatedTypes = myDesignTimeHelper.CreateTypes(retVal);
    }

    /// <summary>
    /// Last seen write time per output or referenced file path; replaced as a whole whenever
    /// TryCache finds a difference.
    /// </summary>
    private static Hashtable lastTimestamps = new Hashtable();

    private static bool TryCache()
    {
      // Without an IDE the cache counts as stale, and the caller's Initialize then returns at
      // once.
      if (BaseAddin.GetDTE() == null) return false;
      VASolution solution = VASolution.GetSolution((EnvDTE._DTE)BaseAddin.GetDTE());
      Hashtable timestamps = new Hashtable();
      // A project whose path lookup throws is skipped together with its references.
      foreach (EnvDTE.Project p in solution.DteSolution.Projects)
      {
        VAProject va = solution.GetProject(p);
        if (va.DteProject.Globals != null)
        {
          try
          {
            string path = va.GetProjectProperty("FullPath");
            string outPath = (string)p.ConfigurationManager.ActiveConfiguration.Properties.Item("OutputPath").Value;
            string binary = va.GetProjectProperty("OutputFileName");
            // Plain concatenation, e.g. FullPath C:\p\, OutputPath bin\Debug\ and a.dll give
            // C:\p\bin\Debug\a.dll.
            string pathToBinary = path + outPath + binary;
            timestamps[pathToBinary] = new FileInfo(pathToBinary).LastWriteTime;
          }
          catch { continue; }
          foreach (string assmPath in BuildEventHandler.GetReferencedAssemblies(va))
          {
            if (assmPath != null) timestamps[assmPath] = new FileInfo(assmPath).LastWriteTime;
          }

        }
      }

      // Stale when the number of paths changed, an old path is gone or any time differs. Example:
      // the same two paths with one rebuilt binary give equal counts but a new time, so the new
      // map replaces the old one. An unchanged solution leaves lastTimestamps as it was.
      bool cacheOutOfDate = false;
      {
        // find out if a source timestamp has changed
        if (lastTimestamps.Count != timestamps.Count)
          cacheOutOfDate = true;
        else
        {
          IDictionaryEnumerator e = lastTimestamps.GetEnumerator();
          while (e.MoveNext())
          {
            object ts = timestamps[e.Key];
            // With equal counts, a missing key means one path was swapped for another.
            if (ts == null) { cacheOutOfDate = true; break; }
            if (!((DateTime)ts).Equals((DateTime)e.Value))
            {
              cacheOutOfDate = true;
              break;
            }
          }
        }
        if (cacheOutOfDate)
          lastTimestamps = timestamps;
      }
      return !cacheOutOfDate;
    }

    /// <summary>
    /// Reads the solution in the IDE's domain: for each project its output file, whether it is
    /// enhanced and the files it references. Only these paths go to the helper domain, the IDE's
    /// objects stay in their own.
    /// </summary>
    private void ReadProjects()
    {
      // Each entry is object[] { output path, enhanced flag, ArrayList of reference paths };
      // DoWork reads them by these positions.
      projects = new ArrayList();
      VASolution solution = VASolution.GetSolution(myDTE);

      foreach (EnvDTE.Project p in solution.DteSolution.Projects)
      {
        VAProject va = solution.GetProject(p);
        // Projects without Globals are left out.
        if (p.Globals != null)
        {
          // is the target assembly enhanced?
          bool enhancing = false;
          enhancing = p.Globals.get_VariableExists(propertyEnhancing) && Boolean.Parse((string)p.Globals[propertyEnhancing]);

          if (!enhancing)
          {
            try
            {
              // Fallback to a second globals variable; a missing or unparsable value leaves
              // enhancing false.
              enhancing = p.Globals.get_VariableExists("Valvirel.Enhancing") && Boolean.Parse((string)p.Globals["Valvirel.Enhancing"]);
            }
            catch (Exception)
            {
            }
          }

          string pathToBinary;
          try
          {
            string path = va.GetProjectProperty("FullPath");
            string outPath = (string)p.ConfigurationManager.ActiveConfiguration.Properties.Item("OutputPath").Value;
            string binary = va.GetProjectProperty("OutputFileName");
            pathToBinary = path + outPath + binary;
          }
          catch { continue; }

          ArrayList references = new ArrayList();
          foreach (string assmPath in BuildEventHandler.GetReferencedAssemblies(va))
          {
            if (assmPath != null && !assmPath.EndsWith("OpenAccess.Runtime.20.dll") // these libraries are already loaded
              && !assmPath.EndsWith("OpenAccess.20.dll") // these libraries are already loaded
              )
            {
              references.Add(assmPath);
            }
          }
          // Only strings, a bool and an ArrayList of strings go into the entry, so the list
          // crosses into the helper domain by serialization.
          projects.Add(new object[] { pathToBinary, enhancing, references });
        }
      }
      // the IDE's objects do not cross into the helper domain
      myDTE = null;
    }

    /// <summary>
    /// Called in the context of the isolated AppDomain that holds the loaded target assemblies and
    /// processes all targets. 
    /// </summary>
    public void DoWork()
    {
      // assemblies gathers enhanced outputs plus every reference and is searched for persistent
      // classes; contexts gathers every loadable output and is searched for scope providers and
      // web methods.
      ArrayList descriptions = new ArrayList();
      ArrayList assemblies = new ArrayList();
      ArrayList contexts = new ArrayList();
      ArrayList helperTypeNames = new ArrayList();
      ArrayList webMethods = new ArrayList();
      foreach (object[] project in projects)
      {
        string pathToBinary = (string)project[0];
        bool enhancing = (bool)project[1];

        // load schema assembly
        Assembly schemaAssem = null;
        try
        {
          // An output that cannot be loaded is skipped; a failing reference load below is not
          // caught and ends DoWork, and with it Initialize.
          schemaAssem = Assembly.LoadFrom(pathToBinary);
        }
        catch { continue; }

        // Contains keeps each Assembly once, e.g. a library referenced by two projects.
        if (enhancing && !assemblies.Contains(schemaAssem))
          assemblies.Add(schemaAssem);
        if (!contexts.Contains(schemaAssem)) contexts.Add(schemaAssem);

        // add assemblies for class definition lookup
        foreach (string assmPath in (ArrayList)project[2])
        {
          Assembly referencedAssm = Assembly.LoadFrom(assmPath);
          if (!assemblies.Contains(referencedAssm))
            assemblies.Add(referencedAssm);
        }
      }

      foreach (Assembly assembly in assemblies) // get all non-schema assemblies
      {
        // Only assemblies that carry the enhanced attribute contribute, and in them only
        // persistent types.
        if (IsEnhanced(assembly)) // enhanced classes
        {
          Type[] types = null;
          try
          {
            types = assembly.GetTypes();
          }
          catch (Exception)
          {
            throw;
          }
          foreach (Type type in types)
          {
            if (IsPersistent(type))
            {
              descriptions.Add(GenerateProxy(type));
            }
          }
        }
      }
      foreach (Assembly context in contexts)
      {
        Type[] ctypes = null;
        try
        {
          ctypes = context.GetTypes();
        }
        catch (Exception)
        {
          throw;
        }
        foreach (Type ctype in ctypes) // context, e.g. our schema context
        {
          // Types that implement an interface found by the name IObjectScopeProvider and are not
          // persistent themselves.
          if (!IsPersistent(ctype)
            && ctype.GetInterface("IObjectScopeProvider") != null
            )
          {
            helperTypeNames.Add(ctype.FullName);
          }
          // methods a web service offers (WebMethodAttribute, matched by name)
          foreach (MethodInfo method in ctype.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly))
          {
            foreach (object attribute in method.GetCustomAttributes(false))
            {
              // Matched by simple type name, so no reference to the web services library is
              // needed; DeclaredOnly keeps a subclass from listing its base's methods again.
              if (attribute.GetType().Name == "WebMethodAttribute")
                webMethods.Add(ctype.FullName + "." + method.Name);
            }
          }
        }
      }
      // Each call crosses back once and sets one static field in the IDE's domain.
      ReturnResult("ProvideResult1", descriptions);
      ReturnResult("ProvideResult2", helperTypeNames);
      ReturnResult("ProvideResult3", webMethods);
    }

    private bool IsEnhanced(Assembly asm)
    {
      // Compared by full name, so an attribute type loaded from another copy of the library still
      // counts.
      string enhancedAttributeName = typeof(EnhancedAttribute).FullName;
      object[] objs = asm.GetCustomAttributes(false);
      foreach (object o in objs)
      {
        if (o.GetType().FullName == enhancedAttributeName)
          return true;
      }
      return false;
    }

    private bool IsPersistent(Type t)
    {
      string enhancedAttributeName = typeof(PersistentAttribute).FullName;
      object[] objs = t.GetCustomAttributes(false);
      foreach (object o in objs)
      {
        if (o.GetType().FullName == enhancedAttributeName)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Construct a container for the result of a remote processing and issue a callback
    /// to the component's creating AppDomain to pass the result. 
    /// </summary>
    /// <param name="methodName">The name of the (static) method in this class to be invoked.
    /// The method must accept one parameter of type Object.</param>
    /// <param name="result">The result object.</param>
    private void ReturnResult(string methodName, ArrayList result)
    {
      // The container carries the result and the static method's type and name;
      // parentDomain.DoCallBack runs its delegate in the IDE's domain.
      ResultContainer container = new ResultContainer(result, GetType().FullName, methodName);
      parentDomain.DoCallBack(container.GetDelegate());
    }

    /// <summary>
    /// Get and store canned result object.  Must be static to be compatible with
    /// the ResultContainer's call back mechanism. 
    /// </summary>
    /// <param name="result">The result object.</param>
    public static void ProvideResult1(object result)
    {
      // Static fields exist once per AppDomain; this runs in the IDE's domain, so it sets the copy
      // Initialize reads, not the helper domain's.
      retVal = (ArrayList)result;
    }

    /// <summary>
    /// Get and store canned result object.  Must be static to be compatible with
    /// the ResultContainer's call back mechanism. 
    /// </summary>
    /// <param name="result">The result object.</param>
    public static void ProvideResult2(object result)
    {
      cachedHelperTypeNames = (ArrayList)result;
    }

    /// <summary>
    /// Store the web methods found in the other domain.  Must be static to be compatible with
    /// the ResultContainer's call back mechanism.
    /// </summary>
    /// <param name="result">The result object.</param>
    public static void ProvideResult3(object result)
    {
      cachedWebMethods = (ArrayList)result;
    }

    private void StartNewAssembly()
    {
      AssemblyName an = new AssemblyName();
      an.Name = "tempAsm";
      // Run-only dynamic assembly; each CreateTypes call makes a new one, so types from earlier
      // builds stay in their own assembly.
      assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(an, AssemblyBuilderAccess.Run);
      module = assembly.DefineDynamicModule("tempAsm");
    }

    private IDictionary CreateTypes(ArrayList descriptions)
    {
      // Mined what we need from the descriptions
      int n = descriptions.Count;
      // All maps are keyed by the full type name from the description.
      Hashtable name2type = new Hashtable(n);    //  TypeName ==> (TypeBuilder)Type
      Hashtable name2description = new Hashtable(n);     //  TypeName ==> TypeDescription
      Hashtable name2ctor = new Hashtable(n);    //  TypeName ==> ConstructorInfo
      Hashtable name2instanceGetter = new Hashtable(n);   // TypeName ==> MethodInfo
      Hashtable name2valueType = new Hashtable(n);    //  TypeName ==> bool (is value type)

      StartNewAssembly();

      // First pass through the type descriptions
      // construct classes with a default constructor
      //  and store all of the new types in the maps
      Type[] argTypes = new Type[0];

      // Each proxy gets [Persistent] through its parameterless constructor, so an attribute check
      // like IsPersistent accepts it.
      ConstructorInfo ttctor = typeof(PersistentAttribute).GetConstructor(argTypes);
      // Every type and its singleton getter are defined before any property, so a property can
      // refer to any proxy whatever the order of the descriptions.
      foreach (TypeDescription td in descriptions)
      {
        string className = td.Name;
        name2description[className] = td;
        TypeBuilder tb = module.DefineType(className);
        // Set PersistentAttribute
        CustomAttributeBuilder builder = new CustomAttributeBuilder(
          ttctor,
          new object[] { });
        tb.SetCustomAttribute(builder);
        name2valueType[className] = td.IsValueType;
        ConstructorInfo ci = tb.DefineDefaultConstructor(MethodAttributes.Public);
        name2ctor[className] = ci;
        name2type[className] = tb;
        name2instanceGetter[className] = CreateInstanceGetter(tb, ci);
      }

      // Second pass through the type descriptions:
      //  Provide a getter method for each property
      //  The property always returns a dummy value of the proper type.
      foreach (DictionaryEntry nameAndTypeBuilder in name2type)
      {
        TypeBuilder tb = (TypeBuilder)nameAndTypeBuilder.Value;
        TypeDescription td = (TypeDescription)name2description[nameAndTypeBuilder.Key];
        foreach (PropertyDescription pd in td.Properties)
        {
          // A TypeBuilder is a Type; null when the property's type has no proxy.
          Type propType = (Type)name2type[pd.TypeName];
          bool isValueType = false;
          bool isRefType = false;
          bool isCollection = false;
          if (propType != null)
          {
            TypeDescription propTypeDesc = (TypeDescription)name2description[pd.TypeName];
            if (propTypeDesc.IsValueType)
              isValueType = true;
            else if (propTypeDesc.IsICollection)
              isCollection = true;
            else
              isRefType = true;
          }

          // A type without a proxy is loaded by name; if none is found the build stops with an
          // exception.
          if (propType == null)
            propType = ClassForName(pd.TypeName);
          if (propType == null)
            throw new Exception("Unable to load type/proxy-type: " + pd.TypeName);

          if (isValueType)
          {
            // A proxy struct is not a property of its own; its members are flattened onto this
            // type.
            GeneratePropertiesForStruct(tb, pd, pd.Name, name2description, name2type, name2instanceGetter);
          }
          else if (isRefType)
          {
            // A property typed as another proxy; its getter body comes from CreateGetter, and a
            // setter exists only when the source property was writable.
            Type proppropType = propType;
            PropertyBuilder propBuilder = tb.DefineProperty(
              pd.Name, PropertyAttributes.None, proppropType, new Type[] { });
            MethodBuilder getMethod = tb.DefineMethod(
              "get_" + pd.Name,
              MethodAttributes.Family | MethodAttributes.FamANDAssem | MethodAttributes.HideBySig | MethodAttributes.SpecialName,
              proppropType, null);
            propBuilder.SetGetMethod(getMethod);
            CreateGetter(getMethod, proppropType, pd.Name, (MethodInfo)name2instanceGetter[pd.TypeName], null);
            if (!pd.IsReadOnly)
            {
              MethodBuilder setMethod = tb.DefineMethod(
                "set_" + pd.Name,
                MethodAttributes.Public | MethodAttributes.HideBySig | MethodAttributes.SpecialName,
                null,
                new Type[] { proppropType });
              propBuilder.SetSetMethod(setMethod);
              // The setter body is a bare return, so assigned values are dropped.
              CreateFaultySetter(setMethod);
            }
          }
          else if (isCollection)
          {
            // Proxy collections become an ArrayList holding one item: the item proxy's singleton,
            // or a sample value of the loaded item type when the item has no proxy and the getter
            // lookup gives null.
            PropertyBuilder propBuilder = tb.DefineProperty(
              pd.Name, PropertyAttributes.None, typeof(ArrayList), new Type[] { });
            MethodBuilder getMethod = tb.DefineMethod(
              "get_" + pd.Name,
              MethodAttributes.Family | MethodAttributes.FamANDAssem | MethodAttributes.HideBySig | MethodAttributes.SpecialName,
              typeof(ArrayList), null);
            propBuilder.SetGetMethod(getMethod);
            CreateGetter(getMethod, typeof(ArrayList), pd.Name, (MethodInfo)name2instanceGetter[pd.ItemTypeName], pd.ItemTypeName);
          }
          else if (IsIDictionary(propType))
          {
            // Dictionaries become an ArrayList holding one shared pair instance with Key and
            // Value.
            PropertyBuilder propBuilder = tb.DefineProperty(
              pd.Name, PropertyAttributes.None, typeof(ArrayList), new Type[] { });
            MethodBuilder getMethod = tb.DefineMethod(
              "get_" + pd.Name,
              MethodAttributes.Family | MethodAttributes.FamANDAssem | MethodAttributes.HideBySig | MethodAttributes.SpecialName,
              typeof(ArrayList), null);
            propBuilder.SetGetMethod(getMethod);
            CreateGetter(getMethod, typeof(ArrayList), pd.Name, GetKeyValuePairGetter(pd.KeyTypeName, pd.ValueTypeName, name2instanceGetter), null);
          }
          else // enumerable types
          {
            if (propType == typeof(System.Collections.ICollection))
            { // try to map it to an ArrayList proxy
              // IList is itself an ICollection, so CreateGetter fills the getter with a
              // one-element ArrayList, which the IList return type accepts.
              propType = typeof(IList);
            }
            Type proppropType = propType;
            PropertyBuilder propBuilder = tb.DefineProperty(
              pd.Name, PropertyAttributes.None, proppropType, new Type[0]);
            MethodBuilder getMethod = tb.DefineMethod(
              "get_" + pd.Name,
              MethodAttributes.Family | MethodAttributes.FamANDAssem | MethodAttributes.HideBySig | MethodAttributes.SpecialName,
              proppropType, null);
            propBuilder.SetGetMethod(getMethod);
            CreateGetter(getMethod, proppropType, pd.Name, (MethodInfo)name2instanceGetter[pd.ItemTypeName], pd.ItemTypeName);
          }
        }
      }

      // Third step: Close all new types and return
      foreach (string name in name2description.Keys)
      {
        // The loop runs over name2description's keys, so replacing entries in name2type does not
        // disturb it; each entry becomes object[] { created Type, is value type }.
        TypeBuilder tb = (TypeBuilder)name2type[name];

        name2type.Remove(name);
        name2type[name] = new object[2] { tb.CreateType(), name2valueType[name] };
      }

      // Pair types are not in the map; GetKeyValuePairGetter creates them on its own.
      return name2type;
    }

    private void GeneratePropertiesForStruct(
      TypeBuilder tb, PropertyDescription pd, string parentNames,
      Hashtable name2description, Hashtable name2type, Hashtable name2instanceGetter
      )
    {
      // Precondition: pd.TypeName has a description; the caller only comes here for proxy value
      // types. Every member becomes a getter-only property named by its full path.
      TypeDescription typeDescr = (TypeDescription)name2description[pd.TypeName];
      foreach (PropertyDescription pd2 in typeDescr.Properties)
      {
        Type propType = (Type)name2type[pd2.TypeName];
        if (propType != null && ((TypeDescription)name2description[pd2.TypeName]).IsValueType)
        {
          // Nested structs recurse with a longer prefix, e.g. Address:Geo then Address:Geo:Lat.
          GeneratePropertiesForStruct(tb, pd2, parentNames + SEP + pd2.Name, name2description, name2type, name2instanceGetter);
        }
        else
        {
          bool isCollection = false;
          // A member without a proxy is loaded by name, with ICollection mapped to IList;
          // isCollection stays false, so it gets a property of that type.
          if (propType == null)
          {
            propType = ClassForName(pd2.TypeName);
            if (propType == typeof(System.Collections.ICollection))
            { // try to map it to an ArrayList proxy
              propType = typeof(IList);
            }
          }
          else if (propType != null)
          {
            isCollection = ((TypeDescription)name2description[pd2.TypeName]).IsICollection;
          }

          if (isCollection)
          {
            // Proxy collections among the members become an ArrayList filled as in CreateTypes.
            PropertyBuilder propBuilder = tb.DefineProperty(
              parentNames + SEP + pd2.Name, PropertyAttributes.None, typeof(ArrayList), new Type[] { });
            MethodBuilder getMethod = tb.DefineMethod(
              "get_" + parentNames + SEP + pd2.Name,
              MethodAttributes.Family | MethodAttributes.FamANDAssem | MethodAttributes.HideBySig | MethodAttributes.SpecialName,
              typeof(ArrayList), null);
            propBuilder.SetGetMethod(getMethod);
            CreateGetter(getMethod, typeof(ArrayList),
                parentNames + SEP + pd2.Name, (MethodInfo)name2instanceGetter[pd2.ItemTypeName], pd2.ItemTypeName);
          }
          else
          {
            PropertyBuilder propBuilder = tb.DefineProperty(
              parentNames + SEP + pd2.Name, PropertyAttributes.None, propType, new Type[] { });
            MethodBuilder getMethod = tb.DefineMethod(
              "get_" + parentNames + SEP + pd2.Name,
              MethodAttributes.Family | MethodAttributes.FamANDAssem | MethodAttributes.HideBySig | MethodAttributes.SpecialName,
              propType, null);
            propBuilder.SetGetMethod(getMethod);
            CreateGetter(getMethod, propType,
              parentNames + SEP + pd2.Name, (MethodInfo)name2instanceGetter[pd2.ItemTypeName], pd2.ItemTypeName);
          }
        }
      }
    }

    private MethodInfo GetKeyValuePairGetter(string keyTypeName, string valueTypeName, Hashtable name2instanceGetter)
    {
      // e.g. keys of type System.String and values of type Order give "Pair#System.String#Order";
      // the same pair of names reuses one type.
      string name = "Pair#" + keyTypeName + "#" + valueTypeName;
      if (name2PairInstanceGetter.Contains(name))
        return (MethodInfo)name2PairInstanceGetter[name];

      TypeBuilder tb = module.DefineType(name);
      ConstructorInfo ci = tb.DefineDefaultConstructor(MethodAttributes.Public);
      MethodInfo mi = CreateInstanceGetter(tb, ci);
      name2PairInstanceGetter[name] = mi;

      DefineProperty(tb, "Key", keyTypeName, name2instanceGetter);
      DefineProperty(tb, "Value", valueTypeName, name2instanceGetter);
      // Created at once, unlike the proxies, which are closed in CreateTypes' third step.
      tb.CreateType();

      return mi;
    }

    private void DefineProperty(TypeBuilder tb, string name, string typeName, Hashtable name2instanceGetter)
    {
      Type propType;
      MethodInfo instanceGetter;
      // A proxy name gives an ArrayList holding that proxy's singleton; any other name gives the
      // loaded type with a sample value.
      if (name2instanceGetter.Contains(typeName))
      {
        propType = typeof(ArrayList);
        instanceGetter = (MethodInfo)name2instanceGetter[typeName];
      }
      else
      {
        propType = ClassForName(typeName);
        instanceGetter = null;
      }

      PropertyBuilder propBuilder = tb.DefineProperty(
        name, PropertyAttributes.None, propType, new Type[] { });
      MethodBuilder getMethod = tb.DefineMethod(
        "get_" + name,
        MethodAttributes.Family | MethodAttributes.FamANDAssem | MethodAttributes.HideBySig | MethodAttributes.SpecialName,
        propType, null);
      propBuilder.SetGetMethod(getMethod);
      CreateGetter(getMethod, propType, name, instanceGetter, null);
    }

    private MethodBuilder CreateInstanceGetter(TypeBuilder tb, ConstructorInfo ci)
    {
      // Emits the C# equivalent of: if (singleton == null) singleton = new T(); return singleton.
      // Family | FamANDAssem has the bit value of Public (4 | 2 = 6), so these methods are public,
      // as are the getters below.
      FieldBuilder fb = tb.DefineField("singleton", tb,
        FieldAttributes.Static | FieldAttributes.Private);
      MethodBuilder mb = tb.DefineMethod("GetSingleton",
        MethodAttributes.Family | MethodAttributes.FamANDAssem | MethodAttributes.Static,
        tb, null);

      ILGenerator ilGen = mb.GetILGenerator();
      Label endLab = ilGen.DefineLabel();

      ilGen.Emit(OpCodes.Ldsfld, fb);
      // Branches to the final load when the field already holds an instance.
      ilGen.Emit(OpCodes.Brtrue_S, endLab);

      ilGen.Emit(OpCodes.Newobj, ci);
      ilGen.Emit(OpCodes.Stsfld, fb);

      ilGen.MarkLabel(endLab);
      ilGen.Emit(OpCodes.Ldsfld, fb);
      ilGen.Emit(OpCodes.Ret);

      return mb;
    }
    private void CreateFaultySetter(MethodBuilder setMethod)
    {
      ILGenerator ilGen = setMethod.GetILGenerator();
      // An empty body needs only the return.
      ilGen.Emit(OpCodes.Ret);
    }

    private void CreateGetter(MethodBuilder getMethod, Type propType,
      string propName, MethodInfo itemTypeGetter, string itemTypeName)
    {
      ILGenerator ilGen = getMethod.GetILGenerator();

      // Always return a new list instead of null
      if (IsICollection(propType))
      {
        // Stack trace: [list], dup gives [list, list], the item gives [list, list, item], and Add
        // leaves [list, index].
        ilGen.Emit(OpCodes.Newobj, typeof(ArrayList).GetConstructor(new Type[0]));
        ilGen.Emit(OpCodes.Dup);
        if (itemTypeGetter != null)
          ilGen.Emit(OpCodes.Call, itemTypeGetter);
        else
        {
          // A sample value of the item type; value types are boxed because Add takes object.
          Type itemType = ClassForName(itemTypeName);
          this.CreateDummyValue(itemType, ilGen, propName);
          if (itemType.IsValueType)
            ilGen.Emit(OpCodes.Box, itemType);
        }

        ilGen.Emit(OpCodes.Callvirt,
          typeof(ArrayList).GetMethod("Add", new Type[] { typeof(object) }));
        // Drops Add's returned index, leaving the list to return.
        ilGen.Emit(OpCodes.Pop);
        ilGen.Emit(OpCodes.Ret);
        return;
      }
      // Return a dummy value instead of null
      this.CreateDummyValue(propType, ilGen, propName);

      ilGen.Emit(OpCodes.Ret);
    }

    private static bool IsICollection(Type t)
    {
      return typeof(ICollection).IsAssignableFrom(t);
    }

    private static bool IsIDictionary(Type t)
    {
      return typeof(IDictionary).IsAssignableFrom(t);
    }

    private void CreateDummyValue(Type propType, ILGenerator ilGen, string propName)
    {
      Type nullableType = null;
      // e.g. int? is handled as int: 12345 is pushed, then wrapped by the Nullable constructor
      // below.
      if (propType.IsGenericType && propType.GetGenericTypeDefinition() == typeof(Nullable<>))
      {
        nullableType = propType;
        propType = propType.GetGenericArguments()[0];
      }

      // Fixed sample values per type; strings return the property's own name, and any unlisted
      // type returns null.
      if (propType == typeof(byte) || propType == typeof(sbyte))
      {
        ilGen.Emit(OpCodes.Ldc_I4_S, (sbyte)123);
      }
      else if (propType == typeof(short) || propType == typeof(ushort))
      {
        ilGen.Emit(OpCodes.Ldc_I4, 1234);
      }
      else if (propType == typeof(int) || propType == typeof(uint))
      {
        ilGen.Emit(OpCodes.Ldc_I4, 12345);
      }
      else if (propType == typeof(long) || propType == typeof(ulong))
      {
        // ldc.i4 pushes a 32-bit value; conv.i8 widens it to the 64-bit result.
        ilGen.Emit(OpCodes.Ldc_I4, 123456);
        ilGen.Emit(OpCodes.Conv_I8);
      }
      else if (propType == typeof(string))
      {
        ilGen.Emit(OpCodes.Ldstr, propName);
      }
      else if (propType == typeof(float))
      {
        ilGen.Emit(OpCodes.Ldc_R4, 12.34f);
      }
      else if (propType == typeof(double))
      {
        ilGen.Emit(OpCodes.Ldc_R8, 123.456);
      }
      else if (propType == typeof(char))
      {
        ilGen.Emit(OpCodes.Ldc_I4_S, (sbyte)'a');
      }
      else if (propType == typeof(bool))
      {
        ilGen.Emit(OpCodes.Ldc_I4_1);
      }
      else if (propType == typeof(DateTime))
      {
        ilGen.Emit(OpCodes.Ldc_I4, 2004);
        ilGen.Emit(OpCodes.Ldc_I4_1);
        ilGen.Emit(OpCodes.Ldc_I4_1);
        ilGen.Emit(OpCodes.Newobj,
          typeof(DateTime).GetConstructor(new Type[] { typeof(int), typeof(int), typeof(int) }));
      }
      else if (propType == typeof(decimal))
      {
        // not a valid initial value for decimal: must cast
        ilGen.Emit(OpCodes.Ldc_I4, 1234567);
        // IL has no decimal constant, so an int is passed to decimal's int constructor.
        ilGen.Emit(OpCodes.Newobj, typeof(decimal).GetConstructor(new Type[] { typeof(int) }));
      }
      else if (propType == typeof(object))
      {
        ilGen.Emit(OpCodes.Newobj, typeof(object).GetConstructor(new Type[0]));
      }
      else if (propType == typeof(System.Guid))
      {
        ilGen.Emit(OpCodes.Ldstr, "12345678-90AB-CDEF-0000-000000000000");
        ilGen.Emit(OpCodes.Newobj, typeof(System.Guid).GetConstructor(new Type[] { typeof(string) }));
      }
      else
      {
        // Proxy types and other classes end here, so their getters return null.
        ilGen.Emit(OpCodes.Ldnull);
      }

      if (nullableType != null)
      { // for value types
        // Wraps the sample value of the underlying type in the Nullable.
        ilGen.Emit(OpCodes.Newobj, nullableType.GetConstructor(new Type[] { propType }));
      }
    }

    private object GenerateProxy(Type t)
    {
      // Records the type's name, whether it is a value type, a collection or a dictionary, and
      // each public property.
      TypeDescription td =
        new TypeDescription(t.FullName, t.IsValueType, IsICollection(t), IsIDictionary(t));
      PropertyInfo[] pis = t.GetProperties();
      foreach (PropertyInfo pi in pis)
      {
        bool pReadOnly = !pi.CanWrite;
        // Enum properties are described as strings.
        if (pi.PropertyType.IsEnum)
        {
          td.AddProperty(pi.Name, typeof(String), pReadOnly);
        }
        else
        {
          ItemTypeAttribute itemTypeAttribute = GetItemTypeAttribute(pi);
          Type pType = pi.PropertyType;
          // Generic non-Nullable types are described by shape, e.g. List<Order> as ArrayList and
          // Dictionary<string, Order> as Hashtable, with their element types taken from the
          // attribute.
          if (pType.IsGenericType && (pType.GetGenericTypeDefinition() != typeof(Nullable<>)))
          { // C# .Net 2.0 generic collection type
            if (pType.GetGenericArguments().Length == 1)
              pType = typeof(ArrayList);
            else
              pType = typeof(Hashtable);
          }


          if (itemTypeAttribute == null)
          {
            td.AddProperty(pi.Name, pType, pReadOnly);
          }
          else
          {
            // Parts the attribute leaves unset default to Object.
            td.AddProperty(pi.Name, pType,
                   (itemTypeAttribute.ItemType != null ? itemTypeAttribute.ItemType : typeof(Object)),
                   (itemTypeAttribute.KeyType != null ? itemTypeAttribute.KeyType : typeof(Object)),
                   (itemTypeAttribute.ValueType != null ? itemTypeAttribute.ValueType : typeof(Object)),
                   pReadOnly);
          }
        }
      }
      return td;
    }

    // for .NET 2.0 generic collection classes
    private Type GetKeyType(PropertyInfo pi)
    {
      ItemTypeAttribute itemTypeAttribute = GetItemTypeAttribute(pi);
      if (itemTypeAttribute != null)
      {
        // An attribute without a key type gives its own value here; Object is returned only when
        // there is no attribute.
        return itemTypeAttribute.KeyType;
      }
      return typeof(Object);

    }

    // for .NET 2.0 generic collection classes
    private Type GetValueType(PropertyInfo pi)
    {
      ItemTypeAttribute itemTypeAttribute = GetItemTypeAttribute(pi);
      if (itemTypeAttribute != null)
      {
        // Same rule as GetKeyType, for the value type.
        return itemTypeAttribute.ValueType;
      }
      return typeof(Object);
    }

    // for .NET 2.0 generic collection classes
    private Type GetItemType(PropertyInfo pi)
    {
      ItemTypeAttribute itemTypeAttribute = GetItemTypeAttribute(pi);
      if (itemTypeAttribute != null)
      {
        // Same rule as GetKeyType, for the item type.
        return itemTypeAttribute.ItemType;
      }
      return typeof(Object);
    }

    private ItemTypeAttribute GetItemTypeAttribute(PropertyInfo pi)
    {
      if (pi.PropertyType.IsGenericType)
      { // C# .Net 2.0 generic collection type
        // Nullable is not a collection and has no item type.
        if (pi.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>))
        {
          return null;
        }
        Type[] argTypes = pi.PropertyType.GetGenericArguments();
        if (argTypes.Length == 1)
        {
          return new ItemTypeAttribute(argTypes[0]);
        }
        // Types with two or more generic arguments use the first two.
        return new ItemTypeAttribute(argTypes[0], argTypes[1]);
      }
      object[] attrs = pi.GetCustomAttributes(typeof(ItemTypeAttribute), true);
      // Exactly one attribute on the property, inherited ones included, is taken as is.
      if (attrs.Length == 1)
        return (ItemTypeAttribute)attrs[0];

      // VB.NET does not support System.Reflection.CustomAttribute on Properties
      attrs = null;
      Type declaringType = pi.DeclaringType;
      string pName = pi.Name;
      string lowerName = pName.ToLower();
      // Lowers only the first letter, e.g. Orders gives orders; this lookup is case-sensitive.
      pName = lowerName.Substring(0, 1) + pName.Substring(1, pName.Length - 1);
      FieldInfo fi = declaringType.GetField(pName,
        BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
      if (fi != null)
      {
        attrs = (ItemTypeAttribute[])fi.GetCustomAttributes(typeof(ItemTypeAttribute), false);
      }
      else
      {
        // The underscore form ignores case, so _orders and _Orders both match.
        fi = declaringType.GetField("_" + pName,
          BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
        if (fi != null)
        {
          attrs = (ItemTypeAttribute[])fi.GetCustomAttributes(typeof(ItemTypeAttribute), false);
        }
      }

      // No field or no attribute on it means the property has no item type information.
      if (attrs == null || attrs.Length == 0)
      {
        return null;
      }

      return (ItemTypeAttribute)attrs[0];
    }
  }
}
