namespace OpenAccess.Sdk.CodeModelWrapper
{
	using System;

	/// <summary>
	/// Wraps either a runtime constructor or a code-model constructor; exactly one of the two
	/// fields is set, depending on which constructor was used.
	/// </summary>
	public sealed class Constructor
	{

		private java.lang.reflect.Constructor constructorBehind;
		// When not using code model, constructorBehind holds the runtime constructor of our class

		private EnvDTE.CodeFunction codeFunctionBehind;
		// When using code model, codeFunctionBehind holds the constructor of our class in code model
		
        public Constructor(EnvDTE.CodeFunction constructor)
		{
			codeFunctionBehind = constructor;
		}

		public Constructor(java.lang.reflect.Constructor constructor)
		{
			constructorBehind = constructor;
		}

		public Class[] getParameterTypes()
		{
			throw new java.lang.UnsupportedOperationException();
		}

		public System.Object newInstance(System.Object[] args)
		{
			System.Object ret;
			if (constructorBehind != null)
			{
				// Arguments are copied so the caller's array is left untouched, and
				// DesigntimeClass arguments are replaced by their runtime classes.
				if (args != null) 
				{
					System.Object[] ao = (System.Object[])args.Clone();
					args = new System.Object[ao.Length];
					for (int i = 0; i < ao.Length; i++) 
					{
						if (ao[i] is DesigntimeClass)
						{
							java.lang.Class tc = ((DesigntimeClass)ao[i]).del.getClassBehind();
							// A design-time class with no runtime class behind it cannot be passed
							// to a real constructor.
							if (tc == null) 
							{
								throw new java.lang.IllegalArgumentException();
							}
							args[i] = tc;
						}
						else 
						{
							args[i] = ao[i];
						}
					}
				}
				// Should never be called if we are in code model
				ret = constructorBehind.newInstance(args);
			}
			else
			{
				throw new java.lang.InstantiationException("Cannot instantiate a user defined class.");
			}
			return ret;
		}

		public int getModifiers()
		{
			throw new java.lang.UnsupportedOperationException();
		}

		public System.String getName()
		{
			throw new java.lang.UnsupportedOperationException();
		}
	}
}
