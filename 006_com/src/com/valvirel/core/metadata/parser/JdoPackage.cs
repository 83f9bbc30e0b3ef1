using System;
using PrintStream = java.io.PrintStream;
namespace com.valvirel.core.metadata.parser
{
	/// <summary>
	/// A package (namespace) of a mapping: its classes and extensions (e.g. the interfaces of
	/// the package, as vendor interface extensions).
	/// </summary>
	public sealed class JdoPackage : JdoElement
	{
		/// <summary>The full name of the namespace, "" for none.</summary>
		public String name;
		public JdoClass[] classes;
		public JdoExtension[] extensions;
		public JdoRoot parent;

		public override JdoElement getParent()
		{
			return parent;
		}

		public override String getSubContext()
		{
			return "package[" + name + "]";
		}

		public override String ToString()
		{
			return "package[" + name + "]";
		}

		public void dump(PrintStream out_Renamed, String indent)
		{
			out_Renamed.println(indent + this);
			String i2 = indent + "  ";
			if (extensions != null)
			{
				for (int i = 0; i < extensions.Length; i++)
				{
					extensions[i].dump(out_Renamed, i2);
				}
			}
			if (classes != null)
			{
				for (int i = 0; i < classes.Length; i++)
				{
					classes[i].dump(out_Renamed, i2);
				}
			}
		}
	}
}
