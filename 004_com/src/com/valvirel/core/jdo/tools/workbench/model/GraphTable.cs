/*
 * Describes a table in a graph view: its name, comment, primary key columns, all columns,
 * GraphColumnRef references, and a do-not-create flag.
 */
namespace com.valvirel.core.jdo.tools.workbench.model
{
	using System;
	
	[com.ms.vjsharp.cor.JavaInterface]
	public interface GraphTable
	{
		
		System.String getName();
		
		System.String getComment();
		
		com.valvirel.core.jdo.tools.workbench.model.GraphColumn[] getPkCols();
		
		com.valvirel.core.jdo.tools.workbench.model.GraphColumn[] getCols();
		
		com.valvirel.core.jdo.tools.workbench.model.GraphColumnRef[] getRefs();
		
		System.Boolean isDoNotCreate();
		
		
	}
	
}
