// Stand-in for JDOM (org.jdom.Namespace), the Java XML object model, which no registry serves
// for .NET.
namespace org.jdom
{
	/// <summary>
	/// An XML namespace: a prefix and a URI. Namespaces are equal if their URIs are.
	/// </summary>
	[System.Serializable]
	public sealed class Namespace
	{
		public static readonly Namespace NO_NAMESPACE = new Namespace("", "");
		public static readonly Namespace XML_NAMESPACE = new Namespace("xml", "http://www.w3.org/XML/1998/namespace");

		private readonly string prefix;
		private readonly string uri;

		private Namespace(string prefix, string uri)
		{
			this.prefix = prefix;
			this.uri = uri;
		}

		public static Namespace getNamespace(string uri)
		{
			return getNamespace("", uri);
		}

		public static Namespace getNamespace(string prefix, string uri)
		{
			if (prefix == null)
			{
				prefix = "";
			}
			if (uri == null || uri.Length == 0)
			{
				if (prefix.Length != 0)
				{
					throw new IllegalNameException("", "namespace", "Namespace URIs must be non-null and non-empty Strings");
				}
				return NO_NAMESPACE;
			}
			if (prefix == "xml")
			{
				return XML_NAMESPACE;
			}
			return new Namespace(prefix, uri);
		}

		public string getPrefix()
		{
			return prefix;
		}

		public string getURI()
		{
			return uri;
		}

		public override bool Equals(object o)
		{
			Namespace n = o as Namespace;
			return n != null && n.uri == uri;
		}

		public override int GetHashCode()
		{
			return uri.GetHashCode();
		}

		public override string ToString()
		{
			return "[Namespace: prefix \"" + prefix + "\" is mapped to URI \"" + uri + "\"]";
		}
	}

	/// <summary>Thrown for a name that is not a legal XML name.</summary>
	public class IllegalNameException : java.lang.IllegalArgumentException
	{
		public IllegalNameException(string name, string construct, string reason)
			: base("The name \"" + name + "\" is not legal for JDOM/XML " + construct + "s: " + reason + ".")
		{
		}
	}
}
