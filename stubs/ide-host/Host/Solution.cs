// Stands in for the IDE's solution model: solution, projects, their properties, globals, files,
// code model (CodeModel.cs) and references, see HostProxy.cs. A project stands for a project file on disk.
using System;
using System.Collections;
using System.IO;
using EnvDTE;
using EnvDTE80;

namespace IdeHost
{
	public class SolutionStandIn : StandIn
	{
		public string FullNameValue = "";
		public ProjectsStandIn ProjectList = new ProjectsStandIn();

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(Solution), typeof(Solution2) }; }
		}

		public string FullName
		{
			get { return FullNameValue; }
		}

		public object Projects
		{
			get { return ProjectList; }
		}

		/// <summary>A project by unique name; the solution-folder kinds the add-in asks for do not exist here.</summary>
		public object Item(object index)
		{
			return ProjectList.Item(index);
		}
	}

	public class ProjectsStandIn : CollectionStandIn
	{
		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(Projects) }; }
		}

		protected override string NameOf(object item)
		{
			return ((ProjectStandIn)item).UniqueName;
		}
	}

	/// <summary>
	/// A C# project: its file, properties (FullPath, OutputFileName, DefaultNamespace,
	/// OutputType), globals, active configuration (OutputPath), files, code model and references.
	/// </summary>
	public class ProjectStandIn : StandIn
	{
		public const string KindCSharp = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}";
		private string fullName;
		public PropertiesStandIn ProjectProperties = new PropertiesStandIn();
		public GlobalsStandIn ProjectGlobals = new GlobalsStandIn();
		public PropertiesStandIn ConfigurationProperties = new PropertiesStandIn();
		public ProjectItemsStandIn Items;
		public ReferencesStandIn ReferenceList = new ReferencesStandIn();
		private CodeModelStandIn codeModel;

		public ProjectStandIn(string projectFile, string outputPath, string outputFileName)
		{
			fullName = projectFile;
			string dir = Path.GetDirectoryName(projectFile) + Path.DirectorySeparatorChar;
			ProjectProperties.Set("FullPath", dir);
			ProjectProperties.Set("OutputFileName", outputFileName);
			ProjectProperties.Set("DefaultNamespace", Path.GetFileNameWithoutExtension(projectFile));
			ProjectProperties.Set("OutputType", 2);
			ConfigurationProperties.Set("OutputPath", outputPath);
			Items = new ProjectItemsStandIn(dir);
			codeModel = new CodeModelStandIn(Items);
		}

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(Project) }; }
		}

		public string Name
		{
			get { return Path.GetFileNameWithoutExtension(fullName); }
		}

		public string UniqueName
		{
			get { return Path.GetFileName(fullName); }
		}

		public string FullName
		{
			get { return fullName; }
		}

		public string Kind
		{
			get { return KindCSharp; }
		}

		public object Properties
		{
			get { return ProjectProperties; }
		}

		public object Globals
		{
			get { return ProjectGlobals; }
		}

		public object ConfigurationManager
		{
			get { return new ConfigurationManagerStandIn(ConfigurationProperties); }
		}

		public object CodeModel
		{
			get { return codeModel; }
		}

		public object ProjectItems
		{
			get { return Items; }
		}

		/// <summary>The language's project object (VSLangProj.VSProject).</summary>
		public object Object
		{
			get { return new VSProjectStandIn(ReferenceList); }
		}
	}

	public class PropertiesStandIn : CollectionStandIn
	{
		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(Properties) }; }
		}

		protected override string NameOf(object item)
		{
			return ((PropertyStandIn)item).Name;
		}

		public void Set(string name, object value)
		{
			foreach (PropertyStandIn p in items)
			{
				if (p.Name == name)
				{
					p.Value = value;
					return;
				}
			}
			items.Add(new PropertyStandIn(name, value));
		}
	}

	public class PropertyStandIn : StandIn
	{
		private string name;
		private object value;

		public PropertyStandIn(string _name, object _value)
		{
			name = _name;
			value = _value;
		}

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(Property) }; }
		}

		public string Name
		{
			get { return name; }
		}

		public object Value
		{
			get { return value; }
			set { this.value = value; }
		}
	}

	/// <summary>The project's globals: named values, kept with the project file when persisted.</summary>
	public class GlobalsStandIn : StandIn
	{
		public Hashtable Values = new Hashtable();
		public Hashtable Persists = new Hashtable();

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(Globals) }; }
		}

		public bool get_VariableExists(string Name)
		{
			return Values.ContainsKey(Name);
		}

		public object get_VariableValue(string VariableName)
		{
			if (!Values.ContainsKey(VariableName))
				throw new ArgumentException("No global variable " + VariableName);
			return Values[VariableName];
		}

		public void set_VariableValue(string VariableName, object value)
		{
			Values[VariableName] = value;
		}

		/// <summary>
		/// The flag is only recorded; nothing is written to the project file, unlike the IDE.
		/// </summary>
		public void set_VariablePersists(string VariableName, bool value)
		{
			Persists[VariableName] = value;
		}
	}

	public class ConfigurationManagerStandIn : StandIn
	{
		private PropertiesStandIn properties;

		public ConfigurationManagerStandIn(PropertiesStandIn _properties)
		{
			properties = _properties;
		}

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(ConfigurationManager) }; }
		}

		public object ActiveConfiguration
		{
			get { return new ConfigurationStandIn(properties); }
		}
	}

	public class ConfigurationStandIn : StandIn
	{
		private PropertiesStandIn properties;

		public ConfigurationStandIn(PropertiesStandIn _properties)
		{
			properties = _properties;
		}

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(Configuration) }; }
		}

		public object Properties
		{
			get { return properties; }
		}
	}

	/// <summary>The files of a project (or of a folder of it).</summary>
	public class ProjectItemsStandIn : CollectionStandIn
	{
		private string dir;

		public ProjectItemsStandIn(string _dir)
		{
			dir = _dir;
		}

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(ProjectItems) }; }
		}

		protected override string NameOf(object item)
		{
			return ((ProjectItemStandIn)item).Name;
		}

		/// <summary>Adds a file that is already in the project's folder (or anywhere) as it is.</summary>
		public object AddFromFile(string FileName)
		{
			ProjectItemStandIn item = new ProjectItemStandIn(this, FileName);
			items.Add(item);
			return item;
		}

		/// <summary>Copies the file into the project's folder under the name.</summary>
		public object AddFromTemplate(string FileName, string Name)
		{
			string target = Path.Combine(dir, Name);
			File.Copy(FileName, target, true);
			return AddFromFile(target);
		}

		internal void Remove(ProjectItemStandIn item)
		{
			items.Remove(item);
		}
	}

	/// <summary>A file of a project, and its editor: Open and Document give its text as the editor holds it.</summary>
	public class ProjectItemStandIn : StandIn
	{
		private ProjectItemsStandIn owner;
		private string file;
		private TextDocumentStandIn document;

		public ProjectItemStandIn(ProjectItemsStandIn _owner, string _file)
		{
			owner = _owner;
			file = _file;
		}

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(ProjectItem) }; }
		}

		public string Name
		{
			get { return Path.GetFileName(file); }
		}

		public object ProjectItems
		{
			get { return null; }
		}

		/// <summary>
		/// The index is ignored, so the one file is given for any index.
		/// </summary>
		public string get_FileNames(short index)
		{
			return file;
		}

		/// <summary>Opens the file in an editor, which then holds its text until it is saved.</summary>
		public object Open(string ViewKind)
		{
			if (document == null)
				document = new TextDocumentStandIn(File.ReadAllText(file));
			return new WindowStandIn(ViewKind, Name, null);
		}

		public object Document
		{
			get { return document == null ? null : new DocumentStandIn(document); }
		}

		public bool IsDirty
		{
			get { return document != null && document.Dirty; }
		}

		public void Save(string FileName)
		{
			if (document == null)
				return;
			File.WriteAllText(FileName == null || FileName.Length == 0 ? file : FileName, document.Content);
			document.Dirty = false;
		}

		public void Delete()
		{
			owner.Remove(this);
			if (File.Exists(file))
				File.Delete(file);
		}
	}

	public class DocumentStandIn : StandIn
	{
		private TextDocumentStandIn textDocument;

		public DocumentStandIn(TextDocumentStandIn _textDocument)
		{
			textDocument = _textDocument;
		}

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(Document) }; }
		}

		public object Object(string ModelKind)
		{
			// ModelKind is ignored; the text document is always given.
			return textDocument;
		}
	}

	/// <summary>The text an editor holds; points 0 and "end" are its start and end.</summary>
	public class TextDocumentStandIn : StandIn
	{
		public string Content;
		public bool Dirty;

		public TextDocumentStandIn(string content)
		{
			Content = content;
		}

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(TextDocument) }; }
		}

		public object StartPoint
		{
			get { return new TextPointStandIn(this, false); }
		}

		public object EndPoint
		{
			get { return new TextPointStandIn(this, true); }
		}
	}

	public class TextPointStandIn : StandIn
	{
		protected TextDocumentStandIn document;
		public bool AtEnd;

		public TextPointStandIn(TextDocumentStandIn _document, bool atEnd)
		{
			document = _document;
			AtEnd = atEnd;
		}

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(TextPoint), typeof(EditPoint), typeof(EditPoint2) }; }
		}

		public object Parent
		{
			get { return document; }
		}

		public object CreateEditPoint()
		{
			return new EditPointStandIn(document, AtEnd);
		}
	}

	public class EditPointStandIn : TextPointStandIn
	{
		public EditPointStandIn(TextDocumentStandIn _document, bool atEnd) : base(_document, atEnd)
		{
		}

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(EditPoint), typeof(EditPoint2), typeof(TextPoint) }; }
		}

		/// <summary>The text from this point to the end point given (start to end only).</summary>
		public string GetText(object PointOrCount)
		{
			// The argument is ignored, unlike the IDE. From the start point this gives the whole
			// text, and from the end point the empty string.
			return AtEnd ? "" : document.Content;
		}

		/// <summary>Replaces the text from this point to the end point given (start to end only).</summary>
		public void ReplaceText(object PointOrCount, string Text, int Flags)
		{
			// The point or count and Flags are ignored, unlike the IDE, and the whole text is
			// replaced.
			document.Content = Text;
			document.Dirty = true;
		}
	}

	/// <summary>The C# project object of a project: its references.</summary>
	public class VSProjectStandIn : StandIn
	{
		private ReferencesStandIn references;

		public VSProjectStandIn(ReferencesStandIn _references)
		{
			references = _references;
		}

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(VSLangProj.VSProject) }; }
		}

		public object References
		{
			get { return references; }
		}
	}

	public class ReferencesStandIn : CollectionStandIn
	{
		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(VSLangProj.References) }; }
		}

		protected override string NameOf(object item)
		{
			return ((ReferenceStandIn)item).Name;
		}

		public object Add(string bstrPath)
		{
			ReferenceStandIn reference = new ReferenceStandIn(bstrPath);
			items.Add(reference);
			return reference;
		}
	}

	public class ReferenceStandIn : StandIn
	{
		private string path;

		public ReferenceStandIn(string _path)
		{
			path = _path;
		}

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(VSLangProj.Reference) }; }
		}

		public string Name
		{
			get { return System.IO.Path.GetFileNameWithoutExtension(path); }
		}

		public string Path
		{
			get { return path; }
		}
	}
}
