/*
 * Describes one editable setting with current and default text, a read-only flag, a pick list, and
 * a flag for whether values must come from that list.
 */
namespace OpenAccess.Sdk.IDEMetaData
{
	using System;
	
	[com.ms.vjsharp.cor.JavaInterface]
	public interface IMdValue
	{
		
		System.String getDefText();
		
		void  setText(System.String str);
		
		System.Boolean isReadOnly();
		
		System.String getText();
		
		java.util.List getPickList();
		
		System.Boolean isOnlyFromPickList();
		
		
	}
	
}
