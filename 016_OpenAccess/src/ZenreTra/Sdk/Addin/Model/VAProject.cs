using System;
using System.Collections;
using System.IO;
using EnvDTE;

namespace ZenreTra.Sdk.Addin.Model
{
	using ZenreTra.Sdk.Addin.Core;
	using ZenreTra.Sdk.Addin.VSAddin;

	/// <summary>
	/// The add-in's view of one project of the solution: its settings, files and code model. The
	/// add-in's own project settings (the project extender properties) are kept in the project's
	/// globals under the names BaseAddin.GetProjectExtenderPropertyFullname gives.
	/// </summary>
	internal class VAProject
	{
		private VASolution solution;
		private Project dteProject;
		/// <summary>code elements found by GetCodeElement, by keyword</summary>
		private Hashtable codeElementCache;

		internal VAProject(VASolution _solution, Project _dteProject)
		{
			solution = _solution;
			dteProject = _dteProject;
		}

		public void Init()
		{
			codeElementCache = new Hashtable();
		}

		public void Deinit()
		{
			codeElementCache = null;
		}

		public Project DteProject
		{
			get { return dteProject; }
		}

		public string Name
		{
			get { return dteProject.Name; }
		}

		public string GetProjectName()
		{
			return dteProject.Name;
		}

		/// <summary>The value of a property of the project, or null when it has none.</summary>
		public string GetProjectProperty(string name)
		{
			try
			{
				object value = dteProject.Properties.Item(name).Value;
				return value == null ? null : value.ToString();
			}
			catch (Exception)
			{
				return null;
			}
		}

		#region project extender properties
		private static string GetExtenderPropertyName(string propertyName)
		{
			BaseAddin addin = BaseAddin.TheAddin;
			return addin != null ? addin.GetProjectExtenderPropertyFullname(propertyName) : propertyName;
		}

		/// <summary>The add-in's setting of this project, or null when it was never set.</summary>
		public string GetProjectExtenderProperty(string propertyName)
		{
			string name = GetExtenderPropertyName(propertyName);
			Globals globals = dteProject.Globals;
			if (globals == null || !globals.get_VariableExists(name))
				return null;
			object value = globals[name];
			return value == null ? null : value.ToString();
		}

		/// <summary>The setting is kept with the project file.</summary>
		public void SetProjectExtenderProperty(string propertyName, string value)
		{
			string name = GetExtenderPropertyName(propertyName);
			Globals globals = dteProject.Globals;
			globals[name] = value;
			globals.set_VariablePersists(name, true);
		}
		#endregion

		#region folders and files
		/// <summary>The project's folder, ending with a separator.</summary>
		public string GetProjectDir()
		{
			string dir = Path.GetDirectoryName(dteProject.FullName);
			return dir + Path.DirectorySeparatorChar;
		}

		/// <summary>
		/// The folder of the item, or the project's folder for null; both end with a separator.
		/// </summary>
		public string GetFullPath(ProjectItem item)
		{
			if (item == null)
			{
				string path = GetProjectProperty("FullPath");
				return path != null ? path : GetProjectDir();
			}
			return Path.GetDirectoryName(item.FileNames[1]) + Path.DirectorySeparatorChar;
		}

		/// <summary>The output folder of the active configuration.</summary>
		public string GetOutputDir()
		{
			string outPath = (string)dteProject.ConfigurationManager.ActiveConfiguration.Properties.Item("OutputPath").Value;
			return GetFullPath(null) + outPath;
		}

		/// <summary>The assembly the build of the active configuration writes.</summary>
		public string GetFinalAssemblyName()
		{
			return GetOutputDir() + GetProjectProperty("OutputFileName");
		}

		/// <summary>
		/// The config file named by the project's ConfigFile setting, relative to the project
		/// folder; null when the setting is empty.
		/// </summary>
		public string GetFullyQualifiedConfigFileName()
		{
			string configFile = GetProjectExtenderProperty("ConfigFile");
			if (configFile == null || configFile.Length == 0)
				return null;
			return GetProjectDir() + configFile;
		}

		public string GetDefaultNamespace()
		{
			string ns = GetProjectProperty("DefaultNamespace");
			if (ns == null)
				ns = GetProjectProperty("RootNamespace");
			return ns;
		}

		/// <summary>Searches the item of that name in items (the project's when null) and below.</summary>
		public ProjectItem GetProjectItemByName(ProjectItems items, string name)
		{
			return FindProjectItem(items != null ? items : dteProject.ProjectItems, name);
		}

