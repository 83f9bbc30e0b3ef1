/*
 * Describes a column in a graph view: its owning GraphTable, name, SQL DDL text, comment and
 * primary key flag.
 */
namespace com.valvirel.core.jdo.tools.workbench.model
{
	using System;
	
	[com.ms.vjsharp.cor.JavaInterface]
	public interface GraphColumn
	{
		
		com.valvirel.core.jdo.tools.workbench.model.GraphTable getTable();
		
		System.String getColumnName();
		
		System.String getSqlDDL();
		
		System.String getComment();
		
		System.Boolean isPrimaryKey();
		
		
	}
	
}
