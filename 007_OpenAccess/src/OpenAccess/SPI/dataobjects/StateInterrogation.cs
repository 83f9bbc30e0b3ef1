/*
 * Declares state queries on an untyped object. The five flag queries return a java.lang.Boolean
 * reference rather than bool, so they can yield null. makeDirty returns a plain bool.
 */
namespace OpenAccess.SPI.dataobjects
{
	using System;
	using OpenAccess.RT;
	using com.ms.vjsharp.cor;
	
	[JavaInterface]    [CLSCompliant(false)]
	public interface StateInterrogation
	{
		java.lang.Boolean isPersistent(object pc);

		java.lang.Boolean isTransactional(object pc);

		java.lang.Boolean isDirty(object pc);

		java.lang.Boolean isNew(object pc);

		java.lang.Boolean isDeleted(object pc);

		PersistenceManager getPersistenceManager(object pc);

		object getObjectId(object pc);

		object getTransactionalObjectId(object pc);

		bool makeDirty(object pc, string fieldName);
	}
}
