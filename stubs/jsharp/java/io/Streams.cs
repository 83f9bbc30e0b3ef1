// Stand-in for the J# class library (vjslib) byte streams of java.io (InputStream, OutputStream,
// FileInputStream, FileOutputStream, ByteArrayInputStream, ByteArrayOutputStream,
// FilterOutputStream, DataOutputStream, PrintStream), the interfaces Serializable, Externalizable,
// DataInput, DataOutput, ObjectInput, ObjectOutput, and the java.io exceptions, which no registry
// serves.
// J# bytes are signed, so byte arrays are sbyte[]; the files and buffers are .NET streams.
using Stream = System.IO.Stream;
using MemoryStream = System.IO.MemoryStream;
using FileMode = System.IO.FileMode;
using FileAccess = System.IO.FileAccess;
using FileShare = System.IO.FileShare;
using Encoding = System.Text.Encoding;

namespace java.io
{
	public interface Serializable
	{
	}

	public interface DataInput
	{
		bool readBoolean();
		int readInt();
		string readUTF();
	}

	public interface DataOutput
	{
		void writeBoolean(bool v);
		void writeInt(int v);
		void writeUTF(string str);
	}

	public interface ObjectInput : DataInput
	{
		object readObject();
	}

	public interface ObjectOutput : DataOutput
	{
		void writeObject(object obj);
	}

	public interface Externalizable : Serializable
	{
		void writeExternal(ObjectOutput @out);
		void readExternal(ObjectInput @in);
	}

	public class IOException : java.lang.Exception
	{
		public IOException() : base() { }
		public IOException(string message) : base(message) { }
	}

	public class FileNotFoundException : IOException
	{
		public FileNotFoundException() : base() { }
		public FileNotFoundException(string message) : base(message) { }
	}

	public class EOFException : IOException
	{
		public EOFException() : base() { }
		public EOFException(string message) : base(message) { }
	}

	public class UnsupportedEncodingException : IOException
	{
		public UnsupportedEncodingException() : base() { }
		public UnsupportedEncodingException(string message) : base(message) { }
	}

	public abstract class ObjectStreamException : IOException
	{
		protected ObjectStreamException() : base() { }
		protected ObjectStreamException(string message) : base(message) { }
	}

	public class StreamCorruptedException : ObjectStreamException
	{
		public StreamCorruptedException() : base() { }
		public StreamCorruptedException(string message) : base(message) { }
	}

	// Java charset names (and their old JDK aliases) as .NET encodings, without byte order marks.
	internal sealed class Charsets
	{
		private Charsets()
		{
		}

		internal static Encoding forName(string name)
		{
			if (name == null)
				throw new java.lang.NullPointerException("charsetName");
			string n = name.ToUpperInvariant().Replace("_", "-");
			switch (n)
			{
				case "UTF8":
				case "UTF-8":
					return new System.Text.UTF8Encoding(false);
				case "8859-1":
				case "ISO8859-1":
				case "ISO-8859-1":
				case "ISO-LATIN-1":
				case "LATIN1":
					return Encoding.GetEncoding(28591);
				case "ASCII":
				case "US-ASCII":
					return Encoding.ASCII;
				// "UTF-16", "Unicode" and "UnicodeBig" encode big-endian with no byte order mark
				// here, unlike Java, whose encoders for these names write one first; in Java only
				// the Unmarked names and UTF-16BE/LE leave it out.
				case "UNICODE":
				case "UTF-16":
					return new System.Text.UnicodeEncoding(true, false);
				case "UNICODEBIG":
				case "UNICODEBIGUNMARKED":
				case "UTF-16BE":
					return new System.Text.UnicodeEncoding(true, false);
				case "UNICODELITTLE":
				case "UNICODELITTLEUNMARKED":
				case "UTF-16LE":
					return new System.Text.UnicodeEncoding(false, false);
			}
			if (n.StartsWith("CP") && n.Length > 2)
			{
				int cp;
				if (int.TryParse(n.Substring(2), out cp))
					n = "windows-" + cp;
			}
			try
			{
				return Encoding.GetEncoding(n);
			}
			catch (System.ArgumentException)
			{
				throw new UnsupportedEncodingException(name);
			}
			catch (System.NotSupportedException)
			{
				throw new UnsupportedEncodingException(name);
			}
		}

