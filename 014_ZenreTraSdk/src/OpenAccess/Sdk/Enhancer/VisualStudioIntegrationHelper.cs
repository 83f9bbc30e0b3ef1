using System;
using System.Collections;
using System.Reflection;
using OpenAccess.RT;
using ZenreTra.Sdk.Enhancer;

namespace OpenAccess.Sdk.Enhancer
{
	/// <summary>
	/// Facade to the OpenAccess Enhancer. Allows the invokation of the enhancer
	/// by the Visual Studio OpenAccess Add-In project system. Designed to overcome
	/// some .NET problems caused by the rather unusual way Microsoft instantiates
	/// the Add-In code which leads to DLL loading problems.
	/// For internal use only! The interface of this class is not guaranteed to be 
	/// stable. Changes may occur even between minor releases.
	/// </summary>
	[Serializable]
	public class VisualStudioIntegrationHelper
	{
		private string assemblyFileName;
		private string schema;
		private string database;
		private int verbose;
		private AppDomain parentDomain;
		bool createDomain = false;
		private string configFile;
		private ArrayList referencedAssemblies;

		public VisualStudioIntegrationHelper(string afn, string s, string db, 
			int v, string _configFile, ArrayList refs, AppDomain parent)

		{
			assemblyFileName = afn;
			schema = s;
			database = db;
			verbose = v;
			parentDomain = parent;
			configFile = _configFile;
			referencedAssemblies = refs;
		}


		/// <summary>
		/// Runs inside the child domain. The result is handed back through a callback into the
		/// parent domain, because the return value of a cross-domain delegate is void.
		/// </summary>
		public void CrossDomainRun()
		{
			ResultContainer rc = new ResultContainer();
			rc.result = Enhancer.Run(assemblyFileName, configFile, verbose, false, createDomain, false, referencedAssemblies);
			// rc must be serializable so it can be marshalled into the parent domain, where
			// HandBackEnhancerResult runs.
			parentDomain.DoCallBack(new CrossAppDomainDelegate(rc.HandBackEnhancerResult));
		}

		/// <summary>
		/// The helper is Serializable, so the delegate carries a copy of its fields into the target
		/// domain.
		/// </summary>
		public CrossAppDomainDelegate GetCrossAppDomainDelegate()
		{
			return new CrossAppDomainDelegate(CrossDomainRun);
		}

		/// <summary>
		/// Removes all temporary files created by the enhancer.
		/// Internal only! Use only if you know what you are doing.
		/// </summary>
		public static bool RemoveTempFiles()
		{
			return ZenreTra.Sdk.Enhancer.Enhancer.RemoveTempFiles();
		}
	}

	[Serializable]
	public class ResultContainer
	{
		internal ArrayList result;

		public void HandBackEnhancerResult()
		{
			// The handler type is looked up by name rather than referenced. If it cannot be found
			// in this domain, the result is silently dropped.
			Reflect.Class c = ClassHelper.forName("ZenreTra.Sdk.Addin.Core.BuildEventHandler");
			if (c == null) return;
			// Only entries with IsError set are counted. If result is null, the count stays zero
			// and null is still passed on.
			int cntError = 0;
			if (result != null)
			{
				foreach (EnhancerError err in result)
				{
					if (err.IsError) cntError++;
				}
			}
            
			// ProvideResult must be a static method taking (object, int). Invoke passes null as
			// its target.
			MethodInfo miProvideResult = c.ToType().GetMethod("ProvideResult",new Type[] {typeof(Object), typeof(int)});
			miProvideResult.Invoke(null,new object[] {result, cntError});
		}
	}
}
