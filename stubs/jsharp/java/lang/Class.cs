// Stand-in for the J# class library (vjslib) types java.lang.Class and java.lang.ClassLoader, which
// no registry serves. As in J#, a Class wraps a System.Type; there is one Class per Type, so Class
// objects compare by reference as in Java.
using Type = System.Type;
using BindingFlags = System.Reflection.BindingFlags;
using Assembly = System.Reflection.Assembly;
using FieldInfo = System.Reflection.FieldInfo;
using MethodInfo = System.Reflection.MethodInfo;
using ConstructorInfo = System.Reflection.ConstructorInfo;
using TypeDictionary = System.Collections.Generic.Dictionary<System.Type, java.lang.Class>;

namespace java.lang
{
	public sealed class Class
	{
		private static readonly TypeDictionary classes = new TypeDictionary();

		private readonly Type type;

		private Class(Type type)
		{
			this.type = type;
		}

		public static Class FromType(Type t)
		{
			if (t == null)
				return null;
			lock (classes)
			{
				Class c;
				if (!classes.TryGetValue(t, out c))
				{
					c = new Class(t);
					classes[t] = c;
				}
				return c;
			}
		}

		public Type ToType()
		{
			return type;
		}

		// Java names: "int" for primitives, "[I" / "[Ljava.lang.String;" for arrays, "Outer$Inner" for
		// nested classes; System.String and System.Object are named java.lang.String / java.lang.Object
		// as J# does.
		public string getName()
		{
			if (type.IsArray)
				return "[" + descriptor(type.GetElementType());
			string p = primitiveName(type);
			if (p != null)
				return p;
			return javaName(type);
		}

		private static string javaName(Type t)
		{
			if (t == typeof(string))
				return "java.lang.String";
			if (t == typeof(object))
				return "java.lang.Object";
			string n = t.FullName != null ? t.FullName : t.Name;
			return n.Replace('+', '$');
		}

		private static string primitiveName(Type t)
		{
			if (t == typeof(bool)) return "boolean";
			if (t == typeof(sbyte)) return "byte";
			if (t == typeof(char)) return "char";
			if (t == typeof(short)) return "short";
			if (t == typeof(int)) return "int";
			if (t == typeof(long)) return "long";
			if (t == typeof(float)) return "float";
			if (t == typeof(double)) return "double";
			if (t == typeof(void)) return "void";
			return null;
		}

		private static string descriptor(Type t)
		{
			if (t.IsArray) return "[" + descriptor(t.GetElementType());
			if (t == typeof(bool)) return "Z";
			if (t == typeof(sbyte)) return "B";
			if (t == typeof(char)) return "C";
			if (t == typeof(short)) return "S";
			if (t == typeof(int)) return "I";
			if (t == typeof(long)) return "J";
			if (t == typeof(float)) return "F";
			if (t == typeof(double)) return "D";
			return "L" + javaName(t) + ";";
		}

		public static Class forName(string className)
		{
			if (className == null)
				throw new NullPointerException();
			Type t = findType(className);
			if (t == null)
				throw new ClassNotFoundException(className);
			// Unlike Java's one-argument forName, this does not run the class's static
			// initializer; .NET runs it on first use instead.
			return FromType(t);
		}

		public static Class forName(string className, bool initialize, ClassLoader loader)
		{
			if (loader != null)
				return loader.loadClass(className, initialize);
			return forName(className);
		}

