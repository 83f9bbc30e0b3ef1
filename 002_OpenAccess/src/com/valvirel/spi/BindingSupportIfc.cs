/*
 * Central factory for the runtime's exceptions, plus checks that classify exceptions already
 * caught. Builders return a RuntimeException instead of being void, so a call site can write throw
 * support.illegalArgument(msg) and the compiler sees that path end. throwNullArgumentException is
 * the only void builder, so a caller has no result to throw. The isOwn predicates sort a caught
 * Throwable into the same categories. getFailedObject reads a failed object back from an
 * exception; builders such as duplicateKey, concurrentUpdate and optimisticVerification accept
 * one.
 */
using System;
namespace com.valvirel.spi
{
	using RuntimeException = java.lang.RuntimeException;
	using Throwable = java.lang.Throwable;
	
	[CLSCompliant(false)]
	public interface BindingSupportIfc
	{
		RuntimeException noSuchElement(String msg);
		RuntimeException illegalArgument(String msg);
		RuntimeException security(String msg);
		RuntimeException runtime(String msg);
		/// <summary>
		/// Overloads with a Throwable keep one nested cause, and those with a Throwable array carry
		/// several, as lockNotGranted and one optimisticVerification overload do.
		/// </summary>
		RuntimeException runtime(String msg, Throwable e);
		RuntimeException unsupported(String m);
		RuntimeException unsupported();
		RuntimeException unsupportedOperation(String msg);
		RuntimeException indexOutOfBounds(String msg);
		RuntimeException arrayIndexOutOfBounds(String msg);
		/// <summary>
		/// This overload takes the offending index as an int instead of a message.
		/// </summary>
		RuntimeException arrayIndexOutOfBounds(int val);
		/// <summary>
		/// internal is a C# keyword, hence the @ prefix; the three overloads differ only in cause:
		/// one, several or none.
		/// </summary>
		RuntimeException @internal(String msg, Throwable cause);
		RuntimeException @internal(String msg, Throwable[] cause);
		RuntimeException @internal(String msg);
		RuntimeException objectNotFound(String msg);
		RuntimeException exception(String msg);
		RuntimeException exception(String msg, Throwable nested);
		RuntimeException exception(String msg, Throwable[] nested);
		RuntimeException exception(String msg, Throwable nested, Object failed);
		RuntimeException duplicateKey(String msg, Throwable nested, Object failed);
		RuntimeException lockNotGranted(String msg, Throwable[] nested, Object failed);
		RuntimeException license(String msg, Throwable t);
		RuntimeException databaseNotFound(String msg, Throwable t);
		/// <summary>
		/// This is the one member here that returns nothing.
		/// </summary>
		void throwNullArgumentException(String msg);
		RuntimeException fatal(String msg);
		RuntimeException fatal(String msg, Throwable t);
		RuntimeException concurrentUpdate(String msg, Object failed);
		RuntimeException optimisticVerification(String msg, Object failed);
		RuntimeException optimisticVerification(String msg, Throwable[] nested);
		RuntimeException fieldDetached();
		RuntimeException datastore(String msg, Throwable t);
		RuntimeException datastore(String msg);
		RuntimeException datastore(String msg, Object failed);
		RuntimeException datastore(String msg, Throwable[] nested);
		RuntimeException fatalDatastore(String msg, Throwable t);
		RuntimeException fatalDatastore(String msg);
		RuntimeException authentication(String msg, Throwable t);
		RuntimeException poolFull(String msg);
		RuntimeException nullElement(String msg);
		RuntimeException objectNotEnhanced(Object obj);
		RuntimeException transactionConflict(Object obj);
		RuntimeException transactionConflict(String msg, Object obj);
		RuntimeException notImplemented(String m);
		RuntimeException invalidOperation(String msg);
		RuntimeException invalidOperation(String msg, Object cause);
		RuntimeException invalidOperation(String msg, Throwable nested);
		RuntimeException invalidOperation(String msg, Throwable nested, Object cause);
		RuntimeException invalidOperation(String msg, Throwable[] nested);
		RuntimeException invalidObjectId(String msg, Throwable cause);
		RuntimeException query(String msg, Throwable cause);
		RuntimeException query(String msg);
		RuntimeException unaccessibleObject(String msg, Object cause);
		/// <summary>
		/// These classification predicates test whether a caught Throwable falls into one category,
		/// letting callers branch without naming concrete exception types.
		/// </summary>
		bool isOwnException(Throwable e);
		bool isOwnFatalUserException(Throwable e);
		bool isOwnFatalException(Throwable e);
		bool isOwnInternalException(Throwable t);
		bool isOwnDatastoreException(Throwable t);
		bool isOwnFatalDatastoreException(Throwable t);
		bool isOwnConcurrentUpdateException(Throwable t);
		bool isOwnObjectNotFoundException(Throwable t);
		bool isOwnUnsupportedException(Throwable t);
		bool isOwnInvalidObjectIdException(Throwable t);
		bool isOwnQueryException(Throwable t);
		bool isOwnOptimisticFailException(Throwable t);
		/// <summary>
		/// This takes java.lang.Exception, not Throwable, so an Error cannot be passed here.
		/// </summary>
		Object getFailedObject(java.lang.Exception e);
		/// <summary>
		/// The blob helpers work as follows: isBlob tests a value, and the duplicate pair converts
		/// a blob for offline use and back, with the second call given both the source and the
		/// target.
		/// </summary>
		bool isBlob(Object o);
		Object duplicateBlobToOffline(Object from);
		Object duplicateBlobFromOffline(Object from, Object to);
		/// <summary>
		/// Unwrapping and error checks on a caught Throwable, available before deciding whether to
		/// wrap it with one of the builders above.
		/// </summary>
		Throwable findCause(Throwable e);
		bool isOutOfMemoryError(Throwable t);
		bool isError(Throwable t);
	}
}
