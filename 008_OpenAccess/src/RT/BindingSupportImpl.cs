/*
 * Connects a shared SPI contract to this runtime's own exception and blob types through one
 * instance reached by Instance. Most methods build and return a RuntimeException and leave the
 * throw to the caller. Many messages first pass through WashJava, which strips every "java.lang."
 * prefix. Whether a failure can be retried is carried by setCanRetry and the Failure reason. The
 * isOwn... predicates later sort exceptions by those same two values, so a factory and its
 * predicate must agree on both. The blob helpers convert between AbstractBlob implementations and
 * OfflineBlob copies so blob content can travel detached from a persistence manager.
 */
using System;
using java.lang;
using OpenAccess.Exceptions;
using OpenAccess.RT.Offline;
using OpenAccess.SPI.dataobjects;
using InvalidOperationException = OpenAccess.Exceptions.InvalidOperationException;

namespace OpenAccess.RT
{
	[CLSCompliant(false)]
	public class BindingSupportImpl : com.valvirel.spi.BindingSupportIfc
	{
		/// <summary>
		/// Created when the type initializes; the private constructor below keeps this the only
		/// instance.
		/// </summary>
		private static com.valvirel.spi.BindingSupportIfc theInstance = new BindingSupportImpl();

		private BindingSupportImpl()
		{
		}

		public static com.valvirel.spi.BindingSupportIfc Instance
		{
			get { return theInstance; }
		}

		public bool isBlob(object obj)
		{
			return (obj is AbstractBlob);
		}

		/// <summary>
		/// Null in gives null out. Otherwise the content is copied into a fresh OfflineBlob with
		/// FillFrom, and the result is whatever the source's Duplicate returns for that filled
		/// copy.
		/// </summary>
		public object duplicateBlobToOffline(object from)
		{
			if (from == null) return null;
			AbstractBlob fromB = (AbstractBlob) from;
			OfflineBlob toB = new OfflineBlob();
			toB.FillFrom(fromB);
			return fromB.Duplicate(toB, false);
		}

		/// <summary>
		/// Requires that the implementation behind from is an OfflineBlob and that to is an
		/// ExtendedPersistenceManager; either cast fails otherwise. A new Blob bound to that
		/// manager is filled with FillTo. A null from returns null without using to.
		/// </summary>
		public object duplicateBlobFromOffline(object from, object to)
		{
			Blob toB = null;
			if (from != null)
			{
				AbstractBlob fromB = (AbstractBlob) from;
				OfflineBlob fromB2 = (OfflineBlob) (object) fromB.GetImplementation();
				toB = new Blob((com.valvirel.spi.ExtendedPersistenceManager) to);
				fromB2.FillTo(toB);
			}
			return toB;
		}

		/// <summary>
		/// Tags the exception with the DetachedObject failure and records the object id from
		/// getOID, which is null when cause is not PersistenceCapable.
		/// </summary>
		public java.lang.RuntimeException unaccessibleObject(String msg, object cause)
		{
			msg = WashJava(msg);
			return new PersistenceException(msg, OpenAccessException.Failure.DetachedObject).setFailed(getOID(cause));
		}

		public java.lang.RuntimeException invalidOperation(String msg)
		{
			return new InvalidOperationException(msg);
		}

		public java.lang.RuntimeException invalidOperation(String msg, object cause)
		{
			return new InvalidOperationException(msg);
		}

		public java.lang.RuntimeException invalidOperation(String msg, Throwable nested)
		{
			return new InvalidOperationException(msg);
		}

		public java.lang.RuntimeException invalidOperation(String msg, Throwable nested, object cause)
		{
			return new InvalidOperationException(msg);
		}

		public java.lang.RuntimeException invalidOperation(String msg, Throwable[] nested)
		{
			return new InvalidOperationException(msg);
		}

		/// <summary>
		/// Unlike the other members, this one throws directly, as a System.ArgumentException.
		/// </summary>
		public void throwNullArgumentException(String msg)
		{
			throw new ArgumentException(msg);
		}


		public java.lang.RuntimeException notImplemented(String m)
		{
			return new UnsupportedException("Not implemented: " + m);
		}

		/// <summary>
		/// The conflicting object's id from getOID is attached, so handlers can tell which instance
		/// collided.
		/// </summary>
		public java.lang.RuntimeException transactionConflict(String msg, object obj)
		{
			msg = WashJava(msg);
			IObjectId oid = (IObjectId) getOID(obj);
			return new TransactionException(msg, (System.Exception) null, OpenAccessException.Failure.TransactionConflict).setFailed(oid);
		}

		public java.lang.RuntimeException transactionConflict(object obj)
		{
			return transactionConflict("Object conflicts with other transaction.", obj);
		}

