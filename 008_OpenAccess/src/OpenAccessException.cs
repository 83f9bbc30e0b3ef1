/*
 * Defines the exception hierarchy for persistence failures. The root OpenAccessException carries a
 * Failure code, a retry hint, an optional backend error, an optional failed object id and an array
 * of nested exceptions; the subclasses are grouped by licensing, security, data store,
 * transaction, persistence, concurrency and programming errors. Most subclass constructors pick a
 * fixed Failure and forward to one root constructor, sometimes attaching a backend error with
 * setNative or a failed id with setFailed. The set* methods return the same instance, so calls can
 * be chained after construction. Serialization writes each root field under a fixed key with a
 * version byte, every subclass passes its SerializationInfo up to the root to read back, and
 * subclasses with extra fields add and read their own keys.
 */
using System;
using System.ComponentModel;

namespace OpenAccess
{
	using OpenAccess.Exceptions;
	using OpenAccess.SPI.Util;

	#region OpenAccessException

	/// <summary>
	/// Root of the hierarchy, with defaults Failure.Runtime and CanRetry true; each constructor
	/// changes only the fields it takes. GetObjectData and the protected constructor below define
	/// its stored form.
	/// </summary>
	[CLSCompliant(false)]
	[Serializable()]
	public class OpenAccessException : java.lang.RuntimeException, System.Runtime.Serialization.ISerializable
	{
		/// <summary>
		/// Negative codes stored in reason and exposed through Reason. The more specific subclasses
		/// fix one in their constructor, while the root and the generic subclasses take it from the
		/// caller.
		/// </summary>
		public enum Failure
		{
			/// <summary>
			/// A programming error, programming problem or other unspecified error caused an error.
			/// If this error is not the only reported error refer to the innerExceptions for detail.
			/// </summary>
			Runtime = -100001,
			/// <summary>
			/// A parse error when parsing data (Queries, metadata information) was reported by the OpenAccess.NET Runtime.
			/// </summary>
			Parse = -100002,
			/// <summary>
			/// An unsupported feature was requested.
			/// </summary>
			Unsupported = -100003,
			/// <summary>
			/// An invalid operation was attempted.
			/// </summary>
			InvalidOperation = -100004,
			/// <summary>
			/// Indicates a transaction failed, this is not true unless OpenAccessException.CanRetry() returns false.
			/// </summary>
			TransactionConflict = -100005,
			DetachedObject = -100010,
			/// <summary>
			/// ObjectNotEnhancedException always reports this value.
			/// </summary>
			ObjectNotEnhanced = -100012,
			/// <summary>
			/// ObjectNotPersistentException always reports this value.
			/// </summary>
			ObjectNotPersistent = -100013,
			/// <summary>
			/// DatabaseNotOpenedException always reports this value.
			/// </summary>
			DatabaseIsClosed = -2008,
			/// <summary>
			/// NoSuchObjectException always reports this value.
			/// </summary>
			NoSuchObject = -2017,
			/// <summary>
			/// InvalidObjectIdException always reports this value.
			/// </summary>
			InvalidObjectId = -2023,
			/// <summary>
			/// DuplicateKeyException always reports this value.
			/// </summary>
			DuplicateKey = -2028,
			/// <summary>
			/// ObjectConversionException always reports this value.
			/// </summary>
			CannotConvertObject = -2029,
			/// <summary>
			/// DatabaseNotFoundException always reports this value.
			/// </summary>
			DatabaseNotFound = -2031,
			DatabaseNotAccessible = -2032,
			/// <summary>
			/// ObjectNotAccessibleException always reports this value.
			/// </summary>
			ObjectNotAccessible = -2040,
			/// <summary>
			/// LockNotGrantedException picks this value when its onlyObject flag is true, and
			/// ClassLocked when it is false.
			/// </summary>
			ObjectLocked = -2041,
			ClassLocked = -2042,
			/// <summary>
			/// OptimisticVerificationException always reports this value.
			/// </summary>
			OptimisticVerification = -2043,
			Internal = -2099,
			LicensingNotValid = -2823,
			TransactionActive = -4001,
			TransactionNesting = -4013,
			/// <summary>
			/// TransactionFailedException always reports this value.
			/// </summary>
			TransactionFailed = -4018,
			/// <summary>
			/// TransactionNotActiveException always reports this value.
			/// </summary>
			TransactionNotActive = -4011
		}

