/*
 * Reads the Visual Studio code model (EnvDTE) to find persistence-related information in user
 * source code. It finds the element type names of collection fields, locates classes carrying a
 * Persistent attribute or implementing IObjectId, and parses the ApplicationIdentity(typeof(...))
 * text. Partial classes and structs are handled by walking every part that getCodeTypeParts
 * returns and falling back to the single type when it returns null. SearchAllTypes and SearchTypes
 * recurse through namespaces and nested types into a Hashtable keyed by full name.
 * GetAllAppIdClasses keeps the id-class list in a static cache that has no locking.
 */
namespace OpenAccess.Sdk.CodeModelWrapper
{
	using System;
	using System.Collections;
	using System.Runtime.InteropServices;
	
	using EnvDTE;
	using EnvDTE80;

	public partial class Utils
	{
		public const string APP_ID = "applicationidentity";

		public const string APP_ID_CLS_NAME = "applicationidentityclassname";

		public const string TYPE_OF = "typeof(";

		public const string GET_TYPE = "gettype(";

		public const string CMLanguageCSharp = "{B5E9BD34-6D3E-4B5D-925E-8A43B79820B4}";

		public const string CMLanguageVB = "{B5E9BD33-6D3E-4B5D-925E-8A43B79820B4}";

		public const string CMLanguageVJ = "{E6FDF8BF-F3D1-11D4-8576-0002A516ECE8}";

		public const string CMLanguageVC = "{B5E9BD32-6D3E-4B5D-925E-8A43B79820B4}";

		/// <summary>
		/// Returned by getItemTypeArray on several failure paths, while other paths in the same
		/// method return a fresh zero-length array instead.
		/// </summary>
		private static readonly string[] emptyArr;

		/// <summary>
		/// Selector values for the what argument of SearchTypes: 0 collects persistent classes and
		/// structs, 1 collects IObjectId implementers, and any other value throws.
		/// </summary>
		public const int PERSCLASSES = 0;

		public const int IDCLASSES = 1;

		/// <summary>
		/// Looked up by getActualItemType to replace a non-System. type name with its mapped value.
		/// </summary>
		private static readonly java.util.HashMap dataTypeAliasMap;

		/// <summary>
		/// Namespace full names that SearchTypes does not descend into.
		/// </summary>
		private static readonly Hashtable disabledNamespaces;

		/// <summary>
		/// Cached result of GetAllAppIdClasses, with cacheFillTime holding the millisecond clock
		/// reading used to test whether it is older than TTL.
		/// </summary>
		private static java.util.List cache_allAppIdClasses = null;

		private static long cacheFillTime;

		private const long TTL = 20000L;

		private Utils()
		{
		}

		/// <summary>
		/// Finds the keyword case-insensitively, then typeof( or gettype( after it, and returns the
		/// trimmed text up to the next ')'. For example, "ApplicationIdentity = typeof(MyKey)"
		/// yields "MyKey", with the original casing preserved. Returns null if either marker or the
		/// ')' is missing, or if anything other than spaces, ':' or '=' sits between the keyword
		/// and the operator.
		/// </summary>
		public static string extractPartialAppIdClassName(string value)
		{
			if (value == null)
			{
				return null;
			}
			string lowerValue = value.ToLower();
			int keywordPos = lowerValue.IndexOf("applicationidentity");
			if (keywordPos == -1)
			{
				return null;
			}
			// gettype( is tried only when typeof( is absent after the keyword.
			int operatorPos = lowerValue.IndexOf("typeof(", keywordPos + "applicationidentity".Length);
			int operatorLength = "typeof(".Length;
			if (operatorPos == -1)
			{
				operatorPos = lowerValue.IndexOf("gettype(", keywordPos + "applicationidentity".Length);
				operatorLength = "gettype(".Length;
			}
			if (operatorPos == -1)
			{
				return null;
			}
			bool onlySeparators = true;
			for (int i = keywordPos + "applicationidentity".Length; i < operatorPos; i++)
			{
				char c = lowerValue[i];
				if (c != ' ' && c != ':' && c != '=')
				{
					onlySeparators = false;
					break;
				}
			}
			if (!onlySeparators)
			{
				return null;
			}
			int closePos = lowerValue.IndexOf(')', operatorPos + operatorLength);
			if (closePos == -1)
			{
				return null;
			}
			// Indexes found in the lowercased copy are applied to the original string, so the
			// returned name keeps the case it was written in.
			return value.Substring(operatorPos + operatorLength, closePos - (operatorPos + operatorLength)).Trim();
		}