		/// <summary>
		/// Example: an instance of Shop.Order gives "Class Shop.Order is not declared [Persistent]
		/// or not enhanced."; a null gives "Class of passed object is not declared ...".
		/// </summary>
		public java.lang.RuntimeException objectNotEnhanced(object o)
		{
			string clz = (o == null) ? "Class of passed object" : ("Class " + o.GetType().FullName);
			string msg = clz + " is not declared [Persistent] or not enhanced.";
			return new ObjectNotEnhancedException(msg);
		}


		public java.lang.RuntimeException unsupported(string m)
		{
			return new UnsupportedException("Unsupported Operation: " + m);
		}

		/// <summary>
		/// Yields the message "Unsupported Operation: " with nothing after it.
		/// </summary>
		public java.lang.RuntimeException unsupported()
		{
			return unsupported("");
		}

		/// <summary>
		/// Washing again in the two-argument overload changes nothing, because the first pass
		/// already removed every "java.lang." occurrence.
		/// </summary>
		public java.lang.RuntimeException runtime(String msg)
		{
			msg = WashJava(msg);
			return runtime(msg, null);
		}

		/// <summary>
		/// A Runtime reason combined with CanRetry false is exactly the combination
		/// isOwnFatalUserException recognises.
		/// </summary>
		public java.lang.RuntimeException runtime(String msg, Throwable cause)
		{
			msg = WashJava(msg);
			return new OpenAccessException(msg, cause, OpenAccessException.Failure.Runtime).setCanRetry(false);
		}

		/// <summary>
		/// The Internal reason is what isOwnInternalException tests for.
		/// </summary>
		public java.lang.RuntimeException @internal(String msg, Throwable cause)
		{
			msg = WashJava(msg);
			return new OpenAccessException(msg, cause, OpenAccessException.Failure.Internal).setCanRetry(false);
		}

		/// <summary>
		/// When a cause is given, its string form is appended directly to the message with no
		/// separator, e.g. "connect failed" followed by the cause's text. CanRetry false makes
		/// isOwnFatalDatastoreException match. The datastore overloads reuse this method and then
		/// set the flag to true.
		/// </summary>
		public java.lang.RuntimeException fatalDatastore(String msg, Throwable cause)
		{
			msg = WashJava(msg);
			DataStoreException ex;
			if (cause == null)
			{
				ex = new DataStoreException(msg, OpenAccessException.Failure.Runtime);
			}
			else
			{
				ex = new DataStoreException(msg + cause, cause, OpenAccessException.Failure.Runtime);
			}
			return ex.setCanRetry(false);
		}

		/// <summary>
		/// Takes the enhanced object's id and turns it into an IObjectId by parsing its ToString
		/// form against the object's runtime type. Anything that is not PersistenceCapable, null
		/// included, yields null.
		/// </summary>
		private static IObjectId getOID(object o)
		{
			PersistenceCapable pc = o as PersistenceCapable;
			if (pc != null)
			{
				String idString = pc.OpenAccessEnhancedGetObjectId().ToString();
				return Database.ParseObjectId(o.GetType(), idString);
			}
			return null;
		}

		/// <summary>
		/// Explicit interface members like this one are callable only through a BindingSupportIfc
		/// reference. Several of them return standard java.lang or java.util exceptions instead of
		/// this runtime's types.
		/// </summary>
		RuntimeException com.valvirel.spi.BindingSupportIfc.noSuchElement(String msg)
		{
			return new java.util.NoSuchElementException(msg);
		}

		RuntimeException com.valvirel.spi.BindingSupportIfc.illegalArgument(String msg)
		{
			return new java.lang.IllegalArgumentException(msg);
		}

		RuntimeException com.valvirel.spi.BindingSupportIfc.security(String msg)
		{
			return new java.lang.SecurityException(msg);
		}

		RuntimeException com.valvirel.spi.BindingSupportIfc.unsupportedOperation(String msg)
		{
			return new java.lang.UnsupportedOperationException(msg);
		}

		RuntimeException com.valvirel.spi.BindingSupportIfc.indexOutOfBounds(String msg)
		{
			return new java.lang.IndexOutOfBoundsException(msg);
		}

		RuntimeException com.valvirel.spi.BindingSupportIfc.arrayIndexOutOfBounds(String msg)
		{
			return new java.lang.ArrayIndexOutOfBoundsException(msg);
		}

		RuntimeException com.valvirel.spi.BindingSupportIfc.arrayIndexOutOfBounds(int val)
		{
			return new java.lang.ArrayIndexOutOfBoundsException(val);
		}

		RuntimeException com.valvirel.spi.BindingSupportIfc.@internal(String msg, Throwable[] cause)
		{
			return @internal(msg, null);
		}

		RuntimeException com.valvirel.spi.BindingSupportIfc.@internal(String msg)
		{
			return @internal(msg, null);
		}