		/// <summary>
		/// Set by setNative. When this is null, BackendError falls back to searching the nested
		/// exceptions.
		/// </summary>
		private IBackendError backendError;
		/// <summary>
		/// Null when no inner exception was given. setNested stores the caller's array reference as
		/// it is, without copying it.
		/// </summary>
		private Exception[] nested;
		/// <summary>
		/// Object id returned by FailedObject. It is set only through setFailed, for example by
		/// ObjectNotAccessibleException using the backend error's ObjectId.
		/// </summary>
		private IObjectId failed;
		/// <summary>
		/// Starts true, and only the (msg, bool) constructor and setCanRetry change it.
		/// </summary>
		private bool canRetry = true;
		/// <summary>
		/// Internal, so code elsewhere in the assembly can read or set it directly; Reason exposes
		/// it read-only.
		/// </summary>
		internal Failure reason= Failure.Runtime;

		/// <summary>
		/// Forwards with Failure.Runtime, which is the same value the field already defaults to.
		/// </summary>
		[Obsolete("Not intended for application use.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public OpenAccessException(string msg)
			: this(msg, Failure.Runtime)
		{
		}

		/// <summary>
		/// Sets only the retry hint, leaving reason at Failure.Runtime.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public OpenAccessException(string msg, bool canTry)
			: base(msg)
		{
			this.canRetry = canTry;
		}

		/// <summary>
		/// Core constructor that most others chain to. It sets the failure code and leaves canRetry
		/// true.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public OpenAccessException(string msg, Failure failure)
			: base(msg)
		{
			this.reason = failure;
		}
		
		/// <summary>
		/// The chained constructor sets the failure first, then the backend error is stored, which
		/// may be null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public OpenAccessException(string msg, IBackendError backEndError, Failure failure)
			: this(msg, failure)
		{
			this.setNative(backEndError);
		}

		/// <summary>
		/// A null inner leaves nested null. Otherwise inner becomes a one-element array, and its
		/// HelpLink, when not null, is copied onto this exception.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public OpenAccessException(string msg, Exception inner, Failure failure)
			: this(msg, failure)
		{
			this.setNested(inner);
			this.setHelp(inner);
		}


		/// <summary>
		/// Stores the array with no copy and no null check. Null entries stay in it and are skipped
		/// by the type tests in BackendError and Conflict.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public OpenAccessException(string msg, Exception[] inner, Failure failure)
			: this(msg, failure)
		{
			this.setNested(inner);
		}


		/// <summary>
		/// Wraps a single exception in a one-element array. A null argument is ignored and does not
		/// clear an existing array.
		/// </summary>
		private OpenAccessException setNested(Exception inner)
		{
			if (inner != null) {
				return this.setNested(new Exception[] {inner});
			} else {
				return this;
			}
		}

		/// <summary>
		/// Replaces any earlier nested array. QueryException uses this to swap the wrapped inner
		/// exception for the helper's list.
		/// </summary>
		internal OpenAccessException setNested(Exception[] inner)
		{
			this.nested= inner;
			return this;
		}

		/// <summary>
		/// Records the object id that FailedObject returns, and returns this for chaining.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public OpenAccessException setFailed(IObjectId failedInstance)
		{
			this.failed= failedInstance;
			return this;
		}

		/// <summary>
		/// Accepts either an exception or a string. For an exception it reads its HelpLink and
		/// calls itself again with that string, which then takes the string branch. Null and any
		/// other type leave HelpLink unchanged.
		/// </summary>
		private OpenAccessException setHelp(object help)
		{
			if (help == null) {
				return this;
			}
			Exception ex= help as Exception;
			if (ex != null) {
				string txt= ex.HelpLink;
				if (txt != null) {
					this.setHelp(txt);
				}
			} else {
				string txt= help as string;
				if (txt != null) {
					// HelpLink overrides only the getter, so this assignment goes through the base
					// property's setter.
					this.HelpLink= txt;
				}
			}
			return this;
		}

		/// <summary>
		/// Overwrites any earlier backend error; passing null clears it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public OpenAccessException setNative(IBackendError backEndError)
		{
			this.backendError= backEndError;
			return this;
		}

		/// <summary>
		/// Overrides the retry hint that CanRetry reports, and returns this for chaining.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public OpenAccessException setCanRetry(bool canTry)
		{
			this.canRetry= canTry;
			return this;
		}

		#region ISerializable Members

		/// <summary>
		/// Writes the message, version byte 1 and every root field under fixed keys, and a null
		/// info writes nothing. The protected constructor reads the same names back, so a renamed
		/// key or a new version here must be matched there.
		/// </summary>
		override public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			if(info != null)
			{
				info.AddValue("message", this.Message, typeof(string));
				info.AddValue("version", (byte)1, typeof(byte));
				info.AddValue("native", this.backendError, typeof(IBackendError));
				info.AddValue("nested", nested, typeof(System.Exception[]));
				info.AddValue("failed", failed, typeof(IObjectId));
				info.AddValue("canRetry", canRetry, typeof(bool));
				info.AddValue("reason", reason, typeof(OpenAccessException.Failure));
			}
		}

		/// <summary>
		/// With a null info the base gets a fixed placeholder message and all fields keep their
		/// defaults. Otherwise the base message is read first, and then the version byte decides
		/// whether the fields are restored.
		/// </summary>
		protected OpenAccessException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext context)
			: base(serializationInfo == null ? "OpenAccessExceptionWithNoMessage" : (string)serializationInfo.GetValue("message", typeof(string)))
		{
			this.reason= OpenAccessException.Failure.Runtime;
			if(serializationInfo != null)
			{
				// Only version 1 data is read. Any other byte throws SerializationException, so
				// data is never partly restored.
				byte version = (byte) serializationInfo.GetValue("version", typeof(byte));
				if (version == 1)
				{
					this.backendError= (IBackendError) serializationInfo.GetValue("native", typeof(IBackendError));
					this.nested= (System.Exception[]) serializationInfo.GetValue("nested", typeof(System.Exception[]));
					this.failed= (IObjectId) serializationInfo.GetValue("failed", typeof(IObjectId));
					this.canRetry= (bool) serializationInfo.GetValue("canRetry", typeof(bool));
					this.reason= (OpenAccessException.Failure) serializationInfo.GetValue("reason", typeof(OpenAccessException.Failure));
				}
				else 
				{
					string[] strs = new string[1];
					strs[0] = "OpenAccessException deserialization using wrong version.";
					throw new System.Runtime.Serialization.SerializationException(strs[0]);
				}
			}
		}
		#endregion

