using System;
using System.Reflection.Emit;

namespace ZenreTra.Sdk.Enhancer
{
	/// <summary>
	/// Holds the ModuleBuilder; Builder is null until CreateModule has run.
	/// </summary>
	internal class GeneratedModule
	{
		/// <summary>
		/// Instance for simple building based on Reflection.Emit 
		/// </summary>
		protected ModuleBuilder myBuilder=null;

		/// <summary>
		/// Constructs a GeneratedModule object without a module.
		/// </summary>
		internal GeneratedModule()
		{
		}

		internal void CreateModule(AssemblyBuilder assembly, String moduleName, String modulePath, bool withDebugSymbols){
			myBuilder = assembly.DefineDynamicModule(moduleName, modulePath, withDebugSymbols);
			
		}
		internal ModuleBuilder Builder{
			get{ return myBuilder;}
		}
		
		
	}
}