		RuntimeException com.valvirel.spi.BindingSupportIfc.objectNotFound(String msg)
		{
			return new NoSuchObjectException(msg, null);
		}

		public RuntimeException exception(String msg)
		{
			return new OpenAccessException(msg, true);
		}


		public RuntimeException exception(String msg, Throwable nested)
		{
			return new OpenAccessException(msg, nested, OpenAccessException.Failure.Runtime);
		}

		public RuntimeException exception(String msg, Throwable[] nested)
		{
			return new OpenAccessException(msg, nested, OpenAccessException.Failure.Runtime);
		}

		public RuntimeException exception(String msg, Throwable nested, object failed)
		{
			return new OpenAccessException(msg, nested, OpenAccessException.Failure.Runtime);
		}

		RuntimeException com.valvirel.spi.BindingSupportIfc.duplicateKey(String msg, Throwable nested, object failed)
		{
			return new DuplicateKeyException(msg, failed, null, nested);
		}

		RuntimeException com.valvirel.spi.BindingSupportIfc.lockNotGranted(String msg, Throwable[] nested, object failed)
		{
			return new LockNotGrantedException(msg, true);
		}

		/// <summary>
		/// The cast holds because exception always constructs an OpenAccessException. Only the
		/// retry flag is changed, to false.
		/// </summary>
		RuntimeException com.valvirel.spi.BindingSupportIfc.fatal(String msg)
		{
			msg = WashJava(msg);
			return ((OpenAccessException) exception(msg)).setCanRetry(false);
		}

		RuntimeException com.valvirel.spi.BindingSupportIfc.fatal(String msg, Throwable t)
		{
			msg = WashJava(msg);
			return ((OpenAccessException) exception(msg, t)).setCanRetry(false);
		}

		/// <summary>
		/// The cast to the interface is needed because optimisticVerification is implemented
		/// explicitly and cannot be called by name on the class itself.
		/// </summary>
		RuntimeException com.valvirel.spi.BindingSupportIfc.concurrentUpdate(String msg, object failed)
		{
			return ((com.valvirel.spi.BindingSupportIfc) this).optimisticVerification(msg, failed);
		}

		RuntimeException com.valvirel.spi.BindingSupportIfc.optimisticVerification(String msg, object failed)
		{
			msg = WashJava(msg);
			OpenAccessException ex = new OptimisticVerificationException(msg);
			return ex;
		}

		RuntimeException com.valvirel.spi.BindingSupportIfc.optimisticVerification(String msg, Throwable[] nested)
		{
			msg = WashJava(msg);
			OpenAccessException ex = new OptimisticVerificationException(msg);
			return ex;
		}

		RuntimeException com.valvirel.spi.BindingSupportIfc.fieldDetached()
		{
			return exception("field detached");
		}

		/// <summary>
		/// Builds the same DataStoreException as fatalDatastore but marks it retryable, so
		/// isOwnDatastoreException matches it and isOwnFatalDatastoreException does not.
		/// </summary>
		RuntimeException com.valvirel.spi.BindingSupportIfc.datastore(String msg, Throwable t)
		{
			return ((OpenAccessException) fatalDatastore(msg, t)).setCanRetry(true);
		}

		RuntimeException com.valvirel.spi.BindingSupportIfc.datastore(String msg)
		{
			return ((OpenAccessException) fatalDatastore(msg, null)).setCanRetry(true);
		}

		RuntimeException com.valvirel.spi.BindingSupportIfc.datastore(String msg, object failed)
		{
			return ((OpenAccessException) fatalDatastore(msg, null)).setCanRetry(true);
		}

		RuntimeException com.valvirel.spi.BindingSupportIfc.datastore(String msg, Throwable[] nested)
		{
			return ((OpenAccessException) fatalDatastore(msg, null)).setCanRetry(true);
		}

		RuntimeException com.valvirel.spi.BindingSupportIfc.fatalDatastore(String msg)
		{
			return fatalDatastore(msg, null);
		}

		RuntimeException com.valvirel.spi.BindingSupportIfc.authentication(String msg, Throwable t)
		{
			return new AuthorizationException(msg, t, OpenAccessException.Failure.Runtime);
		}

		RuntimeException com.valvirel.spi.BindingSupportIfc.databaseNotFound(String msg, Throwable t)
		{
			return new DatabaseNotFoundException(msg, t, null);
		}

		RuntimeException com.valvirel.spi.BindingSupportIfc.license(String msg, Throwable t)
		{
			return new LicensingException(msg, t, OpenAccessException.Failure.LicensingNotValid);
		}

		RuntimeException com.valvirel.spi.BindingSupportIfc.poolFull(String msg)
		{
			return exception("pool full");
		}

		RuntimeException com.valvirel.spi.BindingSupportIfc.nullElement(String msg)
		{
			return exception("null element");
		}

