/*
 * Wraps a runtime Type that the enhancer does not generate itself and answers the IType questions
 * about it: members by name and signature, the base type and persistence flags. For an ordinary
 * type, lookups go straight to reflection. A TypeBuilderInstantiation is a generic type closed
 * over types still being built. For one, the member is searched on the generic type definition, or
 * on the generated methods of derivatedFromType when one was given, by comparing names and
 * parameter shapes through CheckIfTypesArePlausible. The match is then mapped onto the
 * instantiation with TypeBuilder.GetMethod or TypeBuilder.GetConstructor, and these searches throw
 * when they find no candidate or more than one.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using ZenreTra.Sdk.Enhancer;

namespace ZenreTra.Sdk.Enhancer
{
	internal class ExternalType : IType
	{
		Type myType;
		bool isGenericTypeInstantiation = false;
		/// <summary>
		/// When set, generic-instantiation lookups search this type's generated methods instead of
		/// the generic type definition.
		/// </summary>
		IType derivatedFromType = null;
		/// <summary>
		/// Only the first constructor sets this; with the others it stays false, which makes
		/// IsPersistent and IsEmbedded false and GetPersistentFieldRecursive return null.
		/// </summary>
		bool persistent = false;

		internal ExternalType(bool persistent, Type ofType)
		{
			this.myType = ofType;
			this.persistent = persistent;
		}

		internal ExternalType(Type ofType)
		{
			myType = ofType;
		}

		internal ExternalType(Type ofType, bool isGen)
		{
			myType = ofType;
			isGenericTypeInstantiation = isGen;
		}

		internal ExternalType(Type ofType, bool isGen, IType derivatedFromType)
		{
			myType = ofType;
			isGenericTypeInstantiation = isGen;
			this.derivatedFromType = derivatedFromType;
		}

		public MethodInfo GetMethod(string name, Type[] parameterTypes)
		{
			// Compares the runtime class name of the Type object, so only instantiations built
			// from type builders take the search path below.
			if (myType.GetType().FullName != "System.Reflection.Emit.TypeBuilderInstantiation")
			{
				// NOTE:
				//  Do not add check for null types etc. may break behavior in BL0069!

				return myType.GetMethod(
					name,
					BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy,
					null, 
					parameterTypes, 
					null
					);
			}

			// We have to search for the methode because we can not
			// specifiy the given Types through the MethodBase 
			// definition (DefineMethod always fails if you use
			// open types - variables e.g.)
			Type gTD = myType.GetGenericTypeDefinition();

			MethodInfo tb = null;
			if (derivatedFromType == null)
			{
				tb = FindMethod(gTD, name, parameterTypes);
			}
			else 
			{
				tb = FindMethodGenerated(derivatedFromType, name, parameterTypes);
			}

			// Translates the method found on the definition or generated type into the matching
			// method of the closed instantiation.
			return TypeBuilder.GetMethod(myType, tb);
		}

		/// <summary>
		/// Matches a prototype parameter list against the wanted types position by position, and
		/// the two lengths must agree. A position passes in three cases: the prototype element type
		/// is a generic parameter whose Operations is a suffix of the candidate's; both are generic
		/// types with the same definition full name and plausible arguments, checked recursively;
		/// or the two Types are equal. For example, a prototype List&lt;T&gt; against
		/// List&lt;int&gt; compares the definitions and then checks T against int in a nested call.
		/// </summary>
		bool CheckIfTypesArePlausible(Type[] mparams, Type[] parameters)
		{
			if (mparams.Length != parameters.Length)
				return false;

			for (int i = 0; i < mparams.Length; i++)
			{
				Type paramProto = Util.GetElementType(mparams[i]); // Proto: GenericType!
				Operations paramProtoOperations = Util.GetOperations(mparams[i]);

                Type param = Util.GetElementType(parameters[i]);
				Operations paramOperations = Util.GetOperations(parameters[i]);

				if (!(paramProto.IsGenericParameter && paramProtoOperations.IsSuffixOf(paramOperations)))
				{
					if (paramProto.IsGenericType && param.IsGenericType)
					{
						// 'paramProto.FullName' can be null for generic method parameter types.
						if (paramProto.GetGenericTypeDefinition().FullName != param.GetGenericTypeDefinition().FullName)
							return false;

						Type[] gArgsP = paramProto.GetGenericArguments();
						Type[] gArgsCandidate = param.GetGenericArguments();

						if (!CheckIfTypesArePlausible(gArgsP, gArgsCandidate))
							return false;
					}
					else if (mparams[i] != parameters[i])
						return false;
				}
			}

			return true;
		}

		MethodInfo FindMethodGenerated(IType derivatedFromType, String name, Type[] parameters)
		{
			if (derivatedFromType is GeneratedType)
			{
				GeneratedType gt = (GeneratedType) derivatedFromType;

				MethodInfo retTb = null; 

				// A key for a method named Get_Value also starts with "Get_", so the builder name
				// check below drops it when the search is for Get.
				foreach (string mName in gt.methodByName.Keys)
				{
					// method name starts with "name_"
					if (mName.StartsWith(name + "_"))
					{
						GeneratedMethod meth = (GeneratedMethod) gt.methodByName[mName];

						// if this is not really the right method go on
						if (meth.GetMethodBuilder().Name != name)
							continue;

						if (!CheckIfTypesArePlausible(meth.ParameterTypes, parameters))
							continue;

						if (retTb != null)
							throw new Exception("Found multiple matching methods '" + name + 
								"' on type '" + derivatedFromType + "'");

						retTb = meth.GetMethodBuilder();
					}
				}

				if (retTb == null)
					throw new Exception("Could not find method '" + name + "' on type '" + derivatedFromType + "'");

				return retTb;
			}

			// Any other IType implementation answers with its own GetMethod.
			return derivatedFromType.GetMethod(name, parameters);
		}


		ConstructorInfo FindConstructorGenerated(IType derivatedFromType, Type[] parameters)
		{
			if (derivatedFromType is GeneratedType)
			{
				GeneratedType gt = (GeneratedType) derivatedFromType;

				ConstructorInfo retTb = null;

				foreach (GeneratedMethod meth in gt.constructorByArgs.Values)
				{
					// Static constructors are skipped so a type initializer cannot count as a
					// second match.
					if ((meth.GetConstructorBuilder().Attributes & MethodAttributes.Static) != 0)
						continue;

					if (!CheckIfTypesArePlausible(meth.ParameterTypes, parameters))
						continue;

					if (retTb != null)
						throw new Exception("Found multiple matching constructors for type '" + derivatedFromType.FullName + "'");

					retTb = meth.GetConstructorBuilder();
				}


				if (retTb == null)
					throw new Exception("Could not find constructor for type '" + derivatedFromType.FullName + "'");

				return retTb;
			}

			return derivatedFromType.GetCtor(parameters);
		}


		/// <summary>
		/// Searches all public and non-public, instance and static methods of t for exactly one
		/// with this name and plausible parameters; a second match or no match throws.
		/// </summary>
		MethodInfo FindMethod(Type t, String name, Type[] parameters)
		{
			MethodInfo[] mis = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy);

			MethodInfo retVal = null;

			foreach (MethodInfo mi in mis)
			{
				// test if name is correct
				if (mi.Name != name)
					continue;
							
				// test if parameters are really compatible
							
				ParameterInfo[] pis = mi.GetParameters();
							
				// store our types here
				Type[] types = new Type[pis.Length];

				// iterate over all the parameters
				for (int j = 0; j < pis.Length; j++)
					types[j] = pis[j].ParameterType;

				if (!CheckIfTypesArePlausible(types, parameters))
					continue;
							
				if (retVal != null)
					throw new Exception("Found multiple matching methods '" + name + "' on type '" + t + "'");

				retVal = mi;
			}

			if (retVal == null)
				throw new Exception("Could not find method '" + name + "' on type '" + t + "'");

			return retVal;
		}


		ConstructorInfo FindConstructor(Type t, Type[] parameters)
		{
			// The Instance flag alone leaves static constructors out, and unlike FindMethod,
			// failures here throw EnhancerException.
			ConstructorInfo[] mis = t.GetConstructors(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);

			ConstructorInfo retVal = null;

			foreach (ConstructorInfo mi in mis)
			{
				// test if parameters are really compatible

				ParameterInfo[] pis = mi.GetParameters();
							
				// store our types here
				Type[] types = new Type[pis.Length];

				// iterate over all the parameters
				for (int j = 0; j < pis.Length; j++)
					types[j] = pis[j].ParameterType;

				if (!CheckIfTypesArePlausible(types, parameters))
					continue;
							
				if (retVal != null)
					throw new EnhancerException("Found multiple matching ctors on type '" + t + "'");

				retVal = mi;
			}

			if (retVal == null)
				throw new EnhancerException("Could not find matching ctor on type '" + t + "'");

			return retVal;
		}


		public ConstructorInfo GetCtor(Type[] paramTypes)
		{
			if (myType.GetType().FullName != "System.Reflection.Emit.TypeBuilderInstantiation")
			{
				// Reflection returns null when no constructor matches, and that null is passed on
				// to the caller.
				ConstructorInfo ptrCt = myType.GetConstructor(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, paramTypes, null);

				return ptrCt;
			}

			// We have to search for the constructor because we can not
			// specifiy the given Types through the ConstructorInfo 
			// definition (DefineConstructor always fails if you use
			// open types - variables e.g.)
			Type gTD = myType.GetGenericTypeDefinition();

			ConstructorInfo ciTB = null;
			if (derivatedFromType == null)
			{
				ciTB = FindConstructor(gTD, paramTypes);
			}
			else
			{
				ciTB = FindConstructorGenerated(derivatedFromType, paramTypes);
			}

			return TypeBuilder.GetConstructor(myType, ciTB);
		}


		public FieldInfo GetField(String name)
		{
			return myType.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy);
		}

		/// <summary>
		/// Looks up an instance field by name on this type, then walks up SuperType. The walk ends
		/// with null at the first base that is not persistent, because that base returns null at
		/// once.
		/// </summary>
		public FieldInfo GetPersistentFieldRecursive(string name)
		{
			if (!IsPersistent)
				return null;

			FieldInfo retVal = myType.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

			if (retVal != null)
				return retVal;

			if (SuperType != null)
				return SuperType.GetPersistentFieldRecursive(name);

			return null;
		}

		#region Properties

		public string FullName
		{
			get
			{
				return Util.CanonicalFullName(myType);
			}
		}

		

		public Type SystemType
		{
			get
			{
				return myType;
			}
		}

		public bool UseAppId
		{
			get
			{
				return (AppIdType != null);
			}
		}

		public Type AppIdType
		{
			get
			{
				OpenAccess.PersistentAttribute pa = Util.GetPersistentAttribute(myType);
				if (pa == null)
					return null; // exclude assertion error

				return pa.ApplicationIdentity;
			}
		}

		/// <summary>
		/// The attributes argument is ignored; only the parameter types select the constructor.
		/// </summary>
		public ConstructorInfo GetConstructor(MethodAttributes attributes, Type[] parameterTypes)
		{
			// name is from constructor builder!
			return GetCtor(parameterTypes);
		}


		/// <summary>
		/// Always throws, whatever the field name.
		/// </summary>
		public GeneratedMethod GetSetMethod(string fieldName)
		{
			// not supported with external types
			throw new Exception("not supported for external types");
		}

		#endregion

		#region Persistence aspect related properties
        
		public bool IsPersistent
		{
			get
			{
				return persistent;
			}
		}

		/// <summary>
		/// True only for a persistent type whose direct base is System.ValueType; an enum's base is
		/// System.Enum, so enums give false.
		/// </summary>
		public bool IsEmbedded
		{
			get
			{
				if (myType.BaseType == null)
					return false;
				else
					return myType.BaseType.FullName == typeof(System.ValueType).FullName && persistent;
			}
		}

		/// <summary>
		/// Null when there is no base or the base is System.Object. For a TypeBuilderInstantiation
		/// the base is wrapped as non-persistent without asking Util.IsPersistentType.
		/// </summary>
		public IType SuperType
		{
			get
			{
                Type baseType = myType.BaseType;
				if (baseType != null && !"System.Object".Equals(baseType.FullName))
				{
					if (myType.GetType().FullName != "System.Reflection.Emit.TypeBuilderInstantiation")
					{
						return new ExternalType(Util.IsPersistentType(baseType), baseType);
					}
					else
					{
						return new ExternalType(false, baseType);
					}
				}

                return null;
			}
		}

		public Type[] GetInterfaces()
		{
			// not supported with external types
			throw new Exception("not supported for external types");
		}

		#endregion
	}
}
