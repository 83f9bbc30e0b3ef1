using System;
namespace com.valvirel.core.util
{
	/// <summary>
	/// Growable char buffer used to build SQL and generated source. Unlike StringBuffer it is not
	/// synchronized and clear() keeps the allocated array, so one buffer can be reused for many
	/// statements.
	/// </summary>
	public sealed class CharBuf
	{
		private char[] buf;
		private int size_;

		public CharBuf() : this(64)
		{
		}

		public CharBuf(int capacity)
		{
			buf = new char[capacity < 1 ? 1 : capacity];
		}

		public CharBuf(String s) : this(s.Length + 16)
		{
			append(s);
		}

		private void ensureCapacity(int len)
		{
			if (len > buf.Length)
			{
				// Doubles the array, or grows straight to len when doubling is not enough.
				int n = buf.Length * 2;
				if (n < len)
				{
					n = len;
				}
				char[] a = new char[n];
				Array.Copy(buf, 0, a, 0, size_);
				buf = a;
			}
		}

		public CharBuf append(String s)
		{
			if (s == null)
			{
				s = "null";
			}
			int n = s.Length;
			ensureCapacity(size_ + n);
			s.CopyTo(0, buf, size_, n);
			size_ += n;
			return this;
		}

		public CharBuf append(char c)
		{
			ensureCapacity(size_ + 1);
			buf[size_++] = c;
			return this;
		}

		public CharBuf append(char[] a)
		{
			ensureCapacity(size_ + a.Length);
			Array.Copy(a, 0, buf, size_, a.Length);
			size_ += a.Length;
			return this;
		}

		public CharBuf append(CharBuf s)
		{
			ensureCapacity(size_ + s.size_);
			Array.Copy(s.buf, 0, buf, size_, s.size_);
			size_ += s.size_;
			return this;
		}

		public CharBuf append(int x)
		{
			return append(x.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		public CharBuf append(long x)
		{
			return append(x.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		public CharBuf append(double x)
		{
			return append(java.lang.Double.toString(x));
		}

		public CharBuf append(bool x)
		{
			return append(x ? "true" : "false");
		}

		public CharBuf append(Object o)
		{
			return append(o == null ? "null" : o.ToString());
		}

		/// <summary>
		/// Replace the chars from start up to but not including end with c, as
		/// StringBuffer.replace does with a one char string.
		/// </summary>
		public CharBuf replace(int start, int end, char c)
		{
			return replace(start, end, c.ToString());
		}

		public CharBuf replace(int start, int end, String s)
		{
			if (end > size_)
			{
				end = size_;
			}
			String t = ToString();
			String r = t.Substring(0, start) + s + t.Substring(end);
			clear();
			return append(r);
		}

		public char charAt(int i)
		{
			return buf[i];
		}

		public int size()
		{
			return size_;
		}

		/// <summary>
		/// Truncate to size chars. Used to drop a trailing separator.
		/// </summary>
		public void setSize(int size)
		{
			size_ = size;
		}

		/// <summary>
		/// Empty the buffer keeping its capacity.
		/// </summary>
		public void clear()
		{
			size_ = 0;
		}

		public String toString()
		{
			return new String(buf, 0, size_);
		}

		public override String ToString()
		{
			return new String(buf, 0, size_);
		}
	}
}
