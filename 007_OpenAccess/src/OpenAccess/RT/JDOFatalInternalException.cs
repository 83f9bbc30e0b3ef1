namespace OpenAccess.RT
{
	using System;

	/// <summary>
	/// A fatal error inside the engine, an inconsistent internal state.
	/// </summary>
	[CLSCompliant(false)]
	[Serializable]
	public class JDOFatalInternalException : JDOException
	{
		public JDOFatalInternalException()
		{
		}

		public JDOFatalInternalException(string msg) : base(msg)
		{
		}
	}
}