		internal static Encoding Default
		{
			get { return com.ms.vjsharp.lang.StringImpl.DefaultCharset; }
		}
	}

	public abstract class InputStream
	{
		protected InputStream()
		{
		}

		// Java declares read() abstract; here it is virtual, as project subclasses that only
		// wrap close() are written against J#. Such a stream has no bytes to give.
		public virtual int read()
		{
			throw new IOException(java.lang.Class.FromType(GetType()).getName() + " does not read");
		}

		public virtual int read(sbyte[] b)
		{
			return read(b, 0, b.Length);
		}

		public virtual int read(sbyte[] b, int off, int len)
		{
			if (b == null)
				throw new java.lang.NullPointerException();
			if (off < 0 || len < 0 || off + len > b.Length)
				throw new java.lang.IndexOutOfBoundsException();
			if (len == 0)
				return 0;
			int c = read();
			if (c == -1)
				return -1;
			b[off] = (sbyte)c;
			int i = 1;
			for (; i < len; i++)
			{
				c = read();
				if (c == -1)
					break;
				b[off + i] = (sbyte)c;
			}
			return i;
		}

		public virtual long skip(long n)
		{
			long remaining = n;
			while (remaining > 0 && read() >= 0)
				remaining--;
			return n - remaining;
		}

		public virtual int available()
		{
			return 0;
		}

		public virtual void close()
		{
		}

		public virtual object MemberwiseClone()
		{
			return com.ms.vjsharp.lang.ObjectImpl.clone(this);
		}
	}

	public abstract class OutputStream
	{
		protected OutputStream()
		{
		}

		public abstract void write(int b);

		public virtual void write(sbyte[] b)
		{
			write(b, 0, b.Length);
		}

		public virtual void write(sbyte[] b, int off, int len)
		{
			if (b == null)
				throw new java.lang.NullPointerException();
			if (off < 0 || len < 0 || off + len > b.Length)
				throw new java.lang.IndexOutOfBoundsException();
			for (int i = 0; i < len; i++)
				write(b[off + i]);
		}

		public virtual void flush()
		{
		}

		public virtual void close()
		{
		}

		public virtual object MemberwiseClone()
		{
			return com.ms.vjsharp.lang.ObjectImpl.clone(this);
		}
	}

	// An InputStream reading a .NET stream.
	internal class NetInputStream : InputStream
	{
		internal Stream stream;

		internal NetInputStream(Stream stream)
		{
			this.stream = stream;
		}

		public override int read()
		{
			try
			{
				return stream.ReadByte();
			}
			catch (System.IO.IOException e)
			{
				throw new IOException(e.Message);
			}
			catch (System.ObjectDisposedException)
			{
				throw new IOException("Stream closed");
			}
		}

		public override int read(sbyte[] b, int off, int len)
		{
			if (b == null)
				throw new java.lang.NullPointerException();
			if (off < 0 || len < 0 || off + len > b.Length)
				throw new java.lang.IndexOutOfBoundsException();
			if (len == 0)
				return 0;
			try
			{
				int n = stream.Read((byte[])(object)b, off, len);
				return n == 0 ? -1 : n;
			}
			catch (System.IO.IOException e)
			{
				throw new IOException(e.Message);
			}
			catch (System.ObjectDisposedException)
			{
				throw new IOException("Stream closed");
			}
		}

		public override long skip(long n)
		{
			if (n <= 0)
				return 0;
			if (stream.CanSeek)
			{
				long left = stream.Length - stream.Position;
				long k = System.Math.Min(n, System.Math.Max(0, left));
				stream.Seek(k, System.IO.SeekOrigin.Current);
				return k;
			}
			return base.skip(n);
		}

