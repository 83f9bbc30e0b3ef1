/*
 * Adapts a code-model method to the OpenAccess.Reflect.Method interface. It keeps the class
 * wrapper it came from as its declaring class and delegates name, modifiers and invocation.
 */
namespace OpenAccess.Sdk.CodeModelWrapper
{
	using System;
	using OpenAccess.Reflect;

	public sealed class DesigntimeMethod :OpenAccess.Reflect.Method
	{
		private OpenAccess.Sdk.CodeModelWrapper.Method del;

		private OpenAccess.Reflect.Class declClass;

		public DesigntimeMethod(OpenAccess.Sdk.CodeModelWrapper.Method del, OpenAccess.Reflect.Class declClass)
		{
			this.del = del;
			this.declClass = declClass;
		}
	
		public OpenAccess.Reflect.Class getDeclaringClass()
		{
			OpenAccess.Reflect.Class ret = this.declClass;
			return ret;
		}

		public System.Int32 getModifiers()
		{
			System.Int32 ret = del.getModifiers();
			return ret;
		}

		public System.String getName()
		{
			System.String ret = del.getName();
			return ret;
		}

		public OpenAccess.Reflect.Class[] getParameterTypes()
		{
			OpenAccess.Reflect.Class[] ret = DesigntimeClass.convArray(del.getParameterTypes());
			return ret;
		}

		public OpenAccess.Reflect.Class getReturnType()
		{
			try
			{
				// Resolves the return type by name. Unlike a field's type, a failure here is
				// rethrown as an unchecked RuntimeException instead of giving null.
				return DesigntimeClass.forName(del.getReturnType().getName(), false);
			}
			catch (java.lang.ClassNotFoundException e)
			{
				throw new java.lang.RuntimeException("Unexpected classNotFound occurred: " + e.Message);
			}
		}

		public System.Object invoke(System.Object obj, System.Object[] args)
		{
			// DesigntimeClass arguments are swapped for their wrapped classes in a new array
			// before the call. obj is forwarded unchanged, and a null args stays null.
			if (args != null) 
			{
				System.Object[] ao = (System.Object[])args.Clone();
				args = new System.Object[ao.Length];
				for (int i = 0; i < ao.Length; i++) 
				{
					if (ao[i] is DesigntimeClass)
					{
						args[i] = ((DesigntimeClass)ao[i]).del;
					}
					else
					{
						args[i] = ao[i];
					}
				}
			}
			System.Object ret = del.invoke(obj, args);
			return ret;
		}
	}
}
