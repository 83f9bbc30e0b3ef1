using System;
using System.CodeDom.Compiler;
using System.Collections;
using Microsoft.Win32;
using ZenreTra.Sdk.Reflector;
using System.Reflection;
using System.Text;
using System.Security.Permissions;
using System.Security;
using System.Reflection.Emit;
using Label = System.Reflection.Emit.Label;

namespace ZenreTra.Sdk.Enhancer
{
	internal class GeneratedAssembly
	{
		protected Hashtable classInfoByName = new Hashtable();
		protected Hashtable typeBuilderByName = new Hashtable();

		private Hashtable ctorsByTypeBuilders = new Hashtable();
		private Hashtable genericParamsByClassNames = new Hashtable();
		private Hashtable typeNames = new Hashtable();

		public GeneratedAssembly()
		{}

		/// <summary>
		/// A value type whose name starts with "$" and which declares no fields of any kind counts
		/// as special.
		/// </summary>
		public static bool IsSpecialStruct(Type t)
		{
			return t.Name.StartsWith("$") && t.IsValueType && t.GetFields(
				BindingFlags.DeclaredOnly 
				| BindingFlags.Public
				| BindingFlags.Instance 
				| BindingFlags.NonPublic 
				| BindingFlags.Static 
				).Length == 0;
		}

		protected void AddTypeBuilder(Type t)
		{
			// Keyed by canonical full name. A later type with the same name replaces the earlier
			// entry.
			typeBuilderByName[Util.CanonicalFullName(t)] = t;
		}
		public TypeBuilder GetTypeBuilderByType(Type type, bool assert, bool create)
		{
			Type t = GetBuilderByType(type, assert, create);
			if (t != null)
			{
				if (t is TypeBuilder)
					return (TypeBuilder) t;
				// A name entry that is not a TypeBuilder is treated as an internal error rather
				// than returned.
				throw new Exception("Internal error, found Type but no TypeBuilder for: " + t.ToString());
			}
			return null;
		}

		public virtual Type GetBuilderByType(Type t, bool assert, bool create)
		{
			// The create argument is not used here. If assert is false, a missing entry yields
			// null.
			Type tb = (Type)typeBuilderByName[Util.CanonicalFullName(t)];
			
			if (assert && tb == null) throw new FatalEnhancerException("Internal error: type builder not prepared: " + t.ToString());
			return tb;
		}

		public TypeBuilder GetTypeBuilderByType(Type t)
		{
			return GetTypeBuilderByType(t, false, true);
		}

		public Type GetBuilderByType(Type t)
		{
			return GetBuilderByType(t, false, true);
		}

		public ConstructorBuilder GetCtorForTypeBuilder(TypeBuilder builder, ParameterInfo[] pars, MethodAttributes attrs, CallingConventions callConvs)
		{
			return GetCtorForTypeBuilder(builder, GetParamTypes(pars, Util.CanonicalFullName(builder)), attrs, callConvs);
		}

		public ConstructorBuilder GetCtorForTypeBuilder(TypeBuilder builder, Type[] pars, MethodAttributes attrs, CallingConventions callConvs)
		{
			// Per-builder maps are keyed by identity hash code. Repeated requests with the same
			// parameter types return the same ConstructorBuilder, so no duplicate constructor is
			// defined. attrs and callConvs are not part of the key.
			Hashtable parMap = (Hashtable) ctorsByTypeBuilders[java.lang.System.identityHashCode(builder)];
			string key = HashKey(pars);
			ConstructorBuilder res;

			if (parMap == null)
			{
				res = builder.DefineConstructor(attrs, callConvs, pars);
				parMap = new Hashtable();
				ctorsByTypeBuilders[java.lang.System.identityHashCode(builder)] = parMap;
				parMap[key] = res;
				return res;
			}
			else
			{
				res = (ConstructorBuilder) parMap[key];
				if (res == null)
				{
					res = builder.DefineConstructor(attrs, callConvs, pars);
					parMap[key] = res;
				}
				return res;
			}
		}

		private string HashKey(Type[] pars)
		{
			// For example, (int, string) gives "ctor_" + name of int + "_" + name of string. An
			// empty array gives "ctor".
			StringBuilder key = new StringBuilder("ctor");
			foreach(Type p in pars)
			{
				key.Append('_');
				key.Append(Util.CanonicalFullName(p));
			}
			return key.ToString();
		}

		public GeneratedType AddGeneratedType(GeneratedType classInfo)
		{
			// Hashtable.Add throws if a type with the same FullName has already been added.
			classInfoByName.Add(classInfo.FullName,classInfo);
			return classInfo;
		}

		internal IDictionaryEnumerator GetGeneratedTypes()
		{
			return classInfoByName.GetEnumerator();
		}

		internal IType GetGeneratedTypeByName(string name)
		{
			return (IType)classInfoByName[name];
		}