		public override int available()
		{
			if (stream.CanSeek)
				return (int)System.Math.Min(int.MaxValue, System.Math.Max(0, stream.Length - stream.Position));
			return 0;
		}

		public override void close()
		{
			stream.Close();
		}
	}

	// An OutputStream writing a .NET stream.
	internal class NetOutputStream : OutputStream
	{
		internal Stream stream;

		internal NetOutputStream(Stream stream)
		{
			this.stream = stream;
		}

		public override void write(int b)
		{
			try
			{
				stream.WriteByte((byte)b);
			}
			catch (System.IO.IOException e)
			{
				throw new IOException(e.Message);
			}
			catch (System.ObjectDisposedException)
			{
				throw new IOException("Stream closed");
			}
		}

		public override void write(sbyte[] b, int off, int len)
		{
			if (b == null)
				throw new java.lang.NullPointerException();
			if (off < 0 || len < 0 || off + len > b.Length)
				throw new java.lang.IndexOutOfBoundsException();
			try
			{
				stream.Write((byte[])(object)b, off, len);
			}
			catch (System.IO.IOException e)
			{
				throw new IOException(e.Message);
			}
			catch (System.ObjectDisposedException)
			{
				throw new IOException("Stream closed");
			}
		}

		public override void flush()
		{
			try
			{
				stream.Flush();
			}
			catch (System.ObjectDisposedException)
			{
				throw new IOException("Stream closed");
			}
		}

		public override void close()
		{
			stream.Close();
		}
	}

	public class FileInputStream : InputStream
	{
		private readonly NetInputStream file;

