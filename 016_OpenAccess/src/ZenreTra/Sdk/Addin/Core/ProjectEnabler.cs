using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;
using EnvDTE;

using OpenAccess.Config;
using OpenAccess.Exceptions;

using ZenreTra.Sdk.Addin.Config;
using ZenreTra.Sdk.Addin.Model;
using ZenreTra.Sdk.Addin.VSAddin;
using ZenreTra.Sdk.Addin.VersionInfo;
using ZenreTra.Sdk.Addin.Wizards.EnableProject;

namespace ZenreTra.Sdk.Addin.Core
{
	/// <summary>
	/// Enables a project for OpenAccess as the Enable Project wizard's parameters say, and keeps
	/// the references section of its config file up to date.
	/// </summary>
	internal class ProjectEnabler
	{
		/// <summary>The runtime assembly a project is given a reference to.</summary>
		private const string runtimeAssembly = "OpenAccess.dll";

		public ProjectEnabler()
		{
		}

		/// <summary>The folder of the templates the add-in generates files from.</summary>
		public static string GetTemplatesDir()
		{
			return BaseAddin.TheAddin.GetInstallationDir() + "\\templates";
		}

		/// <summary>The config file a project gets: Web.config for web projects, App.config else.</summary>
		private static string GetConfigFileName(VAProject project)
		{
			string configFile = project.GetProjectExtenderProperty("ConfigFile");
			if (configFile != null && configFile.Length > 0)
				return configFile;
			return project.IsWebProject() ? "Web.config" : "App.config";
		}

		private static string GetBackendConfigurationName(Parameters parms)
		{
			return parms.ConnectionName + "Configuration";
		}

