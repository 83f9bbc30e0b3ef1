// Stands in for the IDE's code model of a C# project (CodeModel, CodeNamespace, CodeClass,
// CodeVariable, CodeAttribute, CodeTypeRef): the namespaces, classes, fields and attributes are
// read from the project's .cs files, and an attribute the add-in adds or changes is written into
// the file, as the IDE's editor does. Only what the add-in calls is answered, see HostProxy.cs.
using System;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;
using EnvDTE;
using EnvDTE80;

namespace IdeHost
{
	/// <summary>The code model: the namespaces of the project's .cs files, read anew on each look.</summary>
	public class CodeModelStandIn : StandIn
	{
		private ProjectItemsStandIn items;
		private ArrayList namespaces;
		private Hashtable stamps = new Hashtable();

		public CodeModelStandIn(ProjectItemsStandIn _items)
		{
			items = _items;
		}

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(CodeModel), typeof(CodeModel2) }; }
		}

		public string Language
		{
			get { return "{B5E9BD34-6D3E-4B5D-925E-8A43B79820B4}"; }
		}

		/// <summary>The namespaces, parsed again when a source file changed.</summary>
		private ArrayList Namespaces()
		{
			bool changed = namespaces == null;
			foreach (ProjectItemStandIn item in items.List)
			{
				string file = item.get_FileNames(1);
				if (file.EndsWith(".cs") && File.Exists(file) && !Object.Equals(stamps[file], File.GetLastWriteTimeUtc(file) + ":" + new FileInfo(file).Length))
					changed = true;
			}
			if (!changed)
				return namespaces;
			namespaces = new ArrayList();
			stamps.Clear();
			foreach (ProjectItemStandIn item in items.List)
			{
				string file = item.get_FileNames(1);
				if (!file.EndsWith(".cs") || !File.Exists(file))
					continue;
				stamps[file] = File.GetLastWriteTimeUtc(file) + ":" + new FileInfo(file).Length;
				SourceParser.Parse(this, item, file, namespaces);
			}
			return namespaces;
		}

		public object CodeElements
		{
			get { return new CodeElementsStandIn(Namespaces()); }
		}

		public object CodeTypeFromFullName(string Name)
		{
			foreach (CodeNamespaceStandIn ns in Namespaces())
			{
				foreach (CodeClassStandIn c in ns.Classes)
				{
					if (c.FullName == Name)
						return c;
				}
			}
			return null;
		}
	}

	public class CodeElementsStandIn : CollectionStandIn
	{
		public CodeElementsStandIn(IList list)
		{
			items.AddRange(list);
		}

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(CodeElements) }; }
		}

		protected override string NameOf(object item)
		{
			return ((CodeElementStandIn)item).Name;
		}
	}

	/// <summary>What every element of the code model has: its name, kind and place in the source.</summary>
	public abstract class CodeElementStandIn : StandIn
	{
		public string NameValue;
		public string Prefix;
		public CodeElementStandIn ParentElement;
		public ProjectItemStandIn Item;
		public string File;

		public string Name
		{
			get { return NameValue; }
		}

		public string FullName
		{
			get { return Prefix.Length > 0 ? Prefix + "." + NameValue : NameValue; }
		}

		public abstract vsCMElement Kind { get; }

		public bool IsCodeType
		{
			// Only classes count here, and structs are read as classes. In the IDE, interfaces,
			// enums and delegates are code types as well.
			get { return Kind == vsCMElement.vsCMElementClass; }
		}

		public vsCMInfoLocation InfoLocation
		{
			get { return vsCMInfoLocation.vsCMInfoLocationProject; }
		}

		public object ProjectItem
		{
			get { return Item; }
		}

		public string Language
		{
			get { return "{B5E9BD34-6D3E-4B5D-925E-8A43B79820B4}"; }
		}
	}

	public class CodeNamespaceStandIn : CodeElementStandIn
	{
		public ArrayList Classes = new ArrayList();

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(CodeNamespace), typeof(CodeElement), typeof(CodeElement2) }; }
		}

		public override vsCMElement Kind
		{
			get { return vsCMElement.vsCMElementNamespace; }
		}

		public object Members
		{
			get { return new CodeElementsStandIn(Classes); }
		}
	}

	/// <summary>An element that can carry attributes: a class or a field.</summary>
	public abstract class AttributedStandIn : CodeElementStandIn
	{
		public ArrayList AttributeList = new ArrayList();
		/// <summary>The regular expression that finds the element's declaration line in its file.</summary>
		public abstract string DeclarationPattern { get; }

		public object Attributes
		{
			get { return new CodeElementsStandIn(AttributeList); }
		}

		public object Parent
		{
			get { return ParentElement; }
		}

		/// <summary>Writes [Name(Value)] on a line of its own above the declaration.</summary>
		public object AddAttribute(string Name, string Value, object Position)
		{
			CodeAttributeStandIn attribute = new CodeAttributeStandIn();
			attribute.NameValue = Name;
			attribute.Prefix = "";
			attribute.ValueText = Value;
			attribute.ParentElement = this;
			attribute.Item = Item;
			attribute.File = File;
			string[] lines = System.IO.File.ReadAllLines(File);
			Regex declaration = new Regex(DeclarationPattern);
			for (int i = 0; i < lines.Length; i++)
			{
				if (!declaration.IsMatch(lines[i]))
					continue;
				string indent = lines[i].Substring(0, lines[i].Length - lines[i].TrimStart().Length);
				ArrayList changed = new ArrayList(lines);
				changed.Insert(i, indent + attribute.Text);
				System.IO.File.WriteAllLines(File, (string[])changed.ToArray(typeof(string)));
				break;
			}
			AttributeList.Add(attribute);
			return attribute;
		}
	}

	public class CodeClassStandIn : AttributedStandIn
	{
		public ArrayList Fields = new ArrayList();
		public string BaseName;

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(CodeClass), typeof(CodeElement), typeof(CodeType), typeof(CodeClass2), typeof(CodeElement2) }; }
		}

		public override vsCMElement Kind
		{
			get { return vsCMElement.vsCMElementClass; }
		}

		public override string DeclarationPattern
		{
			get { return @"\b(class|struct)\s+" + NameValue + @"\b"; }
		}

		public object Members
		{
			get { return new CodeElementsStandIn(Fields); }
		}

		public object Namespace
		{
			get { return ParentElement as CodeNamespaceStandIn; }
		}

		public vsCMAccess Access
		{
			// Every class reads as public, whatever its source declares.
			get { return vsCMAccess.vsCMAccessPublic; }
		}

		public object Bases
		{
			// Always empty, even when BaseName is set, where the IDE lists the base class.
			get { return new CodeElementsStandIn(new ArrayList()); }
		}

		public object ImplementedInterfaces
		{
			get { return new CodeElementsStandIn(new ArrayList()); }
		}

		public vsCMDataTypeKind DataTypeKind
		{
			get { return vsCMDataTypeKind.vsCMDataTypeKindMain; }
		}

		public bool get_IsDerivedFrom(string FullName)
		{
			return BaseName != null && (BaseName == FullName || FullName.EndsWith("." + BaseName));
		}
	}

	public class CodeVariableStandIn : AttributedStandIn
	{
		public string TypeName;
		public bool Static;

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(CodeVariable), typeof(CodeElement), typeof(CodeVariable2), typeof(CodeElement2) }; }
		}

		public override vsCMElement Kind
		{
			get { return vsCMElement.vsCMElementVariable; }
		}

		public override string DeclarationPattern
		{
			get { return @"^\s*[\w\s\.<>\[\],]*\b" + NameValue + @"\s*(=.*)?;"; }
		}

		public object Type
		{
			get { return new CodeTypeRefStandIn(this); }
		}

		public bool IsShared
		{
			get { return Static; }
		}

		public bool IsConstant
		{
			get { return false; }
		}

		public vsCMAccess Access
		{
			get { return vsCMAccess.vsCMAccessPrivate; }
		}
	}

	/// <summary>The declared type of a field, as written, with the keyword types in their CLR names.</summary>
	public class CodeTypeRefStandIn : StandIn
	{
		private static readonly Hashtable keywords = new Hashtable();
		private CodeVariableStandIn variable;

		static CodeTypeRefStandIn()
		{
			keywords["int"] = "System.Int32";
			keywords["long"] = "System.Int64";
			keywords["short"] = "System.Int16";
			keywords["byte"] = "System.Byte";
			keywords["bool"] = "System.Boolean";
			keywords["string"] = "System.String";
			keywords["double"] = "System.Double";
			keywords["float"] = "System.Single";
			keywords["decimal"] = "System.Decimal";
			keywords["char"] = "System.Char";
			keywords["object"] = "System.Object";
		}

		public CodeTypeRefStandIn(CodeVariableStandIn _field)
		{
			variable = _field;
		}

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(CodeTypeRef), typeof(CodeTypeRef2) }; }
		}

		public string AsString
		{
			get { return variable.TypeName; }
		}

		public string AsFullName
		{
			get
			{
				string name = (string)keywords[variable.TypeName];
				return name != null ? name : variable.TypeName;
			}
		}

		public vsCMTypeRef TypeKind
		{
			// The IDE gives vsCMTypeRefInt, vsCMTypeRefString and the like. Here keyword types
			// other than string and object give vsCMTypeRefOther, and everything else, string and
			// object included, gives vsCMTypeRefCodeType.
			get { return keywords.ContainsKey(variable.TypeName) && variable.TypeName != "string" && variable.TypeName != "object" ? vsCMTypeRef.vsCMTypeRefOther : vsCMTypeRef.vsCMTypeRefCodeType; }
		}
	}

	public class CodeAttributeStandIn : CodeElementStandIn
	{
		public string ValueText;

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(CodeAttribute), typeof(CodeElement), typeof(CodeAttribute2) }; }
		}

		public override vsCMElement Kind
		{
			get { return vsCMElement.vsCMElementAttribute; }
		}

		public string Text
		{
			get { return "[" + NameValue + (ValueText != null && ValueText.Length > 0 ? "(" + ValueText + ")" : "") + "]"; }
		}

		/// <summary>The arguments; a new value is written into the attribute's line.</summary>
		public string Value
		{
			get { return ValueText; }
			set
			{
				string old = Text;
				ValueText = value;
				// Every occurrence of the old text in the file is replaced, not only this
				// attribute's.
				System.IO.File.WriteAllText(File, System.IO.File.ReadAllText(File).Replace(old, Text));
			}
		}

		/// <summary>Takes the attribute out of its element and of the source.</summary>
		public void Delete()
		{
			((AttributedStandIn)ParentElement).AttributeList.Remove(this);
			string[] lines = System.IO.File.ReadAllLines(File);
			ArrayList kept = new ArrayList();
			bool removed = false;
			foreach (string line in lines)
			{
				if (!removed && line.Trim() == Text)
				{
					removed = true;
					continue;
				}
				kept.Add(line);
			}
			System.IO.File.WriteAllLines(File, (string[])kept.ToArray(typeof(string)));
		}
	}

	/// <summary>
	/// Reads namespaces, classes (and structs), fields and their attributes from C# source as
	/// written one declaration a line, as the add-in's templates and its generated classes are.
	/// </summary>
	internal static class SourceParser
	{
		static readonly Regex namespaceLine = new Regex(@"^\s*namespace\s+([\w\.]+)");
		static readonly Regex classLine = new Regex(@"^\s*(public\s+|internal\s+|private\s+)?(abstract\s+|sealed\s+)?(partial\s+)?(class|struct)\s+(\w+)(\s*:\s*([\w\.]+))?");
		static readonly Regex attributeLine = new Regex(@"^\s*\[([\w\.]+)(\((.*)\))?\]\s*$");
		static readonly Regex fieldLine = new Regex(@"^\s*(public\s+|private\s+|protected\s+|internal\s+)?(static\s+)?(readonly\s+)?([\w\.]+(<[\w\.,\s]+>)?(\[\])?)\s+(\w+)\s*(=[^;]*)?;\s*(//.*)?$");

		public static void Parse(CodeModelStandIn model, ProjectItemStandIn item, string file, ArrayList namespaces)
		{
			CodeNamespaceStandIn ns = null;
			CodeClassStandIn cls = null;
			ArrayList pending = new ArrayList();
			int depth = 0;
			int classDepth = -1;
			foreach (string line in File.ReadAllLines(file))
			{
				Match m;
				if ((m = namespaceLine.Match(line)).Success)
				{
					ns = FindNamespace(namespaces, m.Groups[1].Value);
					if (ns == null)
					{
						ns = new CodeNamespaceStandIn();
						ns.NameValue = m.Groups[1].Value;
						ns.Prefix = "";
						ns.Item = item;
						ns.File = file;
						namespaces.Add(ns);
					}
				}
				else if ((m = attributeLine.Match(line)).Success)
				{
					CodeAttributeStandIn attribute = new CodeAttributeStandIn();
					attribute.NameValue = m.Groups[1].Value;
					attribute.Prefix = "";
					attribute.ValueText = m.Groups[3].Success ? m.Groups[3].Value : "";
					attribute.Item = item;
					attribute.File = file;
					pending.Add(attribute);
				}
				else if ((m = classLine.Match(line)).Success && ns != null && cls == null)
				{
					cls = new CodeClassStandIn();
					cls.NameValue = m.Groups[5].Value;
					cls.Prefix = ns.FullName;
					cls.BaseName = m.Groups[7].Success ? m.Groups[7].Value : null;
					cls.ParentElement = ns;
					cls.Item = item;
					cls.File = file;
					Take(pending, cls);
					ns.Classes.Add(cls);
					classDepth = depth;
				}
				else if (cls != null && depth == classDepth + 1 && (m = fieldLine.Match(line)).Success && m.Groups[4].Value != "return")
				{
					CodeVariableStandIn field = new CodeVariableStandIn();
					field.NameValue = m.Groups[7].Value;
					field.Prefix = cls.FullName;
					field.TypeName = m.Groups[4].Value;
					field.Static = m.Groups[2].Success;
					field.ParentElement = cls;
					field.Item = item;
					field.File = file;
					Take(pending, field);
					cls.Fields.Add(field);
				}
				else if (line.Trim().Length > 0)
				{
					pending.Clear();
				}
				foreach (char c in line)
				{
					if (c == '{')
						depth++;
					else if (c == '}')
					{
						depth--;
						if (cls != null && depth == classDepth)
						{
							cls = null;
							classDepth = -1;
						}
					}
				}
			}
		}

		static void Take(ArrayList pending, AttributedStandIn element)
		{
			foreach (CodeAttributeStandIn attribute in pending)
			{
				attribute.ParentElement = element;
				element.AttributeList.Add(attribute);
			}
			pending.Clear();
		}

		static CodeNamespaceStandIn FindNamespace(ArrayList namespaces, string name)
		{
			foreach (CodeNamespaceStandIn ns in namespaces)
			{
				if (ns.NameValue == name)
					return ns;
			}
			return null;
		}
	}
}
