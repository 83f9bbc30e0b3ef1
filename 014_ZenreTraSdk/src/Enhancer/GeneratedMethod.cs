using ZenreTra.Sdk.Reflector;
using System.Reflection;
using System.Reflection.Emit;

namespace ZenreTra.Sdk.Enhancer {

	/// <summary>
	/// This class wraps a given MethodBuilder
	/// </summary>
	class GeneratedMethod 
	{
		/// <summary>
		/// Either methodBuilder or constructorBuilder can be null.
		/// </summary>
		private System.Reflection.Emit.MethodBuilder methodBuilder;
		/// <summary>
		/// Exactly one of the two builders is set, depending on which constructor was used.
		/// </summary>
		private System.Reflection.Emit.ConstructorBuilder constructorBuilder;
		private System.Type[] parameterTypes;
		private System.Type returnType;
		private System.Reflection.Emit.ILGenerator ilGen;

		/// <summary>
		/// This array contains the parameterbuilders. Access via
		/// paramBuilders[0] whereas parameter index 1 is the first
		/// real parameter of a method
		/// </summary>
		private ParameterBuilder[] paramBuilders;
		
		/// <summary>
		/// Construct a new GeneratedMethod
		/// </summary>
		/// <param name="methBuilder">The method builder</param>
		/// <param name="parameterTypes">The types of the method parameters</param>
		/// <param name="returnType">The return type of the method</param>
		public GeneratedMethod(MethodBuilder methBuilder, System.Type[] parameterTypes, System.Type returnType) {
			this.methodBuilder = methBuilder;
			if (parameterTypes == null) {
				// A null list is turned into an empty array so that Length and paramBuilders stay
				// usable.
				parameterTypes = new System.Type[]{};
			}
			this.parameterTypes = parameterTypes;
			this.returnType = returnType;
			paramBuilders = new ParameterBuilder[parameterTypes.Length];
		}

		/// <summary>
		/// Construct a new GeneratedMethod for a constructor
		/// </summary>
		/// <param name="constrBuilder">The constructor builder</param>
		/// <param name="parameterTypes">The types of the method parameters</param>
		public GeneratedMethod(ConstructorBuilder constrBuilder, System.Type[] parameterTypes) {

			this.constructorBuilder = constrBuilder;
			if (parameterTypes == null) {
				parameterTypes = new System.Type[]{};
			}
			this.parameterTypes = parameterTypes;
			paramBuilders = new ParameterBuilder[parameterTypes.Length];
		}

		/// <summary>
		/// Get the types of the method parameters
		/// </summary>
		public System.Type[] ParameterTypes{
			get {return this.parameterTypes;}
		}

		/// <summary>
		/// Get the return type of the method
		/// </summary>
		public System.Type ReturnType {
			get {return this.returnType;}
		}

		/// <summary>
		/// Get the method builder
		/// </summary>
		/// <returns>The MethodBuilder</returns>
		public MethodBuilder GetMethodBuilder() {
			return methodBuilder;
		}

		/// <summary>
		/// Get the constructor builder
		/// </summary>
		/// <returns>The ConstructorBuilder</returns>
		public ConstructorBuilder GetConstructorBuilder() {
			return constructorBuilder;
		}

		/// <summary>
		/// Get and define parameter builder
		/// </summary>
		/// <param name="position">Position in method signature, beginning with 1</param>
		/// <returns>The corresposnding ParameterBuilder</returns>
		public ParameterBuilder DefineParameter(int position, ParameterAttributes attributes, string strParamName) {
			ParameterBuilder pb = null;
			if (methodBuilder != null) {
				pb = methodBuilder.DefineParameter(position, attributes, strParamName);

			} else {
				// When there is no method builder, this wraps a constructor, so the constructor
				// builder defines the parameter.
				pb = constructorBuilder.DefineParameter(position, attributes, strParamName);
			}

			// store for further access
			paramBuilders[position-1] = pb;

			return pb;
		}

		/// <summary>
		/// Return an array of parameter builders
		/// </summary>
		/// <returns>The parameter builders</returns>
		public ParameterBuilder[] GetParameterBuilders() {
			return paramBuilders;
		}
				
		/// <summary>
		/// Create an ILGenerator for the method
		/// </summary>
		/// <returns>The ILGenerator</returns>
		public ILGenerator GetILGenerator() 
		{
			if (this.ilGen == null) {
				// For a constructor wrapper methodBuilder is null, so the constructor builder
				// supplies the generator.
				ilGen = methodBuilder != null ? methodBuilder.GetILGenerator() : constructorBuilder.GetILGenerator();
			}
			return ilGen;
		}

		/// <summary>
		/// shortcut to ILGenerator.Emit(OpCode)
		/// </summary>
		/// <param name="opcode"></param>
		public void Emit (OpCode opcode)
		{
			// Works only after GetILGenerator has run, because ilGen stays null until then.
			this.ilGen.Emit(opcode);
		}
		
		/// <summary>
		/// shortcut to ILGenerator.Emit(OpCode, byt)
		/// </summary>
		/// <param name="opcode"></param>
		/// <param name="arg"></param>
		public void Emit (OpCode opcode, byte arg)
		{
			this.ilGen.Emit(opcode, arg);
		}
		
		/// <summary>
		/// set custom attribute for method builder
		/// </summary>
		/// <param name="ci"></param>
		/// <param name="args"></param>
		public void SetCustomAttribute(ConstructorInfo ci, byte[] args)
		{
			// Applies only to method wrappers; on a constructor wrapper methodBuilder is null.
			this.methodBuilder.SetCustomAttribute( ci, args);
		}



		} //class GeneratedMethod
}
