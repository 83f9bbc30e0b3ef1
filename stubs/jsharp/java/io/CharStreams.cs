// Stand-in for the J# class library (vjslib) character streams of java.io (Reader, Writer,
// InputStreamReader, OutputStreamWriter, FileReader, FileWriter, BufferedReader, BufferedWriter,
// StringReader, StringWriter, PrintWriter), which no registry serves.
using StringBuilder = System.Text.StringBuilder;
using Encoding = System.Text.Encoding;
using Decoder = System.Text.Decoder;
using Encoder = System.Text.Encoder;

namespace java.io
{
	public abstract class Reader
	{
		protected object @lock;

		protected Reader()
		{
			@lock = this;
		}

		protected Reader(object @lock)
		{
			if (@lock == null)
				throw new java.lang.NullPointerException();
			this.@lock = @lock;
		}

		public virtual int read()
		{
			char[] cb = new char[1];
			return read(cb, 0, 1) == -1 ? -1 : cb[0];
		}

		public virtual int read(char[] cbuf)
		{
			return read(cbuf, 0, cbuf.Length);
		}

		public abstract int read(char[] cbuf, int off, int len);

		public virtual bool ready()
		{
			return false;
		}

		public abstract void close();
	}

	public abstract class Writer
	{
		protected object @lock;

		protected Writer()
		{
			@lock = this;
		}

		protected Writer(object @lock)
		{
			if (@lock == null)
				throw new java.lang.NullPointerException();
			this.@lock = @lock;
		}

		public virtual void write(int c)
		{
			write(new char[] { (char)c }, 0, 1);
		}

		public virtual void write(char[] cbuf)
		{
			write(cbuf, 0, cbuf.Length);
		}

		public abstract void write(char[] cbuf, int off, int len);

		public virtual void write(string str)
		{
			write(str, 0, str.Length);
		}

		public virtual void write(string str, int off, int len)
		{
			// A bad off or len makes ToCharArray throw ArgumentOutOfRangeException, where Java's
			// Writer throws IndexOutOfBoundsException.
			char[] cbuf = str.ToCharArray(off, len);
			write(cbuf, 0, len);
		}

		public abstract void flush();

		public abstract void close();
	}

	public class InputStreamReader : Reader
	{
		private readonly InputStream @in;
		private readonly Decoder decoder;
		private readonly sbyte[] bytes = new sbyte[8192];
		private readonly char[] chars;
		private int charPos;
		private int charCount;
		private bool eof;

		public InputStreamReader(InputStream @in) : this(@in, Charsets.Default)
		{
		}

		public InputStreamReader(InputStream @in, string enc) : this(@in, Charsets.forName(enc))
		{
		}

		private InputStreamReader(InputStream @in, Encoding encoding) : base(@in)
		{
			this.@in = @in;
			this.decoder = encoding.GetDecoder();
			this.chars = new char[encoding.GetMaxCharCount(bytes.Length)];
		}

		private bool fill()
		{
			while (charPos >= charCount)
			{
				if (eof)
					return false;
				int n = @in.read(bytes, 0, bytes.Length);
				charPos = 0;
				if (n < 0)
				{
					eof = true;
					charCount = decoder.GetChars(new byte[0], 0, 0, chars, 0, true);
				}
				else
				{
					charCount = decoder.GetChars((byte[])(object)bytes, 0, n, chars, 0, false);
				}
			}
			return true;
		}

		public override int read(char[] cbuf, int off, int len)
		{
			lock (@lock)
			{
				if (off < 0 || len < 0 || off + len > cbuf.Length)
					throw new java.lang.IndexOutOfBoundsException();
				if (len == 0)
					return 0;
				if (!fill())
					return -1;
				int n = System.Math.Min(len, charCount - charPos);
				System.Array.Copy(chars, charPos, cbuf, off, n);
				charPos += n;
				return n;
			}
		}

		public override bool ready()
		{
			return charPos < charCount || @in.available() > 0;
		}

		public override void close()
		{
			@in.close();
		}
	}

	public class FileReader : InputStreamReader
	{
		public FileReader(string fileName) : base(new FileInputStream(fileName))
		{
		}

		public FileReader(File file) : base(new FileInputStream(file))
		{
		}
	}