		/// <summary>
		/// True only when the type's Language equals the CMLanguageVB value; getCodeVariable uses
		/// this to choose case-insensitive name matching for non-partial types.
		/// </summary>
		private static bool CompareCaseInsensitive(CodeType codeType)
		{
			return codeType.Language == "{B5E9BD33-6D3E-4B5D-925E-8A43B79820B4}";
		}

		/// <summary>
		/// Returns one or two element type names for field fldName. A generic field type is parsed
		/// by getGenericTypes, and any other field type is read from an ItemType attribute value
		/// split at its first comma. Both names then pass through getActualItemType. Failure to
		/// find the field's type info, a COM or cast exception, or a missing attribute return
		/// emptyArr; a blank first name returns a new empty array.
		/// </summary>
		public static string[] getItemTypeArray(CodeType codeType, string fldName)
		{
			if (codeType == null)
			{
				return emptyArr;
			}
			CodeAttribute codeAttribute = null;
			string name = null;
			bool isGeneric = false;
			try
			{
				CodeVariable codeVariable = getCodeVariable(codeType, fldName);
				if (codeVariable != null)
				{
					// The cast to CodeTypeRef2 can throw; the catch below turns that into the
					// emptyArr result.
					CodeTypeRef2 codeTypeRef = (CodeTypeRef2)codeVariable.Type;
					if (codeTypeRef.IsGeneric)
					{
						name = codeTypeRef.AsFullName;
						isGeneric = true;
					}
					else
					{
						codeAttribute = GetItemTypeAttribute(codeVariable);
					}
				}
			}
			catch (Exception ex)
			{
				return emptyArr;
			}
			if (!isGeneric && codeAttribute == null)
			{
				return emptyArr;
			}
			string itemTypeValue = null;
			string secondItemType = null;
			if (!isGeneric)
			{
				itemTypeValue = codeAttribute.Value;
				if (itemTypeValue == null)
				{
					return new string[0];
				}
				secondItemType = null;
				// An attribute value such as "typeof(string), typeof(int)" is split here into two
				// parts before each part has its typeof/GetType wrapper removed.
				int commaPos = itemTypeValue.IndexOf(',');
				if (commaPos != -1)
				{
					secondItemType = itemTypeValue.Substring(commaPos + 1);
					itemTypeValue = itemTypeValue.Substring(0, commaPos);
				}
				itemTypeValue = GetItemTypeName(itemTypeValue, codeAttribute.Language);
				secondItemType = GetItemTypeName(secondItemType, codeAttribute.Language);
			}
			if (isGeneric)
			{
				string[] genericTypes = getGenericTypes(name);
				if (genericTypes == null)
				{
					return new string[0];
				}
				// Index 0 holds the generic type itself, so the element types start at index 1;
				// for a backtick name such as List`1, this slot is null and the method returns an
				// empty array.
				itemTypeValue = genericTypes[1];
				secondItemType = ((genericTypes.Length >= 3) ? genericTypes[2] : null);
			}
			itemTypeValue = getActualItemType(itemTypeValue);
			secondItemType = getActualItemType(secondItemType);
			if (itemTypeValue == null || itemTypeValue.Length == 0)
			{
				return new string[0];
			}
			if (secondItemType == null || secondItemType.Length == 0)
			{
				return new string[]
				{
					itemTypeValue
				};
			}
			return new string[]
			{
				itemTypeValue,
				secondItemType
			};
		}

