// Stand-in for JDOM (org.jdom.output.XMLOutputter), the Java XML object model, which no registry
// serves for .NET.
namespace org.jdom.output
{
	using System.Xml;

	/// <summary>
	/// Writes a JDOM document or element as XML text in the Format given.
	/// </summary>
	public class XMLOutputter
	{
		private Format format;

		public XMLOutputter() : this(Format.getRawFormat())
		{
		}

		public XMLOutputter(Format format)
		{
			this.format = format;
		}

		public virtual Format getFormat()
		{
			return format;
		}

		public virtual void setFormat(Format format)
		{
			this.format = format;
		}

		public virtual string outputString(Document doc)
		{
			return write(DotNetDOMOutputter.toXmlDocument(doc, ""), false);
		}

		public virtual string outputString(Element e)
		{
			XmlDocument x = new XmlDocument();
			x.AppendChild(DotNetDOMOutputter.toXml(e, x, ""));
			return write(x, true);
		}

		public virtual void output(Document doc, java.io.OutputStream @out)
		{
			write(outputString(doc), @out);
		}

		public virtual void output(Document doc, java.io.Writer @out)
		{
			@out.write(outputString(doc));
			@out.flush();
		}

		public virtual void output(Element e, java.io.OutputStream @out)
		{
			write(outputString(e), @out);
		}

		public virtual void output(Element e, java.io.Writer @out)
		{
			@out.write(outputString(e));
			@out.flush();
		}

		/// <summary>Writes the text to the stream in the format's encoding.</summary>
		private void write(string s, java.io.OutputStream @out)
		{
			byte[] b = System.Text.Encoding.GetEncoding(format.encoding).GetBytes(s);
			sbyte[] sb = new sbyte[b.Length];
			System.Buffer.BlockCopy(b, 0, sb, 0, b.Length);
			@out.write(sb);
			@out.flush();
		}

		private string write(XmlDocument x, bool fragment)
		{
			XmlWriterSettings s = new XmlWriterSettings();
			s.Indent = format.indent != null;
			if (format.indent != null)
			{
				s.IndentChars = format.indent;
			}
			s.NewLineChars = format.lineSeparator;
			s.OmitXmlDeclaration = fragment || format.omitDeclaration;
			System.IO.StringWriter sw = new EncodingStringWriter(format.encoding);
			using (XmlWriter w = XmlWriter.Create(sw, s))
			{
				x.Save(w);
			}
			return sw.ToString();
		}

		/// <summary>A StringWriter reporting the encoding of the format, for the declaration.</summary>
		private sealed class EncodingStringWriter : System.IO.StringWriter
		{
			private readonly System.Text.Encoding encoding;

			internal EncodingStringWriter(string encoding)
			{
				this.encoding = System.Text.Encoding.GetEncoding(encoding);
			}

			public override System.Text.Encoding Encoding
			{
				get { return encoding; }
			}
		}
	}
}
