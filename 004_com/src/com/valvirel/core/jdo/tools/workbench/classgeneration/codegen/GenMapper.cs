/*
 * Declares a mapping that offers a full and a short text description.
 */
namespace com.valvirel.core.jdo.tools.workbench.classgeneration.codegen
{
	using System;
	
	[com.ms.vjsharp.cor.JavaInterface]
	public interface GenMapper
	{
		
		System.String getMappingDescr();
		
		System.String getMappingShortDescr();
		
		
	}
	
}