		internal static Type findType(string name)
		{
			if (name.StartsWith("["))
			{
				int dims = 0;
				while (dims < name.Length && name[dims] == '[')
					dims++;
				Type elem = null;
				string rest = name.Substring(dims);
				switch (rest.Length > 0 ? rest[0] : ' ')
				{
					case 'Z': elem = typeof(bool); break;
					case 'B': elem = typeof(sbyte); break;
					case 'C': elem = typeof(char); break;
					case 'S': elem = typeof(short); break;
					case 'I': elem = typeof(int); break;
					case 'J': elem = typeof(long); break;
					case 'F': elem = typeof(float); break;
					case 'D': elem = typeof(double); break;
					case 'L':
						if (rest.EndsWith(";"))
							elem = findType(rest.Substring(1, rest.Length - 2));
						break;
				}
				if (elem == null || rest.Length != 1 && rest[0] != 'L')
					return null;
				for (int i = 0; i < dims; i++)
					elem = elem.MakeArrayType();
				return elem;
			}
			if (name == "java.lang.String")
				return typeof(string);
			if (name == "java.lang.Object")
				return typeof(object);
			string netName = name.Replace('$', '+');
			Type t = Type.GetType(netName, false);
			if (t != null)
				return t;
			foreach (Assembly a in global::System.AppDomain.CurrentDomain.GetAssemblies())
			{
				t = a.GetType(netName, false);
				if (t != null)
					return t;
			}
			return null;
		}

		public bool isArray()
		{
			return type.IsArray;
		}

		public bool isInterface()
		{
			return type.IsInterface;
		}

		public bool isPrimitive()
		{
			return type.IsPrimitive || type == typeof(void);
		}

		public bool isAssignableFrom(Class cls)
		{
			if (cls == null)
				throw new NullPointerException();
			return type.IsAssignableFrom(cls.type);
		}

		public bool isInstance(object obj)
		{
			return obj != null && type.IsInstanceOfType(obj);
		}

		public Class getSuperclass()
		{
			if (type.IsInterface || type.IsPrimitive || type == typeof(object) || type == typeof(void))
				return null;
			// For an array this gives the Class of System.Array, where Java gives
			// java.lang.Object.
			return FromType(type.BaseType);
		}

		public Class getComponentType()
		{
			return type.IsArray ? FromType(type.GetElementType()) : null;
		}

		public Class[] getInterfaces()
		{
			// .NET lists every interface the type implements, inherited ones included, while
			// Java's getInterfaces gives only those the class declares directly.
			return toClasses(type.GetInterfaces());
		}

		public int getModifiers()
		{
			int m = 0;
			if (type.IsPublic || type.IsNestedPublic) m |= java.lang.reflect.Modifier.PUBLIC;
			if (type.IsNestedPrivate) m |= java.lang.reflect.Modifier.PRIVATE;
			if (type.IsNestedFamily || type.IsNestedFamORAssem) m |= java.lang.reflect.Modifier.PROTECTED;
			if (type.IsInterface) m |= java.lang.reflect.Modifier.INTERFACE | java.lang.reflect.Modifier.ABSTRACT;
			else if (type.IsAbstract) m |= java.lang.reflect.Modifier.ABSTRACT;
			if (type.IsSealed && !type.IsInterface) m |= java.lang.reflect.Modifier.FINAL;
			return m;
		}

		public ClassLoader getClassLoader()
		{
			if (type.IsPrimitive)
				return null;
			return ClassLoader.forAssembly(type.Assembly);
		}

		private const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

		public java.lang.reflect.Field[] getFields()
		{
			return java.lang.reflect.Field.wrap(type.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy));
		}

		public java.lang.reflect.Field[] getDeclaredFields()
		{
			return java.lang.reflect.Field.wrap(type.GetFields(All | BindingFlags.DeclaredOnly));
		}

		public java.lang.reflect.Field getField(string name)
		{
			FieldInfo f = type.GetField(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy);
			if (f == null)
				throw new NoSuchFieldException(name);
			return new java.lang.reflect.Field(f);
		}

		public java.lang.reflect.Field getDeclaredField(string name)
		{
			FieldInfo f = type.GetField(name, All | BindingFlags.DeclaredOnly);
			if (f == null)
				throw new NoSuchFieldException(name);
			return new java.lang.reflect.Field(f);
		}