		/// <summary>What Enable will do to the project, for the wizard's summary page.</summary>
		public string GetInfo(VAProject project, Parameters parms, string extension)
		{
			string nl = Environment.NewLine;
			StringBuilder sb = new StringBuilder();
			sb.Append("Project: ").Append(project.Name).Append(nl).Append(nl);
			sb.Append("- Reference to ").Append(runtimeAssembly).Append(nl);
			sb.Append("- Enhancing: ").Append(parms.UseEnhancer).Append(nl);
			sb.Append("- Update Database: ").Append(parms.UpdateDB).Append(nl);
			if (parms.GenerateConfigfile)
			{
				sb.Append("- Config file: ").Append(GetConfigFileName(project)).Append(nl);
				sb.Append("  Connection: ").Append(parms.ConnectionName).Append(nl);
				sb.Append("  Backend: ").Append(parms.BackendString).Append(nl);
				sb.Append("  Database: ").Append(parms.Basename).Append(nl);
			}
			if (parms.GenerateOCP)
			{
				sb.Append("- Class ").Append(parms.UseContainer ? "ObjectContainerProvider" : "ObjectScopeProvider")
					.Append("1").Append(extension).Append(nl);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Adds the runtime reference, writes the project settings and the connection to the
		/// config file, adds the scope provider class and updates the config's references.
		/// </summary>
		public void Enable(VAProject project, Parameters parms)
		{
			AddRuntimeReference(project);

			project.SetProjectExtenderProperty("Enhancing", parms.UseEnhancer ? "true" : "false");
			project.SetProjectExtenderProperty("UpdateDatabase", parms.UpdateDB ? "true" : "false");
			if (project.GetProjectExtenderProperty("EnhancementOutputLevel") == null)
				project.SetProjectExtenderProperty("EnhancementOutputLevel", "1");

			if (parms.GenerateConfigfile)
			{
				string configFile = GetConfigFileName(project);
				project.SetProjectExtenderProperty("ConfigFile", configFile);
				project.SetProjectExtenderProperty("ConnectionId", parms.ConnectionName);
				WriteConnection(project, project.GetProjectDir() + configFile, parms);
			}

			if (parms.GenerateOCP)
				AddProviderClass(project, parms);

			if (parms.GenerateConfigfile)
				UpdateConfigReferences(project, project.GetFullyQualifiedConfigFileName());
		}

		private static void AddRuntimeReference(VAProject project)
		{
			VSLangProj.VSProject vsProject = project.DteProject.Object as VSLangProj.VSProject;
			if (vsProject == null)
				return;
			string name = Path.GetFileNameWithoutExtension(runtimeAssembly);
			foreach (VSLangProj.Reference reference in vsProject.References)
			{
				if (reference.Name == name)
					return;
			}
			vsProject.References.Add(Path.Combine(VersionInfoManager.GetAddinPath(), runtimeAssembly));
		}

		/// <summary>
		/// Writes the connection and its backend configuration into the config file, which is
		/// created (and added to the project) when missing.
		/// </summary>
		private static void WriteConnection(VAProject project, string configFile, Parameters parms)
		{
			if (!File.Exists(configFile))
			{
				XmlDocument newDoc = new XmlDocument();
				newDoc.LoadXml(
					"<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><configSections>" +
					"<section name=\"" + ConfigDefs.raldeVexSection + "\" type=\"OpenAccess.Config.ConfigSectionHandler, OpenAccess\" />" +
					"</configSections><" + ConfigDefs.raldeVexSection + " xmlns=\"" + ConfigDefs.openAccessNamespace + "\" /></configuration>");
				newDoc.Save(configFile);
				project.DteProject.ProjectItems.AddFromFile(configFile);
			}

			XmlDocument doc = ConfigHelper.LoadConfigFile(configFile);
			XmlNode root = ConfigHelper.GetRootNode(doc);
			string backendConfigurationName = GetBackendConfigurationName(parms);
			string id = parms.ConnectionName;
			ConfigWriter.GetConnectionItemNode(root, id, ConfigDefs.databaseNameElement, parms.Basename, true, true);
			ConfigWriter.GetConnectionItemNode(root, id, ConfigDefs.serverNameElement, parms.LogicalServerName, true, true);
			ConfigWriter.GetConnectionItemNode(root, id, ConfigDefs.integratedSecurityElement, parms.IntegratedSecurity ? "True" : "False", true, true);
			if (!parms.IntegratedSecurity)
			{
				ConfigWriter.GetConnectionItemNode(root, id, ConfigDefs.userElement, parms.User, true, true);
				ConfigWriter.GetConnectionItemNode(root, id, ConfigDefs.passwordElement, parms.Password, true, true);
			}
			ConfigWriter.GetConnectionItemNode(root, id, ConfigDefs.backendConfigurationNameElement, backendConfigurationName, true, true);

			XmlElement backendConfiguration = (XmlElement)ConfigWriter.GetBackendConfigurationNode(root, backendConfigurationName, parms.BackendKind, true);
			backendConfiguration.SetAttribute(ConfigDefs.backendAttr, parms.BackendKind);
			if (parms.Driver != null)
				backendConfiguration.SetAttribute(ConfigDefs.driverAttr, parms.Driver);

			XmlTextWriter writer = new XmlTextWriter(configFile, null);
			writer.Formatting = Formatting.Indented;
			doc.Save(writer);
			writer.Close();
		}

		/// <summary>Adds the scope provider class from its template, unless the project has it.</summary>
		private static void AddProviderClass(VAProject project, Parameters parms)
		{
			string extension = project.GetProjectItemExtension();
			string className = (parms.UseContainer ? "ObjectContainerProvider" : "ObjectScopeProvider") + "1";
			if (project.GetProjectItemByName(null, className + extension) != null)
				return;
			string template = GetTemplatesDir() + "\\" + className.Substring(0, className.Length - 1) + extension;
			if (!File.Exists(template))
			{
				BaseAddin.Output.WriteOutputWindow("OpenAccess: template " + template + " not found, no " + className + " added.");
				return;
			}
			string source = File.ReadAllText(template)
				.Replace("$rootnamespace$", project.GetDefaultNamespace())
				.Replace("$safeitemname$", className)
				.Replace("$connectionid$", parms.ConnectionName);
			string file = project.GetFullPath(null) + className + extension;
			File.WriteAllText(file, source);
			project.DteProject.ProjectItems.AddFromFile(file);
		}

		/// <summary>
		/// Writes one reference for each library the project references that holds persistent
		/// classes or an openaccess configuration into the references section of the config
		/// file, in place of the former ones. A config file that is part of the project is
		/// changed through the project's editor.
		/// </summary>
		public static void UpdateConfigReferences(VAProject project, string configFile)
		{
			ArrayList names = new ArrayList();
			ArrayList paths = new ArrayList();
			BuildEventHandler.GetReferences(project, names, paths);
			DomainCaller.CheckPersistentLibraries(names, paths);

			ProjectItem item = project.GetProjectItemByName(null, Path.GetFileName(configFile));
			VSConfig config = item != null ? new VSConfig(item) : null;
			XmlDocument doc = config != null ? config.Load() : ConfigHelper.LoadConfigFile(configFile);
			XmlNode root = ConfigHelper.GetRootNode(doc);
			if (root == null)
				throw new ConfigurationException("The config file " + configFile + " has no " + ConfigDefs.raldeVexSection + " section.");

			XmlElement references = ConfigWriter.GetChild(root, ConfigDefs.referencesSection);
			if (references == null)
			{
				references = doc.CreateElement(ConfigDefs.referencesSection, root.NamespaceURI);
				root.PrependChild(references);
			}
			references.RemoveAll();
			foreach (string name in names)
			{
				XmlElement reference = doc.CreateElement(ConfigDefs.referenceElement, root.NamespaceURI);
				reference.SetAttribute(ConfigDefs.assemblyNameAttr, name);
				references.AppendChild(reference);
			}

			if (config != null)
			{
				config.Update(doc);
				config.Save();
			}
			else
			{
				doc.Save(configFile);
			}
		}
	}
}