		/// <summary>
		/// Finds the field whose name equals fldName. For partial types every part is scanned
		/// case-insensitively; the break leaves only the current part's member loop. For other
		/// types, case-insensitive matching is used only when CompareCaseInsensitive holds. Returns
		/// null when nothing matches.
		/// </summary>
		public static CodeVariable getCodeVariable(CodeType classCodeType, string fldName)
		{
			CodeVariable codeVariable = null;
			IEnumerator codeTypeParts = getCodeTypeParts(classCodeType);
			if (codeTypeParts != null)
			{
				while (codeTypeParts.MoveNext())
				{
					CodeType codeType = (CodeType) codeTypeParts.Current;
					IEnumerator enumerator = codeType.Members.GetEnumerator();
					while (enumerator.MoveNext())
					{
						object current = enumerator.Current;
						if (current is CodeVariable)
						{
							CodeVariable codeVariable2 = (CodeVariable) current;
							if (string.Compare(codeVariable2.Name, fldName, true) == 0)
							{
								codeVariable = codeVariable2;
								break;
							}
						}
					}
				}
			}
			else
			{
				IEnumerator enumerator = classCodeType.Members.GetEnumerator();
				while (enumerator.MoveNext())
				{
					object current = enumerator.Current;
					if (current is CodeVariable)
					{
						CodeVariable codeVariable3 = (CodeVariable) current;
						if (Utils.CompareCaseInsensitive(classCodeType))
						{
							if (string.Compare(codeVariable3.Name, fldName, true) == 0)
							{
								codeVariable = codeVariable3;
								break;
							}
						}
						else if (codeVariable3.Name == fldName)
						{
							codeVariable = codeVariable3;
							break;
						}
					}
				}
			}
			return codeVariable;
		}

		/// <summary>
		/// Names starting with "System." are returned unchanged; other names are replaced by their
		/// dataTypeAliasMap entry when one exists. Null is passed through.
		/// </summary>
		public static string getActualItemType(string itemTypeValue)
		{
			if (itemTypeValue != null && !itemTypeValue.StartsWith("System."))
			{
				string aliasedType = (string) Utils.dataTypeAliasMap.get(itemTypeValue);
				if (aliasedType != null)
				{
					return aliasedType;
				}
			}
			return itemTypeValue;
		}

		/// <summary>
		/// Returns the text between the operator and the first ')' in the whole string, the rest of
		/// the string if there is no ')', or the input unchanged when neither operator occurs. The
		/// search is case-sensitive.
		/// </summary>
		private static string StripGetType(string str)
		{
			if (str == null)
			{
				return null;
			}
			int operatorPos = str.IndexOf("typeof(");
			int operatorLength = "typeof(".Length;
			int closePos = str.IndexOf(')');
			if (operatorPos == -1)
			{
				operatorPos = str.IndexOf("gettype(");
				operatorLength = "gettype(".Length;
			}
			if (operatorPos == -1)
			{
				return str;
			}
			if (closePos != -1)
			{
				return str.Substring(operatorPos + operatorLength, closePos - (operatorPos + operatorLength));
			}
			return str.Substring(operatorPos + operatorLength);
		}

		/// <summary>
		/// Returns the full names of all IObjectId implementers across codeModels. A cached list
		/// younger than 20 seconds is returned and its timestamp renewed, so repeated calls inside
		/// the window keep reusing it. Otherwise every model is rescanned with what = 1. The list
		/// order follows Hashtable key order, so it is unspecified.
		/// </summary>
		public static java.util.List GetAllAppIdClasses(CodeModel[] codeModels)
		{
			long now = java.lang.System.currentTimeMillis();
			if (Utils.cache_allAppIdClasses != null && now < Utils.cacheFillTime + 20000L)
			{
				Utils.cacheFillTime = now;
				return Utils.cache_allAppIdClasses;
			}
			Hashtable hashtable = new Hashtable();
			for (int i = 0; i < codeModels.Length; i++)
			{
				Utils.SearchAllTypes(codeModels[i].CodeElements, hashtable, 1);
			}
			java.util.ArrayList arrayList = new java.util.ArrayList();
			IEnumerator enumerator = hashtable.Keys.GetEnumerator();
			while (enumerator.MoveNext())
			{
				arrayList.add(enumerator.Current);
			}
			Utils.cacheFillTime = java.lang.System.currentTimeMillis();
			Utils.cache_allAppIdClasses = arrayList;
			return arrayList;
		}

