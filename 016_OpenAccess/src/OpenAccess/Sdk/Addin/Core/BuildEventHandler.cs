using System;
using System.Collections;
using EnvDTE;

using OpenAccess.Sdk.Addin.Sql;
using ZenreTra.Sdk.Addin.Model;
using ZenreTra.Sdk.Addin.UserOutput;

namespace OpenAccess.Sdk.Addin.Core
{
	/// <summary>
	/// Enhances a project's output through the enhancer's entry for the IDE,
	/// OpenAccess.Sdk.Enhancer.VisualStudioIntegrationHelper, which is loaded by name from the
	/// enhancer assembly next to the add-in.
	/// </summary>
	internal class BuildEventHandler : ZenreTra.Sdk.Addin.Core.BuildEventHandler
	{
		private const string integrationHelper = "OpenAccess.Sdk.Enhancer.VisualStudioIntegrationHelper, VEnhance";

		internal BuildEventHandler(_DTE applicationObject, BuildOutput buildOutput)
			: base(applicationObject, buildOutput)
		{
		}

		protected override int Enhance(VAProject project, AppDomain domain)
		{
			DomainCaller.setProjectVerbose(project);
			int verbose = DomainCaller.projectSpecificVerbose;
			string assemblyFileName = project.GetFinalAssemblyName();
			buildOutput.WriteOutputWindow("OpenAccess: Enhancing " + assemblyFileName + " ...", verbose);

			// Passing true makes this throw if the enhancer assembly or type cannot be loaded,
			// instead of returning null.
			Type helperType = Type.GetType(integrationHelper, true);
			object helper = Activator.CreateInstance(helperType, new object[] {
				assemblyFileName, null, null, verbose, project.GetFullyQualifiedConfigFileName(),
				GetReferencedAssemblies(project), AppDomain.CurrentDomain });
			// The helper is built in this domain, but the delegate it hands out runs in the target
			// domain through DoCallBack.
			CrossAppDomainDelegate run = (CrossAppDomainDelegate)helperType.GetMethod("GetCrossAppDomainDelegate").Invoke(helper, null);

			// Both are cleared before the run so that results of an earlier project are never
			// reported for this one.
			enhancerResult = null;
			enhancerErrorCount = 0;
			domain.DoCallBack(run);

			if (enhancerResult != null)
			{
				foreach (object error in enhancerResult)
				{
					// Each item must have a bool IsError property; if it is missing, GetProperty
					// returns null and this line throws.
					bool isError = (bool)error.GetType().GetProperty("IsError").GetValue(error, null);
					if (isError)
						buildOutput.WriteOutputWindowAndTaskList(error.ToString());
					else
						buildOutput.WriteOutputWindow(error.ToString(), verbose);
				}
			}
			buildOutput.WriteOutputWindow("OpenAccess: Enhancing " + assemblyFileName + " - " + enhancerErrorCount + " error(s)", verbose);
			// The build sees only the error count; warnings go to the output window alone.
			return enhancerErrorCount;
		}
	}
}
