// Stand-in for the J# class library (vjslib) types java.lang.Comparable, Cloneable, Runnable, Math,
// System, Thread and StringBuffer, which no registry serves.
using CultureInfo = System.Globalization.CultureInfo;
using StringBuilder = System.Text.StringBuilder;

namespace java.lang
{
	public interface Comparable
	{
		int compareTo(object o);
	}

	// Marker: ObjectImpl.clone copies only objects that carry it (or System.ICloneable).
	public interface Cloneable
	{
	}

	public interface Runnable
	{
		void run();
	}

	public sealed class Math
	{
		private Math()
		{
		}

		public static int max(int a, int b) { return a >= b ? a : b; }
		public static long max(long a, long b) { return a >= b ? a : b; }
		public static float max(float a, float b) { return global::System.Math.Max(a, b); }
		public static double max(double a, double b) { return global::System.Math.Max(a, b); }
		public static int min(int a, int b) { return a <= b ? a : b; }
		public static long min(long a, long b) { return a <= b ? a : b; }
		public static double min(double a, double b) { return global::System.Math.Min(a, b); }
	}

	public sealed class System
	{
		private System()
		{
		}

		public static readonly java.io.PrintStream @out = new java.io.PrintStream(global::System.Console.OpenStandardOutput(), true);
		public static readonly java.io.PrintStream err = new java.io.PrintStream(global::System.Console.OpenStandardError(), true);

		private static java.util.Properties props;

		public static void arraycopy(object src, int srcPos, object dest, int destPos, int length)
		{
			com.ms.vjsharp.lang.SystemImpl.arraycopy(src, srcPos, dest, destPos, length);
		}

		public static int identityHashCode(object o)
		{
			return o == null ? 0 : global::System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o);
		}

		public static long currentTimeMillis()
		{
			return java.util.Date.toMillis(global::System.DateTime.UtcNow);
		}

		public static java.util.Properties getProperties()
		{
			lock (typeof(System))
			{
				if (props == null)
				{
					java.util.Properties p = new java.util.Properties();
					char sep = global::System.IO.Path.DirectorySeparatorChar;
					p.setProperty("file.separator", sep.ToString());
					p.setProperty("path.separator", global::System.IO.Path.PathSeparator.ToString());
					p.setProperty("line.separator", global::System.Environment.NewLine);
					p.setProperty("user.dir", global::System.Environment.CurrentDirectory);
					p.setProperty("user.home", global::System.Environment.GetFolderPath(global::System.Environment.SpecialFolder.Personal));
					p.setProperty("user.name", global::System.Environment.UserName);
					// This gives the .NET PlatformID name (such as Win32NT), not the operating
					// system name Java reports.
					p.setProperty("os.name", global::System.Environment.OSVersion.Platform.ToString());
					p.setProperty("os.version", global::System.Environment.OSVersion.Version.ToString());
					p.setProperty("java.version", "1.1.4");
					p.setProperty("java.vendor", "Microsoft Corp.");
					p.setProperty("java.class.path", global::System.AppDomain.CurrentDomain.BaseDirectory);
					props = p;
				}
				return props;
			}
		}

		public static string getProperty(string key)
		{
			return getProperties().getProperty(key);
		}

		public static string getProperty(string key, string def)
		{
			return getProperties().getProperty(key, def);
		}

