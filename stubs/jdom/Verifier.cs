// Stand-in for JDOM (org.jdom.Verifier), the Java XML object model, which no registry serves
// for .NET.
namespace org.jdom
{
	/// <summary>
	/// Checks names and namespaces; each check returns the reason a value is not allowed, or
	/// null if it is.
	/// </summary>
	public sealed class Verifier
	{
		private Verifier()
		{
		}

		public static string checkElementName(string name)
		{
			return checkXmlName(name, "Element");
		}

		public static string checkAttributeName(string name)
		{
			string r = checkXmlName(name, "Attribute");
			if (r != null)
			{
				return r;
			}
			if (name == "xmlns")
			{
				return "An Attribute name may not be \"xmlns\"; use the Namespace class to manage namespaces";
			}
			return null;
		}

		private static string checkXmlName(string name, string what)
		{
			if (name == null || name.Length == 0)
			{
				return what + " names cannot be null or empty";
			}
			if (name.IndexOf(':') >= 0)
			{
				return what + " names cannot contain colons";
			}
			try
			{
				System.Xml.XmlConvert.VerifyNCName(name);
			}
			catch (System.Xml.XmlException)
			{
				return what + " name \"" + name + "\" is not a legal XML name";
			}
			return null;
		}

		/// <summary>
		/// An attribute may not use a prefix its element (or another attribute of it) maps to a
		/// different URI.
		/// </summary>
		public static string checkNamespaceCollision(Attribute attribute, Element element)
		{
			Namespace ns = attribute.getNamespace();
			string prefix = ns.getPrefix();
			if (prefix.Length == 0 || element == null)
			{
				return null;
			}
			Namespace en = element.getNamespace();
			if (en.getPrefix() == prefix && !en.Equals(ns))
			{
				return "The namespace prefix \"" + prefix + "\" collides with the element namespace prefix";
			}
			java.util.Iterator i = element.getAttributes().iterator();
			while (i.hasNext())
			{
				Namespace an = ((Attribute)i.next()).getNamespace();
				if (an.getPrefix() == prefix && !an.Equals(ns))
				{
					return "The namespace prefix \"" + prefix + "\" collides with an attribute namespace on the element";
				}
			}
			return null;
		}
	}

	/// <summary>Thrown when content is added where it is not allowed.</summary>
	public class IllegalAddException : java.lang.IllegalArgumentException
	{
		public IllegalAddException(string reason) : base(reason)
		{
		}

		public IllegalAddException(Element @base, Attribute added, string reason)
			: base("The attribute \"" + added.getQualifiedName() + "\" could not be added to the element \"" + @base.getQualifiedName() + "\": " + reason)
		{
		}

		public IllegalAddException(Parent @base, Content added, string reason)
			: base("The content " + added + " could not be added to " + @base + ": " + reason)
		{
		}
	}
}
