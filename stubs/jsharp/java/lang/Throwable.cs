// Stand-in for the J# class library (vjslib) types java.lang.Throwable, Exception, RuntimeException,
// Error and the java.lang exceptions derived from them, which no registry serves.
// As in J#, Throwable derives from System.Exception, so a catch of either kind sees both.
using SerializationInfo = System.Runtime.Serialization.SerializationInfo;
using StreamingContext = System.Runtime.Serialization.StreamingContext;

namespace java.lang
{
	[global::System.Serializable]
	public class Throwable : global::System.Exception
	{
		// The Java detail message: null when none was given (System.Exception.Message never is).
		private string detailMessage;

		public Throwable() : base()
		{
		}

		public Throwable(string message) : base(message)
		{
			detailMessage = message;
		}

		public Throwable(string message, global::System.Exception inner) : base(message, inner)
		{
			detailMessage = message;
		}

		protected Throwable(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			detailMessage = base.Message;
		}

		public virtual string getMessage()
		{
			return detailMessage;
		}

		public virtual string getLocalizedMessage()
		{
			return getMessage();
		}

		// The .NET message follows getMessage(), so a subclass overriding getMessage() is seen by
		// .NET callers too.
		public override string Message
		{
			get
			{
				string m = getMessage();
				return m != null ? m : base.Message;
			}
		}

		public virtual Throwable fillInStackTrace()
		{
			// Records nothing and returns this, unlike Java, which captures the current stack. The
			// .NET StackTrace stays as the last throw left it.
			return this;
		}

		public virtual void printStackTrace()
		{
			printStackTrace(java.lang.System.err);
		}

		public virtual void printStackTrace(java.io.PrintStream s)
		{
			// Prints the .NET StackTrace text, whose frame lines are not in Java's tab-and-"at"
			// form. For a Throwable that was never thrown, only the name-and-message line is
			// printed.
			s.println(ToString());
			if (StackTrace != null)
				s.println(StackTrace);
		}

		public virtual void printStackTrace(java.io.PrintWriter s)
		{
			s.println(ToString());
			if (StackTrace != null)
				s.println(StackTrace);
		}

		// Java's Throwable.toString(): the class name, then ": " and the message when there is one.
		public override string ToString()
		{
			string m = getLocalizedMessage();
			string n = Class.FromType(GetType()).getName();
			return m != null ? n + ": " + m : n;
		}

		public virtual object MemberwiseClone()
		{
			return com.ms.vjsharp.lang.ObjectImpl.clone(this);
		}
	}

	[global::System.Serializable]
	public class Exception : Throwable
	{
		public Exception() : base() { }
		public Exception(string message) : base(message) { }
		public Exception(string message, global::System.Exception inner) : base(message, inner) { }
		protected Exception(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}

	[global::System.Serializable]
	public class RuntimeException : Exception
	{
		public RuntimeException() : base() { }
		public RuntimeException(string message) : base(message) { }
		public RuntimeException(string message, global::System.Exception inner) : base(message, inner) { }
		protected RuntimeException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}

	[global::System.Serializable]
	public class Error : Throwable
	{
		public Error() : base() { }
		public Error(string message) : base(message) { }
	}

	public class VirtualMachineError : Error
	{
		public VirtualMachineError() : base() { }
		public VirtualMachineError(string message) : base(message) { }
	}

	public class OutOfMemoryError : VirtualMachineError
	{
		public OutOfMemoryError() : base() { }
		public OutOfMemoryError(string message) : base(message) { }
	}

	public class IllegalArgumentException : RuntimeException
	{
		public IllegalArgumentException() : base() { }
		public IllegalArgumentException(string message) : base(message) { }
	}

	public class NumberFormatException : IllegalArgumentException
	{
		public NumberFormatException() : base() { }
		public NumberFormatException(string message) : base(message) { }
	}

	public class IllegalStateException : RuntimeException
	{
		public IllegalStateException() : base() { }
		public IllegalStateException(string message) : base(message) { }
	}

	public class IndexOutOfBoundsException : RuntimeException
	{
		public IndexOutOfBoundsException() : base() { }
		public IndexOutOfBoundsException(string message) : base(message) { }
	}

	public class ArrayIndexOutOfBoundsException : IndexOutOfBoundsException
	{
		public ArrayIndexOutOfBoundsException() : base() { }
		public ArrayIndexOutOfBoundsException(string message) : base(message) { }
		public ArrayIndexOutOfBoundsException(int index) : base("Array index out of range: " + index) { }
	}

	public class StringIndexOutOfBoundsException : IndexOutOfBoundsException
	{
		public StringIndexOutOfBoundsException() : base() { }
		public StringIndexOutOfBoundsException(string message) : base(message) { }
		public StringIndexOutOfBoundsException(int index) : base("String index out of range: " + index) { }
	}

	public class NegativeArraySizeException : RuntimeException
	{
		public NegativeArraySizeException() : base() { }
		public NegativeArraySizeException(string message) : base(message) { }
	}

	public class NullPointerException : RuntimeException
	{
		public NullPointerException() : base() { }
		public NullPointerException(string message) : base(message) { }
	}

	public class UnsupportedOperationException : RuntimeException
	{
		public UnsupportedOperationException() : base() { }
		public UnsupportedOperationException(string message) : base(message) { }
	}

	public class SecurityException : RuntimeException
	{
		public SecurityException() : base() { }
		public SecurityException(string message) : base(message) { }
	}

	public class ClassCastException : RuntimeException
	{
		public ClassCastException() : base() { }
		public ClassCastException(string message) : base(message) { }
	}

	public class ArithmeticException : RuntimeException
	{
		public ArithmeticException() : base() { }
		public ArithmeticException(string message) : base(message) { }
	}

	public class ClassNotFoundException : Exception
	{
		public ClassNotFoundException() : base() { }
		public ClassNotFoundException(string message) : base(message) { }
	}

	public class CloneNotSupportedException : Exception
	{
		public CloneNotSupportedException() : base() { }
		public CloneNotSupportedException(string message) : base(message) { }
	}

	public class InstantiationException : Exception
	{
		public InstantiationException() : base() { }
		public InstantiationException(string message) : base(message) { }
	}

	public class IllegalAccessException : Exception
	{
		public IllegalAccessException() : base() { }
		public IllegalAccessException(string message) : base(message) { }
	}

	public class InterruptedException : Exception
	{
		public InterruptedException() : base() { }
		public InterruptedException(string message) : base(message) { }
	}

	public class NoSuchFieldException : Exception
	{
		public NoSuchFieldException() : base() { }
		public NoSuchFieldException(string message) : base(message) { }
	}

	public class NoSuchMethodException : Exception
	{
		public NoSuchMethodException() : base() { }
		public NoSuchMethodException(string message) : base(message) { }
	}

	public class ArrayStoreException : RuntimeException
	{
		public ArrayStoreException() : base() { }
		public ArrayStoreException(string message) : base(message) { }
	}
}
