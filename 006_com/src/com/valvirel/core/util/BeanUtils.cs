using System;
using System.Reflection;
using OpenAccess.Reflect;
namespace com.valvirel.core.util
{
	/// <summary>
	/// Static helpers to load classes by name and to configure beans from String properties.
	/// </summary>
	public sealed class BeanUtils
	{
		/// <summary>Classes already loaded by loadClass, keyed by name. reset() clears it.</summary>
		private static java.util.HashMap classCache = new java.util.HashMap();

		private BeanUtils()
		{
		}

		/// <summary>
		/// Forget every class loaded so far, so classes of a rebuilt assembly are loaded again.
		/// </summary>
		public static void reset()
		{
			lock (classCache)
			{
				classCache.clear();
			}
		}

		/// <summary>
		/// Load a class by name through the class helper. The initialize flag and loader are passed
		/// on; a name that resolves to nothing throws ClassNotFoundException.
		/// </summary>
		public static Class loadClass(String name, bool initialize, java.lang.ClassLoader loader)
		{
			lock (classCache)
			{
				Class c = (Class)classCache.get(name);
				if (c != null)
				{
					return c;
				}
				c = com.valvirel.core.util.classhelper.ClassHelper.get().classForName(name, initialize, loader);
				if (c == null)
				{
					throw new java.lang.ClassNotFoundException(name);
				}
				classCache.put(name, c);
				return c;
			}
		}

		/// <summary>
		/// Create an instance of the named class, which must be requiredType or a subtype of it.
		/// </summary>
		public static Object newInstance(String cname, java.lang.ClassLoader loader, Class requiredType)
		{
			Class c;
			try
			{
				c = loadClass(cname, true, loader);
			}
			catch (java.lang.ClassNotFoundException e)
			{
				throw com.valvirel.core.common.BindingSupportImpl.getInstance().runtime("Class not found: " + cname, e);
			}
			if (requiredType != null && !requiredType.isAssignableFrom(c))
			{
				throw com.valvirel.core.common.BindingSupportImpl.getInstance().runtime("Class " + cname + " is not a " + requiredType.getName());
			}
			return c.newInstance();
		}

		/// <summary>
		/// True for the field types setProperties can fill from a String.
		/// </summary>
		public static bool isSupportedFieldType(Class t)
		{
			return toSupportedType(t.ToType()) != null;
		}

		private static Type toSupportedType(Type t)
		{
			if (t == typeof(String) || t == typeof(bool) || t == typeof(int) || t == typeof(long)
				|| t == typeof(short) || t == typeof(sbyte) || t == typeof(byte) || t == typeof(char)
				|| t == typeof(float) || t == typeof(double))
			{
				return t;
			}
			return null;
		}

		/// <summary>
		/// Set properties on bean from the String values in props (name to value). Each name is set
		/// through a one argument setter named set + name with the first letter upper case, or else
		/// through a public field of that name. An unknown name or a value that cannot be converted
		/// throws.
		/// </summary>
		public static void setProperties(Object bean, java.util.Map props)
		{
			if (props == null)
			{
				return;
			}
			Type bt = bean.GetType();
			java.util.Iterator i = props.entrySet().iterator();
			while (i.hasNext())
			{
				java.util.Map.Entry e = (java.util.Map.Entry)i.next();
				String name = (String)e.getKey();
				Object value = e.getValue();
				String setter = "set" + Char.ToUpperInvariant(name[0]) + name.Substring(1);
				MethodInfo m = null;
				foreach (MethodInfo mi in bt.GetMethods(BindingFlags.Public | BindingFlags.Instance))
				{
					if (mi.Name == setter && mi.GetParameters().Length == 1
						&& toSupportedType(mi.GetParameters()[0].ParameterType) != null)
					{
						m = mi;
						break;
					}
				}
				if (m != null)
				{
					m.Invoke(bean, new Object[] { convert(value, m.GetParameters()[0].ParameterType, name) });
					continue;
				}
				FieldInfo f = bt.GetField(name, BindingFlags.Public | BindingFlags.Instance);
				if (f != null && toSupportedType(f.FieldType) != null)
				{
					f.SetValue(bean, convert(value, f.FieldType, name));
					continue;
				}
				throw com.valvirel.core.common.BindingSupportImpl.getInstance().runtime("Invalid property '" + name + "' for " + bt.FullName);
			}
		}

		private static Object convert(Object value, Type t, String name)
		{
			if (value == null || t.IsInstanceOfType(value))
			{
				return value;
			}
			String s = value.ToString().Trim();
			try
			{
				if (t == typeof(bool))
				{
					return "true".Equals(s, StringComparison.OrdinalIgnoreCase);
				}
				if (t == typeof(char))
				{
					return s[0];
				}
				return Convert.ChangeType(s, t, System.Globalization.CultureInfo.InvariantCulture);
			}
			catch (FormatException)
			{
				throw com.valvirel.core.common.BindingSupportImpl.getInstance().runtime("Invalid value '" + s + "' for property '" + name + "'");
			}
			catch (OverflowException)
			{
				throw com.valvirel.core.common.BindingSupportImpl.getInstance().runtime("Invalid value '" + s + "' for property '" + name + "'");
			}
		}
	}
}
