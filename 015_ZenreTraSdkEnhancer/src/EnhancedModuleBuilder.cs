/*
 * Creates the output module for one input module and emits debug symbols only when the input
 * module's symbol information could be loaded. The constructor first tries to open the symbols,
 * then defines the dynamic module through the base class, and finally throws EnhancerException if
 * the input module has global methods or global fields. CopyCustomAttrForModule copies
 * module-level attributes. When an attribute's type is itself being rebuilt, it uses that type's
 * generated constructor. Dispose releases the symbol information.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using ZenreTra.Sdk.Reflector;

namespace ZenreTra.Sdk.Enhancer 
{
	internal class EnhancedModuleBuilder : GeneratedModule
	{
		private EnhancedAssemblyBuilder assemblyBuilder;
		private Module inputModule;
    
		private SymbolInfo dbgInfos;

		internal EnhancedModuleBuilder(AssemblyBuilder assembly, Module inModule, string outModulePath, EnhancedAssemblyBuilder assBuilder)
		{
			this.inputModule = inModule;
			this.assemblyBuilder = assBuilder;
			try {
				// A COMException is swallowed without a message, while any other failure prints
				// one; in both cases dbgInfos stays null.
				this.dbgInfos = new SymbolInfo(this.inputModule.FullyQualifiedName);
			} catch (System.Runtime.InteropServices.COMException) {
                // no debug information -> stack traces will not display line numbers
                // so this would be an Error we may ignore:
            } catch (Exception e) {
				Console.WriteLine("Info: No debug information found for: {0}. "+ e.Message, inputModule.Name);
			}
			// The debug flag depends on dbgInfos, so the symbol lookup has to happen before the
			// module is created.
			CreateModule(assembly, inModule.Name, outModulePath, this.dbgInfos != null);

			MethodInfo[] mi = inModule.GetMethods();
			if (mi.Length > 0) {
				throw new EnhancerException("Global methods are not supported yet: " + mi[0].Name);
			}
			FieldInfo[] fi = inModule.GetFields();
			if (fi.Length > 0) {
				throw new EnhancerException("Global fields are not supported yet: " + fi[0].Name);
			}
		}

		internal SymbolInfo DebugSymbols {
			get {
				return this.dbgInfos;
			}
		}

		internal void CopyCustomAttrForModule(ModuleReader moduleReader) {
			ZenreTra.Sdk.Reflector.CustomAttributeInfo[] attributes = moduleReader.GetCustomAttributesForModule();
			ConstructorInfo ctor;
			TypeBuilder typeBuilder;
			foreach (ZenreTra.Sdk.Reflector.CustomAttributeInfo customAttribute in attributes) {
				ctor = customAttribute.ConstructorInfo;
				typeBuilder = this.assemblyBuilder.GetTypeBuilderByType(ctor.DeclaringType);
				if (typeBuilder != null) {
					// The replacement constructor is looked up by the original parameters,
					// attributes and calling convention, so the attribute blob in Values still
					// matches.
					ctor = assemblyBuilder.GetCtorForTypeBuilder(typeBuilder, 
						ctor.GetParameters(), ctor.Attributes, ctor.CallingConvention);
				}
				myBuilder.SetCustomAttribute(ctor, customAttribute.Values);
			}
		}
    
		public void Dispose()
		{
			if (this.dbgInfos != null) {
				this.dbgInfos.Dispose();
				// Clearing the field makes a second call do nothing.
				this.dbgInfos = null;
			}
		}

	}
}
