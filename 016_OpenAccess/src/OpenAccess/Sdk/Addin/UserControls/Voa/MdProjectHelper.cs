using System;
using System.Collections;
using System.Xml;

using com.valvirel.core.jdo.tools.workbench.model;

using OpenAccess.Config;
using OpenAccess.Sdk.Addin.Model;
using OpenAccess.Sdk.Addin.Utils;
using OpenAccess.Sdk.IDEMetaData;

using ZenreTra.Sdk.Addin.Config;
using ZenreTra.Sdk.Addin.Model;
using VSMetadata = OpenAccess.Sdk.Addin.Model.VSMetadata;
using ZenreTra.Sdk.Addin.VSAddin;

namespace OpenAccess.Sdk.Addin.UserControls.Voa
{
	/// <summary>
	/// Keeps the mapping (MdProject) of the project the metadata window works on: read from the
	/// project's config file and code model, compiled and written back into the config file.
	/// </summary>
	internal class MdProjectHelper
	{
		private static IMdProject mdProject;
		private static VAProject mdProjectOwner;

		/// <summary>Drops the mapping read before, so the next use reads the config file again.</summary>
		public static void Reset()
		{
			mdProject = null;
			mdProjectOwner = null;
		}

		/// <summary>The mapping of the project, read once until Reset.</summary>
		public static IMdProject GetMdProject(VAProject project)
		{
			if (mdProject != null && mdProjectOwner == project)
				return mdProject;
			ConfigManager manager = ConnectionDataManager.GetConfigManager(project);
			ArrayList mappingNodes = new ArrayList();
			ArrayList mappingSources = new ArrayList();
			java.util.Properties props = manager.GetGenieConfigProps(null, null, mappingNodes, mappingSources);
			XmlElement[] mappings = new XmlElement[mappingNodes.Count];
			for (int i = 0; i < mappings.Length; i++)
				mappings[i] = (XmlElement)mappingNodes[i];

			MdProject newProject = new MdProject(new MdProjectLogger(), null);
			newProject.load(new IMappingData[] {
				new ProjectMappingData(project.GetFullyQualifiedConfigFileName(), manager.GetValvirelRootElement(),
					mappings.Length > 0 ? new XmlElement[] { mappings[0] } : null, project.DteProject.CodeModel) }, props);
			mdProject = newProject;
			mdProjectOwner = project;
			return mdProject;
		}

		/// <summary>Writes the mapping into the project's config file, in place of the former one.</summary>
		public static void SaveMdProject(VSMetadata metadata)
		{
			string configFile = metadata.Project.GetFullyQualifiedConfigFileName();
			XmlDocument doc = ConfigHelper.LoadConfigFile(configFile);
			XmlNode root = ConfigHelper.GetRootNode(doc);
			XmlElement mapping = metadata.MdProject.save(doc, root.NamespaceURI);
			XmlNode mappings = MappingXmlHelper.GetMappingsXmlElement(root, true);
			string id = mapping.GetAttribute(ConfigDefs.sectionIdentifier);
			XmlElement former = null;
			foreach (XmlNode node in mappings.ChildNodes)
			{
				if (node.NodeType == XmlNodeType.Element && node.LocalName == ConfigDefs.mappingElement
					&& (id.Length == 0 || ((XmlElement)node).GetAttribute(ConfigDefs.sectionIdentifier) == id))
				{
					former = (XmlElement)node;
					break;
				}
			}
			if (former != null)
			{
				if (id.Length == 0)
					mapping.SetAttribute(ConfigDefs.sectionIdentifier, former.GetAttribute(ConfigDefs.sectionIdentifier));
				mappings.ReplaceChild(mapping, former);
			}
			else
			{
				mappings.AppendChild(mapping);
			}
			XmlTextWriter writer = new XmlTextWriter(configFile, null);
			writer.Formatting = Formatting.Indented;
			doc.Save(writer);
			writer.Close();
		}

		/// <summary>Writes the mapping's backend settings (type mappings) into the backend configuration.</summary>
		public static void SaveMdProjectProps(VSMetadata metadata, XmlElement backendConfigurationNode)
		{
			metadata.MdProject.saveProps(backendConfigurationNode);
		}

		/// <summary>Compiles the mapping; its errors go to the add-in's output pane.</summary>
		public static void CompileProjectMetadata(VSMetadata metadata, bool quiet, bool force)
		{
			IMdProject project = metadata.MdProject;
			project.compileMetaData(quiet, force);
			java.util.List errors = project.getCompileMetaDataErrors();
			if (errors != null && BaseAddin.Output != null)
			{
				java.util.Iterator it = errors.iterator();
				while (it.hasNext())
					BaseAddin.Output.WriteOutputWindow("OpenAccess: " + it.next());
			}
		}

		/// <summary>What the mapping reads of the project.</summary>
		private class ProjectMappingData : IMappingData
		{
			private string path;
			private XmlElement root;
			private XmlElement[] mappings;
			private EnvDTE.CodeModel codeModel;

			internal ProjectMappingData(string _path, XmlElement _root, XmlElement[] _mappings, EnvDTE.CodeModel _codeModel)
			{
				path = _path;
				root = _root;
				mappings = _mappings;
				codeModel = _codeModel;
			}

			public String getPath() { return path; }
			public XmlElement getRoot() { return root; }
			public XmlElement[] getMappings() { return mappings; }
			public EnvDTE.CodeModel getCodeModel() { return codeModel; }
		}

		/// <summary>The mapping's messages go to the add-in's output pane.</summary>
		private class MdProjectLogger : Logger
		{
			private static void Write(string text)
			{
				if (BaseAddin.Output != null)
					BaseAddin.Output.WriteOutputWindow("OpenAccess: " + text);
				else
					System.Diagnostics.Trace.WriteLine("OpenAccess: " + text);
			}

			public void error(String message) { Write(message); }
			public void error(java.lang.Throwable t) { Write(t.ToString()); }
			public void error(String message, java.lang.Throwable t) { Write(message + " " + t); }
			public void warn(String message) { Write(message); }
			public void warn(java.lang.Throwable t) { Write(t.ToString()); }
			public void info(String message) { Write(message); }
			public void status(String message) { Write(message); }
		}
	}
}