	public class OutputStreamWriter : Writer
	{
		private readonly OutputStream @out;
		private readonly Encoder encoder;
		private readonly Encoding encoding;

		public OutputStreamWriter(OutputStream @out) : this(@out, Charsets.Default)
		{
		}

		public OutputStreamWriter(OutputStream @out, string enc) : this(@out, Charsets.forName(enc))
		{
		}

		private OutputStreamWriter(OutputStream @out, Encoding encoding) : base(@out)
		{
			this.@out = @out;
			this.encoding = encoding;
			this.encoder = encoding.GetEncoder();
		}

		/// <summary>
		/// Each call encodes and passes the bytes to the stream at once, and a closed writer is not
		/// refused. Java's OutputStreamWriter buffers bytes until its buffer is full or it is
		/// flushed, and throws IOException after close.
		/// </summary>
		public override void write(char[] cbuf, int off, int len)
		{
			lock (@lock)
			{
				if (off < 0 || len < 0 || off + len > cbuf.Length)
					throw new java.lang.IndexOutOfBoundsException();
				byte[] b = new byte[encoding.GetMaxByteCount(len)];
				int n = encoder.GetBytes(cbuf, off, len, b, 0, false);
				@out.write((sbyte[])(object)b, 0, n);
			}
		}

		// Writes out what the encoder still holds, without flushing the byte stream.
		internal void flushBuffer()
		{
			lock (@lock)
			{
				byte[] b = new byte[encoding.GetMaxByteCount(1)];
				int n = encoder.GetBytes(new char[0], 0, 0, b, 0, true);
				if (n > 0)
					@out.write((sbyte[])(object)b, 0, n);
			}
		}

		public override void flush()
		{
			flushBuffer();
			@out.flush();
		}

		public override void close()
		{
			flush();
			@out.close();
		}
	}

	public class FileWriter : OutputStreamWriter
	{
		public FileWriter(string fileName) : base(new FileOutputStream(fileName))
		{
		}

		public FileWriter(string fileName, bool append) : base(new FileOutputStream(fileName, append))
		{
		}

		public FileWriter(File file) : base(new FileOutputStream(file))
		{
		}
	}

	public class BufferedReader : Reader
	{
		private Reader @in;
		private readonly char[] cb;
		private int nChars;
		private int nextChar;
		private bool skipLF;

		public BufferedReader(Reader @in) : this(@in, 8192)
		{
		}

		public BufferedReader(Reader @in, int sz) : base(@in)
		{
			if (sz <= 0)
				throw new java.lang.IllegalArgumentException("Buffer size <= 0");
			this.@in = @in;
			cb = new char[sz];
		}

		private void ensureOpen()
		{
			if (@in == null)
				throw new IOException("Stream closed");
		}

		private void fill()
		{
			int n;
			do
			{
				n = @in.read(cb, 0, cb.Length);
			}
			while (n == 0);
			if (n > 0)
			{
				nChars = n;
				nextChar = 0;
			}
		}

		public override int read()
		{
			lock (@lock)
			{
				ensureOpen();
				for (;;)
				{
					if (nextChar >= nChars)
					{
						fill();
						if (nextChar >= nChars)
							return -1;
					}
					if (skipLF)
					{
						skipLF = false;
						if (cb[nextChar] == '\n')
						{
							nextChar++;
							continue;
						}
					}
					return cb[nextChar++];
				}
			}
		}

		public override int read(char[] cbuf, int off, int len)
		{
			lock (@lock)
			{
				ensureOpen();
				if (off < 0 || len < 0 || off + len > cbuf.Length)
					throw new java.lang.IndexOutOfBoundsException();
				if (len == 0)
					return 0;
				int n = 0;
				while (n < len)
				{
					int c = (n == 0 || nextChar < nChars) ? read() : -1;
					if (c < 0)
						break;
					cbuf[off + n++] = (char)c;
				}
				return n == 0 ? -1 : n;
			}
		}

