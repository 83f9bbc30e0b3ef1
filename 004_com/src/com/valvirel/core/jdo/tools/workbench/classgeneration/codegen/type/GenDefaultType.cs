/*
 * Describes a single field type for code generation, built from a Class, a type-name string, or
 * any other object whose runtime type is used. From the full name it derives a short name for
 * generated code and an import string. The import is dropped when the name has no qualifier or is
 * one of a few system types. Java language names, primitive names and primitive arrays get a '$'
 * prefix that getName resolves through the template extra mapping. putParams hands the resolved
 * name and an array flag to the field templates named in the constructor.
 */
namespace com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type
{
	using System;
	using OpenAccess.Sdk.Template;
	
	//----------------------
	// <generated_from name="workbench/classgeneration/codegen/type/GenDefaultType.java"/>
	//-----------------------
	public class GenDefaultType:GenTypeBase, GenMapper
	{
		private OpenAccess.Reflect.Class aClass;
		private System.String fullName;
		private System.String importStr;
		private System.String name;
		private bool isArray;
		/// <summary>
		/// Only the Class and other-object cases set aClass; a string argument leaves getTypeClass
		/// returning null.
		/// </summary>
		public GenDefaultType(System.Object o)
		{
			declareTemplateDir = "templates/classgen/fields/field/declaration/";
			accessTemplateDir = "templates/classgen/fields/field/access/";
			declareTemplateDescr = "Building the field declaration";
			accessTemplateDescr = "Building the field access methods";
			if (o is OpenAccess.Reflect.Class)
			{
				setClass((OpenAccess.Reflect.Class) o);
			}
			else if (o is System.String)
			{
				setString(o.ToString());
			}
			else
			{
				setClass(com.valvirel.core.util.classhelper.ClassHelper.@get().FromClass(java.lang.Class.FromType(o.GetType())));
			}
		}
		
		/// <summary>
		/// importStr stays the full name unless the short name already equals it or the type is
		/// decimal, DateTime, Byte or Guid.
		/// </summary>
		private void  setClass(OpenAccess.Reflect.Class aClass)
		{
			this.aClass = aClass;
			fullName = aClass.getName();
			importStr = fullName;
			name = com.valvirel.core.jdo.tools.workbench.model.MdUtils.getClass(importStr);
			if (name.Equals(importStr))
			{
				importStr = null;
			}
			if (aClass.Equals(OpenAccess.RT.ClassHelper.FromClass(java.lang.Class.FromType(typeof(decimal)))))
			{
				importStr = null;
			}
			else if (aClass.Equals(OpenAccess.RT.ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.DateTime)))))
			{
				importStr = null;
			}
			else if (aClass.Equals(OpenAccess.RT.ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.Byte)))))
			{
				importStr = null;
			}
			else if (aClass.Equals(OpenAccess.RT.ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.Guid)))))
			{
				importStr = null;
			}
			
			if (fullName.StartsWith("java.lang."))
			{
				name = "$"+name;
			}
			else if (fullName.Equals("byte") || fullName.Equals("short") || fullName.Equals("char") || fullName.Equals("int") || fullName.Equals("long") || fullName.Equals("float") || fullName.Equals("double") || fullName.Equals("boolean"))
			{
				name = "$"+name;
			}
			else if (fullName.Equals("byte[]") || fullName.Equals("short[]") || fullName.Equals("char[]") || fullName.Equals("int[]") || fullName.Equals("long[]") || fullName.Equals("float[]") || fullName.Equals("double[]") || fullName.Equals("boolean[]"))
			{
				// For a primitive array the two-character [] suffix is cut, so a short name int[]
				// becomes $int and isArray is set.
				name = "$"+name.Substring(0, (name.Length - 2) - (0));
				isArray = true;
			}
		}
		
		/// <summary>
		/// Applies the same rules as setClass to a type name, and also drops the import for a bare
		/// Guid.
		/// </summary>
		private void  setString(System.String str)
		{
			fullName = str;
			importStr = fullName;
			name = com.valvirel.core.jdo.tools.workbench.model.MdUtils.getClass(importStr);
			if (name.Equals(importStr))
				importStr = null;
			if (str.Equals("System.Decimal"))
			{
				importStr = null;
			}
			else if (str.Equals("System.DateTime"))
			{
				importStr = null;
			}
			else if (str.Equals("System.Byte"))
			{
				importStr = null;
			}
			else if (str.Equals("System.Guid") || str.Equals("Guid"))
			{
				importStr = null;
			}
			if (fullName.StartsWith("java.lang."))
			{
				name = "$"+name;
			}
			else if (fullName.Equals("byte") || fullName.Equals("short") || fullName.Equals("char") || fullName.Equals("int") || fullName.Equals("long") || fullName.Equals("float") || fullName.Equals("double") || fullName.Equals("boolean"))
			{
				name = "$"+name;
			}
			else if (fullName.Equals("byte[]") || fullName.Equals("short[]") || fullName.Equals("char[]") || fullName.Equals("int[]") || fullName.Equals("long[]") || fullName.Equals("float[]") || fullName.Equals("double[]") || fullName.Equals("boolean[]"))
			{
				name = "$"+name.Substring(0, (name.Length - 2) - (0));
				isArray = true;
			}
		}
		
		public virtual OpenAccess.Reflect.Class getTypeClass()
		{
			return aClass;
		}
		
		public virtual System.String getFullName()
		{
			return fullName;
		}
		
		override public java.util.List getImportStr()
		{
			return Utils.singletonList(importStr);
		}
		
		/// <summary>
		/// A '$' name is looked up without its prefix in the template extra mapping; when that
		/// mapping has no string for it, the '$' name itself is returned.
		/// </summary>
		override public System.String getName()
		{
			if (name.StartsWith("$"))
			{
				System.String mapping = ((java.util.Hashtable) OpenAccess.Sdk.Template.TemplateUtils.getExtraMapping(null)).get(name.Substring(1)) as System.String;
				if (mapping != null)
				{
					return mapping;
				}
			}
			return name;
		}
		
		/// <summary>
		/// Sets fieldType to the resolved name and isArrayType to whether the type was a primitive
		/// array.
		/// </summary>
		override public void  putParams(java.util.Map props)
		{
			props.put("fieldType", getName());
			props.put("isArrayType", new java.lang.Boolean(isArray));
		}

		override public java.util.List getMappingFields(GenField genField)
		{
			return Utils.singletonList(this);
		}
		
		public virtual void  setName(System.String name)
		{
			this.name = name;
		}
		
		override public System.String ToString()
		{
			return getName();
		}
		
		public virtual System.String getMappingDescr()
		{
			return getName();
		}
		
		/// <summary>
		/// Unlike getMappingDescr, returns the stored name without resolving a '$' prefix.
		/// </summary>
		public virtual System.String getMappingShortDescr()
		{
			return name;
		}
	}
}
