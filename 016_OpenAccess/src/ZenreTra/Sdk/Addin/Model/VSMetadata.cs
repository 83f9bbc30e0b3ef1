using System;
using EnvDTE;

using ZenreTra.Sdk.Addin.Core;

namespace ZenreTra.Sdk.Addin.Model
{
	/// <summary>
	/// The selection a class view command works on: a class, struct, interface or field of a
	/// project's code, and its attributes in the source.
	/// </summary>
	internal class VSMetadata
	{
		internal enum CodeElementKind
		{
			Class,
			Struct,
			Interface,
			Variable,
			Other
		}

		/// <summary>The selected code element as the metadata window sees it.</summary>
		internal class SelectedCodeElement
		{
			private EnvDTE.CodeElement dteCodeElement;

			internal SelectedCodeElement(EnvDTE.CodeElement _dteCodeElement)
			{
				dteCodeElement = _dteCodeElement;
			}

			public EnvDTE.CodeElement DteCodeElement
			{
				get { return dteCodeElement; }
			}

			public string FullName
			{
				get { return dteCodeElement.FullName; }
			}

			public string Name
			{
				get { return dteCodeElement.Name; }
			}

			public CodeElementKind Kind
			{
				get
				{
					switch (DteCodeElement.Kind)
					{
						case vsCMElement.vsCMElementClass: return CodeElementKind.Class;
						case vsCMElement.vsCMElementStruct: return CodeElementKind.Struct;
						case vsCMElement.vsCMElementInterface: return CodeElementKind.Interface;
						case vsCMElement.vsCMElementVariable: return CodeElementKind.Variable;
					}
					return CodeElementKind.Other;
				}
			}
		}

		private VAProject project;
		private EnvDTE.CodeElement dteCodeElement;

		public VSMetadata()
		{
		}

		public VAProject Project
		{
			get { return project; }
			set { project = value; }
		}

		public virtual EnvDTE.CodeElement DteCodeElement
		{
			get { return dteCodeElement; }
			set { dteCodeElement = value; }
		}

		public SelectedCodeElement CodeElement
		{
			get { return dteCodeElement == null ? null : new SelectedCodeElement(dteCodeElement); }
		}

		/// <summary>The type a selected field belongs to; null for anything but a field.</summary>
		public EnvDTE.CodeElement Parent
		{
			get
			{
				if (DteCodeElement == null || DteCodeElement.Kind != vsCMElement.vsCMElementVariable)
					return null;
				return new VSCodeElement(dteCodeElement).GetParentCodeTypeOfElement() as EnvDTE.CodeElement;
			}
		}

		/// <summary>The selected type itself, or the type of the selected field.</summary>
		protected EnvDTE.CodeElement TypeElement
		{
			get
			{
				if (DteCodeElement == null)
					return null;
				if (DteCodeElement.Kind == vsCMElement.vsCMElementVariable)
					return Parent;
				return dteCodeElement;
			}
		}

		/// <summary>Whether the selected type, or the selected field's type, is marked [Persistent].</summary>
		public bool CheckParentTypeIsPersistent()
		{
			EnvDTE.CodeElement type = TypeElement;
			return type != null && FindAttribute(type, "Persistent") != null;
		}

		public bool IsVariableTransient()
		{
			return dteCodeElement != null && FindAttribute(dteCodeElement, "Transient") != null;
		}

		public bool IsVariableSerializeToBlob()
		{
			return dteCodeElement != null && FindAttribute(dteCodeElement, "SerializeToBlob") != null;
		}

		/// <summary>The value of the field's [DefaultFetchGroup(...)]; empty when it has none.</summary>
		public string GetDefaultFetchGroupValue()
		{
			CodeAttribute attr = dteCodeElement == null ? null : FindAttribute(dteCodeElement, "DefaultFetchGroup");
			if (attr == null)
				return "";
			return attr.Value == null ? "" : attr.Value.Trim();
		}

		/// <summary>A reference field is loaded with its object only when marked [DefaultFetchGroup(true)].</summary>
		public bool ReferenceType_IsInDefaultFetchGroup()
		{
			return GetDefaultFetchGroupValue().ToLower() == "true";
		}

		/// <summary>
		/// Finds the selected element again in the project's code model, after its source was
		/// changed.
		/// </summary>
		public virtual void SyncWithCodeModel()
		{
			if (dteCodeElement != null && project != null)
			{
				project.ResetVSCodeElementCache();
				VSCodeElement element = project.GetCodeElement(dteCodeElement.FullName);
				if (element != null)
					DteCodeElement = element.DteCodeElement;
			}
		}

		private static string GetAttributeName(AddinDefs.AttributeCategory category)
		{
			switch (category)
			{
				case AddinDefs.AttributeCategory.DFG_ATTRIBUTE: return "DefaultFetchGroup";
				case AddinDefs.AttributeCategory.TRANSIENT_ATTRIBUTE: return "Transient";
				case AddinDefs.AttributeCategory.SERIALIZE_TO_BLOB: return "SerializeToBlob";
			}
			return null;
		}

		/// <summary>Writes the attribute of that category on the selected element, see WriteAttribute.</summary>
		public void UpdateAttribute(AddinDefs.AttributeCategory category, string content)
		{
			if (DteCodeElement == null)
				return;
			WriteAttribute(dteCodeElement, GetAttributeName(category), content);
		}

		/// <summary>
		/// Writes the attribute of that name on the element: null removes it, an empty string
		/// writes it without arguments, any other content becomes its argument.
		/// </summary>
		internal static void WriteAttribute(EnvDTE.CodeElement element, string name, string content)
		{
			CodeAttribute attr = FindAttribute(element, name);
			if (content == null)
			{
				if (attr != null)
					attr.Delete();
				return;
			}
			if (attr != null)
			{
				attr.Value = content;
			}
			else
			{
				new VSCodeElement(element).AddAttribute("OpenAccess." + name, content);
			}
		}

		/// <summary>The attribute of that name on the element, written with or without "OpenAccess." and "Attribute".</summary>
		internal static CodeAttribute FindAttribute(EnvDTE.CodeElement element, string name)
		{
			foreach (CodeAttribute attr in new VSCodeElement(element).GetAttributesOfCodeElement())
			{
				string attrName = attr.Name;
				if (attrName.StartsWith("OpenAccess."))
					attrName = attrName.Substring("OpenAccess.".Length);
				if (attrName.EndsWith("Attribute"))
					attrName = attrName.Substring(0, attrName.Length - "Attribute".Length);
				if (attrName == name)
					return attr;
			}
			return null;
		}
	}
}
