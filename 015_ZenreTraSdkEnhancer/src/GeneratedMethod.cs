using System;
using System.Reflection;
using System.Reflection.Emit;

namespace ZenreTra.Sdk.Enhancer
{
	/// <summary>
	/// Wraps either a MethodBuilder or a ConstructorBuilder; exactly one of them is set.
	/// </summary>
	internal class GeneratedMethod
	{
		private MethodBuilder methodBuilder;
		private ConstructorBuilder constructorBuilder;
		private Type[] parameterTypes;
		private Type returnType;

		private ILGenerator ilGen;
		private ParameterBuilder[] paramBuilders;
		

		public GeneratedMethod(MethodBuilder methBuilder, Type[] parameterTypes, Type returnType)
		{
			methodBuilder = methBuilder;
			
			#region overriding properties/methods with $ Types ...
			// it can legaly happen that parameterTypes is null (getters with no args)
			//  -> .net does handle it ...
			// we need a zero size array instead to avoid null references later!
			// (this situation can arise in BL0069Converter with zeroCheck and OpenAccess.NOenhancer.Query)
			if (parameterTypes == null) parameterTypes = new Type[0];
			this.parameterTypes = parameterTypes;
			#endregion

			this.returnType = returnType;
			paramBuilders = new ParameterBuilder[parameterTypes.Length];
		}

		public GeneratedMethod(ConstructorBuilder constrBuilder, Type[] parameterTypes)
		{
			constructorBuilder = constrBuilder;

			#region overriding properties/methods with $ Types ...
			// it can legaly happen that parameterTypes is null (getters with no args)
			//  -> .net does handle it ...
			// we need a zero size array instead to avoid null references later!
			// (this situation can arise in BL0069Converter with zeroCheck and OpenAccess.NOenhancer.Query)
			if (parameterTypes == null) parameterTypes = new Type[0];
			this.parameterTypes = parameterTypes;
			#endregion

			paramBuilders = new ParameterBuilder[parameterTypes.Length];
		}
		
		public Type[] ParameterTypes
		{
			get
			{
				return parameterTypes;
			}
		}

		public Type ReturnType
		{
			get
			{
				return returnType;
			}
		}

		public MethodBuilder GetMethodBuilder()
		{
			return methodBuilder;
		}

		public ConstructorBuilder GetConstructorBuilder()
		{
			return constructorBuilder;
		}

		public ParameterBuilder DefineParameter(int position, ParameterAttributes attributes, String strParamName)
		{
			ParameterBuilder paramBuilder = null;

			if (methodBuilder != null)
				paramBuilder = methodBuilder.DefineParameter(position, attributes, strParamName);
			else
				paramBuilder = constructorBuilder.DefineParameter(position, attributes, strParamName);

			// Positions start at 1, as DefineParameter expects, so position 1 goes in slot 0; 0 or
			// a value past the parameter count throws here.
			paramBuilders[position-1] = paramBuilder;

			return paramBuilder;
		}

		public ParameterBuilder[] GetParameterBuilders()
		{
			return paramBuilders;
		}
		
		public ILGenerator GetILGenerator()
		{
			// The generator is created only once; the Emit helpers need GetILGenerator called
			// first. A constructor wrapper takes it from its constructor builder.
			if (ilGen == null)
				ilGen = methodBuilder != null ? methodBuilder.GetILGenerator() : constructorBuilder.GetILGenerator();

			return ilGen;
		}

		public void Emit(OpCode opcode)
		{
			ilGen.Emit(opcode);
		}

		public void Emit(OpCode opcode, byte arg)
		{
			ilGen.Emit(opcode, arg);
		}

		public void SetCustomAttribute(ConstructorInfo ci, byte[] args)
		{
			methodBuilder.SetCustomAttribute(ci, args);
		}
	}
}
