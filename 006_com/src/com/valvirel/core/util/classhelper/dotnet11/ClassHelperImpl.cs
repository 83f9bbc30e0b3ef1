/*
 * Implements ClassHelper by handing class lookup and conversion to OpenAccess.RT.ClassHelper and
 * DotNetMetaDataHelper. Both classForName overloads use only the name and ignore the other
 * arguments. getContextClassLoader ignores its thread and returns getSystemClassLoader. That
 * method uses the loader of this type, or the static resourceLoader when that is null. Field
 * values are read through .NET reflection, so the setAccessible methods do nothing.
 */
using System;
using System.Reflection;
using com.valvirel.core.util;
using OpenAccess.SPI.Util;
using OpenAccess.Reflect;
using OpenAccess;
namespace com.valvirel.core.util.classhelper.dotnet11
{
	public class ClassHelperImpl : com.valvirel.core.util.classhelper.ClassHelper
	{
		private static java.lang.ClassLoader resourceLoader;
		public override Class classForName(String clazz, bool validate, java.lang.ClassLoader loader)
		{
			Class cls = OpenAccess.RT.ClassHelper.forName(clazz);
			return cls;
		}
		public override Class FromClass(java.lang.Class cls)
		{
			Class ret = OpenAccess.RT.ClassHelper.FromClass(cls);
			return ret;
		}
		public override Class GetGenericTypeDefinition(Class cls)
		{
			return OpenAccess.SPI.Util.DotNetMetaDataHelper.GetGenericTypeDefinition(cls);
		}
		public override Class classForName(String className, bool isPartialClassName)
		{
			Class cls = OpenAccess.RT.ClassHelper.forName(className);
			return cls;
		}
		public override java.lang.ClassLoader getContextClassLoader(java.lang.Thread thread)
		{
			return getSystemClassLoader();
		}
		public override java.lang.ClassLoader getSystemClassLoader()
		{
			java.lang.ClassLoader cl = java.lang.Class.FromType(typeof(ClassHelperImpl)).getClassLoader();
			// When this type has no class loader, the static resourceLoader is returned instead,
			// and it may itself be null.
			return cl != null ? cl : resourceLoader;
		}
		/// <summary>
		/// Nothing is needed here because getFieldValue already asks reflection for non-public
		/// members.
		/// </summary>
		public override void setAccessible(Field field, bool value)
		{
		}
		public override void setAccessible(Constructor ctor, bool value)
		{
		}
		public override Object getFieldValue(Field field, Object obj)
		{
			Object value = null;
			Type type = field.getDeclaringClass().ToType();
			// The search covers only the declaring type, so the Field must report the class that
			// actually declares it, or fieldInfo is null.
			System.Reflection.FieldInfo fieldInfo = type.GetField(field.getName(),
				BindingFlags.Public | BindingFlags.NonPublic |
				BindingFlags.Instance | BindingFlags.Static);
			// For a static field, FieldInfo.GetValue ignores obj.
			value = fieldInfo.GetValue(obj);
			return value;
		}
	}
}
