/*
 * Declares callbacks for an owner of MdColumn objects, called when a column's empty state or type
 * changes, and exposes a driver name.
 */
namespace com.valvirel.core.jdo.tools.workbench.model
{
	using System;
	
	[com.ms.vjsharp.cor.JavaInterface]
	public interface MdColumnOwner
	{
		
		void  columnEmptyChanged(com.valvirel.core.jdo.tools.workbench.model.MdColumn col);
		
		void  columnTypeChanged(com.valvirel.core.jdo.tools.workbench.model.MdColumn col);
		
		System.String getDriverName();
		
		
	}
	
}
