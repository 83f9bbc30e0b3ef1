/*
 * Adapts the class-helper contract to design-time lookups. Each method that resolves a name, a
 * runtime class or a System.Type funnels into DesigntimeClass.forName, which serves from its cache
 * or searches the code models. A failed lookup surfaces either as ClassNotFoundException or, where
 * a class is expected to exist, as an unchecked RuntimeException. The system class loader is the
 * loader of this assembly's own class, falling back to the static loader field.
 */
namespace OpenAccess.Sdk.CodeModelWrapper
{
	using System;
	using com.valvirel.core.util.classhelper;

	public class ClassHelperImpl : com.valvirel.core.util.classhelper.ClassHelper
	{
		private static java.lang.ClassLoader resourceLoader;

		/// <summary>
		/// Always resolves by full name: validate and loader are not consulted, and a miss
		/// propagates ClassNotFoundException from forName.
		/// </summary>
		public override OpenAccess.Reflect.Class classForName(System.String clazz, System.Boolean validate, java.lang.ClassLoader loader)
		{
			OpenAccess.Reflect.Class ret = null;
				ret = DesigntimeClass.forName(clazz, false);
			// throws class not found
			return ret;
		}
		
		public override OpenAccess.Reflect.Class classForName(System.String className, bool isPartialClassName)
		{
			OpenAccess.Reflect.Class ret = null;
				ret = DesigntimeClass.forName(className, isPartialClassName);
			// throws class not found
			return ret;
		}

		/// <summary>
		/// A runtime class that cannot be found by its .NET full name is treated as unexpected and
		/// rethrown unchecked.
		/// </summary>
		public override OpenAccess.Reflect.Class FromClass(java.lang.Class cls)
		{
			System.String className;
			
			try
			{
				className = cls.ToType().FullName;
				return DesigntimeClass.forName(className, false);
			}
			catch(java.lang.ClassNotFoundException e)
			{
				throw new java.lang.RuntimeException("Unexpected classNotFound occurred: " + e.Message);
			}
		}

		/// <summary>
		/// Strips type arguments from a constructed generic name, so List`1[System.String] becomes
		/// List`1, which is then looked up. A name with no backtick, with no bracket after it, or
		/// whose stripped form is not found comes back as cls itself.
		/// </summary>
		public override OpenAccess.Reflect.Class  GetGenericTypeDefinition(OpenAccess.Reflect.Class cls)
		{	
			int pos = cls.getName().IndexOf("`");
			OpenAccess.Reflect.Class ret;
			if (pos < 0)
			{
				ret = cls;
			}
			else
			{
				int pos2 = cls.getName().IndexOf("[", pos);
				if (pos2 < 0)
				{
					ret = cls;
				}
				else
				{
					try
					{
						ret = DesigntimeClass.forName(cls.getName().Substring(0, pos2), false);
					}
					catch(java.lang.ClassNotFoundException e)
					{
						ret = cls;
					}
				}
			}
			return ret;
		}

		public static OpenAccess.Reflect.Class FromType(System.Type type)
		{
			try
			{
				return DesigntimeClass.forName(type.FullName, false);
			}
			catch(java.lang.ClassNotFoundException e)
			{
				throw new java.lang.RuntimeException("Unexpected classNotFound occurred: " + e.Message);
			}
		}

		public override java.lang.ClassLoader getContextClassLoader(java.lang.Thread thread)
		{
			throw new java.lang.UnsupportedOperationException();
		}

		public override java.lang.ClassLoader getSystemClassLoader()
		{
			java.lang.ClassLoader sys = (java.lang.Class.FromType(typeof(ClassHelperImpl))).getClassLoader();
			java.lang.ClassLoader ret;
            if (sys != null) 
				ret = sys;
            else 
				ret = ClassHelperImpl.resourceLoader;
			return ret;
		}

		public override void setAccessible(OpenAccess.Reflect.Field field, System.Boolean value) 
		{
		}

		public override void setAccessible(OpenAccess.Reflect.Constructor ctor, System.Boolean value) 
		{
		}

		public override System.Object getFieldValue(OpenAccess.Reflect.Field field, System.Object obj)
		{
			System.Object ret = null;
			return ret;
		}
	}
}
