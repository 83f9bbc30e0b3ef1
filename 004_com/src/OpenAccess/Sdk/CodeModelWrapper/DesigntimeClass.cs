/*
 * Presents a code-model class through the OpenAccess.Reflect.Class interface, so design-time
 * metadata can be queried like runtime reflection. Instances are shared through a static,
 * name-keyed cache filled by forName. Methods that return another class, such as getSuperclass or
 * a field's type, go back through forName, so the same name yields the same wrapper until
 * clearCache drops it. Most members delegate to the wrapped class, and convArray translates
 * argument and parameter lists between the two class representations. Identity rests on the class
 * name, whose hash is fixed at construction.
 */
namespace OpenAccess.Sdk.CodeModelWrapper
{
	using System;
	using System.Reflection; 

	public sealed class DesigntimeClass :OpenAccess.Reflect.Class {
		/// <java-modifiers>private</java-modifiers>
		private static java.util.HashMap cache = new java.util.HashMap(); // className -> DesigntimeClass or null
		public readonly OpenAccess.Sdk.CodeModelWrapper.Class del; // The wrapped class

		/// <java-modifiers>private</java-modifiers>
        private readonly int hc;

		/// <summary>
		/// Fixes hc from the wrapped name once. GetHashCode returns it, so the wrapper keeps a
		/// stable slot in hash tables, and Equals uses it to detect a renamed class.
		/// </summary>
		public DesigntimeClass(OpenAccess.Sdk.CodeModelWrapper.Class del) 
		{
			this.del = del;
			/* This is a performance metric.
			 As HashCode from the code wizard class is directly
			 connected to the importSettings within the code wizard.
			 This is an unecessary Io operation, since the classname never
			 alters, we can therefore calculate the hashCode, and work off that
			 instead. This presumption is based that it is always the .included
			 name which is requested to be wrapped as a code model wrapper.
			 However, if the class does it get wrapped in a codeModel wrapper, this
			 presumpion cannot be made. Therefore, we cannot cache hashCodes if we
			 are not using codeModel wrapping.
			 */

			hc = del.getName().GetHashCode();
		}

		/// <summary>
		/// Clear up classes forced required to be wrapped in a code model wrapper
		/// for a specificly fast performance of the code wizard. Invoked from
		/// externalConnection after each atomic code project modification.
		/// </summary>
		public static void  clearCache()
		{
			// An entry stays only if neither the class nor its component type has a code type.
			// Every other entry is removed through the iterator, which keeps the walk over keySet
			// valid, so the next forName for that name searches the code models again.
			java.util.Iterator it = cache.keySet().iterator();
			while (it.hasNext())
			{
				System.String className = (System.String) it.next();
				DesigntimeClass tmp = (DesigntimeClass) cache.get(className);
				if (tmp.del.getCodeType() != null || (tmp.del.getComponentType() != null && tmp.del.getComponentType().getCodeType() != null))
				{
					it.remove();
				}
			}
		}

		/// <java-throws>java.lang.ClassNotFoundException</java-throws>
		public static OpenAccess.Reflect.Class forName(System.String className, System.Boolean isPartialClassName)
		{
			OpenAccess.Reflect.Class ret;
			// A cache hit returns the stored wrapper without consulting isPartialClassName.
			System.Object obj = cache.get(className);
			
			if(obj != null)
			{
				ret = (OpenAccess.Reflect.Class) obj;
			}
			else
			{
				OpenAccess.Sdk.CodeModelWrapper.Class delClass = null;
				// On a miss the class is searched across every code model from getCodeModels. A
				// found class is cached under the requested name. Otherwise ClassNotFoundException
				// is thrown and the cache is left unchanged, so a later call searches again.
				EnvDTE.CodeModel[] codeModels = OpenAccess.Sdk.CodeModelWrapper.Class.getCodeModels();
				delClass = OpenAccess.Sdk.CodeModelWrapper.Class.loadClass(className, codeModels, isPartialClassName);
				if (delClass != null)
				{
					DesigntimeClass dclass;
					dclass = new DesigntimeClass(delClass);
					cache.put(className, dclass);
					ret = dclass;
				}
				else
				{
					throw new java.lang.ClassNotFoundException(className);
				}
			}
			return ret;
		}
	
