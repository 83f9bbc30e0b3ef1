using System;
using System.Runtime.InteropServices;
using EnvDTE;

using ZenreTra.Sdk.Addin.Model;
using ZenreTra.Sdk.Addin.VSAddin;

namespace OpenAccess.Sdk.Addin.Extender
{
	/// <summary>
	/// Gives the host's property browser the add-in's settings of a project (see
	/// IValvirelProjectExtender) for the project kinds the add-in registers it for.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	public class ValvirelExtenderProvider : IExtenderProvider
	{
		/// <summary>The name the add-in registers this provider under.</summary>
		private static string supportedExtenderName;

		public static void SetSupportedExtenderForAddin(string extenderName)
		{
			supportedExtenderName = extenderName;
		}

		public bool CanExtend(string ExtenderCATID, string ExtenderName, object ExtendeeObject)
		{
			return ExtenderName == supportedExtenderName && GetProject(ExtendeeObject) != null;
		}

		public object GetExtender(string ExtenderCATID, string ExtenderName, object ExtendeeObject, IExtenderSite ExtenderSite, int Cookie)
		{
			if (!CanExtend(ExtenderCATID, ExtenderName, ExtendeeObject))
				return null;
			return new ValvirelProjectExtender(GetProject(ExtendeeObject), ExtenderSite, Cookie);
		}

		/// <summary>
		/// The project whose properties the host shows: the extendee itself, or the project of
		/// the solution whose folder its property browse object names.
		/// </summary>
		private static VAProject GetProject(object extendee)
		{
			BaseAddin addin = BaseAddin.TheAddin;
			if (addin == null || addin.Solution == null)
				return null;
			Project project = extendee as Project;
			if (project == null)
			{
				VSLangProj.ProjectProperties properties = extendee as VSLangProj.ProjectProperties;
				if (properties == null)
					return null;
				foreach (Project p in addin.ApplicationObject.Solution.Projects)
				{
					try
					{
						if ((string)p.Properties.Item("FullPath").Value == properties.FullPath)
						{
							project = p;
							break;
						}
					}
					catch (Exception)
					{
					}
				}
			}
			return project == null ? null : addin.Solution.GetProject(project);
		}
	}

	/// <summary>
	/// The add-in's settings of one project as the property browser shows them; they are kept
	/// with the project (see VAProject.GetProjectExtenderProperty).
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	public class ValvirelProjectExtender : IValvirelProjectExtender
	{
		private VAProject project;
		private IExtenderSite site;
		private int cookie;

		internal ValvirelProjectExtender(VAProject _project, IExtenderSite _site, int _cookie)
		{
			project = _project;
			site = _site;
			cookie = _cookie;
		}

		/// <summary>Tells the host the extender is gone.</summary>
		~ValvirelProjectExtender()
		{
			try
			{
				if (site != null)
					site.NotifyDelete(cookie);
			}
			catch (Exception)
			{
			}
		}

		private bool GetBool(string name)
		{
			string value = project.GetProjectExtenderProperty(name);
			return value != null && String.Compare(value, "true", true) == 0;
		}

		private void SetBool(string name, bool value)
		{
			project.SetProjectExtenderProperty(name, value ? "true" : "false");
		}

		private string GetString(string name)
		{
			string value = project.GetProjectExtenderProperty(name);
			return value == null ? "" : value;
		}

		public bool Enhancing
		{
			get { return GetBool("Enhancing"); }
			set { SetBool("Enhancing", value); }
		}

		public String ConfigFile
		{
			get { return GetString("ConfigFile"); }
			set { project.SetProjectExtenderProperty("ConfigFile", value); }
		}

		public String ConnectionId
		{
			get { return GetString("ConnectionId"); }
			set { project.SetProjectExtenderProperty("ConnectionId", value); }
		}

		public bool UpdateDatabase
		{
			get { return GetBool("UpdateDatabase"); }
			set { SetBool("UpdateDatabase", value); }
		}

		public int EnhancementOutputLevel
		{
			get
			{
				string value = project.GetProjectExtenderProperty("EnhancementOutputLevel");
				return value == null || value.Length == 0 ? 1 : int.Parse(value);
			}
			set { project.SetProjectExtenderProperty("EnhancementOutputLevel", value.ToString()); }
		}
	}
}
