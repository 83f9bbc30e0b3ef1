// Stand-in for the J# class library (vjslib) type java.util.Properties, which no registry serves:
// a Hashtable of strings with defaults, read from the Java properties text format.
using StringBuilder = System.Text.StringBuilder;

namespace java.util
{
	[global::System.Serializable]
	public class Properties : Hashtable
	{
		protected Properties defaults;

		public Properties()
		{
		}

		public Properties(Properties defaults)
		{
			this.defaults = defaults;
		}

		public virtual object setProperty(string key, string value)
		{
			return put(key, value);
		}

		// The value of a string property here, else in the defaults; null when there is none.
		public virtual string getProperty(string key)
		{
			string sval = get(key) as string;
			return (sval == null && defaults != null) ? defaults.getProperty(key) : sval;
		}

		public virtual string getProperty(string key, string defaultValue)
		{
			string val = getProperty(key);
			return val == null ? defaultValue : val;
		}

		public virtual Enumeration propertyNames()
		{
			Hashtable h = new Hashtable();
			enumerate(h);
			return h.keys();
		}

		private void enumerate(Hashtable h)
		{
			if (defaults != null)
				defaults.enumerate(h);
			Enumeration e = keys();
			while (e.hasMoreElements())
			{
				object key = e.nextElement();
				h.put(key, get(key));
			}
		}

		// Reads "key=value" / "key:value" / "key value" lines (ISO-8859-1), with '#' and '!'
		// comments, '\' line continuation and the escapes \t \n \r \f \uXXXX.
		public virtual void load(java.io.InputStream inStream)
		{
			lock (this)
			{
				string[] lines = readLines(inStream);
				int n = 0;
				while (n < lines.Length)
				{
					string line = lines[n++];
					int start = 0;
					while (start < line.Length && isWhite(line[start]))
						start++;
					if (start == line.Length)
						continue;
					char first = line[start];
					if (first == '#' || first == '!')
						continue;
					while (continues(line))
					{
						string next = n < lines.Length ? lines[n++] : "";
						line = line.Substring(0, line.Length - 1);
						int s = 0;
						while (s < next.Length && isWhite(next[s]))
							s++;
						line = line + next.Substring(s);
					}
					int len = line.Length;
					int sep = start;
					for (; sep < len; sep++)
					{
						char c = line[sep];
						if (c == '\\')
							sep++;
						else if (c == '=' || c == ':' || isWhite(c))
							break;
					}
					if (sep > len)
						sep = len;
					int valueStart = sep;
					while (valueStart < len && isWhite(line[valueStart]))
						valueStart++;
					if (valueStart < len && (line[valueStart] == '=' || line[valueStart] == ':'))
						valueStart++;
					while (valueStart < len && isWhite(line[valueStart]))
						valueStart++;
					string key = line.Substring(start, sep - start);
					string value = valueStart < len ? line.Substring(valueStart) : "";
					put(unescape(key), unescape(value));
				}
			}
		}

		// The whole input as ISO-8859-1 text, cut into lines at \n, \r or \r\n.
		private static string[] readLines(java.io.InputStream input)
		{
			StringBuilder sb = new StringBuilder();
			int b;
			while ((b = input.read()) >= 0)
				sb.Append((char)b);
			return sb.ToString().Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
		}

		private static bool isWhite(char c)
		{
			return c == ' ' || c == '\t' || c == '\f';
		}

		private static bool continues(string line)
		{
			int slashes = 0;
			for (int i = line.Length - 1; i >= 0 && line[i] == '\\'; i--)
				slashes++;
			return slashes % 2 == 1;
		}

		private static string unescape(string s)
		{
			if (s.IndexOf('\\') < 0)
				return s;
			StringBuilder sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c != '\\' || i + 1 >= s.Length)
				{
					sb.Append(c);
					continue;
				}
				c = s[++i];
				switch (c)
				{
					case 't': sb.Append('\t'); break;
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 'f': sb.Append('\f'); break;
					case 'u':
						int v = 0;
						int k = 0;
						for (; k < 4 && i + 1 < s.Length; k++)
						{
							int d = java.lang.Character.digit(s[i + 1], 16);
							if (d < 0)
								break;
							v = (v << 4) + d;
							i++;
						}
						if (k < 4)
							throw new java.lang.IllegalArgumentException("Malformed \\uxxxx encoding.");
						sb.Append((char)v);
						break;
					default: sb.Append(c); break;
				}
			}
			return sb.ToString();
		}
	}
}