		/// <summary>
		/// Resolves by full name to the shared wrapper, so the result may wrap the cached instance
		/// rather than cmClass itself. An empty name throws ClassNotFoundException without any
		/// lookup.
		/// </summary>
		public static OpenAccess.Reflect.Class FromCodeModelClass(OpenAccess.Sdk.CodeModelWrapper.Class cmClass)
		{
			System.String cname = cmClass.getName();
            if (cname.Length != 0)
			{
				return forName(cname, false);
			}
			else
			{
				throw new java.lang.ClassNotFoundException(cname);
			}
		}	

		public System.Object getWrapped()
		{
			return del;
		}

		public System.String getName()
		{
			System.String ret = del.getName();
			return ret;
		}

		/// <summary>
		/// Unwraps each element to its code-model class, so every element must be a DesigntimeClass
		/// or the cast fails. A null array becomes an empty one.
		/// </summary>
		public static OpenAccess.Sdk.CodeModelWrapper.Class[] convArray(OpenAccess.Reflect.Class[] arguments) 
		{
			OpenAccess.Sdk.CodeModelWrapper.Class[] ret = null;
			if (arguments != null) 
			{
				ret = new OpenAccess.Sdk.CodeModelWrapper.Class[arguments.Length];
				for (System.Int32 i=0; i<arguments.Length; i++) 
				{
					ret[i] = ((DesigntimeClass)arguments[i]).del;
				}
			}
			else
				ret = new OpenAccess.Sdk.CodeModelWrapper.Class[0];
			return ret;
		}

		/// <summary>
		/// All or nothing: if any element cannot be resolved, the whole result is an empty array.
		/// Three parameters whose second is unknown therefore give length 0, not a partial list. A
		/// null input also gives an empty array.
		/// </summary>
		public static OpenAccess.Reflect.Class[] convArray(OpenAccess.Sdk.CodeModelWrapper.Class[] arguments) 
		{
			OpenAccess.Reflect.Class[] ret = null;
			try 
			{
				if (arguments != null) 
				{
					ret = new OpenAccess.Reflect.Class[arguments.Length];
					for (System.Int32 i=0; i<arguments.Length; i++) 
					{
						ret[i] = FromCodeModelClass(arguments[i]);
					}
				}
				else 
					ret =  new OpenAccess.Reflect.Class[0];
			}
			catch (java.lang.ClassNotFoundException e) 
			{
				ret = new OpenAccess.Reflect.Class[0];
			}
			return ret;
		}

		public OpenAccess.Reflect.Method getMethod(System.String name, OpenAccess.Reflect.Class[] arguments) 
		{
			throw new java.lang.UnsupportedOperationException();
		}

		/// <summary>
		/// Works only when a runtime class stands behind the wrapper. It uses a parameterless
		/// constructor of any visibility, and any failure while invoking it becomes an
		/// InstantiationException carrying only the message.
		/// </summary>
		public System.Object newInstance()
		{
			System.Object ret = null;
			if (del.getClassBehind() != null) 
			{
				System.Reflection.ConstructorInfo ctor = null;
				ctor = del.getClassBehind().ToType().GetConstructor( BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, new System.Type[0], null);
				if (ctor == null)
					throw new java.lang.InstantiationException("no no-args ctor found in " + del.getName());
				try 
				{
					ret = ctor.Invoke(new System.Object[0]);
				}
				catch (System.Exception e) 
				{
					throw new java.lang.InstantiationException(e.Message);
				}
			}
			else
			{
				throw new java.lang.InstantiationException("Cannot instantiate a user defined class.");
			}
			return ret;
		}

		/// <java-synchronized></java-synchronized>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public OpenAccess.Reflect.Field getField(System.String name)
		{
			throw new java.lang.UnsupportedOperationException();
		}

