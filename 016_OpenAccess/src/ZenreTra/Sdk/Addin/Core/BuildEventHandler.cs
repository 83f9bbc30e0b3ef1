using System;
using System.Collections;
using EnvDTE;

using ZenreTra.Sdk.Addin.Model;
using ZenreTra.Sdk.Addin.Sql;
using ZenreTra.Sdk.Addin.UserOutput;
using ZenreTra.Sdk.Addin.VSAddin;
using ZenreTra.Sdk.Addin.VersionInfo;

namespace ZenreTra.Sdk.Addin.Core
{
	/// <summary>
	/// Receives the host's build events. After a project of the solution is built, its output
	/// is enhanced (when the project's Enhancing setting is on) and then its database schema is
	/// updated (when UpdateDatabase is on), each step in a domain of its own so that the
	/// project's assemblies are not kept loaded.
	/// </summary>
	internal abstract class BuildEventHandler
	{
		protected _DTE applicationObject;
		protected BuildOutput buildOutput;

		/// <summary>
		/// The last enhancer run's messages and error count, handed back from the enhancer's
		/// domain through ProvideResult.
		/// </summary>
		protected static ArrayList enhancerResult;
		protected static int enhancerErrorCount;

		internal BuildEventHandler(_DTE _applicationObject, BuildOutput _buildOutput)
		{
			applicationObject = _applicationObject;
			buildOutput = _buildOutput;
		}

		public virtual void OnBuildBegin(vsBuildScope scope, vsBuildAction action)
		{
		}

		public virtual void OnBuildDone(vsBuildScope scope, vsBuildAction action)
		{
		}

		public virtual void OnBuildProjConfigBegin(string project, string projectConfig, string platform, string solutionConfig)
		{
		}

		/// <summary>
		/// Runs after each project's build; a failed build is left alone.
		/// </summary>
		public virtual void OnBuildProjConfigDone(string project, string projectConfig, string platform, string solutionConfig, bool success)
		{
			if (!success)
				return;
			VASolution solution = BaseAddin.TheAddin.Solution;
			VAProject va = solution != null ? solution.GetProject(project) : null;
			if (va == null || !va.IsEnabled() || !IsSet(va, "Enhancing"))
				return;

			try
			{
				int errors = RunInDomain(va, true);
				if (errors == 0 && IsSet(va, "UpdateDatabase"))
				{
					RunInDomain(va, false);
				}
			}
			catch (SQLUserException e)
			{
				buildOutput.WriteOutputWindowAndTaskList(e.Message);
			}
			catch (Exception e)
			{
				buildOutput.WriteOutputWindowAndTaskList("OpenAccess: " + e.Message);
			}
		}

		private static bool IsSet(VAProject project, string propertyName)
		{
			string value = project.GetProjectExtenderProperty(propertyName);
			return value != null && String.Compare(value, "true", true) == 0;
		}

		/// <summary>
		/// Enhances the project's output, or updates its schema, in a new domain and unloads the
		/// domain afterwards. Returns the number of enhancer errors.
		/// </summary>
		private int RunInDomain(VAProject project, bool enhance)
		{
			AppDomainSetup setup = new AppDomainSetup();
			setup.LoaderOptimization = LoaderOptimization.SingleDomain;
			setup.ApplicationBase = VersionInfoManager.GetAddinPath();
			setup.ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
			AppDomain domain = AppDomain.CreateDomain("ZenreTra.Sdk.Addin.BuildEventHandler", null, setup);
			try
			{
				if (enhance)
					return Enhance(project, domain);
				BaseAddin.TheAddin.CreateOrUpdateSchema(domain, project);
				return 0;
			}
			finally
			{
				AppDomain.Unload(domain);
			}
		}

		/// <summary>Enhances the project's output in the domain; returns the number of errors.</summary>
		protected abstract int Enhance(VAProject project, AppDomain domain);

		/// <summary>
		/// Called by the enhancer (by name, from its domain) with its messages and error count.
		/// </summary>
		public static void ProvideResult(object result, int cntError)
		{
			enhancerResult = (ArrayList)result;
			enhancerErrorCount = cntError;
		}

		/// <summary>The files of the assemblies the project references.</summary>
		public static ArrayList GetReferencedAssemblies(VAProject project)
		{
			return GetReferencedAssemblies(project, false);
		}

		/// <summary>
		/// The files of the assemblies the project references; with onlyPersistent, only those
		/// that hold persistent classes or carry an openaccess configuration.
		/// </summary>
		public static ArrayList GetReferencedAssemblies(VAProject project, bool onlyPersistent)
		{
			ArrayList names = new ArrayList();
			ArrayList paths = new ArrayList();
			GetReferences(project, names, paths);
			if (onlyPersistent)
				DomainCaller.CheckPersistentLibraries(names, paths);
			return paths;
		}

		/// <summary>Collects the names and files of the project's assembly references.</summary>
		internal static void GetReferences(VAProject project, ArrayList names, ArrayList paths)
		{
			VSLangProj.VSProject vsProject = project.DteProject.Object as VSLangProj.VSProject;
			if (vsProject == null)
				return;
			foreach (VSLangProj.Reference reference in vsProject.References)
			{
				string path = reference.Path;
				if (path == null || path.Length == 0)
					continue;
				names.Add(reference.Name);
				paths.Add(path);
			}
		}
	}
}
