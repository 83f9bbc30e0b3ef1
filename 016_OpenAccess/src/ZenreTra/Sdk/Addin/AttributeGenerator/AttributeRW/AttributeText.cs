using System;
using System.Collections;

using ZenreTra.Sdk.Addin.Model;

namespace ZenreTra.Sdk.Addin.AttributeGenerator.AttributeRW
{
	/// <summary>
	/// Writes and reads attribute arguments in the syntax of the project's language.
	/// </summary>
	internal class AttributeText
	{
		internal static bool IsVB(VAProject project)
		{
			return project != null && project.LanguageSupport.IsVB;
		}

		/// <summary>typeof(T) in C#, GetType(T) in Visual Basic.</summary>
		internal static string TypeOf(VAProject project, string typeName)
		{
			return (IsVB(project) ? "GetType(" : "typeof(") + typeName + ")";
		}

		/// <summary>A named argument: Name=value in C#, Name:=value in Visual Basic.</summary>
		internal static string Named(VAProject project, string name, string value)
		{
			return name + (IsVB(project) ? ":=" : "=") + value;
		}

		/// <summary>The type names of the typeof / GetType arguments of an attribute value, in order.</summary>
		internal static ArrayList GetTypeArguments(string value)
		{
			ArrayList result = new ArrayList();
			if (value == null)
				return result;
			int pos = 0;
			while (true)
			{
				int start = value.IndexOf("typeof(", pos);
				int length = 7;
				int vbStart = value.IndexOf("GetType(", pos);
				if (start < 0 || (vbStart >= 0 && vbStart < start))
				{
					start = vbStart;
					length = 8;
				}
				if (start < 0)
					break;
				int end = value.IndexOf(')', start + length);
				if (end < 0)
					break;
				result.Add(value.Substring(start + length, end - start - length).Trim());
				pos = end + 1;
			}
			return result;
		}

		/// <summary>The type arguments of a generic type name: C# &lt;A, B&gt; or Visual Basic (Of A, B).</summary>
		internal static string[] GetGenericArguments(string typeName)
		{
			int start = typeName.IndexOf('<');
			int skip = 1;
			if (start < 0)
			{
				start = typeName.IndexOf("(Of ");
				skip = 4;
			}
			if (start < 0)
				return null;
			int end = typeName.LastIndexOfAny(new char[] { '>', ')' });
			if (end <= start)
				return null;
			string inner = typeName.Substring(start + skip, end - start - skip);
			// split at the commas of this level only
			ArrayList args = new ArrayList();
			int depth = 0, from = 0;
			for (int i = 0; i < inner.Length; i++)
			{
				char c = inner[i];
				if (c == '<' || c == '(') depth++;
				else if (c == '>' || c == ')') depth--;
				else if (c == ',' && depth == 0)
				{
					args.Add(inner.Substring(from, i - from).Trim());
					from = i + 1;
				}
			}
			args.Add(inner.Substring(from).Trim());
			return (string[])args.ToArray(typeof(string));
		}
	}
}