		/// <java-synchronized></java-synchronized>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public OpenAccess.Reflect.Field getDeclaredField(System.String name)
		{
			OpenAccess.Reflect.Field ret;
			Field aField = del.getDeclaredField(name);
			ret = new DesigntimeField(aField);
			
			return ret;
		}

		/// <java-synchronized></java-synchronized>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public OpenAccess.Reflect.Field[] getFields()
		{
			// Null slots stay null at the same index, so the result lines up one to one with the
			// code-model field list.
			Field[] fl = del.getFields();
			OpenAccess.Reflect.Field[] ret;
			ret = new OpenAccess.Reflect.Field[fl.Length];
			for (int i = 0; i < fl.Length; i++)
			{
				if (fl[i] != null)
				{
					ret[i] = new DesigntimeField(fl[i]	);
				}
				else
				{
					ret[i] = null;
				}
			}
			return ret;
		}

		/// <java-synchronized></java-synchronized>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public OpenAccess.Reflect.Field[] getDeclaredFields()
		{
			OpenAccess.Reflect.Field[] ret = null;
			Field[] fl = del.getDeclaredFields();
			ret = new OpenAccess.Reflect.Field[fl.Length];
			for (int i = 0; i < fl.Length; i++)
			{
				ret[i] = new DesigntimeField(fl[i]);
			}
			return ret;
		}

		public java.lang.ClassLoader getClassLoader()
		{
			// Design-time classes report no loader.
			java.lang.ClassLoader ret = null;
			return ret;
		}

		public OpenAccess.Reflect.Method getDeclaredMethod(System.String name, OpenAccess.Reflect.Class[] arguments)
		{
			OpenAccess.Reflect.Method ret = null;
			// Argument classes are unwrapped by convArray, so each must be a DesigntimeClass. The
			// method wrapper records this instance as its declaring class.
			ret = new DesigntimeMethod(del.getDeclaredMethod(name, convArray(arguments)), this);
			return ret;
		}

		public System.Boolean isAssignableFrom(OpenAccess.Reflect.Class other)
		{
			// other must be a DesigntimeClass; the test runs between the two wrapped code-model
			// classes.
			System.Boolean ret = del.isAssignableFrom(((DesigntimeClass)other).del);
			return ret;
		}

		public OpenAccess.Reflect.Class getComponentType()
		{
			OpenAccess.Reflect.Class ret = null;
			// A component type that forName cannot resolve is returned as null, the same as for a
			// non-array class.
			try
			{
				Class cl = del.getComponentType();
				ret = cl != null?FromCodeModelClass(cl):null;
			}
			catch (java.lang.ClassNotFoundException cnfe)
			{
				ret = null;
			}
			return ret;
		}

		public System.Boolean isInterface()
		{
			System.Boolean ret = del.isInterface();
			return ret;
		}

		public OpenAccess.Reflect.Class[] getInterfaces()
		{
			throw new java.lang.UnsupportedOperationException();
		}

		public OpenAccess.Reflect.Constructor getConstructor(OpenAccess.Reflect.Class[] args)
		{
			OpenAccess.Reflect.Constructor ret = null;
			// As in getDeclaredMethod, argument classes are unwrapped by convArray before the
			// lookup, and this instance becomes the declaring class.
			ret = new DesigntimeConstructor(del.getConstructor(convArray(args)), this);
			return ret;
		}

		public OpenAccess.Reflect.Constructor getDeclaredConstructor(OpenAccess.Reflect.Class[] args)
		{
			OpenAccess.Reflect.Constructor ret = null;
			ret = new DesigntimeConstructor(del.getDeclaredConstructor(convArray(args)), this);
			return ret;
		}

		public OpenAccess.Reflect.Class getSuperclass()
		{
			OpenAccess.Reflect.Class ret = null;
			// null means either no superclass or one that cannot be resolved by name.
			try
			{
				Class sc = del.getSuperclass();
				ret = sc != null?FromCodeModelClass(sc):null;
			}
			catch (java.lang.ClassNotFoundException cnfe)
			{
				ret = null;
			}
			return ret;
		}

