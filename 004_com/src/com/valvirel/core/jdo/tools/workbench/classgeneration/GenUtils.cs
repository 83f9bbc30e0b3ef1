using com.valvirel.core.jdbc.metadata;
using java.util;

namespace com.valvirel.core.jdo.tools.workbench.classgeneration
{
	/// <summary>
	/// Summary description for GenUtils.
	/// </summary>
	public class GenUtils
	{
	}
}