		public java.lang.reflect.Method[] getMethods()
		{
			return java.lang.reflect.Method.wrap(type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy));
		}

		public java.lang.reflect.Method[] getDeclaredMethods()
		{
			return java.lang.reflect.Method.wrap(type.GetMethods(All | BindingFlags.DeclaredOnly));
		}

		public java.lang.reflect.Method getMethod(string name, Class[] parameterTypes)
		{
			MethodInfo m = type.GetMethod(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy,
				null, toTypes(parameterTypes), null);
			if (m == null)
				throw new NoSuchMethodException(getName() + "." + name);
			return new java.lang.reflect.Method(m);
		}

		public java.lang.reflect.Method getDeclaredMethod(string name, Class[] parameterTypes)
		{
			MethodInfo m = type.GetMethod(name, All | BindingFlags.DeclaredOnly, null, toTypes(parameterTypes), null);
			if (m == null)
				throw new NoSuchMethodException(getName() + "." + name);
			return new java.lang.reflect.Method(m);
		}

		public java.lang.reflect.Constructor getConstructor(Class[] parameterTypes)
		{
			ConstructorInfo c = type.GetConstructor(BindingFlags.Public | BindingFlags.Instance, null, toTypes(parameterTypes), null);
			if (c == null)
				throw new NoSuchMethodException(getName() + ".<init>");
			return new java.lang.reflect.Constructor(c);
		}

		public java.lang.reflect.Constructor getDeclaredConstructor(Class[] parameterTypes)
		{
			ConstructorInfo c = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, toTypes(parameterTypes), null);
			if (c == null)
				throw new NoSuchMethodException(getName() + ".<init>");
			return new java.lang.reflect.Constructor(c);
		}

		internal static Type[] toTypes(Class[] classes)
		{
			if (classes == null)
				return Type.EmptyTypes;
			Type[] r = new Type[classes.Length];
			for (int i = 0; i < classes.Length; i++)
				r[i] = classes[i].type;
			return r;
		}

		internal static Class[] toClasses(Type[] types)
		{
			Class[] r = new Class[types.Length];
			for (int i = 0; i < types.Length; i++)
				r[i] = FromType(types[i]);
			return r;
		}

		public override string ToString()
		{
			if (isPrimitive())
				return getName();
			return (type.IsInterface ? "interface " : "class ") + getName();
		}
	}

	// A class loader: finds classes by name (Class.forName by default) and resources as files under
	// its root folder.
	public abstract class ClassLoader
	{
		private static readonly global::System.Collections.Generic.Dictionary<Assembly, ClassLoader> loaders =
			new global::System.Collections.Generic.Dictionary<Assembly, ClassLoader>();

		protected ClassLoader()
		{
		}

		internal static ClassLoader forAssembly(Assembly a)
		{
			lock (loaders)
			{
				ClassLoader l;
				if (!loaders.TryGetValue(a, out l))
				{
					l = new AssemblyClassLoader(a);
					loaders[a] = l;
				}
				return l;
			}
		}

		public static ClassLoader getSystemClassLoader()
		{
			return forAssembly(typeof(ClassLoader).Assembly);
		}

		public virtual Class loadClass(string name)
		{
			return loadClass(name, false);
		}

		public virtual Class loadClass(string name, bool resolve)
		{
			return Class.forName(name);
		}

		// Resources are looked up as files under the loader's root folder (the application folder).
		public virtual java.io.InputStream getResourceAsStream(string name)
		{
			string path = global::System.IO.Path.Combine(resourceRoot(), name.TrimStart('/'));
			if (!global::System.IO.File.Exists(path))
				return null;
			return new java.io.FileInputStream(path);
		}

		internal virtual string resourceRoot()
		{
			return global::System.AppDomain.CurrentDomain.BaseDirectory;
		}

		private sealed class AssemblyClassLoader : ClassLoader
		{
			private readonly Assembly assembly;

			internal AssemblyClassLoader(Assembly assembly)
			{
				this.assembly = assembly;
			}

			public override Class loadClass(string name, bool resolve)
			{
				Type t = assembly.GetType(name.Replace('$', '+'), false);
				if (t != null)
					return Class.FromType(t);
				return Class.forName(name);
			}

			internal override string resourceRoot()
			{
				string loc = null;
				try
				{
					loc = assembly.Location;
				}
				catch (global::System.NotSupportedException)
				{
				}
				if (string.IsNullOrEmpty(loc))
					return base.resourceRoot();
				return global::System.IO.Path.GetDirectoryName(loc);
			}
		}
	}
}
