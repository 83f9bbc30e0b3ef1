using System;
using System.Reflection;
using System.Diagnostics;
using OpenAccess.SPI.dataobjects;
using OpenAccess.Reflect;
using System.Runtime.CompilerServices;
using com.ms.vjsharp.lang;

namespace OpenAccess.RT
{
	/// <summary>
	/// the types of java.lang.Class are completely different to what the classes in System.Reflection represent.
	/// So we cannot simply assign instances to each other.
	/// 
	/// For this there are implemented the helper methods here.
	/// </summary>
  [CLSCompliant(false)]
  public class ClassHelper 
	{
    /// <summary>
    /// Maps normalized .NET type names to wrapped Class objects. Every access goes through forName,
    /// which is synchronized, so the map is never touched by two threads at once through that path.
    /// </summary>
    private static java.util.HashMap cache = new java.util.HashMap();
    /// <summary>
    /// Invoked with each newly wrapped class so its static initializer runs before the class is
    /// handed out.
    /// </summary>
    private static MethodInfo __invokeStaticInitializer =
      typeof(ClassHelper).GetMethod("InvokeStaticInitializer", BindingFlags.NonPublic | BindingFlags.Static);

    private static void InvokeStaticInitializer(Object cls)
    {
      RuntimeHelpers.RunClassConstructor(((java.lang.Class)cls).ToType().TypeHandle);
    }
    private static int loadCount;


    public static void Debug(string message) {
		}



    /// <summary>
    /// deliver the class for the given class name
    /// </summary>
    /// <param name="clsName"></param>
    /// <returns></returns>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public static Class forName(String clsName)
    {
      // The cache is keyed by the converted name, so a Java name and its .NET spelling share one
      // entry. For example "[[I" becomes "System.Int32[][]".
      clsName = toNetClassName(clsName);

      // first make sure we have not already done the hard work
      Object obj = cache.get(clsName);
      if (obj != null) return (Class)obj;

      // handle generic names
      String[] genTypes = handleGenerics(clsName);
      if ( genTypes != null )
      {
        // handle array of generic
        bool dimensions = false;
        // An array of a generic type is resolved as its element type first, then wrapped as an
        // array type.
        if ( clsName.EndsWith("[]") )
        {
          dimensions = true;
          clsName = clsName.Substring(0, clsName.Length - 2);
        }
        Class ret = dimensions ? forName(clsName) : forGenericName(clsName, genTypes);

        if ( dimensions )
        {
          // The array class is cached only under the "[]" name. The element class has already been
          // cached under its own name by forGenericName.
          ret = new RuntimeClass(java.lang.Class.FromType(((java.lang.Class)((RuntimeClass)ret).getWrapped()).ToType().MakeArrayType()));
          cache.put(clsName + "[]", ret);
        }
        return ret;
      }

      // no generic handling needed
      return forName1(clsName);
    }

    /// <summary>
    /// Searches every loaded assembly in load order, so the first assembly defining the name wins.
    /// </summary>
    private static Class forName1( String clsName )
    {
      Debug("### ClassForName "+clsName);

      Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
      for (int i=0; i<assemblies.Length; i++) {
        Class cls = forName2(clsName, assemblies[i]);
        if ( cls != null )
          return cls;
      }

      // not found in the current(runtime) assembly or all other loaded assemblies
      // so we try to load the assemblies in which 
      Class retCls;
      Assembly ass;
      Class cls2;
      Class cls3;

      // before we go to external libs load people may have implemented there own special RTBoot classes in the runtime which are not externalized yet
      ass = typeof(ClassHelper).Assembly;
      cls2 = forName2(clsName, ass);
      if ( cls2 != null )
        retCls = cls2;
      else
      {
        // try the jvmcorlib
        ass = typeof(java.util.Properties).Assembly;
        cls3 = forName2(clsName, ass);
        if ( cls3 != null )
          retCls = cls3;
        else
          throw new java.lang.ClassNotFoundException(clsName);
      }

      return retCls;
    }

    /// <summary>
    /// Returns null rather than throwing, so callers can go on to the next assembly.
    /// </summary>
    private static Class forName2( String clsName, Assembly ass )
    {
      Type type = ass.GetType(clsName);

      if ( type != null )
        return forName3(clsName, type);
      else
        return null;
    }

    /// <summary>
    /// The class is cached before its static initializer runs. A recursive forName for the same
    /// name from within the initializer therefore gets the cached entry and does not wrap the type
    /// a second time.
    /// </summary>
    private static Class forName3( String clsName, Type t)
    {
      Class ret = new RuntimeClass(java.lang.Class.FromType(t));
      if ( ret == null )
      {
        throw new java.lang.ClassNotFoundException( 
          "System.Type found for " + clsName + " but unable to convert to Class");
      }
      cache.put(clsName, ret);
      __invokeStaticInitializer.Invoke(null, new Object[]{ret.getWrapped()});
      Debug("### After ClassForName "+clsName);
      return ret;
    }

