/*
 * Adapts a code-model constructor to the OpenAccess.Reflect.Constructor interface and pairs it
 * with the class wrapper that produced it. Calls are delegated, and parameter types come back
 * through DesigntimeClass.convArray.
 */
namespace OpenAccess.Sdk.CodeModelWrapper
{
	using System;
	using OpenAccess.Reflect;

	public sealed class DesigntimeConstructor :OpenAccess.Reflect.Constructor
	{
		/// <java-modifiers>private</java-modifiers>
		private OpenAccess.Sdk.CodeModelWrapper.Constructor del;

		/// <java-modifiers>private</java-modifiers>
		private OpenAccess.Reflect.Class declClass;

		public DesigntimeConstructor(OpenAccess.Sdk.CodeModelWrapper.Constructor del, OpenAccess.Reflect.Class declClass)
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
			// All or nothing: one unresolvable parameter type yields an empty array.
			OpenAccess.Reflect.Class[] ret = DesigntimeClass.convArray(del.getParameterTypes());
			return ret;
		}

		public System.Object newInstance(System.Object[] args)
		{
			System.Object ret ;
			if (args != null) 
			{
				// Builds a fresh array in which each DesigntimeClass is replaced by its wrapped
				// code-model class, leaving the caller's array unchanged. A null array is
				// forwarded as null.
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
			ret = del.newInstance(args);

			return ret;
		}
	}
}
