/*
 * Declares an MdEventListener for list changes. Each insert and delete has a call before it and a
 * call after it, each given the list, index and object. There are also whole-list and per-object
 * update notices.
 */
namespace com.valvirel.core.jdo.tools.workbench.model
{
	using System;
	
	[com.ms.vjsharp.cor.JavaInterface]
	[com.ms.vjsharp.cor.JavaInterfaces("1;com/valvirel/core/jdo/tools/workbench/model/MdEventListener;")]
	public interface MdListListener : com.valvirel.core.jdo.tools.workbench.model.MdEventListener
	{
		
		/// <summary>
		/// The before-insert and before-delete calls declare IllegalArgumentException for Java
		/// callers; the after calls and the update calls declare none.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/IllegalArgumentException;")]
		void  objectInserting(java.util.List list, System.Int32 index, System.Object o);
		
		void  objectInserted(java.util.List list, System.Int32 index, System.Object o);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/IllegalArgumentException;")]
		void  objectDeleting(java.util.List list, System.Int32 index, System.Object o);
		
		void  objectDeleted(java.util.List list, System.Int32 index, System.Object o);
		
		void  listUpdated(java.util.List list);
		
		/// <summary>
		/// Besides the list, index and object, this call carries an extra event object.
		/// </summary>
		void  objectUpdated(java.util.List list, System.Int32 index, System.Object o, System.Object @event);
		
		
	}
	
}
