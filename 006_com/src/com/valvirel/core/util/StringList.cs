using System;
using System.Text;
using OpenAccess.Reflect;
namespace com.valvirel.core.util
{
	/// <summary>	Creates comma separated lists on one string.	</summary>
	public sealed class StringList
	{
		private char delim;
		private StringBuilder buf;
		private bool first;
		/// <summary>
		/// Construct an instance with a default initial capacity.
		/// </summary>
		public StringList() : this(',', 40)
		{
		}
		/// <summary>	Construct an instance and specify an initial capacity.	</summary>
		public StringList(int initialSize) : this(',', initialSize)
		{
		}
		/// <summary>	Construct an instance and specify an initial capacity and delimiter.	</summary>
		public StringList(char delim, int initialSize) : base()
		{
			first = true;
			this.delim = delim;
			buf = new StringBuilder(initialSize);
		}
		/// <summary>	Append an integer.	</summary>
		public void append(int x)
		{
			// The first value gets no leading delimiter; every later one is preceded by exactly
			// one, so n values give n-1 delimiters.
			if (first)
			{
				first = false;
			}
			else
			{
				buf.Append(delim);
			}
			buf.Append(x);
		}
		/// <summary>	Append a boolean.	</summary>
		public void append(bool x)
		{
			if (first)
			{
				first = false;
			}
			else
			{
				buf.Append(delim);
			}
			// Booleans are stored as a single 'Y' or 'N' so StringListParser.nextBoolean can read
			// them back as one character.
			buf.Append(!x ? 'N' : 'Y');
		}
		/// <summary>	Append a double.	</summary>
		public void append(double x)
		{
			if (first)
			{
				first = false;
			}
			else
			{
				buf.Append(delim);
			}
			buf.Append(java.lang.Double.toString(x));
		}
		/// <summary>	Append a String. Use appendQuoted() if you need to handle nulls etc or the String may contain the delimiter char.	</summary>
		public void append(String s)
		{
			if (first)
			{
				first = false;
			}
			else
			{
				buf.Append(delim);
			}
			// The text is written as is, so a value containing the delimiter splits into two
			// fields when parsed.
			buf.Append(s);
		}
		public void append(Class c)
		{
			if (first)
			{
				first = false;
			}
			else
			{
				buf.Append(delim);
			}
			if (c == null)
			{
				// A null class is written as "-", the same marker appendQuoted uses for a null
				// String.
				buf.Append('-');
			}
			else
			{
				buf.Append(c.getName());
			}
		}
		/// <summary>	Append an escaped String. Escape all chars that are the delimiter, double quotes or backslash by preceeding them by a backslash. Null is stored as '-'.
		/// </summary>
		public void appendQuoted(String s)
		{
			if (first)
			{
				first = false;
			}
			else
			{
				buf.Append(delim);
			}
			if (s == null)
			{
				buf.Append('-');
			}
			else
			{
				// Only double quotes are escaped, by doubling them; the delimiter and backslash
				// are kept as is inside the quotes. For example, a"b becomes "a""b".
				buf.Append('"');
				int len = s.Length;
				for (int i = 0; i < len; i++)
				{
					char c = s[i];
					if (c == '"')
					{
						buf.Append('"');
					}
					buf.Append(c);
				}
				buf.Append('"');
			}
		}
		/// <summary>	Append a Properties object as a series of key,value pairs.	</summary>
		public void appendProperties(java.util.Map props)
		{
			java.util.Iterator i = props.entrySet().iterator();
			while (i.hasNext())
			{
				java.util.Map.Entry entry = (java.util.Map.Entry)i.next();
				String key = (String)entry.getKey();
				String val = (String)entry.getValue();
				// Keys are written unquoted, so a key must not contain the delimiter; values go
				// through appendQuoted so null and delimiters survive.
				append(key);
				appendQuoted(val);
			}
		}
		/// <summary>	Get the String created by the appends.	</summary>
		public override String ToString()
		{
			String s = buf.ToString();
			return s;
		}
		/// <summary>	Reset to empty ready to start appending again.	</summary>
		public void reset()
		{
			// Keeps the buffer's capacity for reuse; clearing first is what stops the next append
			// from writing a leading delimiter.
			buf.Length = 0;
			first = true;
		}
		/// <summary>	Get the length of the String that gets built.	</summary>
		public int length()
		{
			int len = buf.Length;
			return len;
		}
	}
}