		// java Exception-like accessors

		/// <summary>
		/// Return all exceptions "nested" into this exception.
		/// The protection against recursive chain of exceptions is non-trivial to implement.
		/// (how many generations of exceptions to keep etc.) so currently we do none and it is the
		/// callers responsibility to check for recursive entries.
		/// </summary>
		/// <returns>An array of exceptions that
		///  are referenced from the current exception or null if no nested exceptions exist.
		///</returns>
		public Exception[] InnerExceptions
		{
			get 
			{
				return this.nested;
			}
		}
		
		/// <summary>
		/// Null unless setFailed was called, directly or through a subclass constructor.
		/// </summary>
		public IObjectId FailedObject
		{
			get 
			{
				return this.failed;
			}
		}

		/// <summary>
		/// Returns the backend error of this exception or, if none is set, the first nested
		/// exception that is a backend error; null if there is none.
		/// </summary>
		public IBackendError BackendError
		{
			get 
			{
				if (this.backendError != null) {
					return this.backendError;
				}
				if (nested == null) {
					return null;
				}
				// For example, with nested = {e0, e1} where only e1 implements IBackendError, e1
				// is returned. A backend error set on this exception itself always wins over
				// nested ones.
				foreach(object o in nested) {
					IBackendError be = o as IBackendError;
					if (be != null) {
						return be;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Failure.Runtime unless a constructor or deserialization set another value.
		/// </summary>
		public OpenAccessException.Failure Reason
		{
			get {
				return this.reason;
			}
		}
		
		/// <summary>
		/// Returns a hint to the user as to if trying a call that caused this exception after
		/// handling it might work or not.
		/// </summary>
		public bool CanRetry 
		{
			get {
				return this.canRetry;
			}
		}

		/// <summary>
		/// Returns this exception's own link when it is non-empty. Otherwise it borrows the link of
		/// the nested exception, but only when exactly one is nested; for example, an empty own
		/// link with nested {e} whose link is "x" gives "x", while two nested exceptions give the
		/// empty own link back.
		/// </summary>
		public override string HelpLink
		{
			get {
				string txt= base.HelpLink;
				if (txt == null || txt.Length == 0) {
					if (nested != null && nested.Length == 1 && nested[0] != null) {
						txt= nested[0].HelpLink;
					}
				}
				return txt;
			}
		}

		/// <summary>
		/// Appends the backend error's text after a single space; nested exceptions are not
		/// included in the result.
		/// </summary>
		public override string ToString()
		{
			string txt= base.ToString();
			if (this.backendError != null) {
				txt += " " + this.backendError.ToString();
			}
			return txt;
		}
	}

	#endregion

}

namespace OpenAccess.Exceptions
{
	using OpenAccess.SPI.Util;

	//
	// Licensing - specific
	// 

	[Serializable]
	[CLSCompliant(false)]
	public class LicensingException: OpenAccessException
	{
		/// <summary>
		/// Only forwards the SerializationInfo; the root restores every field, since this class
		/// adds none of its own.
		/// </summary>
		protected LicensingException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext context): base(serializationInfo, context)
		{
		}
		
		/// <summary>
		/// The caller picks the Failure, and message and inner are handled as in the root
		/// constructor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public LicensingException(string msg, System.Exception inner, OpenAccessException.Failure failure): base(msg, inner, failure)
		{}
	}

	//
	// Security - specific
	// 

	[Serializable]
	[CLSCompliant(false)]
	public class AuthorizationException : OpenAccessException
	{
		/// <summary>
		/// Serialization is handled entirely by the root constructor.
		/// </summary>
		protected AuthorizationException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext context): base(serializationInfo, context)
		{
		}

		/// <summary>
		/// Forwards everything unchanged, including the caller-supplied Failure.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public AuthorizationException(string msg, System.Exception inner, OpenAccessException.Failure failure): base(msg, inner, failure)
		{}
	}

	[Serializable]
	[CLSCompliant(false)]
	public class ObjectNotAccessibleException : AuthorizationException
	{
		protected ObjectNotAccessibleException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext context): base(serializationInfo, context)
		{
		}

		/// <summary>
		/// Always uses Failure.ObjectNotAccessible. With a backend error it records both the error
		/// and the object id that error reports, so FailedObject returns that id.
		/// </summary>
		internal ObjectNotAccessibleException(string msg, System.Exception inner, IBackendError n): base(msg, inner, OpenAccessException.Failure.ObjectNotAccessible)
		{
			if (n != null) {
				setNative(n);
				setFailed(n.ObjectId);
			}
		}
	}


