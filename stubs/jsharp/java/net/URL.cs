// Stand-in for the J# class library (vjslib) type java.net.URL, which no registry serves.
namespace java.net
{
	public class MalformedURLException : java.io.IOException
	{
		public MalformedURLException() : base() { }
		public MalformedURLException(string message) : base(message) { }
	}

	[System.Serializable]
	public sealed class URL : java.io.Serializable
	{
		private readonly string protocol;
		private readonly string host;
		private readonly int port;
		private readonly string file;

		public URL(string protocol, string host, string file) : this(protocol, host, -1, file)
		{
		}

		public URL(string protocol, string host, int port, string file)
		{
			if (protocol == null || host == null || file == null)
				throw new java.lang.NullPointerException();
			// Any protocol is accepted here; Java throws MalformedURLException for a protocol with
			// no handler.
			this.protocol = protocol.ToLowerInvariant();
			this.host = host;
			this.port = port;
			this.file = file;
		}

		public string getProtocol() { return protocol; }
		public string getHost() { return host; }
		public int getPort() { return port; }
		public string getFile() { return file; }

		public override bool Equals(object o)
		{
			URL u = o as URL;
			return u != null && u.ToString() == ToString();
		}

		public override int GetHashCode()
		{
			return com.ms.vjsharp.lang.StringImpl.hashCode(ToString());
		}

		// protocol ":" ["//" host [":" port]] file, as Java's toExternalForm.
		public override string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder(protocol).Append(':');
			if (host.Length > 0)
			{
				sb.Append("//").Append(host);
				if (port != -1)
					sb.Append(':').Append(port);
			}
			return sb.Append(file).ToString();
		}
	}
}
