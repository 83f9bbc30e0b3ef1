namespace OpenAccess.RT
{
	using System;

	/// <summary>
	/// A fatal error in what the caller gave, such as a malformed property list.
	/// </summary>
	[CLSCompliant(false)]
	[Serializable]
	public class JDOFatalUserException : JDOException
	{
		public JDOFatalUserException(string msg) : base(msg)
		{
		}
	}
}