	//
	// DataStore - specific Exceptions:
	//

	[Serializable]
	[CLSCompliant(false)]
	public class CommunicationException : OpenAccessException
	{
		protected CommunicationException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext context): base(serializationInfo, context)
		{
		}
		
		/// <summary>
		/// Forwards unchanged; the caller chooses the Failure code.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public CommunicationException(string msg, Exception inner, OpenAccessException.Failure failure) : base(msg, inner, failure)
		{}
	}

	[Serializable]
	[CLSCompliant(false)]
	public class DataStoreException : OpenAccessException
	{
		protected DataStoreException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext context): base(serializationInfo, context)
		{
		}

		/// <summary>
		/// Defaults the failure to Runtime and nests inner when it is not null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataStoreException(string msg, Exception inner) : base(msg, inner, OpenAccessException.Failure.Runtime)
		{}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataStoreException(string msg, OpenAccessException.Failure failure) : base(msg, failure)
		{}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataStoreException(string msg, Exception inner, OpenAccessException.Failure failure) : base(msg, inner, failure)
		{}
	}

	[Serializable]
	[CLSCompliant(false)]
	public class DatabaseNotFoundException : DataStoreException
	{
		protected DatabaseNotFoundException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext context): base(serializationInfo, context)
		{
		}

		/// <summary>
		/// Appends the backend error's Description in square brackets with no space: "Open failed"
		/// with Description "x" gives "Open failed[x]". A null error leaves the message unchanged,
		/// and the error itself is not attached with setNative.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DatabaseNotFoundException(string msg, Exception inner, IBackendError backEndError)
			: base(msg + (backEndError==null? "" : "[" + backEndError.Description + "]"), inner, OpenAccessException.Failure.DatabaseNotFound)
		{}
	}

	//
	// Transaction - specific Exceptions:
	//

	[Serializable]
	[CLSCompliant(false)]
	public class TransactionException : OpenAccessException
	{
		protected TransactionException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext context): base(serializationInfo, context)
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public TransactionException(string msg, Exception inner, OpenAccessException.Failure failure): base(msg, inner, failure)
		{}
	}
	
	[Serializable]
	[CLSCompliant(false)]
	public class TransactionFailedException : TransactionException
	{
		protected TransactionFailedException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext context): base(serializationInfo, context)
		{
		}

		/// <summary>
		/// Fixes the failure to TransactionFailed and attaches the backend error only when one is
		/// given.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public TransactionFailedException(string msg, Exception inner, IBackendError backEndError) 
			: base(msg, inner, OpenAccessException.Failure.TransactionFailed)
		{
			if (backEndError != null) {
				setNative(backEndError);
			}
		}
	}
	

	[Serializable]
	[CLSCompliant(false)]
	public class TransactionNotActiveException : TransactionException
	{
		protected TransactionNotActiveException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext context): base(serializationInfo, context)
		{
		}

		/// <summary>
		/// Passes a null message to the string constructor, so the message is just the fixed
		/// prefix.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public TransactionNotActiveException()
			:this(null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public TransactionNotActiveException(string msg)
			: this(msg, null, null)
		{
		}

		/// <summary>
		/// Puts a fixed prefix first and adds the caller's text after a colon: msg "commit" gives
		/// "Transaction not in progress: commit", while null gives the prefix alone.
		/// </summary>
		internal TransactionNotActiveException(string msg, Exception inner, IBackendError n)
			: base("Transaction not in progress" + (msg == null? "" : ": " + msg), inner, OpenAccessException.Failure.TransactionNotActive)
		{
			if (n != null) {
				setNative(n);
			}
		}
	}
	
	//
	// Persistence/detachment - specific Exceptions:
	//

	[Serializable]
	[CLSCompliant(false)]
	public class PersistenceException : OpenAccessException
	{
		protected PersistenceException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext context): base(serializationInfo, context)
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PersistenceException(string msg, OpenAccessException.Failure failure): base(msg, failure)
		{}

		/// <summary>
		/// Internal, so only code in this assembly can build this class with an inner exception.
		/// </summary>
		internal PersistenceException(string msg, Exception inner, OpenAccessException.Failure failure): base(msg, inner, failure)
		{}
	}
	

	[Serializable]
	[CLSCompliant(false)]
	public class ObjectNotEnhancedException : PersistenceException
	{
		protected ObjectNotEnhancedException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext context): base(serializationInfo, context)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ObjectNotEnhancedException(string msg)
			: base(msg, OpenAccessException.Failure.ObjectNotEnhanced)
		{}
	}

	[Serializable]
	[CLSCompliant(false)]
	public class ObjectNotPersistentException : PersistenceException
	{
		protected ObjectNotPersistentException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext context): base(serializationInfo, context)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ObjectNotPersistentException(string msg)
			: base(msg, OpenAccessException.Failure.ObjectNotPersistent)
		{}
	}

	[Serializable]
	[CLSCompliant(false)]
	public class NoSuchObjectException : PersistenceException
	{
		protected NoSuchObjectException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext context): base(serializationInfo, context)
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public NoSuchObjectException(string msg, Exception inner) : base(msg, inner, OpenAccessException.Failure.NoSuchObject)
		{}

		/// <summary>
		/// With null, the message becomes "NoSuchObject" and setNative stores null. Otherwise the
		/// backend error's Description becomes the message and the error is attached.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public NoSuchObjectException(IBackendError backEndError)
			: base(backEndError == null? "NoSuchObject": backEndError.Description, OpenAccessException.Failure.NoSuchObject)
		{
			setNative(backEndError);
		}
	}
	
	[Serializable]
	[CLSCompliant(false)]
	public class ObjectConversionException : PersistenceException
	{
		protected ObjectConversionException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext context): base(serializationInfo, context)
		{
		}
		
		/// <summary>
		/// Fixes the failure to CannotConvertObject and keeps no inner exception; the backend error
		/// is attached only when it is not null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ObjectConversionException(string msg, IBackendError backEndError)
			: base(msg, OpenAccessException.Failure.CannotConvertObject)
		{
			if (backEndError != null) {
				setNative(backEndError);
			}
		}
	}

	//
	// Concurrency - specific Exceptions:
	//

	[Serializable]
	[CLSCompliant(false)]
	public class ConcurrencyControlException : OpenAccessException
	{
		protected ConcurrencyControlException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext context): base(serializationInfo, context)
		{
		}
		
		/// <summary>
		/// Internal constructors; the public subclasses below choose the Failure.
		/// </summary>
		internal ConcurrencyControlException(string msg, OpenAccessException.Failure failure) : base(msg, failure)
		{}
		
		internal ConcurrencyControlException(string msg, Exception[] inner, OpenAccessException.Failure failure ) : base(msg, inner, failure)
		{}
	}

	[Serializable]
	[CLSCompliant(false)]
	public class LockNotGrantedException : ConcurrencyControlException
	{
		protected LockNotGrantedException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext context): base(serializationInfo, context)
		{
		}
		
		/// <summary>
		/// Passing true selects ObjectLocked and passing false selects ClassLocked.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public LockNotGrantedException(string msg, bool onlyObject) 
			: base(msg, (onlyObject? OpenAccessException.Failure.ObjectLocked: OpenAccessException.Failure.ClassLocked))
		{}
	}

	[Serializable]
	[CLSCompliant(false)]
	public class OptimisticVerificationException : ConcurrencyControlException 
	{
		protected OptimisticVerificationException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext context): base(serializationInfo, context)
		{
		}
		
		/// <summary>
		/// Each element of inner counts as one conflict, as read by NumberOfConflicts and Conflict.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public OptimisticVerificationException(string msg, Exception[] inner) 
			: base(msg, inner, OpenAccessException.Failure.OptimisticVerification)
		{}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public OptimisticVerificationException(string msg) 
			: base(msg, OpenAccessException.Failure.OptimisticVerification)
		{}
		
		/// <summary>
		/// Length of the nested array, or 0 when none was given. Null entries are still counted.
		/// </summary>
		public int NumberOfConflicts
		{
			get 
			{
				Exception[] ex= InnerExceptions;
				return ex == null? 0 : ex.Length;
			}
		}

		/// <summary>
		/// Returns null when the entry at index is null or not an OpenAccessException, or when that
		/// entry has no failed id.
		/// </summary>
		public IObjectId ConflictingObject(int index)
		{
			OpenAccessException ofc= Conflict(index);
			return ofc == null ? null : ofc.FailedObject;
		}

		/// <summary>
		/// index is not range-checked. When nested exceptions exist it must lie in
		/// 0..NumberOfConflicts-1, or the array access throws IndexOutOfRangeException; when there
		/// are none, any index returns null.
		/// </summary>
		public OpenAccessException Conflict(int index)
		{
			Exception[] ex= InnerExceptions;
			return ex != null && ex[index] is OpenAccessException? (OpenAccessException) ex[index] : null;
		}
	}

	//
	// Programming errors
	//

	[Serializable]
	[CLSCompliant(false)]
	public class DatabaseNotOpenedException : OpenAccessException
	{
		protected DatabaseNotOpenedException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext context): base(serializationInfo, context)
		{
		}

		/// <summary>
		/// Both constructors report Failure.DatabaseIsClosed.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DatabaseNotOpenedException(string msg) : base(msg, OpenAccessException.Failure.DatabaseIsClosed)
		{}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DatabaseNotOpenedException(string msg, Exception inner) : base(msg, inner, OpenAccessException.Failure.DatabaseIsClosed)
		{}
	}

	[Serializable]
	[CLSCompliant(false)]
	public class InvalidObjectIdException : OpenAccessException
	{
		protected InvalidObjectIdException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext context): base(serializationInfo, context)
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public InvalidObjectIdException(string msg): base(msg, OpenAccessException.Failure.InvalidObjectId)
		{}
	}

	[Serializable]
	[CLSCompliant(false)]
	public class ParseException : OpenAccessException
	{
		/// <summary>
		/// Kept outside the root fields and serialized under this class's own "location" and "line"
		/// keys.
		/// </summary>
		string location;
		int line;
		
		/// <summary>
		/// A null info leaves location as "?" and line as 0. Otherwise both values come from the
		/// keys written by GetObjectData.
		/// </summary>
		protected ParseException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext context): base(serializationInfo, context)
		{
			if(serializationInfo != null)
			{
				location = (string)serializationInfo.GetValue("location", typeof(string));
				line = (int)serializationInfo.GetValue("line", typeof(int));
			}
			else
			{
				location = "?";
			}
		}
		
		/// <summary>
		/// Calls the root first, so the shared fields and the version byte are written, then adds
		/// the two local keys.
		/// </summary>
		override public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			if(info != null)
			{
				base.GetObjectData(info, context);
				info.AddValue("location", location, typeof(string));
				info.AddValue("line", line, typeof(int));
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ParseException(string msg, string file, int lineNumber)
			: base("In '" + file + "'" + getNumberString(lineNumber) + ": " + msg, OpenAccessException.Failure.Parse)
		{
			location= file;
			line= lineNumber;
		}

		/// <summary>
		/// Negative numbers are left out of the message, so a caller passes -1 when no line is
		/// known.
		/// </summary>
		private static string getNumberString(int number)
		{
			if (number >= 0) {
				return " line " + number;
			} else {
				return "";
			}
		}
		/// <returns>The location in the parsed source (File, query and so forth) If no such information is available "?" is returned.</returns>
		public string Location
		{
			get 
			{
				return this.location;
			}
		}

		/// <summary>
		/// The LineNumber in the parsed source where the error was detected. 
		/// </summary>
		/// <returns>if line information is known that number is returned, otherwise -1.</returns>
		public int LineNumber
		{
			get 
			{
				return this.line;
			}
		}
	}

	[Serializable]
	[CLSCompliant(false)]
	public class DuplicateKeyException : OpenAccessException
	{
		/// <summary>
		/// Stored outside the root fields and serialized under this class's own "key" and
		/// "indexName" keys.
		/// </summary>
		private object key;
		private string indexName;
		
		protected DuplicateKeyException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext context): base(serializationInfo, context)
		{
			if(serializationInfo != null)
			{
				key = serializationInfo.GetValue("key", typeof(object));
				indexName = (string)serializationInfo.GetValue("indexName", typeof(string));
			}
		}
		
		/// <summary>
		/// The root call checks for a null info itself; the local keys are added only when info is
		/// present.
		/// </summary>
		override public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);
			
			if(info != null)
			{
				info.AddValue("key", key, typeof(object));
				info.AddValue("indexName", indexName, typeof(string));
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DuplicateKeyException(string txt, object _key, string _indexName)
			: base(txt, OpenAccessException.Failure.DuplicateKey)
		{
			key= _key;
			indexName= _indexName;
		}

		/// <summary>
		/// Same as the three-argument form, but also nests one exception and copies its help link.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DuplicateKeyException(string txt, object _key, string _indexName, Exception nested)
			: base(txt, nested, OpenAccessException.Failure.DuplicateKey)
		{
			key= _key;
			indexName= _indexName;
		}

		/// <summary>
		/// Returns the actual key value that caused the exception
		/// </summary>
		/// <returns>The actual key value</returns>
		public object Key
		{
			get {
				return this.key;
			}
		}

		/// <summary>
		/// Returns the name of the index (or possibly also a data member) that was found to cause the exception.
		/// </summary>
		public string IndexName
		{
			get {
				return this.indexName;
			}
		}
	}
	
	[Serializable]
	[CLSCompliant(false)]
	public class UnsupportedException : OpenAccessException
	{
		protected UnsupportedException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext context): base(serializationInfo, context)
		{
		}
		
		/// <summary>
		/// Reports Failure.Unsupported.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public UnsupportedException(string msg): base(msg, OpenAccessException.Failure.Unsupported)
		{}
	}


	[Serializable]
	[CLSCompliant(false)]
	public class InvalidOperationException: OpenAccessException
	{
		protected InvalidOperationException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext context): base(serializationInfo, context)
		{
		}
		
		/// <summary>
		/// This type shares its simple name with System.InvalidOperationException. Inside this
		/// namespace the unqualified name resolves to this class, not the System one.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public InvalidOperationException(string msg): base(msg, OpenAccessException.Failure.InvalidOperation)
		{}
	}
	
    [Serializable]
    [CLSCompliant(false)]
    public class QueryException: OpenAccessException
	{
		protected QueryException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext context): base(serializationInfo, context)
		{
		}
		
		/// <summary>
		/// The root constructor first nests inner as a single element. When inner is a
		/// QueryExceptionHelper, setNested replaces that array with the helper's exceptions field,
		/// so InnerExceptions lists those entries rather than the helper; HelpLink was already
		/// copied from inner.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public QueryException(string msg, Exception inner, OpenAccessException.Failure failure): base(msg, inner, failure)
		{
			QueryExceptionHelper qeh= inner as QueryExceptionHelper;
			if (qeh != null) {
				this.setNested(qeh.exceptions);
			}
		}
	}

	
    [Serializable]
    [CLSCompliant(false)]
    public class ConfigurationException: OpenAccessException
	{
		/// <summary>
		/// Defaults to ConfigSectionNotFound, value 0, when a constructor does not set it.
		/// </summary>
		private ConfigurationException.ConfigErrorType errorOccurred;
		
		/// <summary>
		/// The numeric values run from 0 to 5 in declaration order, but serialization uses a
		/// separate set of codes; see GetObjectData.
		/// </summary>
		public 
		enum ConfigErrorType
		{
			ConfigSectionNotFound = 0,
			ConnectionSectionWithSpecifiedIdMissing,
			IncorrectDriverSpecified,
			ErrorParsingConfigFile,
			ConfigFileNotFound,
            ConfigFileNotAuthorized
		}
		
		/// <summary>
		/// Maps the stored code back to a member: 1, 2, 4 and 5 pick their members, and any other
		/// code, including 3, becomes ErrorParsingConfigFile.
		/// </summary>
		protected ConfigurationException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext context): base(serializationInfo, context)
		{
			if(serializationInfo != null)
			{
				int faultID = (int)serializationInfo.GetValue("kind", typeof(int));
				
				switch(faultID)
				{
					case 1:
						errorOccurred = ConfigErrorType.ConfigSectionNotFound;
						break;
					case 2:
						errorOccurred = ConfigErrorType.ConnectionSectionWithSpecifiedIdMissing;
						break;
					case 4:
						errorOccurred = ConfigErrorType.IncorrectDriverSpecified;
						break;
					case 5:
						errorOccurred = ConfigErrorType.ConfigFileNotFound;
						break;
					default:
						errorOccurred = ConfigErrorType.ErrorParsingConfigFile;
						break;
						
				}				
			}
		}
		
		/// <summary>
		/// The written code differs from the enum's numeric value: ConfigSectionNotFound is written
		/// as 1, ConnectionSectionWithSpecifiedIdMissing as 2, IncorrectDriverSpecified as 4,
		/// ConfigFileNotFound as 5, and every other member as 3. Traced through the constructor
		/// above, ConfigFileNotAuthorized is written as 3 and read back as ErrorParsingConfigFile.
		/// </summary>
		override public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);
			
			if(info != null)
			{
				int faultID;
				
				switch(errorOccurred)
				{
					case ConfigErrorType.ConfigSectionNotFound:
						faultID = 1;
						break;
					case ConfigErrorType.ConnectionSectionWithSpecifiedIdMissing:
						faultID = 2;
						break;
					case ConfigErrorType.IncorrectDriverSpecified:
						faultID = 4;
						break;
					case ConfigErrorType.ConfigFileNotFound:
						faultID = 5;
						break;
					default:
						faultID = 3;
						break;
						
				}				
				
				info.AddValue("kind", faultID, typeof(int));
			}
		}
		
		/// <summary>
		/// Every constructor of this class reports Failure.Unsupported. This one leaves
		/// ErrorOccurred at its default.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ConfigurationException(string msg): base(msg, OpenAccessException.Failure.Unsupported)
		{}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ConfigurationException(string msg, ConfigurationException.ConfigErrorType error): base(msg, OpenAccessException.Failure.Unsupported)
		{
			errorOccurred = error;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ConfigurationException(string msg, Exception inner, ConfigurationException.ConfigErrorType error): base(msg, inner, OpenAccessException.Failure.Unsupported)
		{
			errorOccurred = error;
		}
		
		public ConfigurationException.ConfigErrorType ErrorOccurred
		{
			get
			{
				return errorOccurred;
			}
		}
	}
}