		internal GeneratedType GetGeneratedTypeByTypeNonDerivatedOnly(Type t)
		{
			// Returns null when the entry is missing or is an IType that is not a GeneratedType.
			string canName = Util.CanonicalFullName(t);  
			object m = classInfoByName[canName];
			if (m is GeneratedType)
				return (GeneratedType) m;
			return null;
		}

		internal IType GetGeneratedTypeByType(Type type)
		{
			string name = Util.CanonicalFullName(type);
			// Array and by-ref types are rejected, since their canonical names would not match any
			// generated type entry.
			if (type.IsArray || type.IsByRef)
			{
				throw new Exception("Internal error, contact Valvirel technical support; description: GeneratedType for [] or & -types requested: " + name);
			}
            
			return (IType)classInfoByName[name];
		}


		public Type[] GetParamTypes(ParameterInfo[] mparams, string ownerTypeName)
		{
			// this method does not handle any in/out/retval-attribute retrieval, so its usage is limited to
			// situations where those situations are not needed; those situations are:
			// 1. getting ctor parameters (since ctors do not have these parameters, it is not interesting there)
			// 2. getting methods for proxies (there also we do not care)
			return GetParamTypes(mparams, ownerTypeName, null);
		}

		public Type[] GetParamTypes(ParameterInfo[] mparams, string ownerTypeName, string methodName)
		{
			// this method does not handle any in/out/retval-attribute retrieval, so its usage is limited to
			// situations where those situations are not needed; those situations are:
			// 1. getting ctor parameters (since ctors do not have these parameters, it is not interesting there)
			// 2. getting methods for proxies (there also we do not care)
			Type[] types = new Type[mparams.Length];
			// Each parameter type that has a type builder registered is replaced by that builder,
			// so generated signatures refer to the types being built. methodName is not used.
			for (int i = 0; i < mparams.Length; i++)
			{
				types[i] = mparams[i].ParameterType;

				Type newTb = (Type) GetBuilderByType(types[i]);
				if (newTb != null)
				{
					types[i] = newTb;
				}
			}
			return types;
		}

		public Type GetReturnType(Type retType)
		{
			// Falls back to the original type when no builder is registered under its name.
			Type tb = GetBuilderByType(retType);
			if (tb != null) return tb;
			return retType;
		}

		/// <summary>
		/// Records the generic parameter builders of a type under its canonical name, so that
		/// members and bodies can map the original parameters (looked up by name, e.g. "T") to them.
		/// </summary>
		public void RegisterGenericParameter(string typeName, GenericTypeParameterBuilder[] genParams, string[] names)
		{
			RegisterGenericParameter(typeName, null, genParams, names);
		}

		/// <summary>
		/// Method parameters are kept apart from those of the type, under the type and method name.
		/// </summary>
		public void RegisterGenericParameter(string typeName, string methodName, GenericTypeParameterBuilder[] genParams, string[] names)
		{
			Hashtable byName = new Hashtable();
			for (int i = 0; i < names.Length; i++)
			{
				byName[names[i]] = genParams[i];
			}
			genericParamsByClassNames[GenericKey(typeName, methodName)] = byName;
		}

		/// <summary>
		/// A parameter of the method shadows one of its type with the same name; null when neither
		/// declares it.
		/// </summary>
		public Type LookupGenericTypeParameterBuilder(string name, string typeName, string methodName)
		{
			Hashtable byName;
			if (methodName != null)
			{
				byName = (Hashtable) genericParamsByClassNames[GenericKey(typeName, methodName)];
				if (byName != null && byName[name] != null)
					return (Type) byName[name];
			}
			byName = (Hashtable) genericParamsByClassNames[GenericKey(typeName, null)];
			if (byName != null)
				return (Type) byName[name];
			return null;
		}

		/// <summary>
		/// The arguments of a generic instantiation, each mapped to its builder where one exists.
		/// </summary>
		public Type[] GetGenericArguments(Type t)
		{
			Type[] args = t.GetGenericArguments();
			Type[] result = new Type[args.Length];
			for (int i = 0; i < args.Length; i++)
			{
				Type arg = args[i];
				Type builder = null;
				if (arg.IsGenericParameter)
				{
					string methodName = (arg.DeclaringMethod != null) ? arg.DeclaringMethod.Name : null;
					builder = LookupGenericTypeParameterBuilder(arg.ToString(), Util.CanonicalFullName(arg.DeclaringType), methodName);
				}
				else
				{
					builder = GetBuilderByType(arg);
				}
				result[i] = (builder != null) ? builder : arg;
			}
			return result;
		}

		/// <summary>
		/// The name of a generic parameter in member keys, told apart from type names: "!T" for a
		/// parameter of a type, "!!T" for one of a method.
		/// </summary>
		public string GetTypeString(Type genericParameter)
		{
			return (genericParameter.DeclaringMethod != null ? "!!" : "!") + genericParameter.Name;
		}

		private static string GenericKey(string typeName, string methodName)
		{
			return (methodName == null) ? typeName : typeName + "::" + methodName;
		}
	}
}