		// A line ends at '\n', '\r' or "\r\n"; null at the end of the stream.
		public virtual string readLine()
		{
			lock (@lock)
			{
				ensureOpen();
				StringBuilder s = null;
				for (;;)
				{
					if (nextChar >= nChars)
						fill();
					if (nextChar >= nChars)
						return s != null && s.Length > 0 ? s.ToString() : null;
					if (skipLF)
					{
						skipLF = false;
						if (cb[nextChar] == '\n')
						{
							nextChar++;
							continue;
						}
					}
					int i = nextChar;
					while (i < nChars && cb[i] != '\n' && cb[i] != '\r')
						i++;
					if (s == null)
						s = new StringBuilder(80);
					s.Append(cb, nextChar, i - nextChar);
					if (i < nChars)
					{
						if (cb[i] == '\r')
							skipLF = true;
						nextChar = i + 1;
						return s.ToString();
					}
					nextChar = i;
				}
			}
		}

		public override bool ready()
		{
			lock (@lock)
			{
				ensureOpen();
				return nextChar < nChars || @in.ready();
			}
		}

		public override void close()
		{
			lock (@lock)
			{
				if (@in == null)
					return;
				@in.close();
				@in = null;
			}
		}
	}

	public class BufferedWriter : Writer
	{
		private Writer @out;
		private readonly StringBuilder buf = new StringBuilder();
		private readonly int size;

		public BufferedWriter(Writer @out) : this(@out, 8192)
		{
		}

		public BufferedWriter(Writer @out, int sz) : base(@out)
		{
			if (sz <= 0)
				throw new java.lang.IllegalArgumentException("Buffer size <= 0");
			this.@out = @out;
			this.size = sz;
		}

		private void ensureOpen()
		{
			if (@out == null)
				throw new IOException("Stream closed");
		}

		private void flushBuffer()
		{
			if (buf.Length == 0)
				return;
			@out.write(buf.ToString());
			buf.Length = 0;
		}

		/// <summary>
		/// A bad off or len reaches StringBuilder.Append, which throws ArgumentOutOfRangeException.
		/// Java's BufferedWriter throws IndexOutOfBoundsException.
		/// </summary>
		public override void write(char[] cbuf, int off, int len)
		{
			lock (@lock)
			{
				ensureOpen();
				buf.Append(cbuf, off, len);
				if (buf.Length >= size)
					flushBuffer();
			}
		}

		public override void write(string s, int off, int len)
		{
			lock (@lock)
			{
				ensureOpen();
				buf.Append(s, off, len);
				if (buf.Length >= size)
					flushBuffer();
			}
		}

		public virtual void newLine()
		{
			write(java.lang.System.getProperty("line.separator"));
		}

		public override void flush()
		{
			lock (@lock)
			{
				ensureOpen();
				flushBuffer();
				@out.flush();
			}
		}

		public override void close()
		{
			lock (@lock)
			{
				if (@out == null)
					return;
				flushBuffer();
				@out.close();
				@out = null;
			}
		}
	}

	public class StringReader : Reader
	{
		private string str;
		private int next;

		/// <summary>
		/// A null string is accepted here, and the first read throws IOException "Stream closed".
		/// Java's StringReader throws NullPointerException at once.
		/// </summary>
		public StringReader(string s)
		{
			str = s;
		}

		private void ensureOpen()
		{
			if (str == null)
				throw new IOException("Stream closed");
		}

		public override int read()
		{
			lock (@lock)
			{
				ensureOpen();
				return next >= str.Length ? -1 : str[next++];
			}
		}

		public override int read(char[] cbuf, int off, int len)
		{
			lock (@lock)
			{
				ensureOpen();
				if (off < 0 || len < 0 || off + len > cbuf.Length)
					throw new java.lang.IndexOutOfBoundsException();
				if (len == 0)
					return 0;
				if (next >= str.Length)
					return -1;
				int n = System.Math.Min(str.Length - next, len);
				str.CopyTo(next, cbuf, off, n);
				next += n;
				return n;
			}
		}

		public override bool ready()
		{
			ensureOpen();
			return true;
		}

		public override void close()
		{
			str = null;
		}
	}

	public class StringWriter : Writer
	{
		private readonly java.lang.StringBuffer buf;

		public StringWriter()
		{
			buf = new java.lang.StringBuffer();
			@lock = buf;
		}

		public StringWriter(int initialSize)
		{
			buf = new java.lang.StringBuffer(initialSize);
			@lock = buf;
		}

		public override void write(int c)
		{
			buf.append((char)c);
		}

		public override void write(char[] cbuf, int off, int len)
		{
			if (off < 0 || len < 0 || off + len > cbuf.Length)
				throw new java.lang.IndexOutOfBoundsException();
			buf.append(cbuf, off, len);
		}

