/*
 * Locates and caches the runtime backend and builds the runtime configuration manager. Backends
 * are created by reflection from the OpenAccess.Runtime assembly on first use and kept in static
 * fields shared by GetGenieBackend, GetBackendForURL and HasBackend. OnExit notifies whichever
 * backends have been created. CreateRuntimeConfigManager works out the entry assemblies; when
 * there is no entry assembly, it falls back to every loaded non-framework assembly and a generated
 * references element.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security;
using OpenAccess.Config;
using OpenAccess.SPI;
using OpenAccess.SPI.Util;
using System.Xml;
using System.Text;
using OpenAccess.SPI.dataobjects;
using System.ComponentModel;
using System.Windows.Forms;

namespace OpenAccess.SPI 
{
	/// <summary>
	/// Internal use only.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
	public class Backends {

		private static IBackend ossBackend = null;
		private static IBackend navajoBackend = null;
		private static IBackend genieBackend = null;
		/// <summary>
		/// Availability cache indexed by the BackendType integer value: -2 means not yet checked, 1
		/// available and 0 unavailable; it is allocated on the first HasBackend call.
		/// </summary>
		private static int[] availableBackends = null;

		//Classes that implement backend instances
		const String RaldeVexBackendClass = "OpenAccess.RT.BackendImpl";
		const String NavajoBackendClass = "OpenAccess.RT.BackendImpl";
		const String GenieBackendClass = "OpenAccess.RT.BackendImpl";

		[CLSCompliant(false)]
		public static IBackend GetGenieBackend()
		{										
			if (genieBackend == null)
			{
				genieBackend = LoadBackend("OpenAccess.Runtime", GenieBackendClass);
			}
			return genieBackend;
		}

		public static bool HasBackend(ConfigDefs.BackendType bt)
		{
			int type = 0;
			if (availableBackends==null)
			{
				availableBackends = new int[3];
				for (type = 0; type < availableBackends.Length; type ++)
				{
					availableBackends[type] = -2;
				}
			}
			type = (int)bt;
			// Only the first query for a type tries to load anything; later calls read the cached
			// 0 or 1.
			if (availableBackends[type] == -2)
			{
				try
				{
					bool couldLoad = false;
					// Only voa is tied to a loadable class here; every other type is recorded as
					// unavailable without any load attempt.
					if (bt == ConfigDefs.BackendType.voa)
					{	
						if (genieBackend == null)
						{
							genieBackend = LoadBackend("OpenAccess.Runtime", GenieBackendClass);
						}
						couldLoad = (genieBackend != null);
					}
					else
					{
						couldLoad = false;
					}
					availableBackends[type] = couldLoad?1:0;
				}
				catch (System.IO.FileNotFoundException)
				{
					// A missing runtime assembly file is cached as unavailable instead of failing
					// the caller; other exceptions are not caught and leave the entry at -2, so
					// the next call tries again.
					availableBackends[type] = 0;
				}
			}
			return (availableBackends[type] == 1);
		}

		internal static IBackend GetBackendForURL(string url)
		{
			// The url argument is not consulted; every URL maps to the same lazily loaded backend.
			if (genieBackend == null)
			{
				genieBackend = LoadBackend("OpenAccess.Runtime", GenieBackendClass);
			}
			return genieBackend;
		}
				
		internal static void OnExit() 
		{
			if (ossBackend != null) 
			{
				ossBackend.OnExit();
			}
			if (navajoBackend != null) 
			{
				navajoBackend.OnExit();
			}
			if (genieBackend != null) 
			{
				genieBackend.OnExit();
			}					
		}		

		private static IBackend LoadBackend(string assemblyName, string backendClassName) 
		{
			// The backend class needs a public parameterless constructor, and the created object
			// must implement IBackend or the cast throws.
			System.Reflection.Assembly assembly =  AssemblyHelper.LoadWithVersionFromType(assemblyName, typeof(OpenAccess.SPI.Backends));
			Type backendType = assembly.GetType(backendClassName);
			ConstructorInfo ci = backendType.GetConstructor(new System.Type[0]);
			object   backend = ci.Invoke(new object[0]);			
			return (IBackend) backend;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static ConfigManager CreateRuntimeConfigManager(
			string connectionId,
			XmlElement configOverride)
		{
			return CreateRuntimeConfigManager(connectionId, configOverride, null);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static ConfigManager CreateRuntimeConfigManager(
			string connectionId,
			XmlElement configOverride,
			Assembly[] entryAssemblies)
		{
			Assembly[] entryAssemblies_c = entryAssemblies;
			Assembly entryAssembly = Assembly.GetEntryAssembly();
			XmlElement references = null;
			// An explicit entryAssemblies argument always wins; otherwise the process entry
			// assembly is used, and loaded assemblies are scanned only when both are missing.
			if (entryAssembly != null && entryAssemblies_c==null)
			{
				entryAssemblies_c = new Assembly[]{entryAssembly};
			}
			else if (entryAssemblies == null)
			{
				Trace.WriteLine("No Entry Assembly found.","OpenAccess");
				entryAssemblies_c = FilterAssemblies(AppDomain.CurrentDomain.GetAssemblies());
				if (configOverride == null)
				{
					StringBuilder owner = new StringBuilder();
					owner.Append("<openaccess><references>");
					foreach(Assembly a in entryAssemblies_c)
					{
						string assemblyName = a.FullName;
						int dim = assemblyName.IndexOf(',');
						if (dim > 0)
						{
							assemblyName = assemblyName.Substring(0,dim);
						}
						owner.Append("<reference assemblyname='").Append(assemblyName).Append("' />");
					}
					owner.Append("</references></openaccess>");
					XmlDocument doc = new XmlDocument();
					doc.LoadXml(owner.ToString());
					references = doc.DocumentElement;
				}
			}

			ConfigManager configManager = new ConfigManager(
				entryAssemblies_c,
				connectionId, 
				configOverride,
				references);
			return  configManager;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private static Assembly[] FilterAssemblies(Assembly[] assemblies)
		{
			ArrayList al = new ArrayList();
			foreach (Assembly a in assemblies)
			{
				string fullName = a.FullName;
				// Excludes framework and vjslib/vjscor assemblies by name prefix; the trailing
				// comma in "System," and "mscorlib," matches those exact simple names, while
				// "System." covers every System.* assembly.
				if (!fullName.StartsWith("Microsoft.")                  && 
					!fullName.StartsWith("System.")                     &&
					!fullName.StartsWith("System,")                     &&
					!fullName.StartsWith("mscorlib,")                   &&
					!fullName.StartsWith("vjslib,")                     &&      
					!fullName.StartsWith("vjscor,"))    
				{
					al.Add(a);
				}
			}
			Assembly[] result = new Assembly[al.Count];
			for(int i=0; i<al.Count;i++)
			{
				result[i] = (Assembly)al[i];
			}
			return result;
		}

		internal static bool IsExtent(object obj)
		{
			// The && keeps ossBackend from being read unless HasBackend reports the t7 type as
			// available.
			return HasBackend(ConfigDefs.BackendType.t7) && ossBackend.IsExtent(obj);
		}
	}
}
