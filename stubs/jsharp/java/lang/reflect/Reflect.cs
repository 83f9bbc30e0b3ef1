// Stand-in for the J# class library (vjslib) types of java.lang.reflect (Array, Constructor, Field,
// Method, Modifier, InvocationTargetException), which no registry serves. They wrap
// System.Reflection; as in Java, primitive values go in and come out as java.lang wrappers
// (Integer, Boolean ...).
using Type = System.Type;
using FieldInfo = System.Reflection.FieldInfo;
using MethodInfo = System.Reflection.MethodInfo;
using MethodBase = System.Reflection.MethodBase;
using ConstructorInfo = System.Reflection.ConstructorInfo;
using ParameterInfo = System.Reflection.ParameterInfo;
using TargetInvocationException = System.Reflection.TargetInvocationException;

namespace java.lang.reflect
{
	public sealed class Modifier
	{
		public const int PUBLIC = 0x1;
		public const int PRIVATE = 0x2;
		public const int PROTECTED = 0x4;
		public const int STATIC = 0x8;
		public const int FINAL = 0x10;
		public const int SYNCHRONIZED = 0x20;
		public const int VOLATILE = 0x40;
		public const int TRANSIENT = 0x80;
		public const int NATIVE = 0x100;
		public const int INTERFACE = 0x200;
		public const int ABSTRACT = 0x400;

		// The J# spellings of STATIC and FINAL.
		public const int STATIC_Field = STATIC;
		public const int FINAL_Field = FINAL;

		private Modifier()
		{
		}

		public static bool isPublic(int mod) { return (mod & PUBLIC) != 0; }
		public static bool isPrivate(int mod) { return (mod & PRIVATE) != 0; }
		public static bool isProtected(int mod) { return (mod & PROTECTED) != 0; }
		public static bool isStatic(int mod) { return (mod & STATIC) != 0; }
		public static bool isFinal(int mod) { return (mod & FINAL) != 0; }
		public static bool isTransient(int mod) { return (mod & TRANSIENT) != 0; }
		public static bool isAbstract(int mod) { return (mod & ABSTRACT) != 0; }
		public static bool isInterface(int mod) { return (mod & INTERFACE) != 0; }

		internal static int of(MethodBase m)
		{
			int r = 0;
			if (m.IsPublic) r |= PUBLIC;
			else if (m.IsPrivate) r |= PRIVATE;
			else if (m.IsFamily || m.IsFamilyOrAssembly) r |= PROTECTED;
			if (m.IsStatic) r |= STATIC;
			if (m.IsAbstract) r |= ABSTRACT;
			else if (m.IsFinal || (!m.IsVirtual && !m.IsConstructor && !m.IsStatic)) r |= FINAL;
			if ((m.GetMethodImplementationFlags() & global::System.Reflection.MethodImplAttributes.Synchronized) != 0) r |= SYNCHRONIZED;
			return r;
		}

		internal static int of(FieldInfo f)
		{
			int r = 0;
			if (f.IsPublic) r |= PUBLIC;
			else if (f.IsPrivate) r |= PRIVATE;
			else if (f.IsFamily || f.IsFamilyOrAssembly) r |= PROTECTED;
			if (f.IsStatic) r |= STATIC;
			if (f.IsInitOnly || f.IsLiteral) r |= FINAL;
			if (f.IsNotSerialized) r |= TRANSIENT;
			return r;
		}
	}

	// Conversions between .NET values and Java's boxed forms.
	internal sealed class Values
	{
		private Values()
		{
		}

		internal static object toJava(object v)
		{
			if (v is int) return new java.lang.Integer((int)v);
			if (v is bool) return java.lang.Boolean.valueOf((bool)v);
			if (v is long) return new java.lang.Long((long)v);
			if (v is short) return new java.lang.Short((short)v);
			if (v is sbyte) return new java.lang.Byte((sbyte)v);
			if (v is char) return new java.lang.Character((char)v);
			if (v is double) return new java.lang.Double((double)v);
			if (v is float) return new java.lang.Float((float)v);
			return v;
		}

