namespace OpenAccess.RT
{
	using System;

	/// <summary>
	/// Base of the JDO-style exceptions of the persistence-manager API; like them it is unchecked.
	/// </summary>
	[CLSCompliant(false)]
	[Serializable]
	public class JDOException : java.lang.RuntimeException
	{
		public JDOException()
		{
		}

		public JDOException(string msg) : base(msg)
		{
		}
	}
}
