namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// A value found by evaluating a query node in memory (see MemVisitor).
	/// </summary>
	public class Field
	{
		public Field()
		{
		}
	}
}
