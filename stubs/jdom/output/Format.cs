// Stand-in for JDOM (org.jdom.output.Format), the Java XML object model, which no registry
// serves for .NET.
namespace org.jdom.output
{
	/// <summary>
	/// How XMLOutputter writes: indent, line separator, encoding, declaration.
	/// </summary>
	public class Format
	{
		internal string indent;
		internal string lineSeparator = "\r\n";
		internal string encoding = "UTF-8";
		internal bool omitDeclaration;
		internal bool trimText;

		private Format()
		{
		}

		/// <summary>Two space indent, one element per line, text trimmed.</summary>
		public static Format getPrettyFormat()
		{
			Format f = new Format();
			f.indent = "  ";
			f.trimText = true;
			return f;
		}

		/// <summary>Written as it is, without added white space.</summary>
		public static Format getRawFormat()
		{
			return new Format();
		}

		/// <summary>Without added white space, text trimmed.</summary>
		public static Format getCompactFormat()
		{
			Format f = new Format();
			f.trimText = true;
			return f;
		}

		public virtual Format setIndent(string indent)
		{
			this.indent = indent;
			return this;
		}

		public virtual string getIndent()
		{
			return indent;
		}

		public virtual Format setLineSeparator(string separator)
		{
			lineSeparator = separator;
			return this;
		}

		public virtual string getLineSeparator()
		{
			return lineSeparator;
		}

		public virtual Format setEncoding(string encoding)
		{
			this.encoding = encoding;
			return this;
		}

		public virtual string getEncoding()
		{
			return encoding;
		}

		public virtual Format setOmitDeclaration(bool omitDeclaration)
		{
			this.omitDeclaration = omitDeclaration;
			return this;
		}
	}
}
