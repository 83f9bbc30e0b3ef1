using System;
using PrintStream = java.io.PrintStream;
namespace com.valvirel.core.metadata.parser
{
	/// <summary>
	/// The root of one parsed mapping document (or of the metadata collected from one assembly):
	/// its packages (namespaces), each holding classes.
	/// </summary>
	public sealed class JdoRoot : JdoElement
	{
		/// <summary>Where the metadata came from (file, config mapping or assembly name).</summary>
		public String name;
		public JdoPackage[] packages;

		public override JdoElement getParent()
		{
			return null;
		}

		public override String getSubContext()
		{
			return name == null ? "<root>" : name;
		}

		public override String ToString()
		{
			return "root[" + name + "]";
		}

		public void dump()
		{
			dump(com.valvirel.core.common.Debug.OUT, "");
		}

		public void dump(PrintStream out_Renamed, String indent)
		{
			out_Renamed.println(indent + this);
			if (packages != null)
			{
				for (int i = 0; i < packages.Length; i++)
				{
					packages[i].dump(out_Renamed, indent + "  ");
				}
			}
		}
	}
}