		RuntimeException com.valvirel.spi.BindingSupportIfc.invalidOperation(String msg, Throwable cause)
		{
			return invalidOperation(msg);
		}

		RuntimeException com.valvirel.spi.BindingSupportIfc.invalidObjectId(String msg, Throwable cause)
		{
			msg = WashJava(msg);
			return new InvalidObjectIdException(msg);
		}

		public RuntimeException query(String msg, Throwable cause)
		{
			msg = WashJava(msg);
			return new QueryException(msg, cause, OpenAccessException.Failure.Runtime);
		}

		public RuntimeException query(String msg)
		{
			return query(msg, null);
		}

		/// <summary>
		/// The predicates below classify by runtime type and, for OpenAccessException, by CanRetry
		/// and Reason. Any exception outside this runtime's hierarchy yields false.
		/// </summary>
		bool com.valvirel.spi.BindingSupportIfc.isOwnException(Throwable e)
		{
			return e is OpenAccessException;
		}

		/// <summary>
		/// True only for non-retryable exceptions whose reason is Runtime, such as those from
		/// runtime(...).
		/// </summary>
		bool com.valvirel.spi.BindingSupportIfc.isOwnFatalUserException(Throwable e)
		{
			if (!(e is OpenAccessException)) return false;
			return (!((OpenAccessException) e).CanRetry &&
			        ((OpenAccessException) e).Reason == OpenAccessException.Failure.Runtime);
		}

		bool com.valvirel.spi.BindingSupportIfc.isOwnFatalException(Throwable e)
		{
			if (!(e is OpenAccessException)) return false;
			return !((OpenAccessException) e).CanRetry;
		}

		bool com.valvirel.spi.BindingSupportIfc.isOwnInternalException(Throwable e)
		{
			if (!(e is OpenAccessException)) return false;
			return ((OpenAccessException) e).Reason == OpenAccessException.Failure.Internal;
		}

		/// <summary>
		/// This predicate and the next split DataStoreException by CanRetry, so each instance
		/// matches exactly one of them.
		/// </summary>
		bool com.valvirel.spi.BindingSupportIfc.isOwnDatastoreException(Throwable e)
		{
			return (e is DataStoreException) && ((DataStoreException) e).CanRetry;
		}

		bool com.valvirel.spi.BindingSupportIfc.isOwnFatalDatastoreException(Throwable e)
		{
			return (e is DataStoreException) && (!((DataStoreException) e).CanRetry);
		}

		bool com.valvirel.spi.BindingSupportIfc.isOwnConcurrentUpdateException(Throwable e)
		{
			return e is OptimisticVerificationException;
		}

		bool com.valvirel.spi.BindingSupportIfc.isOwnObjectNotFoundException(Throwable e)
		{
			return e is NoSuchObjectException;
		}

		bool com.valvirel.spi.BindingSupportIfc.isOwnUnsupportedException(Throwable e)
		{
			return e is UnsupportedException;
		}

		bool com.valvirel.spi.BindingSupportIfc.isOwnInvalidObjectIdException(Throwable e)
		{
			return e is InvalidObjectIdException;
		}

		bool com.valvirel.spi.BindingSupportIfc.isOwnQueryException(Throwable e)
		{
			return e is QueryException;
		}

		bool com.valvirel.spi.BindingSupportIfc.isOwnOptimisticFailException(Throwable e)
		{
			return e is OptimisticVerificationException;
		}

		/// <summary>
		/// Expects e to be an OpenAccessException; for any other type the cast throws.
		/// </summary>
		object com.valvirel.spi.BindingSupportIfc.getFailedObject(java.lang.Exception e)
		{
			return ((OpenAccessException) (object) e).FailedObject;
		}

		/// <summary>
		/// Recursively unwraps InvocationTargetException until it reaches a different type or a
		/// wrapper with no target. For example, a wrapper around a wrapper around X returns X.
		/// </summary>
		public Throwable findCause(Throwable e)
		{
			if (e is java.lang.reflect.InvocationTargetException)
			{
				Throwable cause = ((java.lang.reflect.InvocationTargetException) e).getTargetException();
				if (cause != null)
					return findCause(cause);
			}
			return e;
		}

		public bool isOutOfMemoryError(Throwable t)
		{
			return (t is OutOfMemoryError);
		}

		public bool isError(Throwable t)
		{
			return (t is Error);
		}

		/// <summary>
		/// Null and empty strings are returned unchanged. For example,
		/// "java.lang.NullPointerException: x" becomes "NullPointerException: x".
		/// </summary>
		private String WashJava(String msg)
		{
			if (msg != null && msg.Length > 0)
			{
				return msg.Replace("java.lang.", "");
			}
			return msg;
		}
	}
}
