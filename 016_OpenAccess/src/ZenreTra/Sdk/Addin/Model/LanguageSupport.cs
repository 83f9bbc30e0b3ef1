using System;

namespace ZenreTra.Sdk.Addin.Model
{
	/// <summary>
	/// What the language of a project needs from the add-in: its file extension, the types it
	/// can declare and how it writes a nullable type.
	/// </summary>
	internal class LanguageSupport
	{
		private string language;

		internal LanguageSupport(string _language)
		{
			language = _language;
		}

		internal bool IsVB
		{
			get { return language == ProjectType.VBASIC_PROJECT || language == ProjectType.PROJECT_VBASIC; }
		}

		private bool IsCSharp
		{
			get
			{
				return language == ProjectType.CSHARP_PROJECT || language == ProjectType.PROJECT_CSHARP
					|| language == ProjectType.WEBSITE_PROJECT;
			}
		}

		/// <summary>The extension of the language's source files; empty for a language the add-in does not support.</summary>
		internal static string GetItemExtension(string language)
		{
			LanguageSupport ls = new LanguageSupport(language);
			if (ls.IsCSharp)
				return ".cs";
			if (ls.IsVB)
				return ".vb";
			return "";
		}

		/// <summary>
		/// The J# class library's types (java.*) can be declared in J# projects only.
		/// </summary>
		public bool IsTypeSupported(string typeName)
		{
			return typeName != null && !typeName.StartsWith("java.");
		}

		/// <summary>The language's declaration of the nullable of the given type, e.g. "System.Int32?".</summary>
		public string GetNullableDeclaration(string typeName)
		{
			if (IsVB)
				return "Nullable(Of " + typeName + ")";
			return typeName + "?";
		}
	}
}
