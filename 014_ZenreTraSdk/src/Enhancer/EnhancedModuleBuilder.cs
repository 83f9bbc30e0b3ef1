/*
 * Creates the output module for one input module and reads that module's debug symbols, if any, so
 * the new module is defined with symbol support only when symbols exist. Construction rejects
 * input modules that declare global methods or fields. CopyCustomAttrForModule later copies the
 * module-level custom attributes, and Dispose releases the symbol reader.
 */
using System;

using System.Reflection;
using System.Reflection.Emit;
using System.Diagnostics.SymbolStore;
using ZenreTra.Sdk.Reflector;

namespace ZenreTra.Sdk.Enhancer
{
	internal class EnhancedModuleBuilder: GeneratedModule
	{
		private EnhancedAssemblyBuilder assemblyBuilder;
		private Module inputModule;
		private SymbolInfo dbgInfos;
		
		internal EnhancedModuleBuilder(AssemblyBuilder assembly, Module inModule, 
			String outModulePath, EnhancedAssemblyBuilder assBuilder) 
		{
			inputModule = inModule;
			assemblyBuilder = assBuilder;

			try{
				// Symbols are looked up from the input module's file path. A COMException is
				// ignored and any other exception prints a note; both leave dbgInfos null.
				dbgInfos = new SymbolInfo(inputModule.FullyQualifiedName);
			}
			catch(System.Runtime.InteropServices.COMException){}
			catch(Exception e){
				Console.WriteLine("Info: No debug information found for: {0}. "+e.Message, inputModule.Name);
			}
			CreateModule(assembly, inModule.Name, outModulePath, dbgInfos!=null);
			
			// check for global methods and fields. this is not supported yet.
			MethodInfo[] methods = inModule.GetMethods();
			if(methods.Length > 0){
				throw new EnhancerException("Global methods are not supported yet: " + methods[0].Name);
			}
			FieldInfo[] fields = inModule.GetFields();
			if(fields.Length > 0){
				throw new EnhancerException("Global fields are not supported yet: " + fields[0].Name);
			}
		}
		
		/// <summary>
		/// Returns the debug symbols. 
		/// </summary>
		/// <returns></returns>
		internal SymbolInfo DebugSymbols{
			get{
				return dbgInfos;
			}
		}
		
		internal void CopyCustomAttrForModule(ModuleReader moduleReader){
			// define custom attributes for module
			CustomAttributeInfo[] cc = moduleReader.GetCustomAttributesForModule();
			foreach(CustomAttributeInfo ca in cc){
				ConstructorInfo ci = ca.ConstructorInfo;
				// When the attribute's type is itself being generated, the constructor is swapped
				// for the matching one on its TypeBuilder, so the attribute refers to the emitted
				// type; otherwise the original constructor is used.
				TypeBuilder builder = assemblyBuilder.GetTypeBuilderByType(ci.DeclaringType);
				if(builder!=null){
					ci = assemblyBuilder.GetCtorForTypeBuilder(builder, ci.GetParameters(), ci.Attributes, ci.CallingConvention);
				}
				myBuilder.SetCustomAttribute(ci, ca.Values);
			}
		}

		public void Dispose()
		{
			// Nulling after disposing turns a repeated call into a no-op, and DebugSymbols returns
			// null from then on.
			if(dbgInfos!=null){
				dbgInfos.Dispose();
				dbgInfos = null;
			}
		}
	
	}
}