		public OpenAccess.Reflect.Method[] getMethods()
		{
			throw new java.lang.UnsupportedOperationException();
		}

		public OpenAccess.Reflect.Method[] getDeclaredMethods()
		{
			OpenAccess.Reflect.Method[] ret = null;
			Method[] ma = del.getDeclaredMethods();
			ret = new OpenAccess.Reflect.Method[ma.Length];
			for (int i=0; i<ma.Length; i++)
			{
				ret[i] = new DesigntimeMethod(ma[i], this);
			}
			return ret;
		}

		public System.Boolean isPrimitive()
		{
			System.Boolean ret = del.isPrimitive();
			return ret;
		}

		public System.Boolean isArray()
		{
			System.Boolean ret = del.isArray();
			return ret;
		}

		public System.Int32 getModifiers()
		{
			System.Int32 ret = del.getModifiers();
			return ret;
		}

		public System.Boolean isInstance(System.Object o)
		{
			throw new java.lang.UnsupportedOperationException();
		}

		public override System.String ToString()
		{
			System.String ret = del.ToString();
			return ret;
		}

		public override System.Boolean Equals(System.Object other)
		{
			System.Boolean ret;
			System.String delName;
			ret = true;
			if (other == this)
				return true;
			else
			{
				if (other != null)
				{
					delName = this.del.getName();
					// Rehashes the current name and compares it with hc. If the class was renamed
					// after wrapping, the wrapper would sit in the wrong hash bucket, so this
					// throws instead of answering.
					if (hc != delName.GetHashCode()) 
					{
						throw new java.lang.RuntimeException("Name of class " + del.getName() + " was changed, causing hash table problems"); // happens if class name or assembly is changed
					}
					else 
					{
						// Equality is by name alone, against another reflect class or a raw
						// code-model class. Any other type, and null, gives false.
						if (other is OpenAccess.Reflect.Class)
						{
							ret = delName.Equals(((OpenAccess.Reflect.Class)other).getName());
							return ret;
						}
						if (other is OpenAccess.Sdk.CodeModelWrapper.Class)
						{
							ret = delName.Equals(((OpenAccess.Sdk.CodeModelWrapper.Class)other).getName());
							return ret;
						}
					}
				}
			}
			ret = false;
			return ret;
		}

		/// <summary>
		/// Returns the hash fixed at construction rather than rehashing the name; Equals checks
		/// that the two still agree.
		/// </summary>
		public override System.Int32 GetHashCode()
		{
			System.Int32 ret = hc;
			return ret;
		}

		public System.Type ToType()
		{
			throw new java.lang.UnsupportedOperationException();
		}

		public System.Boolean IsDotNetCollection()
		{
			System.Boolean ret = del.IsDotNetCollection();
			return ret;
		}

		public System.Boolean IsDotNetDictionary()
		{
			System.Boolean ret = del.IsDotNetDictionary();
			return ret;
		}

		public System.Boolean IsDotNetOrderedCollection()
		{
			System.Boolean ret = del.IsDotNetOrderedCollection();
			return ret;
		}

		public System.Boolean IsStruct()
		{
			System.Boolean ret = del.IsStruct();
			return ret;
		}

		public System.Object newArrayInstance(System.Int32 length)
		{
			System.Object ret = del.newArrayInstance(length);
			return ret;
		}

		public System.Boolean IsPersistentStruct()
		{
			throw new java.lang.UnsupportedOperationException();
		}

		public System.Boolean IsGenericType()
		{
			System.Boolean ret = del.IsGenericType();
			return ret;
		}

		public OpenAccess.Reflect.Class GetGenericTypeDefinition()
		{
			OpenAccess.Reflect.Class ret = null;
			try
			{
				Class sc = del.GetGenericTypeDefinition();
				ret = sc != null?FromCodeModelClass(sc):null;
			}
			catch (java.lang.ClassNotFoundException cnfe)
			{
				ret = null;
			}
			return ret;
		}
	}
}
