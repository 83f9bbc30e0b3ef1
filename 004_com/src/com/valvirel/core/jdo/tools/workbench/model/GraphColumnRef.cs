/*
 * Describes a reference between a source and a destination GraphTable through separate source and
 * destination column arrays. It also carries a comment and a one-to-many flag.
 */
namespace com.valvirel.core.jdo.tools.workbench.model
{
	using System;
	
	[com.ms.vjsharp.cor.JavaInterface]
	public interface GraphColumnRef
	{
		
		com.valvirel.core.jdo.tools.workbench.model.GraphTable getSrcTable();
		
		com.valvirel.core.jdo.tools.workbench.model.GraphTable getDestTable();
		
		com.valvirel.core.jdo.tools.workbench.model.GraphColumn[] getSrcColumns();
		
		com.valvirel.core.jdo.tools.workbench.model.GraphColumn[] getDestColumns();
		
		System.String getComment();
		
		System.Boolean isOneToMany();
		
		
	}
	
}
