/*
 * Describes a type used in code generation. It supplies imports and a name, plus template
 * directories and descriptions for both declaration and access. It also writes parameters into a
 * map, takes a GenField, and lists mapping fields for a GenField.
 */
namespace com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type
{
	using System;
	
	[com.ms.vjsharp.cor.JavaInterface]
	public interface GenType
	{
		
		java.util.List getImportStr();
		
		System.String getName();
		
		System.String getDeclareTemplateDir();
		
		System.String getAccessTemplateDir();
		
		System.String getDeclareTemplateDescr();
		
		System.String getAccessTemplateDescr();
		
		void  putParams(java.util.Map props);
		
		void  setGenField(com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField genField);
		
		java.util.List getMappingFields(com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField genField);
		
		
	}
	
}
