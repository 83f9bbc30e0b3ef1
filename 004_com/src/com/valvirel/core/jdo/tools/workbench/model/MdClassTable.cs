namespace com.valvirel.core.jdo.tools.workbench.model
{
	/// <summary>
	/// The table of a class in the table graph (as opposed to a link table).
	/// </summary>
	public class MdClassTable : MdTable
	{
	}
}
