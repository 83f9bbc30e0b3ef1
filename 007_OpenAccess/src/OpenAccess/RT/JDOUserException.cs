namespace OpenAccess.RT
{
	using System;

	/// <summary>
	/// An exception the caller can correct, such as a class that cannot be loaded.
	/// </summary>
	[CLSCompliant(false)]
	[Serializable]
	public class JDOUserException : JDOException
	{
		public JDOUserException(string msg) : base(msg)
		{
		}
	}
}
