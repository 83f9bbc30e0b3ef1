using System;
using System.CodeDom.Compiler;
using System.Collections;
using java.lang;
using Microsoft.Win32;
using ZenreTra.Sdk.Reflector;
using System.Reflection;
using System.Security.Permissions;
using System.Security;
using OpenAccess.Reflect;
using OpenAccess.RT;
using OpenAccess.SPI;
using System.Reflection.Emit;
using Label = System.Reflection.Emit.Label;
using Module = System.Reflection.Module;
using IAssemblyProvider = ZenreTra.Sdk.Reflector.IAssemblyProvider;


namespace ZenreTra.Sdk.Enhancer
{
	/// <summary>
	/// This class provides assemblies to the enhancer by seraching 
	/// the user set assemblies paths. This used to be realized by using 
	/// the same principle as under Java. But this does not work in 
	/// the case where System assemblys are referenced by the enhanced 
	/// assembly. In that case the AppDomain has to find the depending assemblys.
	/// </summary>
	public sealed class AssemblyLoader : AssemblyProvider, IAssemblyProvider
	{
		/// <summary>
		/// The cache is static, so it is shared across all loader instances. It is keyed by the
		/// lower-cased module name, so modules whose names differ only in case share one reader.
		/// </summary>
		static Hashtable moduleReaders = new Hashtable();

		public AssemblyLoader(ArrayList _assemblyPaths) : base(_assemblyPaths)
		{}

		public ModuleReader GetModuleReader(Module m)
		{
			ModuleReader reader = (ModuleReader)moduleReaders[m.Name.ToLower()];
			if (reader == null)
			{
				reader = new ModuleReader(m, this);
				moduleReaders[m.Name.ToLower()] = reader;
			}
			return reader;
		}

		Assembly IAssemblyProvider.Load(string assemblyName)
		{
			return base.Load(assemblyName);
		}

		public System.Reflection.Assembly[] GetAssemblies()
		{
			return null;
		}
	}
}
