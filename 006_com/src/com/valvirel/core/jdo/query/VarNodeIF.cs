namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// A query variable, or a use of one.
	/// </summary>
	public interface VarNodeIF
	{
		/// <summary>
		/// True when the variable is also selected in the result.
		/// </summary>
		bool isUsedInProjection();
	}
}
