/*
 * Finds assemblies among a fixed list of file paths when the runtime cannot resolve them itself.
 * StartResolveHandler hooks the current AppDomain's AssemblyResolve event, so failed loads are
 * retried against the list by simple name and optional version. StopResolveHandler removes that
 * hook. Load and LoadFromShortName offer direct lookups.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using OpenAccess.SPI.Util;

namespace OpenAccess.SPI
{	
	[System.Serializable]
	public class AssemblyNotFoundException : Exception
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public AssemblyNotFoundException(string msg):base(msg)
		{
		}
	}

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class AssemblyProvider : IAssemblyProvider
	{

		private ArrayList assemblyPaths;
		private ResolveEventHandler resolver;

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public AssemblyProvider(ArrayList _assemblyPaths)
		{
			assemblyPaths = _assemblyPaths;
		}

		public void StartResolveHandler() 
		{			
			resolver = new ResolveEventHandler(RefResolveEventHandler);
			AppDomain.CurrentDomain.AssemblyResolve += resolver;
		}

		public void StopResolveHandler() 
		{
			if (resolver != null) 
			{
				AppDomain.CurrentDomain.AssemblyResolve -= resolver;
				resolver = null;
			} 
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public Assembly Load(string assemblyName) 
		{
			return _Load(assemblyName);
		}
		
		private static Assembly _Load(string assemblyName) 
		{		
			Assembly assembly = null;
			// A missing file gives a null result instead of an exception; other load errors still
			// propagate.
			try
			{
				assembly = AssemblyHelper.Load(assemblyName);
			}
			catch(FileNotFoundException)
			{
			}
			return assembly;
		}
		
		private Assembly LoadFromReferences(string assemblyName) 
		{			
			string[] full = assemblyName.Split(',');		
			string name = full[0];
			foreach(string file in assemblyPaths) 
			{
				AssemblyName an = AssemblyName.GetAssemblyName(file);
				if(an.Name == name) 
				{					
					string version = null;
					if(full.Length > 1) 
					{
						version = full[1].Trim();
					}				
					string fileVersion = "Version=" + an.Version;
					if(version == null || version == fileVersion) 
					{
						Assembly a = AssemblyHelper.LoadFrom(file);
						return a;
					}
					else
					{
						// The first file whose simple name matches decides the outcome: a version
						// mismatch throws instead of trying later paths.
						throw new System.Exception("The referenced assembly '"+file+"' has wrong version. Expected "+version+" but found "+fileVersion);
					}
				}
			}
			// Null tells the AssemblyResolve caller that this handler could not supply the
			// assembly.
			return null;
		}

		private Assembly RefResolveEventHandler(object sender, ResolveEventArgs args)
		{
			return LoadFromReferences(args.Name);
		}

		internal Assembly LoadFromShortName(string name)
		{			
			foreach(string file in assemblyPaths)
			{
				AssemblyName an = AssemblyName.GetAssemblyName(file);
				if(an.Name.Equals(name))
				{
					// Unlike LoadFromReferences, no version is compared here, and the assembly is
					// loaded by its AssemblyName instead of from the file path.
					Assembly a = Assembly.Load(an);
					return a;
				}					
			}			
			return null;
		}
	}
}
