using System;
using System.Collections;
using System.Windows.Forms;

using EnvDTE;
using OpenAccess.Sdk.IDEMetaData;

using ZenreTra.Sdk.Addin.Model;

namespace OpenAccess.Sdk.Addin.BackendConfiguration.TypeMapping
{
	/// <summary>
	/// Contains helper methods for type mapping
	/// </summary>
	class TypeMappingHelper
	{ 
		/// <summary>
		/// Retrieve the ADO type mappings from the mdProject as Type instances
		/// </summary>
		public static ArrayList getADOTypeMappings(IMdProject project)
		{
			ArrayList result = new ArrayList();
			// Every element is cast to IMdJdbcTypeMapping, so an element of another type throws
			// InvalidCastException; null elements are skipped.
			java.util.Iterator iter = project.getTypeMappings().iterator();
			while(iter.hasNext())
			{
				IMdJdbcTypeMapping mapping = (IMdJdbcTypeMapping) iter.next();
				if(mapping != null)
				{
					TypeMapping typeMapping = new TypeMapping(mapping);
					result.Add(typeMapping);
				}
			}
			return result;
		}

		/// <summary>
		/// Retrieve the CLR type mappings from the mdProject of the active
		/// language together with their language specific type alias
		/// </summary>
		public static ArrayList getCLRTypeMappings(IMdProject project, 
												   ZenreTra.Sdk.Addin.Model.LanguageSupport _language)
		{
			ArrayList result = new ArrayList();
			java.util.Iterator iter = project.getJavaTypeMappings().iterator();
			while(iter.hasNext())
			{
				IMdJdbcJavaTypeMapping mapping = (IMdJdbcJavaTypeMapping) iter.next();
				if(mapping != null)
				{
					string typeName = mapping.getJavaType();
					// Types the active language does not support are dropped from the result.
					if(_language.IsTypeSupported(typeName))
					{
                        string typeAlias = GetLanguageSpecificName(typeName, _language);
                        TypeMapping typeMapping = new TypeMapping(mapping, typeAlias);
                        result.Add(typeMapping);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Returns a language specific name of the .NET type if 
		/// the type is a nullabale datatype 
		/// (i.e. System.Nullables[System.Int32]) else the generic 
		/// name is returned. Eg. System.Int32.
		/// </summary>
		private static string GetLanguageSpecificName(string _clsName, 
													  ZenreTra.Sdk.Addin.Model.LanguageSupport _language)
		{
			string typeString = _clsName;
			// types[1] is the first type argument, e.g. "System.Int32" for a nullable of Int32.
			string [] types = handleGenerics(typeString);
			// if nullable
			if(types != null && types[0].StartsWith("System.Nullable"))
			{
				// then generate the language dependent declaration 
				// of the nullable type
				typeString = _language.GetNullableDeclaration(types[1]);
			}
			return typeString;
		}

        /// <summary>
		/// Preprocess the .NET datatype if it is generic
		/// </summary>
		private static string[] handleGenerics(string dotNetClsName)
		{
			// Example: "System.Nullable`1[[System.Int32, mscorlib]]" gives arity 1 from the digits
			// after the backtick, result[0] "System.Nullable`1", and result[1] "System.Int32", the
			// text up to the first comma. A non-numeric arity makes int.Parse throw
			// FormatException.
			int pos = dotNetClsName.IndexOf("`");
			if (pos != -1)	// is generic
			{
				int size = dotNetClsName.Length;
				int p2 = dotNetClsName.IndexOf("[", pos);
				// Without a '[' the whole name goes into result[0] and the argument entries stay
				// null.
				if (p2 == -1) p2 = size;
				string s = dotNetClsName.Substring(pos + 1, p2 - pos - 1);
				int genSize = int.Parse(s);
				string[] result = new string[genSize + 1];
				result[0] = dotNetClsName.Substring(0, p2);
				bool skip = false;
				if (p2 + 1 < size)
				{
					skip = (dotNetClsName[p2 + 1] == '[');
					if (!skip)
					{
						if (dotNetClsName[p2 + 1] == ']')
						dotNetClsName.Substring(pos, size);
					}
				}
				if (skip)
				{
					int j = 0;
					while (p2 < size && j < genSize)
					{
						while (p2 < size && dotNetClsName[p2] == '[')
							p2++;
						string s2 = dotNetClsName.Substring(p2);
						int p3 = s2.IndexOf(",");
						// j grows on every pass, so the loop runs at most genSize times.
						j++;
						if (p3 < 0)
							result[j] = s2;
						else
						{
							result[j] = s2.Substring(0, p3);
						}
					}
				}
				return result;
			}
			// Null marks a non-generic name, and callers test for it before indexing.
			return null;
		}

	}
}