		private static ProjectItem FindProjectItem(ProjectItems items, string name)
		{
			if (items == null)
				return null;
			foreach (ProjectItem item in items)
			{
				if (String.Compare(item.Name, name, true) == 0)
					return item;
				ProjectItem found = FindProjectItem(item.ProjectItems, name);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>Copies the file into the project (into items when given) under the name.</summary>
		public void AddProjectItemFromTemplate(ProjectItems items, string fileName, string name)
		{
			if (items == null)
				items = dteProject.ProjectItems;
			items.AddFromTemplate(fileName, name);
		}
		#endregion

		#region project kind
		/// <summary>
		/// The language of the project's code model ("{B5E9BD34-...}" for C#); the project kind
		/// when the project has no code model.
		/// </summary>
		public string GetLanguageOfProject()
		{
			try
			{
				CodeModel cm = dteProject.CodeModel;
				if (cm != null && cm.Language != null)
					return cm.Language;
			}
			catch (Exception)
			{
			}
			return dteProject.Kind;
		}

		/// <summary>The file extension of source files of the project; empty for other languages.</summary>
		public string GetProjectItemExtension()
		{
			return LanguageSupport.GetItemExtension(GetLanguageOfProject());
		}

		public LanguageSupport LanguageSupport
		{
			get { return new LanguageSupport(GetLanguageOfProject()); }
		}

		public bool IsSupportedProjectType()
		{
			return GetProjectItemExtension().Length > 0;
		}

		/// <summary>True for projects whose output is a library (prjOutputTypeLibrary).</summary>
		public bool IsClassLibrary()
		{
			try
			{
				object type = dteProject.Properties.Item("OutputType").Value;
				return type != null && Convert.ToInt32(type) == 2;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public bool IsWebProject()
		{
			return dteProject.Kind == ProjectType.WEBSITE_PROJECT;
		}

		/// <summary>A project is enabled once the add-in's Enhancing setting was written for it.</summary>
		public bool IsEnabled()
		{
			return GetProjectExtenderProperty("Enhancing") != null;
		}
		#endregion

		#region code model
		public void ResetVSCodeElementCache()
		{
			codeElementCache = new Hashtable();
		}

		/// <summary>
		/// The code element of the project whose full name is the keyword (as the class view
		/// names its selection), or null.
		/// </summary>
		public VSCodeElement GetCodeElement(string keyword)
		{
			if (keyword == null || keyword.Length == 0)
				return null;
			if (codeElementCache == null)
				codeElementCache = new Hashtable();
			VSCodeElement result = (VSCodeElement)codeElementCache[keyword];
			if (result != null)
				return result;
			CodeElement ce = FindCodeElement(dteProject.CodeModel.CodeElements, keyword);
			if (ce != null)
			{
				result = new VSCodeElement(ce);
				codeElementCache[keyword] = result;
			}
			return result;
		}

		private static CodeElement FindCodeElement(CodeElements elements, string fullName)
		{
			if (elements == null)
				return null;
			foreach (CodeElement ce in elements)
			{
				string name = null;
				try
				{
					name = ce.FullName;
				}
				catch (Exception)
				{
				}
				if (name == fullName)
					return ce;
				// only namespaces and types hold further named elements
				if (name != null && fullName.StartsWith(name + ".")
					&& (ce.Kind == vsCMElement.vsCMElementNamespace || ce.IsCodeType))
				{
					CodeElement found = FindCodeElement(GetMembers(ce), fullName);
					if (found != null)
						return found;
				}
			}
			return null;
		}

		private static CodeElements GetMembers(CodeElement ce)
		{
			if (ce.Kind == vsCMElement.vsCMElementNamespace)
				return ((CodeNamespace)ce).Members;
			if (ce.IsCodeType)
				return ((CodeType)ce).Members;
			return null;
		}

		/// <summary>The type of that full name, when this project defines it.</summary>
		public VSCodeElement GetCodeTypeFromFullNameWithLocation(string fullTypeName)
		{
			try
			{
				CodeType ct = dteProject.CodeModel.CodeTypeFromFullName(fullTypeName);
				if (ct != null)
					return new VSCodeElement(ct);
			}
			catch (Exception)
			{
			}
			return null;
		}

		/// <summary>
		/// Adds the type typeName names in the namespace fullNameSpace to list; a qualified name
		/// is also tried as it stands.
		/// </summary>
		public void FindTypeNameInNamespace(string typeName, string fullNameSpace, bool scopeOperatorContained, ArrayList list)
		{
			VSCodeElement found = null;
			if (scopeOperatorContained)
				found = GetCodeTypeFromFullNameWithLocation(typeName);
			if (found == null && fullNameSpace != null && fullNameSpace.Length > 0)
				found = GetCodeTypeFromFullNameWithLocation(fullNameSpace + "." + typeName);
			if (found != null)
				list.Add(found);
		}

		/// <summary>Adds every type of the project named typeName outside the given namespace.</summary>
		public void FindTypeNameInAllNamespace(string typeName, string alreadySearchedNamespace, bool scopeOperatorContained, ArrayList list)
		{
			foreach (CodeElement ce in AllCodeTypes())
			{
				CodeType ct = (CodeType)ce;
				string ns = ct.Namespace != null ? ct.Namespace.FullName : "";
				if (ns == alreadySearchedNamespace)
					continue;
				bool match = scopeOperatorContained ? ct.FullName.EndsWith("." + typeName) : ct.Name == typeName;
				if (match)
					list.Add(new VSCodeElement(ce));
			}
		}

		/// <summary>Puts every type of the project that passes the check into found, by full name.</summary>
		public void GetAllUserDefTypesInAllNamespace(Hashtable found, AddinDefs.CheckMethodFunction checkMethodFunction)
		{
			foreach (CodeElement ce in AllCodeTypes())
			{
				VSCodeElement element = new VSCodeElement(ce);
				if (checkMethodFunction == null || checkMethodFunction(element))
					found[element.FullName] = element;
			}
		}

		private ArrayList AllCodeTypes()
		{
			ArrayList result = new ArrayList();
			CollectCodeTypes(dteProject.CodeModel.CodeElements, result);
			return result;
		}

		private static void CollectCodeTypes(CodeElements elements, ArrayList result)
		{
			if (elements == null)
				return;
			foreach (CodeElement ce in elements)
			{
				if (ce.Kind == vsCMElement.vsCMElementNamespace)
				{
					CollectCodeTypes(((CodeNamespace)ce).Members, result);
				}
				else if (ce.IsCodeType && ce.InfoLocation == vsCMInfoLocation.vsCMInfoLocationProject)
				{
					result.Add(ce);
					CollectCodeTypes(((CodeType)ce).Members, result);
				}
			}
		}
		#endregion
	}
}
