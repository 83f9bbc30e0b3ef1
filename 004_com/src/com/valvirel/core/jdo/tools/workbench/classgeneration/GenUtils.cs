using com.valvirel.core.jdbc.metadata;
using java.util;

namespace com.valvirel.core.jdo.tools.workbench.classgeneration
{
	/// <summary>
	/// Summary description for GenUtils.
	/// </summary>
	public class GenUtils
	{
		/// <summary>
		/// Reads an XML file (such as saved generator settings) into a document.
		/// </summary>
		public static org.jdom.Document getDocument(java.io.File file)
		{
			return new org.jdom.input.DotNetBuilder().build(file.getAbsolutePath());
		}
	}
}
