/*
 * Filters candidate libraries down to those that look persistent, and resolves assemblies from a
 * helper's own directory. DomainCaller creates a temporary AppDomain, passes each path in through
 * domain data "path", runs DomainCallee.IsPersistentLibrary inside it, reads "result" back and
 * removes entries that fail. The domain is unloaded afterward. ResolveHelper maps a requested
 * assembly name to a .dll file beside its own assembly.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Reflection;

using ZenreTra.Sdk.Addin.VersionInfo;
using OpenAccess.Config.References;
using System.Runtime.CompilerServices;


namespace ZenreTra.Sdk.Addin.Core
{
	[System.Serializable]
	internal class DomainCallee
	{
		public DomainCallee()
		{
		}

		public static void IsPersistentLibrary()
		{
			try
			{
				string path = (string)AppDomain.CurrentDomain.GetData(
					"path");

				Assembly test = Assembly.LoadFrom(path);

				// search for OpenAccess EnhancedAttribute
				bool result = false;
				object[] attributes = test.GetCustomAttributes(true);
				foreach (object attribute in attributes)
				{
					// Matching is by full type name, not by Type identity.
					if (attribute.GetType().FullName
						== typeof(OpenAccess.RT.EnhancedAttribute).FullName)
					{
						result = true;
						break;
					}
				}
				if (!result)
				{
					string d = null;
					// Fallback: a non-null configuration root also marks the library as
					// persistent.
					result = (ReferenceData.GetConfigRoot(test, ref d) != null);
				}

				AppDomain.CurrentDomain.SetData("result",
					result ? "true" : "false");
			}
			catch (Exception)
			{
				// Any failure while loading or inspecting counts as persistent, so the library is
				// kept.
				AppDomain.CurrentDomain.SetData("result", "true");
			}
		}
	}

	internal class DomainCaller
	{
		public DomainCaller()
		{
		}

		internal static void CheckPersistentLibraries(ArrayList names, ArrayList paths)
		{
			if (names.Count == 0)
				return;
			AppDomain manager = null;
			try
			{
				AppDomainSetup setup = new AppDomainSetup();
				setup.LoaderOptimization = LoaderOptimization.SingleDomain;
				setup.ApplicationBase = VersionInfoManager.GetAddinPath();
				setup.ConfigurationFile =
					AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
				
				System.Security.Policy.Evidence evidence = null;
				manager = AppDomain.CreateDomain(
					"ZenreTra.Sdk.Addin.DomainCallee", evidence, setup);

				// Walks backward so RemoveAt does not shift entries not yet visited; names and
				// paths must be parallel lists.
				for (int i = names.Count - 1; i >= 0; --i)
				{
					manager.SetData("path", paths[i]);
					manager.DoCallBack(
						new CrossAppDomainDelegate(DomainCallee.IsPersistentLibrary));
					string result = (string)manager.GetData("result");
					// A missing result or anything other than "true" drops the entry from both
					// lists.
					if (result == null || result != "true")
					{
						names.RemoveAt(i);
						paths.RemoveAt(i);
					}
				}
			}
			finally
			{
				if (manager != null)
				{
					// Unloading in finally releases the domain, and the assemblies loaded into it,
					// even after an exception.
					AppDomain.Unload(manager);
					manager = null;
				}
			}
		}
	}

	internal class ResolveHelper
	{
		private string libPath;

		public ResolveHelper()
		{
			libPath = GetLibPath(this.GetType());
		}


		internal static string GetLibPath(Type forType)
		{
			string path = Path.GetDirectoryName(forType.Assembly.CodeBase);

			if (path.StartsWith(@"file:\"))
			{
				path = path.Substring(6);
			}
			return path;
		}


		public Assembly GetAssembly(object sender, ResolveEventArgs args)
		{
			if (libPath != null)
			{
				string assemblyName = args.Name;
				int x = assemblyName.IndexOf(',');
				
				if (x > 0)
				{
					assemblyName = assemblyName.Substring(0, x);
				}

				string file = libPath + @"\" + assemblyName + ".dll";
				if (!File.Exists(file))
					return null;
				return Assembly.LoadFrom(file);
			}

			return null;

		}

	}

}
