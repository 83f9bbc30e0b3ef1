using System;
using OpenAccess.Reflect;
namespace com.valvirel.core.util.classhelper
{
	/// <summary>	Platform specific helper for loading classes and accessing fields.	</summary>
	public abstract class ClassHelper
	{
		private static bool designTime;
		private static ClassHelper impl;
		public abstract Class FromClass(java.lang.Class cls);
		public abstract Class GetGenericTypeDefinition(Class cls);
		public abstract Class classForName(String className, bool isPartialClassName);
		public abstract Class classForName(String clazz, bool validate, java.lang.ClassLoader loader);
		public abstract java.lang.ClassLoader getContextClassLoader(java.lang.Thread thread);
		public abstract java.lang.ClassLoader getSystemClassLoader();
		public abstract void setAccessible(Field field, bool value);
		public abstract void setAccessible(Constructor ctor, bool value);
		public abstract Object getFieldValue(Field field, Object obj);
		public ClassHelper()
		{
		}
		/// <summary>	The implementation in use, created on first call.	</summary>
		public static ClassHelper get()
		{
			if (impl == null)
			{
				impl = new com.valvirel.core.util.classhelper.dotnet11.ClassHelperImpl();
			}
			return impl;
		}
		/// <summary>	Switch design time mode on or off and drop the current implementation.	</summary>
		public static void setDesignTime(bool _designTime)
		{
			designTime = _designTime;
			// Dropping impl forces the next lookup to build a new implementation for the new mode.
			impl = null;
		}
		/// <summary>	Determine whether design time mode is on.	</summary>
		public static bool getDesignTime()
		{
			bool b = designTime;
			return b;
		}
	}
}