		public FileInputStream(string name)
		{
			if (name == null)
				throw new java.lang.NullPointerException();
			file = new NetInputStream(File.open(name, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
		}

		/// <summary>
		/// A null File fails here with a .NET NullReferenceException from getPath(), not with
		/// Java's NullPointerException.
		/// </summary>
		public FileInputStream(File file) : this(file.getPath())
		{
		}

		public override int read() { return file.read(); }
		public override int read(sbyte[] b, int off, int len) { return file.read(b, off, len); }
		public override long skip(long n) { return file.skip(n); }
		public override int available() { return file.available(); }
		public override void close() { file.close(); }
	}

	public class FileOutputStream : OutputStream
	{
		private readonly NetOutputStream file;

		public FileOutputStream(string name) : this(name, false)
		{
		}

		public FileOutputStream(string name, bool append)
		{
			if (name == null)
				throw new java.lang.NullPointerException();
			file = new NetOutputStream(File.open(name, append ? FileMode.Append : FileMode.Create, FileAccess.Write, FileShare.Read));
		}

		public FileOutputStream(File file) : this(file.getPath(), false)
		{
		}

		public override void write(int b) { file.write(b); }
		public override void write(sbyte[] b, int off, int len) { file.write(b, off, len); }
		public override void flush() { file.flush(); }
		public override void close() { file.close(); }
	}

	public class ByteArrayInputStream : InputStream
	{
		protected sbyte[] buf;
		protected int pos;
		protected int mark;
		protected int count;

		public ByteArrayInputStream(sbyte[] buf) : this(buf, 0, buf.Length)
		{
		}

		public ByteArrayInputStream(sbyte[] buf, int offset, int length)
		{
			this.buf = buf;
			this.pos = offset;
			this.mark = offset;
			this.count = System.Math.Min(offset + length, buf.Length);
		}

		public override int read()
		{
			lock (this)
				return pos < count ? (buf[pos++] & 0xff) : -1;
		}

		public override int read(sbyte[] b, int off, int len)
		{
			if (b == null)
				throw new java.lang.NullPointerException();
			if (off < 0 || len < 0 || off + len > b.Length)
				throw new java.lang.IndexOutOfBoundsException();
			lock (this)
			{
				if (pos >= count)
					return -1;
				if (pos + len > count)
					len = count - pos;
				if (len <= 0)
					return 0;
				System.Array.Copy(buf, pos, b, off, len);
				pos += len;
				return len;
			}
		}

		public override long skip(long n)
		{
			lock (this)
			{
				if (pos + n > count)
					n = count - pos;
				if (n < 0)
					return 0;
				pos += (int)n;
				return n;
			}
		}

		public override int available()
		{
			lock (this)
				return count - pos;
		}

		public virtual void reset()
		{
			lock (this)
				pos = mark;
		}
	}

	public class ByteArrayOutputStream : OutputStream
	{
		private readonly MemoryStream buf;

		public ByteArrayOutputStream() : this(32)
		{
		}

		public ByteArrayOutputStream(int size)
		{
			if (size < 0)
				throw new java.lang.IllegalArgumentException("Negative initial size: " + size);
			buf = new MemoryStream(size);
		}

		public override void write(int b)
		{
			lock (this)
				buf.WriteByte((byte)b);
		}

		public override void write(sbyte[] b, int off, int len)
		{
			// There is no null check here, so a null array gives a .NET NullReferenceException,
			// where Java throws NullPointerException.
			if (off < 0 || len < 0 || off + len > b.Length)
				throw new java.lang.IndexOutOfBoundsException();
			lock (this)
				buf.Write((byte[])(object)b, off, len);
		}

		public virtual void writeTo(OutputStream @out)
		{
			sbyte[] b = toByteArray();
			@out.write(b, 0, b.Length);
		}

		public virtual void reset()
		{
			lock (this)
				buf.SetLength(0);
		}

		public virtual sbyte[] toByteArray()
		{
			lock (this)
				return (sbyte[])(object)buf.ToArray();
		}

		public virtual int size()
		{
			lock (this)
				return (int)buf.Length;
		}

		public override string ToString()
		{
			lock (this)
				return Charsets.Default.GetString(buf.GetBuffer(), 0, (int)buf.Length);
		}

		// Closing has no effect: the bytes stay readable, as in Java.
		public override void close()
		{
		}
	}

	public class FilterOutputStream : OutputStream
	{
		protected OutputStream @out;

		public FilterOutputStream(OutputStream @out)
		{
			this.@out = @out;
		}

		public override void write(int b)
		{
			@out.write(b);
		}

		public override void flush()
		{
			@out.flush();
		}

		public override void close()
		{
			try
			{
				flush();
			}
			catch (IOException)
			{
			}
			@out.close();
		}
	}

	public class DataOutputStream : FilterOutputStream, DataOutput
	{
		protected int written;

		public DataOutputStream(OutputStream @out) : base(@out)
		{
		}

		public override void write(int b)
		{
			lock (this)
			{
				@out.write(b);
				written++;
			}
		}

		public override void write(sbyte[] b, int off, int len)
		{
			lock (this)
			{
				@out.write(b, off, len);
				written += len;
			}
		}

		public virtual void writeBoolean(bool v)
		{
			write(v ? 1 : 0);
		}

		public virtual void writeInt(int v)
		{
			write((int)((uint)v >> 24) & 0xFF);
			write((int)((uint)v >> 16) & 0xFF);
			write((int)((uint)v >> 8) & 0xFF);
			write(v & 0xFF);
		}

		// Java's modified UTF-8: a two-byte length, then each char in one to three bytes (the
		// char 0 in two).
		public virtual void writeUTF(string str)
		{
			int utflen = 0;
			foreach (char c in str)
			{
				if (c >= 0x0001 && c <= 0x007F)
					utflen++;
				else if (c > 0x07FF)
					utflen += 3;
				else
					utflen += 2;
			}
			if (utflen > 65535)
				throw new UTFDataFormatException();
			sbyte[] bytearr = new sbyte[utflen + 2];
			int count = 0;
			bytearr[count++] = (sbyte)((utflen >> 8) & 0xFF);
			bytearr[count++] = (sbyte)(utflen & 0xFF);
			foreach (char c in str)
			{
				if (c >= 0x0001 && c <= 0x007F)
				{
					bytearr[count++] = (sbyte)c;
				}
				else if (c > 0x07FF)
				{
					bytearr[count++] = (sbyte)(0xE0 | ((c >> 12) & 0x0F));
					bytearr[count++] = (sbyte)(0x80 | ((c >> 6) & 0x3F));
					bytearr[count++] = (sbyte)(0x80 | (c & 0x3F));
				}
				else
				{
					bytearr[count++] = (sbyte)(0xC0 | ((c >> 6) & 0x1F));
					bytearr[count++] = (sbyte)(0x80 | (c & 0x3F));
				}
			}
			write(bytearr, 0, utflen + 2);
		}

		public int size()
		{
			return written;
		}
	}

	public class UTFDataFormatException : IOException
	{
		public UTFDataFormatException() : base() { }
		public UTFDataFormatException(string message) : base(message) { }
	}

	// Prints text in the default charset; never throws IOException (checkError tells of trouble).
	public class PrintStream : FilterOutputStream
	{
		private readonly bool autoFlush;
		private bool trouble;
		private readonly OutputStreamWriter charOut;

		public PrintStream(OutputStream @out) : this(@out, false)
		{
		}

		public PrintStream(OutputStream @out, bool autoFlush) : base(@out)
		{
			if (@out == null)
				throw new java.lang.NullPointerException("Null output stream");
			this.autoFlush = autoFlush;
			this.charOut = new OutputStreamWriter(this.@out);
		}

		internal PrintStream(Stream s, bool autoFlush) : this(new NetOutputStream(s), autoFlush)
		{
		}

		/// <summary>
		/// flush() is inherited from FilterOutputStream, so flush() and close() let an IOException
		/// from the wrapped stream through. Java's PrintStream catches it in both and sets the
		/// error flag; here only checkError and the writes below catch it.
		/// </summary>
		public virtual bool checkError()
		{
			try
			{
				flush();
			}
			catch (IOException)
			{
				trouble = true;
			}
			return trouble;
		}

		public override void write(int b)
		{
			lock (this)
			{
				try
				{
					@out.write(b);
					if (b == '\n' && autoFlush)
						@out.flush();
				}
				catch (IOException)
				{
					trouble = true;
				}
			}
		}

		public override void write(sbyte[] b, int off, int len)
		{
			lock (this)
			{
				try
				{
					@out.write(b, off, len);
					if (autoFlush)
						@out.flush();
				}
				catch (IOException)
				{
					trouble = true;
				}
			}
		}

		private void text(string s, bool newLine)
		{
			lock (this)
			{
				try
				{
					charOut.write(s);
					if (newLine)
						charOut.write(java.lang.System.getProperty("line.separator"));
					charOut.flushBuffer();
					if (autoFlush && (newLine || s.IndexOf('\n') >= 0))
						@out.flush();
				}
				catch (IOException)
				{
					trouble = true;
				}
			}
		}

		public virtual void print(string s) { text(s == null ? "null" : s, false); }
		public virtual void print(object o) { text(com.ms.vjsharp.lang.StringImpl.valueOf(o), false); }
		public virtual void print(char c) { text(c.ToString(), false); }
		public virtual void print(int i) { text(com.ms.vjsharp.lang.StringImpl.valueOf(i), false); }
		public virtual void print(long l) { text(com.ms.vjsharp.lang.StringImpl.valueOf(l), false); }
		public virtual void print(bool b) { text(b ? "true" : "false", false); }
		public virtual void print(double d) { text(java.lang.Double.toString(d), false); }

		public virtual void println() { text("", true); }
		public virtual void println(string s) { text(s == null ? "null" : s, true); }
		public virtual void println(object o) { text(com.ms.vjsharp.lang.StringImpl.valueOf(o), true); }
		public virtual void println(char c) { text(c.ToString(), true); }
		public virtual void println(int i) { text(com.ms.vjsharp.lang.StringImpl.valueOf(i), true); }
		public virtual void println(long l) { text(com.ms.vjsharp.lang.StringImpl.valueOf(l), true); }
		public virtual void println(bool b) { text(b ? "true" : "false", true); }
		public virtual void println(double d) { text(java.lang.Double.toString(d), true); }
	}
}
