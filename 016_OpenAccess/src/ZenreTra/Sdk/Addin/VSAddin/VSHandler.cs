using System;
using EnvDTE;

using ZenreTra.Sdk.Addin.Model;
using ZenreTra.Sdk.Addin.VersionInfo;

namespace ZenreTra.Sdk.Addin.VSAddin
{
	/// <summary>
	/// The query and exec handlers every add-in built on BaseAddin shares; the product's own
	/// handlers live in its VSHandler (OpenAccess.Sdk.Addin.VSAddin).
	/// </summary>
	internal class VSHandler
	{
		/// <summary>
		/// When set, each handler writes the pressed command's long name to the status bar.
		/// </summary>
		static bool dodebug = false;

		/// <summary>The command is always there and can always be used.</summary>
		public static vsCommandStatus defaultCQH(BaseAddin addin, MenuDesc md)
		{
			return vsCommandStatus.vsCommandStatusSupported | vsCommandStatus.vsCommandStatusEnabled;
		}

		/// <summary>
		/// The command stays visible; it is enabled only while the current project is of a type
		/// the add-in supports.
		/// </summary>
		public static vsCommandStatus isSupportedProjectTypeCQH(BaseAddin addin, MenuDesc md)
		{
			vsCommandStatus status = vsCommandStatus.vsCommandStatusSupported;
			VAProject project = addin.getCurrentProject();
			if (project != null && project.IsSupportedProjectType())
			{
				status |= vsCommandStatus.vsCommandStatusEnabled;
			}
			return status;
		}

		/// <summary>Context menu entries follow the solution explorer's selection.</summary>
		public static vsCommandStatus isSolnExplCommandBarVisibleCQH(BaseAddin addin, MenuDesc md)
		{
			return addin.CheckSolnExplCommandBarVisible();
		}

		public static bool versionInfoCEH(BaseAddin addin, MenuDesc md, ref object varIn, ref object varOut)
		{
			bool executed = false;
			if (dodebug)
			{
				addin.ApplicationObject.StatusBar.Text = addin.GetLongCommand(md.name) + " pressed";
			}

			VersionInfoManager.ShowVersionInfo();

			executed = true;
			addin.AddToolboxComponents();
			return executed;
		}
	}
}
