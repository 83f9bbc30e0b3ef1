using System;
using PrintStream = java.io.PrintStream;
namespace com.valvirel.core.metadata.parser
{
	/// <summary>
	/// A named query declared for a class in the mapping.
	/// </summary>
	public sealed class JdoQuery : JdoElement
	{
		/// <summary>
		/// This holds the required name attribute; getSubContext uses it to point error messages at
		/// this query.
		/// </summary>
		public String name;
		public String language;
		public String filter;
		public String parameters;
		public String variables;
		public String ordering;
		public bool ignoreCache;
		/// <summary>
		/// This is null, not empty, when the query has no extensions of ours.
		/// </summary>
		public JdoExtension[] extensions;
		public JdoClass parent;

		public override JdoElement getParent()
		{
			return parent;
		}

		public override String getSubContext()
		{
			return "query[" + name + "]";
		}

		public override String ToString()
		{
			return "query[" + name + "] language=" + language + " filter=" + filter + " parameters=" + parameters + " variables=" + variables + " ordering=" + ordering;
		}

		/// <summary>
		/// Extensions are printed below the query, indented two more spaces.
		/// </summary>
		public void dump(PrintStream out_Renamed, String indent)
		{
			out_Renamed.println(indent + this);
			if (extensions != null)
			{
				for (int i = 0; i < extensions.Length; i++)
				{
					extensions[i].dump(out_Renamed, indent + "  ");
				}
			}
		}
	}
}