		/// <summary>
		/// Dispatches on element kind. Functions, variables and properties are ignored; namespaces
		/// recurse unless disabled; classes, structs and interfaces recurse into their members
		/// first, so nested types are also collected, and then are tested against the selector.
		/// Matches are stored under their full name, and the first element found for a name is
		/// kept.
		/// </summary>
		public static void SearchTypes(CodeElement element, Hashtable foundCodeElements, int what)
		{
			vsCMElement kind = element.Kind;
			if (kind == vsCMElement.vsCMElementFunction || kind == vsCMElement.vsCMElementVariable || kind == vsCMElement.vsCMElementProperty)
			{
				return;
			}
			if (kind == vsCMElement.vsCMElementNamespace)
			{
				string fullName = element.FullName;
				if (Utils.disabledNamespaces.Contains(fullName))
				{
					return;
				}
				Utils.SearchAllTypes(((CodeNamespace) element).Members, foundCodeElements, what);
				return;
			}
			else
			{
				// Interfaces reach the switch too, but neither check accepts them:
				// CheckPersClassStruct needs class or struct, and CheckIdClass needs a CodeClass.
				if (kind == vsCMElement.vsCMElementClass || kind == vsCMElement.vsCMElementStruct || kind == vsCMElement.vsCMElementInterface)
				{
					Utils.SearchAllTypes(((CodeType)element).Members, foundCodeElements, what);
					switch (what)
					{
						case 0:
							if (Utils.CheckPersClassStruct(element, kind))
							{
								string fullName2 = element.FullName;
								if (!foundCodeElements.Contains(fullName2))
								{
									foundCodeElements.Add(fullName2, element);
								}
							}
							break;
						case 1:
							if (Utils.CheckIdClass(element))
							{
								string fullName3 = element.FullName;
								if (!foundCodeElements.Contains(fullName3))
								{
									foundCodeElements.Add(fullName3, element);
								}
							}
							break;
						default:
							throw new java.lang.RuntimeException("internal error, illegal enum value");
					}
				}
				else
				{
					if (element.IsCodeType)
					{
						Utils.SearchAllTypes(((CodeType)element).Members, foundCodeElements, what);
					}
				}
			}
		}

		public static void SearchAllTypes(CodeElements elements, Hashtable foundCodeElements, int what)
		{
			IEnumerator enumerator = elements.GetEnumerator();
			while (enumerator.MoveNext())
			{
				Utils.SearchTypes((CodeElement) enumerator.Current, foundCodeElements, what);
			}
		}

		/// <summary>
		/// Accepts a project-located class whose implemented interfaces include one whose full name
		/// equals the name java.lang.Class reports for IObjectId. A COMException while reading the
		/// interfaces makes the result false.
		/// </summary>
		private static bool CheckIdClass(CodeElement element)
		{
			if (element is CodeClass && element.InfoLocation == vsCMInfoLocation.vsCMInfoLocationProject)
			{
				try
				{
					IEnumerator enumerator = ((CodeClass)element).ImplementedInterfaces.GetEnumerator();
					string name = java.lang.Class.FromType(typeof(IObjectId)).getName();
					while (enumerator.MoveNext())
					{
						if (string.Equals(name, ((CodeInterface) enumerator.Current).FullName))
						{
							return true;
						}
					}
				}
				catch (COMException)
				{
				}
			}
			return false;
		}

