/*
 * Wraps one EnvDTE CodeElement and provides kind-based helpers over it: names, kind, language and
 * namespace, an image index, jumping to its source, and reading or adding attributes. Most helpers
 * switch on the element's Kind and cast to the matching code-model interface, so each cast relies
 * on the Kind it was chosen for. Attribute read and add accept class, struct, variable and
 * interface elements and throw AttributeGeneratorException for every other kind. The wrapped
 * element can be replaced through DteCodeElement, and every member reads the current value.
 */
using System;
using EnvDTE;

namespace ZenreTra.Sdk.Addin.Model
{
	using ZenreTra.Sdk.Addin.Exceptions;
	using System.Collections;


	/// <summary>
	/// Klasse die die ganzen Akttionen für die Daten enthält
	/// </summary>
	internal class VSCodeElement
	{
		EnvDTE.CodeElement codeElement;

		public VSCodeElement(EnvDTE.CodeElement theCodeElement)
		{
			DteCodeElement = theCodeElement;
		}


		/// <summary>
		/// The CodeType is cast to CodeElement, which throws InvalidCastException if the object
		/// does not expose that interface.
		/// </summary>
		public VSCodeElement(EnvDTE.CodeType codetype)
		{
			DteCodeElement = (EnvDTE.CodeElement)codetype;
		}


		public EnvDTE.CodeElement DteCodeElement
		{
			get
			{
				return codeElement;
			}

			set
			{
				codeElement = value;
			}
		}

		/// <summary>
		/// Kind, Name, FullName and Language read straight through and throw NullReferenceException
		/// when no element is set; IsCodeType and CodeType check for null first.
		/// </summary>
		public vsCMElement Kind{
			get
			{
				return codeElement.Kind;
			}
		}
		public string Name{
			get
			{
				return codeElement.Name;
			}
		}
		public string FullName
		{
			get
			{
				return codeElement.FullName;
			}
		}

		public string Language
		{
			get
			{
				return codeElement.Language;
			}
		}

		public bool IsCodeType
		{
			get
			{
				return (DteCodeElement != null && DteCodeElement.IsCodeType);
			}
		}

		/// <summary>
		/// Null both for a missing element and for one that is not a code type, such as a variable.
		/// </summary>
		public EnvDTE.CodeType CodeType
		{
			get
			{
				if (DteCodeElement != null && DteCodeElement.IsCodeType)
				{
					return (EnvDTE.CodeType)DteCodeElement;
				}
				else
				{
					return null;
				}
			}
		}
		/// <summary>
		/// For a class C in namespace A.B this gives "A.B". Elements that are not code types, or
		/// whose Namespace is null, give "".
		/// </summary>
		public string GetFullNameSpace(){
			string fullNameSpace = "";
			if (codeElement.IsCodeType)
			{
				CodeType codeType = (CodeType)codeElement;
				CodeNamespace theNamespace = codeType.Namespace;
				if (theNamespace != null)
				{
					fullNameSpace = theNamespace.FullName;
				}
			}
			return fullNameSpace;
		}
		/// <summary>
		/// Only variables have a parent here: the variable's Parent is returned when it is a code
		/// type, such as the class declaring a field. Every other kind, and a variable whose parent
		/// is not a type, gives null.
		/// </summary>
		public CodeType GetParentCodeTypeOfElement(){
			CodeType result = null;
			CodeElement ce1;
			vsCMElement theKind = codeElement.Kind;
			if(theKind == vsCMElement.vsCMElementVariable)
			{
				ce1 = (EnvDTE.CodeElement)((CodeVariable)codeElement).Parent;
				if (ce1.IsCodeType)
				{
					result = (EnvDTE.CodeType)ce1;
				}
			}
			return result;
		}

		/// <summary>
		/// Fixed index per kind, with 20 for any kind not listed; variable and parameter share 17.
		/// </summary>
		public int GetCodeElementImageIndex()
		{
			int result = 20;
			switch (codeElement.Kind)
			{
				case vsCMElement.vsCMElementNamespace:
					result = 9;
					break;
				case vsCMElement.vsCMElementClass:
					result = 10;
					break;
				case vsCMElement.vsCMElementInterface:
					result = 11;
					break;
				case vsCMElement.vsCMElementDelegate:
					result = 12;
					break;
				case vsCMElement.vsCMElementStruct:
					result = 13;
					break;
				case vsCMElement.vsCMElementEnum:
					result = 14;
					break;
				case vsCMElement.vsCMElementFunction:
					result = 15;
					break;
				case vsCMElement.vsCMElementProperty:
					result = 16;
					break;
				case vsCMElement.vsCMElementVariable:
					result = 17;
					break;
				case vsCMElement.vsCMElementParameter:
					result = 17;
					break;
			}
			return result;
		}