		internal static object toNet(object v, Type t)
		{
			if (v == null || !t.IsPrimitive)
				return v;
			if (v is java.lang.Boolean) return ((java.lang.Boolean)v).booleanValue();
			if (v is java.lang.Character) v = (int)((java.lang.Character)v).charValue();
			java.lang.Number n = v as java.lang.Number;
			if (n != null)
			{
				if (t == typeof(int)) return n.intValue();
				if (t == typeof(long)) return n.longValue();
				if (t == typeof(short)) return n.shortValue();
				if (t == typeof(sbyte)) return n.byteValue();
				if (t == typeof(double)) return n.doubleValue();
				if (t == typeof(float)) return n.floatValue();
				if (t == typeof(char)) return (char)n.intValue();
			}
			if (v is int && t == typeof(char))
				return (char)(int)v;
			return global::System.Convert.ChangeType(v, t);
		}

		internal static object[] toNet(object[] args, ParameterInfo[] ps)
		{
			int n = args == null ? 0 : args.Length;
			if (n != ps.Length)
				throw new java.lang.IllegalArgumentException("wrong number of arguments");
			object[] r = new object[n];
			for (int i = 0; i < n; i++)
				r[i] = toNet(args[i], ps[i].ParameterType);
			return r;
		}

		// Method.invoke and Constructor.newInstance: an exception thrown by the method or
		// constructor comes as InvocationTargetException.
		internal static object invoke(MethodBase m, object obj, object[] args)
		{
			object[] a = toNet(args, m.GetParameters());
			try
			{
				ConstructorInfo c = m as ConstructorInfo;
				return c != null ? c.Invoke(a) : m.Invoke(obj, a);
			}
			catch (TargetInvocationException e)
			{
				throw new InvocationTargetException(e.InnerException);
			}
			catch (global::System.ArgumentException e)
			{
				throw new java.lang.IllegalArgumentException(e.Message);
			}
		}

		internal static java.lang.Class[] parameterTypes(MethodBase m)
		{
			ParameterInfo[] ps = m.GetParameters();
			java.lang.Class[] r = new java.lang.Class[ps.Length];
			for (int i = 0; i < ps.Length; i++)
				r[i] = java.lang.Class.FromType(ps[i].ParameterType);
			return r;
		}
	}

	public class InvocationTargetException : java.lang.Exception
	{
		private readonly global::System.Exception target;

		public InvocationTargetException(global::System.Exception target) : base(null, target)
		{
			this.target = target;
		}

		public InvocationTargetException(global::System.Exception target, string message) : base(message, target)
		{
			this.target = target;
		}

		public java.lang.Throwable getTargetException()
		{
			return com.ms.vjsharp.lang.ThrowableWrapper.wrapThrowable(target);
		}
	}

	public sealed class Field
	{
		private readonly FieldInfo field;

		internal Field(FieldInfo field)
		{
			this.field = field;
		}

		internal static Field[] wrap(FieldInfo[] fs)
		{
			Field[] r = new Field[fs.Length];
			for (int i = 0; i < fs.Length; i++)
				r[i] = new Field(fs[i]);
			return r;
		}

		public string getName()
		{
			return field.Name;
		}

		public int getModifiers()
		{
			return Modifier.of(field);
		}

		public java.lang.Class getType()
		{
			return java.lang.Class.FromType(field.FieldType);
		}

		public java.lang.Class getDeclaringClass()
		{
			return java.lang.Class.FromType(field.DeclaringType);
		}

		private void checkTarget(object obj)
		{
			if (!field.IsStatic)
			{
				if (obj == null)
					throw new java.lang.NullPointerException();
				if (!field.DeclaringType.IsInstanceOfType(obj))
					throw new java.lang.IllegalArgumentException("object is not an instance of " + field.DeclaringType.FullName);
			}
		}

		public object get(object obj)
		{
			checkTarget(obj);
			return Values.toJava(field.GetValue(obj));
		}

		public int getInt(object obj)
		{
			checkTarget(obj);
			object v = field.GetValue(obj);
			if (v is int) return (int)v;
			if (v is short) return (short)v;
			if (v is sbyte) return (sbyte)v;
			if (v is char) return (char)v;
			throw new java.lang.IllegalArgumentException("field " + field.Name + " is not an int");
		}