    /// <summary>
    /// genTypes[0] holds the open generic name, and entries 1..n hold the argument names, which may
    /// be null when no arguments were given.
    /// </summary>
    private static Class forGenericName(String clsName, String[] genTypes)
    {
      // remove/unify the target class name
      clsName = unifyGenericName(clsName, genTypes);
      // the name is already bound
      Object obj = cache.get(clsName);
      if ( obj != null ) return (Class)obj;

      // the cls has not yet been bound therefore we need to bind
      // first we get the class objects
      Class[] cl = new Class[genTypes.Length];
      bool needsNoGenericTypes = false;
      // The loop stops before index 0 because entry 0 is the generic definition and not an
      // argument. The arguments are resolved last to first.
      for ( int i=cl.Length -1; i>0; i-- )
      {
        if ( genTypes[i] != null )
        {
          cl[i] = forName(genTypes[i]);
        } else
        {
          // If any argument is missing, the open generic type is returned as it is, without a
          // bound instance.
          needsNoGenericTypes = true;
        }
      }

      // some generic types are not bound yet special handling is needed
      if ( needsNoGenericTypes )
      {
        // The open type is resolved by name only. The concrete cache key computed above is not
        // stored here.
        Class ret = forName1(genTypes[0]);
        return ret;
      }

      // get the types from the class objects
      Type[] gentype = new Type[cl.Length-1];
      for ( int i=0; i<gentype.Length; i++ )
      {
        // based on the fact that the first entry is the base class we skip this entry
        gentype[i] = cl[i+1].ToType(); 
      }
      Type genBase = forName(genTypes[0]).ToType();
      Class t = null;

      // now we create the concrete impl type
      Type gt = MakeGenericType(genBase, gentype);

      if ( gt == null ) 
        throw new java.lang.ClassNotFoundException("System.Type could not be bound :" + clsName);
      
      // and go for the real class
      t = forName3(clsName, gt);

      return t;
    }

    private static Type MakeGenericType(Type t, Type[] p)
    {
      return t.MakeGenericType(p);
    }

    public static Class FromType(System.Type type)
    {
      try {
        return forName(type.FullName);
      } catch (java.lang.ClassNotFoundException e){
        throw new java.lang.RuntimeException("Unexpected classNotFound occurred: " + e.Message);
      }
    }

    public static Class FromClass(java.lang.Class cls)
    {
      try {
        String name = cls.getName();
        if (name.Length == 0) {
          throw new java.lang.RuntimeException("internal error: incomplete initialized class found");
        }
        return forName(name);
      } catch (java.lang.ClassNotFoundException e) {
        throw new java.lang.RuntimeException("Unexpected classNotFound occurred: " + e.Message);
      }
    }

    /// <summary>
    /// Accepts either a J# class or this framework's Class wrapper. Any other type fails the cast.
    /// </summary>
    public static Object ArrayNewInstance(Object cls, int dimension)
    {
      if (cls is java.lang.Class) {
        return java.lang.reflect.Array.newInstance(((java.lang.Class)cls), dimension);
      } else {
        return ((OpenAccess.Reflect.Class)cls).newArrayInstance(dimension);
      }
    }

      private static string toNetClassName(string name)
      {
        // Java writes nested classes as Outer$Inner, and .NET writes them as Outer+Inner.
        return handleArray(javaLangName(name.Replace('$', '+')));
      }

      /// <summary>
      /// The names J# gives the primitives, String and Object name no .NET type: map them.
      /// </summary>
      private static string javaLangName(string name)
      {
        switch (name)
        {
          case "boolean": return "System.Boolean";
          case "byte": return "System.SByte";
          case "char": return "System.Char";
          case "short": return "System.Int16";
          case "int": return "System.Int32";
          case "long": return "System.Int64";
          case "float": return "System.Single";
          case "double": return "System.Double";
          case "java.lang.String": return "System.String";
          case "java.lang.Object": return "System.Object";
        }
        return name;
      }


    /// <summary>
    /// Converts a Java array descriptor to .NET notation, with one "[]" per leading '['. For
    /// example "[[Ljava.lang.String;" becomes "java.lang.String[][]". Names that do not start with
    /// '[' pass through unchanged.
    /// </summary>
    private static String handleArray( String dotNetClsName )
    {
      // if it starts with an [ we know we have an array
      if ( dotNetClsName.StartsWith("[") )
      {
        // determine the type 
        int i2 = (dotNetClsName.LastIndexOf("[")) + 1;
        switch ( dotNetClsName[i2] )
        {
          case 'Z' : dotNetClsName = "System.Boolean";break;
          case 'C' : dotNetClsName = "System.Char";break;
          // Java bytes are signed, so 'B' maps to SByte and not Byte.
          case 'B' : dotNetClsName = "System.SByte";break;
          case 'S' : dotNetClsName = "System.Int16";break;
          case 'I' : dotNetClsName = "System.Int32";break;
          case 'J' : dotNetClsName = "System.Int64";break;
          case 'F' : dotNetClsName = "System.Single";break;
          case 'D' : dotNetClsName = "System.Double";break;
          case 'L' :
            // The trailing ';' is cut off only if one is present. 'L' is skipped, so "[Lx.Y;"
            // yields "x.Y".
            int l = ((dotNetClsName.IndexOf(';') == -1)) ? dotNetClsName.Length : (dotNetClsName.Length - 1);
            dotNetClsName = javaLangName(dotNetClsName.Substring(i2 + 1, l - (i2 + 1)));
            break;
          default:
            throw new java.lang.RuntimeException("illegal classname: " + dotNetClsName);
        }

        // we found the array type add the dimensions
        for ( int i = 0; i < i2; i++ )
        {
          dotNetClsName = dotNetClsName + "[]";
        }
      }
      return dotNetClsName;
    }


