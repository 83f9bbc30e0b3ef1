/*
 * Filters the parallel name and path lists in place, keeping only persistent libraries. Each path
 * is tested by DomainCallee.IsPersistentLibrary inside one temporary application domain, with data
 * passed through the "path" and "result" slots. The domain is unloaded at the end, even on
 * failure.
 */
using System;
using System.Collections;
using ZenreTra.Sdk.Addin.VersionInfo;

namespace ZenreTra.Sdk.Addin.Core
{
	/// <summary>
	/// Summary description for DomainCaller.
	/// </summary>
	class DomainCaller
	{
		public DomainCaller()
		{
		}

		internal static void CheckPersistentLibraries(ArrayList names, ArrayList paths)
		{
			if (names.Count == 0)
				return;
			AppDomain domain = null;
			try
			{
				AppDomainSetup setup = new AppDomainSetup();
				setup.LoaderOptimization = LoaderOptimization.SingleDomain;
				setup.ApplicationBase = VersionInfoManager.GetAddinPath();
				setup.ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;

				System.Security.Policy.Evidence evidence = null;
				domain = AppDomain.CreateDomain("ZenreTra.Sdk.Addin.DomainCallee", evidence, setup);
				// Walking backwards lets RemoveAt drop entries without shifting indexes still to
				// visit. This needs paths to be aligned with names and at least as long.
				for(int i=names.Count-1;i>=0;i--)
				{
					domain.SetData("path",paths[i]);
					domain.DoCallBack(new CrossAppDomainDelegate(DomainCallee.IsPersistentLibrary));
					string strResult = (string)domain.GetData("result");
					// A missing result or anything other than "true" removes both entries at the
					// same index.
					if (strResult == null || strResult != "true")
					{
						names.RemoveAt(i);
						paths.RemoveAt(i);
					}
				}
			}
			finally
			{
				if (domain != null)
				{
					AppDomain.Unload(domain);
					domain = null;
				}
			}
		}
	}
}
