/*
 * Answers lifecycle questions about any object and returns its manager and ids. The five state
 * queries return java.lang.Boolean, a reference type, which leaves room for a null answer, unlike
 * makeDirty's plain bool.
 */
using System;
namespace OpenAccess.SPI.dataobjects
{
	using PersistenceManager = OpenAccess.RT.PersistenceManager;
	
	[CLSCompliant(false)]
	public interface StateInterrogation
	{
		java.lang.Boolean isPersistent(Object pc);
		java.lang.Boolean isTransactional(Object pc);
		java.lang.Boolean isDirty(Object pc);
		java.lang.Boolean isNew(Object pc);
		java.lang.Boolean isDeleted(Object pc);
		PersistenceManager getPersistenceManager(Object pc);
		System.Object getObjectId(Object pc);
		System.Object getTransactionalObjectId(Object pc);
		bool makeDirty(Object pc, String fieldName);
	}
}