		/// <summary>
		/// Opens the element's file in code view, activates the window and moves the caret to the
		/// element's start without extending the selection. Every exception is swallowed, so the
		/// caller cannot tell whether it worked.
		/// </summary>
		public void ActivateSourceFile(){
			try
			{
				Window w;
				w = codeElement.ProjectItem.Open(Constants.vsViewKindCode);
				if (w != null)
				{
					w.Activate();
					TextPoint tp = codeElement.GetStartPoint(vsCMPart.vsCMPartWhole);
                    // The selection is taken from the document that the start point belongs to.
                    TextSelection ts = (TextSelection)tp.Parent.Selection;
					ts.MoveToPoint(tp, false);
				}
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// For partial classes and structs, attributes are collected from every part, because
		/// the element itself does not give the full set. Other kinds than class, struct, variable
		/// and interface throw.
		/// </summary>
		public IEnumerable GetAttributesOfCodeElement()
		{
			CodeElements attrs = null;			
			switch (codeElement.Kind)
			{
				case vsCMElement.vsCMElementClass:
					// Objects that do not implement CodeClass2 skip the parts loop and use this
					// element's own Attributes. For partial types the result is an ArrayList of
					// CodeAttribute gathered in Parts order rather than a CodeElements collection,
					// so callers should only enumerate it.
					if (codeElement is EnvDTE80.CodeClass2
						&& ((EnvDTE80.CodeClass2)codeElement).DataTypeKind == EnvDTE80.vsCMDataTypeKind.vsCMDataTypeKindPartial)
					{
						ArrayList u = new ArrayList();
						EnvDTE80.CodeClass2 ce2 = (EnvDTE80.CodeClass2)codeElement;
						foreach (CodeElement ce in ce2.Parts)
						{
							CodeType codeType = (CodeType)ce;
							foreach (CodeAttribute ca in codeType.Attributes)
							{
								u.Add(ca);
							}
						}
						return u;
					}
					attrs = ((CodeClass)codeElement).Attributes;
					break;

				case vsCMElement.vsCMElementStruct:
					if (codeElement is EnvDTE80.CodeStruct2
						&& ((EnvDTE80.CodeStruct2)codeElement).DataTypeKind == EnvDTE80.vsCMDataTypeKind.vsCMDataTypeKindPartial)
					{
						ArrayList u = new ArrayList();
						EnvDTE80.CodeStruct2 ce2 = (EnvDTE80.CodeStruct2)codeElement;
						foreach (CodeElement ce in ce2.Parts)
						{
							CodeType codeType = (CodeType)ce;
							foreach (CodeAttribute ca in codeType.Attributes)
							{
								u.Add(ca);
							}
						}
						return u;
					}

					attrs = ((CodeStruct)codeElement).Attributes;
					break;

				case vsCMElement.vsCMElementVariable:
					attrs = ((CodeVariable)codeElement).Attributes;
					break;
				case vsCMElement.vsCMElementInterface:
					attrs = ((CodeInterface)codeElement).Attributes;
					break;

				default:
					throw new AttributeGeneratorException("CodeElement not supported");
			}
			return attrs;
		}
		/// <summary>
		/// Unlike GetAttributesOfCodeElement, partial types get no special case here; AddAttribute
		/// is called on this element alone, with a null position, and its return value is passed
		/// back.
		/// </summary>
		public CodeAttribute AddAttribute(string attrKey, string attrValue)
		{
			CodeAttribute attr = null;
			object position = null;
			switch (codeElement.Kind)
			{
				case vsCMElement.vsCMElementClass:
					attr = ((CodeClass)codeElement).AddAttribute(attrKey,attrValue,position);
					break;
				case vsCMElement.vsCMElementVariable:
					attr = ((CodeVariable)codeElement).AddAttribute(attrKey,attrValue,position);
					break;
				case vsCMElement.vsCMElementStruct:
					attr = ((CodeStruct)codeElement).AddAttribute(attrKey,attrValue,position);
					break;
				case vsCMElement.vsCMElementInterface:
					attr = ((CodeInterface)codeElement).AddAttribute(attrKey,attrValue,position);
					break;

				default:
					throw new AttributeGeneratorException("CodeElement not supported");
			}
			return attr;
		}
		/// <summary>
		/// Only class, variable, interface and struct get a prefix when withTypeName is true, so
		/// class Foo gives "Class: Foo" or "Foo". Other listed kinds give the bare Name, while
		/// vsCMElementOther and unlisted kinds give FullName.
		/// </summary>
		public string GetCodeElementName(bool withTypeName)
		{
			string name = string.Empty;
			switch (codeElement.Kind)
			{
				case vsCMElement.vsCMElementOther:
					name = codeElement.FullName;
					break;
				case vsCMElement.vsCMElementClass:
					if (withTypeName)
					{
						name = "Class: ";
					}
					name += ((CodeClass)codeElement).Name;
					break;
				case vsCMElement.vsCMElementFunction:
					name =  ((CodeFunction)codeElement).Name;
					break;
				case vsCMElement.vsCMElementVariable:
					if (withTypeName)
					{
						name = "Variable: ";
					}
					name += ((CodeVariable)codeElement).Name;
					break;
				case vsCMElement.vsCMElementProperty:
					name =  ((CodeProperty)codeElement).Name;
					break;
				case vsCMElement.vsCMElementNamespace:
					name = ((CodeNamespace)codeElement).Name;
					break;
				case vsCMElement.vsCMElementParameter:
					name = ((CodeParameter)codeElement).Name;
					break;
				case vsCMElement.vsCMElementAttribute:
					name = codeElement.Name;
					break;
				case vsCMElement.vsCMElementInterface:
					if (withTypeName)
					{
						name = "Interface: ";
					}
					name += ((CodeInterface)codeElement).Name;
					break;
				case vsCMElement.vsCMElementDelegate:
					name =  ((CodeDelegate)codeElement).Name;
					break;
				case vsCMElement.vsCMElementEnum:
					name =  ((CodeEnum)codeElement).Name;
					break;
				case vsCMElement.vsCMElementStruct:
					if (withTypeName)
					{
						name = "Struct: ";
					}
					name += ((CodeStruct)codeElement).Name;
					break;
				case vsCMElement.vsCMElementUnion:
					name =  codeElement.Name;
					break;
				case vsCMElement.vsCMElementLocalDeclStmt:
					name =  codeElement.Name;
					break;
				case vsCMElement.vsCMElementFunctionInvokeStmt:
					name =  codeElement.Name;
					break;
				case vsCMElement.vsCMElementPropertySetStmt:
					name =  codeElement.Name;
					break;
				case vsCMElement.vsCMElementAssignmentStmt:
					name =  codeElement.Name;
					break;
				case vsCMElement.vsCMElementInheritsStmt:
					name =  codeElement.Name;
					break;
				case vsCMElement.vsCMElementImplementsStmt:
					name =  codeElement.Name;
					break;
				case vsCMElement.vsCMElementOptionStmt:
					name =  codeElement.Name;
					break;
				case vsCMElement.vsCMElementVBAttributeStmt:
					name =  codeElement.Name;
					break;
				case vsCMElement.vsCMElementVBAttributeGroup:
					name =  codeElement.Name;
					break;
				case vsCMElement.vsCMElementEventsDeclaration:
					name =  codeElement.Name;
					break;
				case vsCMElement.vsCMElementUDTDecl:
					name =  codeElement.Name;
					break;
				case vsCMElement.vsCMElementDeclareDecl:
					name =  codeElement.Name;
					break;
				case vsCMElement.vsCMElementDefineStmt:
					name =  codeElement.Name;
					break;
				case vsCMElement.vsCMElementTypeDef:
					name =  codeElement.Name;
					break;
				case vsCMElement.vsCMElementIncludeStmt:
					name =  codeElement.Name;
					break;
				case vsCMElement.vsCMElementUsingStmt:
					name =  codeElement.Name;
					break;
				case vsCMElement.vsCMElementMacro:
					name =  codeElement.Name;
					break;
				case vsCMElement.vsCMElementMap:
					name =  codeElement.Name;
					break;
				case vsCMElement.vsCMElementIDLImport:
					name =  codeElement.Name;
					break;
				case vsCMElement.vsCMElementIDLImportLib:
					name =  codeElement.Name;
					break;
				case vsCMElement.vsCMElementIDLCoClass:
					name =  codeElement.Name;
					break;
				case vsCMElement.vsCMElementIDLLibrary:
					name =  codeElement.Name;
					break;
				case vsCMElement.vsCMElementImportStmt:
					name =  codeElement.Name;
					break;
				case vsCMElement.vsCMElementMapEntry:
					name =  codeElement.Name;
					break;
				case vsCMElement.vsCMElementVCBase:
					name =  codeElement.Name;
					break;
				case vsCMElement.vsCMElementEvent:
					name =  codeElement.Name;
					break;
				case vsCMElement.vsCMElementModule:
					name =  codeElement.Name;
					break;
				default:
					name = codeElement.FullName;
					break;
			}
			return name;
		}
		/// <summary>
		/// A class gives its FullName, a variable gives the text of its declared type from
		/// CodeTypeRef.AsString, and every other kind gives "".
		/// </summary>
		public string GetTypeOfCodeElement(){
			string typeName = "";
			switch (codeElement.Kind)
			{
				case vsCMElement.vsCMElementClass:
					typeName = ((CodeClass)codeElement).FullName;
					break;
				case vsCMElement.vsCMElementVariable:
					CodeVariable tmpVariable = (CodeVariable)codeElement;
					CodeTypeRef tmpTypeRef = tmpVariable.Type;
					typeName = tmpTypeRef.AsString;
					break;
			}
			return typeName;
		}

	}
}
