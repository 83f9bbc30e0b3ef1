/*
 * Declares a factory of RuntimeException instances, one group of methods per error category. It
 * also declares predicates that classify a Throwable, plus helpers for blobs and for finding
 * causes. Because the factory methods return the exception, a caller can write throw followed by
 * the call, and the compiler then treats that path as ending. throwNullArgumentException is the
 * only void member, so it cannot be used inside a throw expression.
 */
using System;
using java.lang;

namespace com.valvirel.spi
{
	using com.ms.vjsharp.cor;
	
	[JavaInterface]    [CLSCompliant(false)]
	public interface BindingSupportIfc
	{
		/// <summary>
		/// The overloads in each group differ only in the context they accept: a message, a nested
		/// Throwable or an array of them, and in some cases an object.
		/// </summary>
		RuntimeException noSuchElement(string msg);

		RuntimeException illegalArgument(string msg);

		RuntimeException security(string msg);

		RuntimeException runtime(string msg);

		RuntimeException runtime(string msg, Throwable e);

		RuntimeException unsupported(string m);

		RuntimeException unsupported();

		RuntimeException unsupportedOperation(string msg);

		RuntimeException indexOutOfBounds(string msg);

		RuntimeException arrayIndexOutOfBounds(string msg);

		/// <summary>
		/// This overload takes the offending index as an int instead of a message string.
		/// </summary>
		RuntimeException arrayIndexOutOfBounds(int val);

		/// <summary>
		/// The @ prefix escapes the C# keyword internal so it can serve as a method name; the three
		/// overloads take one cause, an array of causes, or none.
		/// </summary>
		RuntimeException @internal(string msg, Throwable cause);

		RuntimeException @internal(string msg, Throwable[] cause);

		RuntimeException @internal(string msg);

		RuntimeException objectNotFound(string msg);

		RuntimeException exception(string msg);

		RuntimeException exception(string msg, Throwable nested);

		RuntimeException exception(string msg, Throwable[] nested);

		/// <summary>
		/// The overloads with a parameter named failed attach an object to the error in addition to
		/// the message and the nested Throwable.
		/// </summary>
		RuntimeException exception(string msg, Throwable nested, object failed);

		RuntimeException duplicateKey(string msg, Throwable nested, object failed);

		/// <summary>
		/// lockNotGranted accepts only the array form of nested causes, not a single Throwable.
		/// </summary>
		RuntimeException lockNotGranted(string msg, Throwable[] nested, object failed);

		RuntimeException license(string msg, Throwable t);

		RuntimeException databaseNotFound(string msg, Throwable t);

		void throwNullArgumentException(string msg);

		RuntimeException fatal(string msg);

		RuntimeException fatal(string msg, Throwable t);

		RuntimeException concurrentUpdate(string msg, object failed);

		RuntimeException optimisticVerification(string msg, object failed);

		RuntimeException optimisticVerification(string msg, Throwable[] nested);

		/// <summary>
		/// fieldDetached and the parameterless unsupported build their exception from no caller
		/// data at all.
		/// </summary>
		RuntimeException fieldDetached();

		RuntimeException datastore(string msg, Throwable t);

		RuntimeException datastore(string msg);

		RuntimeException datastore(string msg, object failed);

		RuntimeException datastore(string msg, Throwable[] nested);

		RuntimeException fatalDatastore(string msg, Throwable t);

		RuntimeException fatalDatastore(string msg);

		RuntimeException authentication(string msg, Throwable t);

		RuntimeException poolFull(string msg);

		RuntimeException nullElement(string msg);

		/// <summary>
		/// objectNotEnhanced and the first transactionConflict overload take only an object and no
		/// message.
		/// </summary>
		RuntimeException objectNotEnhanced(object obj);

		RuntimeException transactionConflict(object obj);

		RuntimeException transactionConflict(string msg, object obj);

		RuntimeException notImplemented(string m);

		RuntimeException invalidOperation(string msg);

		RuntimeException invalidOperation(string msg, object cause);

		RuntimeException invalidOperation(string msg, Throwable nested);

		RuntimeException invalidOperation(string msg, Throwable nested, object cause);

		RuntimeException invalidOperation(string msg, Throwable[] nested);

		RuntimeException invalidObjectId(string msg, Throwable cause);

		RuntimeException query(string msg, Throwable cause);

		RuntimeException query(string msg);

		RuntimeException unaccessibleObject(string msg, object cause);

		/// <summary>
		/// The isOwn predicates each take a Throwable and return a bool; the ones that follow use
		/// Throwable t as their parameter name where the first uses e.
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
		/// Takes java.lang.Exception rather than Throwable, so an Error cannot be passed to it.
		/// </summary>
		object getFailedObject(java.lang.Exception e);

		bool isBlob(object o);

		/// <summary>
		/// duplicateBlobToOffline takes one object, while duplicateBlobFromOffline also takes a
		/// target; both return an object.
		/// </summary>
		object duplicateBlobToOffline(object from);

		object duplicateBlobFromOffline(object from, object to);

		/// <summary>
		/// Maps one Throwable to another, which the caller can then pass to isOutOfMemoryError or
		/// isError.
		/// </summary>
		Throwable findCause(Throwable e);

		bool isOutOfMemoryError(Throwable t);

		bool isError(Throwable t);
	}
}