		public override void write(string str)
		{
			buf.append(str);
		}

		/// <summary>
		/// A bad off or len makes Substring throw ArgumentOutOfRangeException, where Java's
		/// StringWriter throws IndexOutOfBoundsException.
		/// </summary>
		public override void write(string str, int off, int len)
		{
			buf.append(str.Substring(off, len));
		}

		public virtual java.lang.StringBuffer getBuffer()
		{
			return buf;
		}

		public override string ToString()
		{
			return buf.ToString();
		}

		public override void flush()
		{
		}

		public override void close()
		{
		}
	}

	// Prints text to a Writer or an OutputStream; never throws IOException (checkError tells of
	// trouble).
	public class PrintWriter : Writer
	{
		protected Writer @out;
		private readonly bool autoFlush;
		private bool trouble;

		public PrintWriter(Writer @out) : this(@out, false)
		{
		}

		public PrintWriter(Writer @out, bool autoFlush) : base(@out)
		{
			this.@out = @out;
			this.autoFlush = autoFlush;
		}

		public PrintWriter(OutputStream @out) : this(@out, false)
		{
		}

		public PrintWriter(OutputStream @out, bool autoFlush) : this(new BufferedWriter(new OutputStreamWriter(@out)), autoFlush)
		{
		}

		private void ensureOpen()
		{
			if (@out == null)
				throw new IOException("Stream closed");
		}

		public override void flush()
		{
			lock (@lock)
			{
				try
				{
					ensureOpen();
					@out.flush();
				}
				catch (IOException)
				{
					trouble = true;
				}
			}
		}

		public override void close()
		{
			lock (@lock)
			{
				try
				{
					if (@out == null)
						return;
					@out.close();
					@out = null;
				}
				catch (IOException)
				{
					trouble = true;
				}
			}
		}

		public virtual bool checkError()
		{
			if (@out != null)
				flush();
			return trouble;
		}

		public override void write(int c)
		{
			lock (@lock)
			{
				try
				{
					ensureOpen();
					@out.write(c);
				}
				catch (IOException)
				{
					trouble = true;
				}
			}
		}

		public override void write(char[] buf, int off, int len)
		{
			lock (@lock)
			{
				try
				{
					ensureOpen();
					@out.write(buf, off, len);
				}
				catch (IOException)
				{
					trouble = true;
				}
			}
		}

		public override void write(string s, int off, int len)
		{
			lock (@lock)
			{
				try
				{
					ensureOpen();
					@out.write(s, off, len);
				}
				catch (IOException)
				{
					trouble = true;
				}
			}
		}

		public override void write(string s)
		{
			write(s, 0, s.Length);
		}

		private void newLine()
		{
			lock (@lock)
			{
				write(java.lang.System.getProperty("line.separator"));
				if (autoFlush)
					flush();
			}
		}

		public virtual void print(string s) { write(s == null ? "null" : s); }
		public virtual void print(object o) { write(com.ms.vjsharp.lang.StringImpl.valueOf(o)); }
		public virtual void print(char c) { write(c); }
		public virtual void print(int i) { write(com.ms.vjsharp.lang.StringImpl.valueOf(i)); }
		public virtual void print(long l) { write(com.ms.vjsharp.lang.StringImpl.valueOf(l)); }
		public virtual void print(bool b) { write(b ? "true" : "false"); }
		public virtual void print(double d) { write(java.lang.Double.toString(d)); }

		public virtual void println() { newLine(); }

		public virtual void println(string s)
		{
			lock (@lock)
			{
				print(s);
				newLine();
			}
		}

		public virtual void println(object o)
		{
			lock (@lock)
			{
				print(o);
				newLine();
			}
		}

		public virtual void println(char c)
		{
			lock (@lock)
			{
				print(c);
				newLine();
			}
		}

		public virtual void println(int i)
		{
			lock (@lock)
			{
				print(i);
				newLine();
			}
		}

		public virtual void println(long l)
		{
			lock (@lock)
			{
				print(l);
				newLine();
			}
		}

		public virtual void println(bool b)
		{
			lock (@lock)
			{
				print(b);
				newLine();
			}
		}

		public virtual void println(double d)
		{
			lock (@lock)
			{
				print(d);
				newLine();
			}
		}
	}
}
