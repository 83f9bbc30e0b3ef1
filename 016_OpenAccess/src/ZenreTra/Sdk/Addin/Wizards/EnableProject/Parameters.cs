using System;

using ZenreTra.Sdk.Addin.Core;
using ZenreTra.Sdk.Addin.Model;

namespace ZenreTra.Sdk.Addin.Wizards.EnableProject
{
	/// <summary>
	/// What the Enable Project wizard asks for. It starts from the project's present settings,
	/// so enabling a project again offers what was chosen before; the pages change it and
	/// ProjectEnabler carries it out.
	/// </summary>
	internal class Parameters
	{
		private bool useEnhancer = true;
		private bool updateDB = false;
		private string connectionName;
		private bool supportsWebservices;
		private bool usesWebservices;
		private bool isWebservice;
		private bool generateWebservice;
		private bool generateOCP = true;
		private bool useContainer;
		private bool isWebProject;
		private int backendIndex = (int)AddinDefs.Backend.sqlserver;
		private string basename;
		private string physicalBasename;
		private string serverName = "";
		private string logicalServerName = "localhost";
		private string databasePath = "";
		private string dictname = "";
		private string user = "";
		private string password = "";
		private bool integratedSecurity = true;
		private string driver;

		public Parameters()
		{
		}

		/// <summary>The defaults for the project, overlaid with what the project already has set.</summary>
		public Parameters(VAProject project)
		{
			basename = project.Name;
			connectionName = project.Name + "Connection";
			isWebProject = project.IsWebProject();
			supportsWebservices = isWebProject;
			isWebservice = isWebProject;

			string value = project.GetProjectExtenderProperty("Enhancing");
			if (value != null)
				useEnhancer = String.Compare(value, "true", true) == 0;
			value = project.GetProjectExtenderProperty("UpdateDatabase");
			if (value != null)
				updateDB = String.Compare(value, "true", true) == 0;
			value = project.GetProjectExtenderProperty("ConnectionId");
			if (value != null && value.Length > 0)
				connectionName = value;
		}

		public bool UseEnhancer { get { return useEnhancer; } set { useEnhancer = value; } }
		public bool UpdateDB { get { return updateDB; } set { updateDB = value; } }
		public string ConnectionName { get { return connectionName; } set { connectionName = value; } }
		public bool SupportsWebservices { get { return supportsWebservices; } set { supportsWebservices = value; } }
		public bool UsesWebservices { get { return usesWebservices; } set { usesWebservices = value; } }
		public bool IsWebservice { get { return isWebservice; } set { isWebservice = value; } }
		public bool GenerateWebservice { get { return generateWebservice; } set { generateWebservice = value; } }
		/// <summary>Whether a class giving the application its object scope is added.</summary>
		public bool GenerateOCP { get { return generateOCP; } set { generateOCP = value; } }
		/// <summary>Whether that class works on disconnected objects (ObjectContainer).</summary>
		public bool UseContainer { get { return useContainer; } set { useContainer = value; } }
		public bool IsWebProject { get { return isWebProject; } }

		/// <summary>A project that gets its objects from a web service needs no database connection.</summary>
		public bool GenerateConfigfile
		{
			get { return !usesWebservices; }
		}

		public string[] BackendStrings
		{
			get { return AddinDefs.BackendStrings; }
		}

		/// <summary>The chosen entry of BackendStrings; -1 (no choice) keeps the last one.</summary>
		public int BackendIndex
		{
			get { return backendIndex; }
			set
			{
				if (value >= 0)
					backendIndex = value;
			}
		}

		public string BackendString
		{
			get { return AddinDefs.BackendStrings[backendIndex]; }
		}

		/// <summary>The backend kind the config file gets for the chosen backend.</summary>
		public string BackendKind
		{
			get { return AddinDefs.BackendKinds[backendIndex]; }
		}

		public string Basename { get { return basename; } set { basename = value; } }
		public string PhysicalBasename { get { return physicalBasename; } set { physicalBasename = value; } }
		public string ServerName { get { return serverName; } set { serverName = value; } }
		public string LogicalServerName { get { return logicalServerName; } set { logicalServerName = value; } }
		public string DatabasePath { get { return databasePath; } set { databasePath = value; } }
		public string Dictname { get { return dictname; } set { dictname = value; } }
		public string User { get { return user; } set { user = value; } }
		public string Password { get { return password; } set { password = value; } }
		public bool IntegratedSecurity { get { return integratedSecurity; } set { integratedSecurity = value; } }
		/// <summary>The driver the config names; null leaves the backend's default driver.</summary>
		public string Driver { get { return driver; } set { driver = value; } }
	}
}
