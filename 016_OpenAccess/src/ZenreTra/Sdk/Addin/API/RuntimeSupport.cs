using System;
using System.Collections;
using EnvDTE;

using ZenreTra.Sdk.Addin.Core;
using ZenreTra.Sdk.Addin.Model;
using ZenreTra.Sdk.Addin.VSAddin;

namespace ZenreTra.Sdk.Addin.API
{
	/// <summary>
	/// What the design-time parts of the runtime (the ObjectProvider and ObjectView designers and
	/// their dialogs, the persistent class lists, the code model wrapper) ask the add-in for. They
	/// find this class by its name, as the runtime does not reference the add-in.
	/// </summary>
	public class RuntimeSupport
	{
		/// <summary>
		/// The design-time stand-ins of the solution's persistent classes: full class name to
		/// { proxy type, is a value type }; null without an IDE.
		/// </summary>
		public static IDictionary GetProxyTypes()
		{
			return DesignTimeHelper.GetProxyTypes();
		}

		/// <summary>The classes of the solution that provide object scopes.</summary>
		public static string[] GetHelperTypeNames()
		{
			return DesignTimeHelper.GetHelperTypeNames();
		}

		/// <summary>The web methods of the solution, as "Type.Method".</summary>
		public static ArrayList GetWebMethods(object unused)
		{
			return DesignTimeHelper.GetWebMethods();
		}

		/// <summary>The default namespace of the current project, or null.</summary>
		public static string GetProjectDefaultNamespace()
		{
			VAProject project = BaseAddin.TheAddin.getCurrentProject();
			return project != null ? project.GetDefaultNamespace() : null;
		}

		/// <summary>
		/// Adds a new ObjectContextProvider class to the current project (as the Add IObjectContext
		/// Provider command does) and builds the project; 0 when both succeeded.
		/// </summary>
		public static int GenerateHelperFileDefaultName()
		{
			object varIn = null;
			object varOut = null;
			if (!OpenAccess.Sdk.Addin.VSAddin.VSHandler.addObjectContextProviderCEH(BaseAddin.TheAddin, null, ref varIn, ref varOut))
				return 1;
			SolutionBuild build = BaseAddin.GetDTE().Solution.SolutionBuild;
			build.BuildProject(build.ActiveConfiguration.Name, BaseAddin.TheAddin.getCurrentProject().DteProject.UniqueName, true);
			return build.LastBuildInfo;
		}

		/// <summary>The fields (CodeVariable) declared in a class or struct of the code model.</summary>
		public static ArrayList GetMemberOfClass(CodeType type)
		{
			ArrayList members = new ArrayList();
			foreach (CodeElement element in type.Members)
			{
				if (element.Kind == vsCMElement.vsCMElementVariable)
					members.Add(element);
			}
			return members;
		}
	}
}