		public static string setProperty(string key, string value)
		{
			return (string)getProperties().setProperty(key, value);
		}
	}

	public class IllegalThreadStateException : IllegalArgumentException
	{
		public IllegalThreadStateException() : base() { }
		public IllegalThreadStateException(string message) : base(message) { }
	}

	// A Java thread over a System.Threading.Thread, made when start() is called.
	public class Thread : Runnable
	{
		private static int threadNumber;

		private readonly Runnable target;
		private string name;
		private bool daemon;
		private global::System.Threading.Thread thread;

		public Thread() : this(null, null)
		{
		}

		public Thread(string name) : this(null, name)
		{
		}

		public Thread(Runnable target) : this(target, null)
		{
		}

		public Thread(Runnable target, string name)
		{
			this.target = target;
			this.name = name != null ? name : "Thread-" + global::System.Threading.Interlocked.Increment(ref threadNumber);
		}

		public virtual void run()
		{
			if (target != null)
				target.run();
		}

		public virtual void start()
		{
			lock (this)
			{
				if (thread != null)
					throw new IllegalThreadStateException();
				thread = new global::System.Threading.Thread(body);
				thread.IsBackground = daemon;
				thread.Name = name;
				thread.Start();
			}
		}

		// As in Java, an exception that ends run() ends this thread only, after its stack trace is
		// printed.
		private void body()
		{
			try
			{
				run();
			}
			catch (global::System.Threading.ThreadInterruptedException)
			{
			}
			catch (global::System.Exception e)
			{
				System.err.println("Exception in thread \"" + name + "\" " + e);
			}
		}

		public void setDaemon(bool on)
		{
			if (isAlive())
				throw new IllegalThreadStateException();
			daemon = on;
		}

		public bool isDaemon()
		{
			return daemon;
		}

		public bool isAlive()
		{
			global::System.Threading.Thread t = thread;
			return t != null && t.IsAlive;
		}

		public void interrupt()
		{
			global::System.Threading.Thread t = thread;
			if (t != null)
				t.Interrupt();
		}

		public string getName()
		{
			return name;
		}

		public void join()
		{
			global::System.Threading.Thread t = thread;
			if (t == null)
				return;
			try
			{
				t.Join();
			}
			catch (global::System.Threading.ThreadInterruptedException)
			{
				throw new InterruptedException();
			}
		}

		public static void sleep(long millis)
		{
			try
			{
				// Java throws IllegalArgumentException for a negative time. Here -1 is .NET's
				// infinite timeout and sleeps forever, and other negative values throw
				// ArgumentOutOfRangeException.
				global::System.Threading.Thread.Sleep(global::System.TimeSpan.FromMilliseconds(millis));
			}
			catch (global::System.Threading.ThreadInterruptedException)
			{
				throw new InterruptedException();
			}
		}
	}

	[global::System.Serializable]
	public sealed class StringBuffer : java.io.Serializable
	{
		/// <summary>
		/// No method here takes a lock, unlike Java's StringBuffer, whose methods are synchronized.
		/// </summary>
		private readonly StringBuilder sb;

		public StringBuffer()
		{
			sb = new StringBuilder(16);
		}

		public StringBuffer(int capacity)
		{
			if (capacity < 0)
				throw new NegativeArraySizeException();
			sb = new StringBuilder(capacity);
		}

		public StringBuffer(string s)
		{
			if (s == null)
				throw new NullPointerException();
			sb = new StringBuilder(s, s.Length + 16);
		}

		public StringBuffer append(object o)
		{
			sb.Append(com.ms.vjsharp.lang.StringImpl.valueOf(o));
			return this;
		}

		public StringBuffer append(string s)
		{
			sb.Append(s == null ? "null" : s);
			return this;
		}

		public StringBuffer append(StringBuffer s)
		{
			sb.Append(s == null ? "null" : s.ToString());
			return this;
		}

		public StringBuffer append(char c)
		{
			sb.Append(c);
			return this;
		}

		public StringBuffer append(char[] chars)
		{
			sb.Append(chars);
			return this;
		}

		public StringBuffer append(char[] chars, int offset, int len)
		{
			sb.Append(chars, offset, len);
			return this;
		}

		public StringBuffer append(bool b)
		{
			sb.Append(b ? "true" : "false");
			return this;
		}

		public StringBuffer append(int i)
		{
			sb.Append(i.ToString(CultureInfo.InvariantCulture));
			return this;
		}

		public StringBuffer append(long l)
		{
			sb.Append(l.ToString(CultureInfo.InvariantCulture));
			return this;
		}

		public StringBuffer append(float f)
		{
			sb.Append(Float.toString(f));
			return this;
		}

		public StringBuffer append(double d)
		{
			sb.Append(Double.toString(d));
			return this;
		}

		public StringBuffer insert(int offset, string s)
		{
			if (offset < 0 || offset > sb.Length)
				throw new StringIndexOutOfBoundsException(offset);
			sb.Insert(offset, s == null ? "null" : s);
			return this;
		}

		public StringBuffer insert(int offset, object o)
		{
			return insert(offset, com.ms.vjsharp.lang.StringImpl.valueOf(o));
		}

		public StringBuffer insert(int offset, char c)
		{
			return insert(offset, c.ToString());
		}

		public StringBuffer insert(int offset, int i)
		{
			return insert(offset, i.ToString(CultureInfo.InvariantCulture));
		}

		public int length()
		{
			return sb.Length;
		}

		public void setLength(int newLength)
		{
			if (newLength < 0)
				throw new StringIndexOutOfBoundsException(newLength);
			if (newLength <= sb.Length)
				sb.Length = newLength;
			else
				sb.Append('\0', newLength - sb.Length);
		}

		public char charAt(int index)
		{
			if (index < 0 || index >= sb.Length)
				throw new StringIndexOutOfBoundsException(index);
			return sb[index];
		}

		public void setCharAt(int index, char c)
		{
			if (index < 0 || index >= sb.Length)
				throw new StringIndexOutOfBoundsException(index);
			sb[index] = c;
		}

		public StringBuffer reverse()
		{
			char[] a = sb.ToString().ToCharArray();
			global::System.Array.Reverse(a);
			sb.Length = 0;
			sb.Append(a);
			return this;
		}

		public string toString()
		{
			return sb.ToString();
		}

		public override string ToString()
		{
			return sb.ToString();
		}
	}
}
