// Stand-in for JDOM (org.jdom.Attribute), the Java XML object model, which no registry serves
// for .NET.
namespace org.jdom
{
	/// <summary>
	/// An attribute of an element: a name in a namespace and a value.
	/// </summary>
	[System.Serializable]
	public class Attribute : java.lang.Cloneable
	{
		protected string name;
		protected Namespace @namespace;
		protected string value;
		/// <summary>The element holding the attribute; set by AttributeList.</summary>
		internal Element parent;

		protected Attribute()
		{
		}

		public Attribute(string name, string value) : this(name, value, Namespace.NO_NAMESPACE)
		{
		}

		public Attribute(string name, string value, Namespace @namespace)
		{
			string reason = Verifier.checkAttributeName(name);
			if (reason != null)
			{
				throw new IllegalNameException(name, "attribute", reason);
			}
			this.name = name;
			this.value = value;
			this.@namespace = @namespace == null ? Namespace.NO_NAMESPACE : @namespace;
		}

		public virtual Element getParent()
		{
			return parent;
		}

		internal virtual Attribute setParent(Element parent)
		{
			this.parent = parent;
			return this;
		}

		public virtual Document getDocument()
		{
			return parent == null ? null : parent.getDocument();
		}

		public virtual Attribute detach()
		{
			if (parent != null)
			{
				parent.removeAttribute(this);
			}
			return this;
		}

		public virtual string getName()
		{
			return name;
		}

		/// <summary>
		/// JDOM checks the new name and throws IllegalNameException; this stub takes any name.
		/// </summary>
		public virtual Attribute setName(string name)
		{
			this.name = name;
			return this;
		}

		public virtual string getQualifiedName()
		{
			string p = @namespace.getPrefix();
			return p.Length == 0 ? name : p + ":" + name;
		}

		public virtual Namespace getNamespace()
		{
			return @namespace;
		}

		public virtual string getNamespacePrefix()
		{
			return @namespace.getPrefix();
		}

		public virtual string getNamespaceURI()
		{
			return @namespace.getURI();
		}

		public virtual string getValue()
		{
			return value;
		}

		public virtual Attribute setValue(string value)
		{
			this.value = value;
			return this;
		}

		public virtual int getIntValue()
		{
			return java.lang.Integer.parseInt(value.Trim());
		}

		public virtual bool getBooleanValue()
		{
			string v = value.Trim();
			// JDOM ignores case for on, yes, off and no too; here only true and false do.
			if (v.Equals("true", System.StringComparison.OrdinalIgnoreCase) || v == "on" || v == "1" || v == "yes")
			{
				return true;
			}
			if (v.Equals("false", System.StringComparison.OrdinalIgnoreCase) || v == "off" || v == "0" || v == "no")
			{
				return false;
			}
			throw new DataConversionException(name, "boolean");
		}

		public virtual object clone()
		{
			Attribute a = (Attribute)MemberwiseClone();
			a.parent = null;
			return a;
		}

		public override string ToString()
		{
			return "[Attribute: " + getQualifiedName() + "=\"" + value + "\"]";
		}
	}

	/// <summary>Thrown when an attribute value can not be converted to the type asked for.</summary>
	public class DataConversionException : java.lang.Exception
	{
		public DataConversionException(string name, string dataType)
			: base("The XML construct " + name + " could not be converted to a " + dataType)
		{
		}
	}
}
