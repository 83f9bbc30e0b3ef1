/*
 * Handles a resolve event by finding generated types whose name matches the requested one, either
 * as a top-level name or as a type nested directly in a generated type, and enhancing the
 * unfinished value types among them into the configured module. Configure must supply the assembly
 * builder, module and symbols before the handler runs.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using System.Diagnostics.SymbolStore;
using System.Collections;

namespace ZenreTra.Sdk.Enhancer
{
	
	internal class ResolveHelper	
	{
		
		private EnhancedAssemblyBuilder genAsm;
		private ModuleBuilder module;
		private SymbolInfo dbgInfos;

		internal void Configure(EnhancedAssemblyBuilder genAsm, ModuleBuilder module, SymbolInfo dbgInfos){
			this.genAsm = genAsm;
			this.module = module;
			this.dbgInfos = dbgInfos;
		}

		public Assembly callback(object sender, ResolveEventArgs resArgs)
		{
			// check wether its a valuetype, if so: enhance if for the current module
			ArrayList types = new ArrayList();
			IType  t = genAsm.GetGeneratedTypeByName(resArgs.Name);
			if(t is EnhancedTypeBuilder){
				types.Add(t);
			}
			// Each generated type is tried as an outer type by appending "+" and the requested
			// name; the casts require every entry to be an EnhancedTypeBuilder.
			IDictionaryEnumerator li = genAsm.GetGeneratedTypes();
			while(li.MoveNext()){
				EnhancedTypeBuilder typeBuilder = (EnhancedTypeBuilder)li.Value;
				string typeName = typeBuilder.FullName +"+" + resArgs.Name;
				if((t = (EnhancedTypeBuilder)genAsm.GetGeneratedTypeByName(typeName))!=null){
					types.Add(t);
				}
			}
			foreach(EnhancedTypeBuilder et in types){
				// The first failure is stored on genAsm and ends the loop instead of leaving the
				// event handler as an exception; types after it stay unenhanced.
				if(!et.Finished && et.SystemType.IsValueType){					
 					try {
 						genAsm.EnhanceClass(et, module, dbgInfos);
 					}
 					catch (Exception e) {
 						genAsm.exceptionInResolveHandler = e;
						break;
 					}
 				}
			}
			// Any match returns the module's assembly, even when no type needed enhancing; null
			// reports that nothing matched.
			if(types.Count>0){
				return module.Assembly;
			}else{
				return null;
			}
		}
	}

}
