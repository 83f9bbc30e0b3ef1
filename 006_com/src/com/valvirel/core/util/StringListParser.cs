using System;
using System.Text;
using OpenAccess.Reflect;
using OpenAccess.SPI.Util;
namespace com.valvirel.core.util
{
	/// <summary>
	/// Utility for parsing strings created by a StringList.
	/// </summary>
	public sealed class StringListParser
	{
		/// <summary>
		/// Default list delimiter.
		/// </summary>
		public const char DEFAULT_DELIM = ',';
		/// <summary>
		/// String being parsed.
		/// </summary>
		private String s;
		/// <summary>
		/// Length of s.
		/// </summary>
		private int slen;
		/// <summary>
		/// List delimiter used by this.
		/// </summary>
		private char delim;
		/// <summary>
		/// Position in s to parse from next.
		/// </summary>
		private int pos;
		/// <summary>
		///  Construct an empty instance.
		/// </summary>
		public StringListParser(char delim)
		{
			this.delim = delim;
		}
		/// <summary>
		/// Construct an instance and specify a String to parse.
		/// </summary>
		public StringListParser(String s, char delim)
		{
			this.delim = delim;
			setString(s);
		}
		/// <summary>
		/// Construct an instance with a default delimiter and specifuy a String to parse.
		/// </summary>
		public StringListParser(String s) : this(s, DEFAULT_DELIM)
		{
		}
		/// <summary>
		/// Construct an instance with a default delimiter and no String to parse.
		/// </summary>
		public StringListParser() : this(DEFAULT_DELIM)
		{
		}
		/// <summary>
		/// Set the String to parse and reset to the beginning.
		/// </summary>
		public void setString(String s)
		{
			this.s = s;
			pos = 0;
			// Throws if s is null; the parser always needs a string before any next call.
			slen = s.Length;
		}
		/// <summary>
		/// Get the String being parsed.
		/// </summary>
		public String getString()
		{
			String str = s;
			return str;
		}
		/// <summary>
		/// Parse the next characters up to the delimiter as a String.
		/// </summary>
		public String nextString()
		{
			if (!this.hasNext())
			{
				throw new java.lang.IllegalStateException("Expected String at end: " + s);
			}
			int start = pos;
			while (pos < slen)
			{
				// pos moves past the delimiter, so the next call starts on the following field.
				char c = s[pos++];
				if (c == delim)
				{
					return s.Substring(start, (pos - 1) - start);
				}
			}
			return s.Substring(start);
		}
		/// <summary>
		/// Parse the next character as the start of a String optionally escaped with ""
		/// giving a quoted String. Nulls are represented by "-".
		/// </summary>
		public String nextQuotedString()
		{
			String str;
			if (!this.hasNext())
			{
				throw new java.lang.IllegalStateException("Expected quoted String at end: " + s);
			}
			// A leading '-' means null; pos skips the '-' and the delimiter after it, if there is
			// one.
			if (s[pos] == '-')
			{
				if ((++pos) < slen)
				{
					++pos;
				}
				str = null;
			}
			else
			{
				StringBuilder sb = new StringBuilder();
				// Skips the opening quote without checking it is one.
				++pos;
				while (pos < slen)
				{
					char c = s[pos++];
					if (c == '"')
					{
						// A quote at the very end of the string closes the value.
						if (pos >= slen)
						{
							break;
						}
						c = s[pos++];
						// A doubled quote stands for one quote; a quote followed by anything else
						// closes the value, and that character (normally the delimiter) is
						// consumed.
						if (c != '"')
						{
							break;
						}
					}
					sb.Append(c);
				}
				str = sb.ToString();
			}
			return str;
		}
		/// <summary>
		/// Parse the next character as the start of a class name, optionally escaped with ""
		/// giving a quoted String. Nulls are represented by "-". Returns the class for
		/// that name or null.
		/// </summary>
		public Class nextClass(java.lang.ClassLoader cl)
		{
			Class type;
			if (!this.hasNext())
			{
				throw new java.lang.IllegalStateException("Expected class name at end: " + s);
			}
			if (s[pos] == '-')
			{
				if ((++pos) < slen)
				{
					++pos;
				}
				type = null;
			}
			else
			{
				int start = pos;
				while (pos < slen)
				{
					char c = s[pos++];
					if (c == delim)
					{
						break;
					}
				}
				// When the loop stops at the end of the string rather than on a delimiter, the
				// last character belongs to the name.
				int end = s[pos - 1] == delim ? pos - 1 : pos;
				String clsname = s.Substring(start, end - start);
				// A name that resolves to a .NET nullable type is swapped for the runtime class
				// name, before loading.
				Type tp = OpenAccess.SPI.Util.DotNetMetaDataHelper.GetDotNetNullableType(clsname);
				if (tp != null)
				{
					java.lang.Class cls = java.lang.Class.FromType(tp);
					clsname = com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(cls).getName();
				}
				type = BeanUtils.loadClass(clsname, true, cl);
			}
			return type;
		}
		/// <summary>
		/// Parse the next character as the start of a positive or negative int as
		/// digits in the range 0-9.
		/// </summary>
		public int nextInt()
		{
			int i;
			if (!this.hasNext())
			{
				throw new java.lang.IllegalStateException("Expected int at end: " + s);
			}
			int i2 = 0;
			bool neg = false;
			if (pos < slen && s[pos] == '-')
			{
				neg = true;
				++pos;
			}
			while (pos < slen)
			{
				char c = s[pos++];
				if (c >= '0' && c <= '9')
				{
					// No overflow check; more digits than an int can hold wrap around silently.
					i2 = (i2 * 10) + (c - '0');
				}
				else
				{
					if (c == delim)
					{
						break;
					}
					throw new java.lang.IllegalStateException("Expected int at pos " + (pos - 1) + ": " + s);
				}
			}
			if (!neg)
			{
				i = i2;
			}
			else
			{
				i = -i2;
			}
			return i;
		}
		/// <summary>
		/// Parse the next character as the start of a boolean as 'Y' or 'N'.
		/// </summary>
		public bool nextBoolean()
		{
			bool value;
			if (!this.hasNext())
			{
				throw new java.lang.IllegalStateException("Expected boolean at end: " + s);
			}
			// The flag is a single character, and the delimiter after it is skipped without
			// checking it.
			char c = s[pos++];
			if (pos < slen)
			{
				++pos;
			}
			if (c == 'Y')
			{
				value = true;
			}
			else
			{
				if (c != 'N')
				{
					throw new java.lang.IllegalStateException("Invalid boolean character '" + c + "' in " + s);
				}
				value = false;
			}
			return value;
		}
		/// <summary>
		/// Parse the next character as the start of a double as
		/// digits in the range 0-9 and perhaps one .
		/// </summary>
		public double nextDouble()
		{
			double i;
			if (!this.hasNext())
			{
				throw new java.lang.IllegalStateException("Expected double at end: " + s);
			}
			double i2 = 0;
			bool neg = false;
			if (pos < slen && s[pos] == '-')
			{
				neg = true;
				++pos;
			}
			while (pos < slen)
			{
				char c = s[pos++];
				if (c >= '0' && c <= '9')
				{
					// The integer part, e.g. "12.5" gives 12 here.
					i2 = (i2 * 10) + (c - '0');
				}
				else
				{
					if (c == delim)
					{
						if (!neg)
						{
							return i2;
						}
						return -i2;
					}
					else if (c == '.')
					{
						break;
					}
					throw new java.lang.IllegalStateException("Expected double at pos " + (pos - 1) + ": " + s);
				}
			}
			// d starts at 1 and is multiplied once per fraction digit, so "12.5" gives 12 + 5/10
			// = 12.5. Values written by Double.toString in exponent form are rejected.
			double d = 1;
			double position = 0;
			while (pos < slen)
			{
				char c = s[pos++];
				if (c >= '0' && c <= '9')
				{
					position = (position * 10) + (c - '0');
					d = d * 10;
				}
				else
				{
					if (c == delim)
					{
						break;
					}
					throw new java.lang.IllegalStateException("Expected double at pos " + (pos - 1) + ": " + s);
				}
			}
			i2 = i2 + (position / d);
			if (!neg)
			{
				i = i2;
			}
			else
			{
				i = -i2;
			}
			return i;
		}
		public void nextProperties(java.util.Map map)
		{
			// Pairs are read until the end of the string, so the properties must be the last thing
			// in it.
			while (this.hasNext())
			{
				String k = this.nextString();
				String v = this.nextQuotedString();
				map.put(k, v);
			}
		}
		/// <summary>
		/// Determine if there are more characters to parse.
		/// </summary>
		public bool hasNext()
		{
			return pos < slen;
		}
		public void nextProperties(IntObjectHashMap map)
		{
			while (this.hasNext())
			{
				int k = this.nextInt();
				String v = this.nextQuotedString();
				map.put(k, v);
			}
		}
	}
}