		/// <summary>
		/// Only classes and structs located in the project can pass, and only if a Persistent
		/// attribute is found; external and other locations give false.
		/// </summary>
		private static bool CheckPersClassStruct(CodeElement element, vsCMElement k)
		{
			if (k == vsCMElement.vsCMElementClass || k == vsCMElement.vsCMElementStruct)
			{
				if (element.InfoLocation == vsCMInfoLocation.vsCMInfoLocationProject)
				{
					if (Utils.GetPersistentAttribute(element) != null)
					{
						return true;
					}
				}
				else if (element.InfoLocation == vsCMInfoLocation.vsCMInfoLocationExternal)
				{
					return false;
				}
			}
			return false;
		}

		private static CodeAttribute GetPersistentAttribute(CodeElement element)
		{
			if (!(element is CodeType))
			{
				return null;
			}
			return Utils.GetPersistentAttribute((CodeType) element);
		}

		/// <summary>
		/// Scans the attributes of every partial part, or of the type itself when it is not
		/// partial. It returns the first attribute named Persistent, PersistentAttribute, or either
		/// name with the OpenAccess. prefix, compared case-insensitively.
		/// </summary>
		public static CodeAttribute GetPersistentAttribute(CodeType element)
		{
			IEnumerator codeTypeParts = Utils.getCodeTypeParts(element);
			if (codeTypeParts != null)
			{
				while (codeTypeParts.MoveNext())
				{
					CodeType codeType = (CodeType) codeTypeParts.Current;
					IEnumerator enumerator = codeType.Attributes.GetEnumerator();
					while (enumerator.MoveNext())
					{
						object current = enumerator.Current;
						if (current is CodeAttribute)
						{
							CodeAttribute codeAttribute = (CodeAttribute) current;
							string name = codeAttribute.Name;
							if (string.Compare("Persistent", name, true) == 0 || string.Compare("OpenAccess.Persistent", name, true) == 0 || string.Compare("PersistentAttribute", name, true) == 0 || string.Compare("OpenAccess.PersistentAttribute", name, true) == 0)
							{
								return codeAttribute;
							}
						}
					}
				}
			}
			else
			{
				CodeElements attributes = element.Attributes;
				IEnumerator enumerator = attributes.GetEnumerator();
				while (enumerator.MoveNext())
				{
					object current = enumerator.Current;
					if (current is CodeAttribute)
					{
						CodeAttribute codeAttribute2 = (CodeAttribute) current;
						string name2 = codeAttribute2.Name;
						if (string.Compare("Persistent", name2, true) == 0 || string.Compare("OpenAccess.Persistent", name2, true) == 0 || string.Compare("PersistentAttribute", name2, true) == 0 || string.Compare("OpenAccess.PersistentAttribute", name2, true) == 0)
						{
							return codeAttribute2;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Same four-spelling, case-insensitive match as GetPersistentAttribute, for ItemType on a
		/// field; only the field's own attributes are checked.
		/// </summary>
		public static CodeAttribute GetItemTypeAttribute(CodeVariable field)
		{
			CodeElements attributes = field.Attributes;
			IEnumerator enumerator = attributes.GetEnumerator();
			while (enumerator.MoveNext())
			{
				object current = enumerator.Current;
				if (current is CodeAttribute)
				{
					CodeAttribute codeAttribute = (CodeAttribute) current;
					string name = codeAttribute.Name;
					if (string.Compare("ItemType", name, true) == 0 || string.Compare("OpenAccess.ItemType", name, true) == 0 || string.Compare("ItemTypeAttribute", name, true) == 0 || string.Compare("OpenAccess.ItemTypeAttribute", name, true) == 0)
					{
						return codeAttribute;
					}
				}
			}
			return null;
		}

		public static CodeType searchCodeTypePartialMatch(string name, CodeModel codeModel)
		{
			return Utils.searchCodeTypePartialMatch(name, codeModel.CodeElements);
		}

		/// <summary>
		/// Returns the field's first Transient, TransientAttribute or OpenAccess.-prefixed
		/// attribute, compared case-insensitively, or null.
		/// </summary>
		public static CodeAttribute GetTransientAttribute(CodeVariable field)
		{
			CodeElements attributes = field.Attributes;
			IEnumerator enumerator = attributes.GetEnumerator();
			while (enumerator.MoveNext())
			{
				object current = enumerator.Current;
				if (current is CodeAttribute)
				{
					CodeAttribute codeAttribute = (CodeAttribute) current;
					string name = codeAttribute.Name;
					if (string.Compare("Transient", name, true) == 0 || string.Compare("OpenAccess.Transient", name, true) == 0 || string.Compare("TransientAttribute", name, true) == 0 || string.Compare("OpenAccess.TransientAttribute", name, true) == 0)
					{
						return codeAttribute;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Depth-first search returning the first code type whose full name ends with name. The
		/// suffix test is plain EndsWith, so "Order" also matches "SalesOrder". Namespaces and
		/// types recurse into their members.
		/// </summary>
		private static CodeType searchCodeTypePartialMatch(string name, CodeElement element)
		{
			if (element is CodeType && ((CodeType)element).FullName.EndsWith(name))
			{
				return (CodeType) element;
			}
			if (element.Kind == vsCMElement.vsCMElementNamespace)
			{
				return Utils.searchCodeTypePartialMatch(name, ((CodeNamespace) element).Members);
			}
			if (element.IsCodeType)
			{
				return Utils.searchCodeTypePartialMatch(name, ((CodeType)element).Members);
			}
			return null;
		}

		private static CodeType searchCodeTypePartialMatch(string name, CodeElements elements)
		{
			IEnumerator enumerator = elements.GetEnumerator();
			while (enumerator.MoveNext())
			{
				CodeElement element = (CodeElement) enumerator.Current;
				CodeType codeType = Utils.searchCodeTypePartialMatch(name, element);
				if (codeType != null)
				{
					return codeType;
				}
			}
			return null;
		}

		/// <summary>
		/// Strips the language's type operator: "typeof(Foo.Bar)" becomes "Foo.Bar", and for VB
		/// attributes "GetType(Foo)" becomes "Foo". Text without the operator is kept whole. The
		/// parentheses searched are the first '(' and ')' anywhere in the value. The result then
		/// has quotes and spaces trimmed.
		/// </summary>
		public static string GetItemTypeName(string itemTypeValue, string attribLanguage)
		{
			if (itemTypeValue == null)
			{
				return null;
			}
			string typeName = itemTypeValue;
			string typeOperator = "typeof";
			if (attribLanguage.Equals("{B5E9BD33-6D3E-4B5D-925E-8A43B79820B4}"))
			{
				typeOperator = "GetType";
			}
			int operatorPos = itemTypeValue.IndexOf(typeOperator);
			if (operatorPos > -1)
			{
				int openPos = itemTypeValue.IndexOf("(");
				int closePos = itemTypeValue.IndexOf(")");
				if (closePos > openPos)
				{
					int nameLength = closePos - openPos - 1;
					typeName = itemTypeValue.Substring(openPos + 1, nameLength);
				}
			}
			return Utils.TrimQuotesAndSpaces(typeName);
		}

		/// <summary>
		/// After trimming outer quotes, an inner quote is removed together with the character just
		/// before it; outer whitespace is trimmed last.
		/// </summary>
		private static string TrimQuotesAndSpaces(string stringIn)
		{
			char[] chars = "\"".ToCharArray();
			string value = stringIn.Trim(chars);
			int quotePos = value.IndexOf("\"");
			if (quotePos >= 0)
			{
				value = value.Remove(quotePos - 1, 2);
			}
			return value.Trim();
		}

		/// <summary>
		/// Splits a System.Collections.Generic or System.Nullable full name into the base name and
		/// its type arguments. For example,
		/// "System.Collections.Generic.Dictionary&lt;System.String, System.Int32&gt;" gives the
		/// base name, "System.String" and "System.Int32". VB form "...List(Of Integer)" gives
		/// "Integer". Other prefixes return null, and a third argument throws.
		/// </summary>
		public static string[] getGenericTypes(string name)
		{
			string[] result = null;
			int prefixLength = -1;
			if (name.StartsWith("System.Collections.Generic"))
			{
				prefixLength = "System.Collections.Generic".Length;
			}
			else if (name.StartsWith("System.Nullable"))
			{
				prefixLength = "System.Nullable".Length;
			}
			if (prefixLength > -1)
			{
				char openChar = '<';
				char closeChar = '>';
				bool isVbStyle = false;
				int openPos = name.IndexOf(openChar, prefixLength);
				if (openPos == -1)
				{
					openChar = '(';
					closeChar = ')';
					openPos = name.IndexOf(openChar, prefixLength);
					// The VB form is recognised only by '(' after the prefix; "Of " is then used
					// to skip the VB keyword.
					isVbStyle = openPos > 0;
				}
				if (openPos > 0)
				{
					int closePos = name.IndexOf(closeChar, openPos);
					int ofPos = isVbStyle ? name.IndexOf("Of ", openPos) : -1;
					int commaPos = name.IndexOf(',', openPos);
					if (commaPos > 0)
					{
						result = new string[3];
						result[0] = name.Substring(0, openPos);
						result[1] = Utils.TrimQuotesAndSpaces((ofPos > -1) ? name.Substring(ofPos + 3, commaPos - ofPos - 3) : name.Substring(openPos + 1, commaPos - openPos - 1));
						result[2] = Utils.TrimQuotesAndSpaces(name.Substring(commaPos + 1, closePos - commaPos - 1));
						if (name.IndexOf(',', commaPos + 1) > 0)
						{
							throw new java.lang.RuntimeException("Currently unsupported: Generics with more than two type parameters.");
						}
					}
					else
					{
						result = new string[2];
						result[0] = name.Substring(0, openPos);
						result[1] = Utils.TrimQuotesAndSpaces((ofPos > -1) ? name.Substring(ofPos + 3, closePos - ofPos - 3) : name.Substring(openPos + 1, closePos - openPos - 1));
						// Only Nullable single arguments are mapped through getActualItemType
						// here; getItemTypeArray maps both results later anyway.
						if (prefixLength == "System.Nullable".Length)
						{
							result[1] = Utils.getActualItemType(result[1]);
						}
					}
				}
				else if (prefixLength == "System.Collections.Generic".Length && (openPos = name.IndexOf('`', prefixLength)) > 0)
				{
					string arityText = name.Substring(openPos + 1);
					int typeParamCount = java.lang.Integer.parseInt(arityText);
					result = new string[typeParamCount + 1];
					result[0] = name.Substring(0, openPos);
				}
			}
			return result;
		}

		/// <summary>
		/// Returns an enumerator over the parts of a partial class or struct, and null for
		/// non-partial types or any other kind; callers use null to fall back to the type itself.
		/// </summary>
		public static IEnumerator getCodeTypeParts(CodeType codeType)
		{
			IEnumerator enumerator = null;
			if (codeType.Kind == vsCMElement.vsCMElementClass)
			{
				CodeClass2 codeClass = (CodeClass2) codeType;
				if (codeClass.DataTypeKind == vsCMDataTypeKind.vsCMDataTypeKindPartial)
				{
					enumerator = codeClass.Parts.GetEnumerator();
				}
			}
			else if (codeType.Kind == vsCMElement.vsCMElementStruct)
			{
				CodeStruct2 codeStruct = (CodeStruct2) codeType;
				if (codeStruct.DataTypeKind == vsCMDataTypeKind.vsCMDataTypeKindPartial)
				{
					enumerator = codeStruct.Parts.GetEnumerator();
				}
			}
			return enumerator;
		}
	}
}