		public long getLong(object obj)
		{
			checkTarget(obj);
			object v = field.GetValue(obj);
			if (v is long) return (long)v;
			if (v is int || v is short || v is sbyte || v is char)
				return global::System.Convert.ToInt64(v);
			throw new java.lang.IllegalArgumentException("field " + field.Name + " is not a long");
		}

		public void set(object obj, object value)
		{
			checkTarget(obj);
			if (field.IsLiteral || field.IsInitOnly)
				throw new java.lang.IllegalAccessException("field " + field.Name + " is final");
			if (value == null && field.FieldType.IsPrimitive)
				throw new java.lang.IllegalArgumentException();
			field.SetValue(obj, Values.toNet(value, field.FieldType));
		}

		public override string ToString()
		{
			// Java's Field.toString puts the modifiers first; this stub leaves them out.
			return java.lang.Class.FromType(field.FieldType).getName() + " " + java.lang.Class.FromType(field.DeclaringType).getName() + "." + field.Name;
		}
	}

	public sealed class Method
	{
		private readonly MethodInfo method;

		internal Method(MethodInfo method)
		{
			this.method = method;
		}

		internal static Method[] wrap(MethodInfo[] ms)
		{
			Method[] r = new Method[ms.Length];
			for (int i = 0; i < ms.Length; i++)
				r[i] = new Method(ms[i]);
			return r;
		}

		public string getName()
		{
			return method.Name;
		}

		public int getModifiers()
		{
			return Modifier.of(method);
		}

		public java.lang.Class getReturnType()
		{
			return java.lang.Class.FromType(method.ReturnType);
		}

		public java.lang.Class[] getParameterTypes()
		{
			return Values.parameterTypes(method);
		}

		public java.lang.Class getDeclaringClass()
		{
			return java.lang.Class.FromType(method.DeclaringType);
		}

		// Method.invoke: arguments unboxed from their Java wrappers, the result boxed into one.
		public object invoke(object obj, object[] args)
		{
			// A non-null obj of the wrong type gives .NET's TargetException here rather than
			// Java's IllegalArgumentException.
			if (!method.IsStatic && obj == null)
				throw new java.lang.NullPointerException();
			return Values.toJava(Values.invoke(method, obj, args));
		}

		public override string ToString()
		{
			// Java's Method.toString also starts with the modifiers and ends with the parameter
			// types in parentheses and any throws clause; this stub prints neither.
			return java.lang.Class.FromType(method.ReturnType).getName() + " " + java.lang.Class.FromType(method.DeclaringType).getName() + "." + method.Name;
		}
	}

	public sealed class Constructor
	{
		private readonly ConstructorInfo ctor;

		internal Constructor(ConstructorInfo ctor)
		{
			this.ctor = ctor;
		}

		public string getName()
		{
			return java.lang.Class.FromType(ctor.DeclaringType).getName();
		}

		public int getModifiers()
		{
			return Modifier.of(ctor);
		}

		public java.lang.Class[] getParameterTypes()
		{
			return Values.parameterTypes(ctor);
		}

		public java.lang.Class getDeclaringClass()
		{
			return java.lang.Class.FromType(ctor.DeclaringType);
		}

		public object newInstance(object[] args)
		{
			if (ctor.DeclaringType.IsAbstract)
				throw new java.lang.InstantiationException(getName());
			return Values.invoke(ctor, null, args);
		}
	}

	public sealed class Array
	{
		private Array()
		{
		}

		public static object newInstance(java.lang.Class componentType, int length)
		{
			if (componentType == null)
				throw new java.lang.NullPointerException();
			if (length < 0)
				throw new java.lang.NegativeArraySizeException();
			return global::System.Array.CreateInstance(componentType.ToType(), length);
		}

		public static object newInstance(java.lang.Class componentType, int[] dimensions)
		{
			if (componentType == null)
				throw new java.lang.NullPointerException();
			// Java builds nested arrays of arrays and throws its own exceptions for negative or
			// empty dimensions. System.Array.CreateInstance gives one rectangular multidimensional
			// array, with no such checks.
			return global::System.Array.CreateInstance(componentType.ToType(), dimensions);
		}
	}
}
