/*
 * Adapts a code-model field to the OpenAccess.Reflect.Field interface. Metadata and int reads are
 * delegated to the wrapped field, which is exposed as del, and the field's type is resolved by
 * name to a shared DesigntimeClass.
 */
namespace OpenAccess.Sdk.CodeModelWrapper
{
	using System;
	using OpenAccess.Reflect;

	public sealed class DesigntimeField :OpenAccess.Reflect.Field
	{
		public OpenAccess.Sdk.CodeModelWrapper.Field del;

		public DesigntimeField(OpenAccess.Sdk.CodeModelWrapper.Field del)
		{
			this.del = del;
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

		public System.Int64 getLong(System.Object obj)
		{
			throw new java.lang.UnsupportedOperationException();
		}

		public System.Int32 getInt(System.Object obj)
		{
			System.Int32 ret = del.getInt(obj);;
			return ret;
		}

		public void  set(System.Object o1, System.Object o2)
		{
			throw new java.lang.UnsupportedOperationException();				
		}

		public System.Object get(System.Object o)
		{
			throw new java.lang.UnsupportedOperationException();
		}

		public System.Int32 getModifiers()
		{
			System.Int32 ret = del.getModifiers();
			return ret;
		}

		public OpenAccess.Reflect.Class getType()
		{
			OpenAccess.Reflect.Class ret = null;
			try
			{
				// A type that cannot be resolved by name is returned as null.
				ret = DesigntimeClass.FromCodeModelClass(del.getType());
			}
			catch (java.lang.ClassNotFoundException e) 
			{
				ret = null;
			}
			return ret;
		}

		public OpenAccess.Reflect.Class getDeclaringClass()
		{
			throw new java.lang.UnsupportedOperationException();
		}

		public override System.String ToString()
		{
			throw new java.lang.UnsupportedOperationException();
		}

		public override System.Boolean Equals(System.Object other)
		{
			System.Boolean ret ;
			// Compares wrapped fields. Another reflect field is unwrapped through getWrapped, and
			// any other object is compared with the wrapped field directly, so a wrapper equals
			// its own raw field.
			if (other is OpenAccess.Reflect.Field)
				ret = del.Equals(((OpenAccess.Reflect.Field)other).getWrapped());
			else 
				ret = del.Equals(other);
			return ret;
		}

		public override System.Int32 GetHashCode()
		{
			System.Int32 ret ;
			// Delegates to the wrapped field, so equal wrappers hash alike, matching Equals.
			ret = del.GetHashCode();
			return ret;

		}
	}
}