    /// <summary>
    /// Returns null for a non-generic name. Otherwise it returns the generic name followed by one
    /// slot per generic argument. For example "A`2[[B, asm],[C, asm]]" yields {"A`2", "B", "C"}.
    /// </summary>
    private static string[] handleGenerics(string dotNetClsName )
    {
      int idIdx = dotNetClsName.IndexOf("`");

      if ( idIdx != -1 )
      {
        int end = dotNetClsName.Length;
        int idEnd = dotNetClsName.IndexOf("[", idIdx);
        if ( idEnd == -1 ) idEnd = end;

        // The digits between '`' and '[' (or the end of the name) give the argument count. A
        // non-numeric value makes parseInt throw.
        int numGen = java.lang.Integer.parseInt(dotNetClsName.Substring(idIdx + 1, idEnd - (idIdx + 1)));
        String[] genTypes = new String[numGen + 1];
        genTypes[0] = dotNetClsName.Substring(0, idEnd);

        bool hasOwnDecl = false; // name has an own declaration in the generic string
        String arrayDeclLst = null; // last array definition

        // try to detect array definition
        if ( idEnd+1 < end )
        {
          // "[[" opens a list of bound arguments. A single "[]" right after the count means an
          // array of the open generic type.
          hasOwnDecl = (dotNetClsName[idEnd+1] == '[');
          if ( !hasOwnDecl && (dotNetClsName[idEnd+1] == ']') )
          {
            arrayDeclLst = dotNetClsName.Substring(idIdx, end - idIdx);
          }
        }
        
        // name has own decl - no array definition
        int lastGen = 0;
        if ( hasOwnDecl )
        {
          // Stops after numGen arguments, so any bracket text that follows is left for the array
          // check below.
          while ( (idEnd < end) && (lastGen < numGen) )
          {
            // skip the prefix of the import
            for ( ; idEnd<end && dotNetClsName[idEnd] == '['; idEnd++ ) ;

            // find the end part and substring
            int idNameEnd = dotNetClsName.IndexOf("]", idEnd);
            String imp = dotNetClsName.Substring(idEnd, idNameEnd - idEnd);

            // check for nested generics - for now we cut at idx so the full generic decl gets cut at ','
            int idGenImpl = imp.IndexOf(",");
            lastGen++;
            if ( idGenImpl < 0 )
            {
              // not of decl
              genTypes[lastGen] = imp;
            } else 
            {
              // of decl detected - cut
              genTypes[lastGen] = imp.Substring(0, idGenImpl);
            }

            // and prepare to go to next import
            idEnd = idNameEnd;

            // prepare to skip the suffix of the import
            for ( ; idEnd<end && dotNetClsName[idEnd] == ']'; idEnd++ ) ;

            // maybe we process a list of imports then we skip the ',' and process the next import with the loop
            if ( (idEnd < end) && (dotNetClsName[idEnd] == ',') ) idEnd++;
          }
          
          // we now check for array declarations
          if ( (idEnd < end) && (dotNetClsName[idEnd] == '[') )
          {
            arrayDeclLst = dotNetClsName.Substring(idEnd, end - idEnd);
          }
        }

        // handle multi dim array declarations
        if ( arrayDeclLst != null )
        {
          // Array suffixes are stored on the base name. forName then relies on this text ending in
          // "[]".
          genTypes[0] = genTypes[0] + arrayDeclLst;
        }

        return genTypes;
      }
      return null;
    }

    /// <summary>
    /// When the name has no bound argument list, the cache key is the base name. Otherwise the full
    /// bound name is used as the key. The name must contain '[' after the '`', or indexing fails.
    /// </summary>
    private static string unifyGenericName( string dotNetClsName, String[] genTypes )
    {
      int idIdx = dotNetClsName.IndexOf("`");
      int idEnd = dotNetClsName.IndexOf("[", idIdx + 1);

      if ( dotNetClsName[idEnd + 1] != '[' )
      {
        return genTypes[0];
      } else
      {
        return dotNetClsName;
      }
    }

    public virtual object MemberwiseClone() {
      ObjectImpl.clone(this);
      return base.MemberwiseClone();
    }
    
    public override String ToString() {
      return ObjectImpl.jloToString(this);
    }
  }

}
