/*
 * Declares an event that exposes only its children, as an object array.
 */
namespace javax.swing.@event
{
	using System;
	
	[com.ms.vjsharp.cor.JavaInterface]
	public interface TreeModelEvent
	{
		
		System.Object[] getChildren();
		
		
	}
	
}
