namespace com.valvirel.core.jdo.query.mem
{
	/// <summary>
	/// Compiles queries for evaluation in memory (see MemVisitor), against instances whose
	/// changes are not flushed yet. The persistence manager factory hands it to each persistence
	/// manager it creates.
	/// </summary>
	public class MemQueryCompiler
	{
		public MemQueryCompiler()
		{
		}
	}
}
