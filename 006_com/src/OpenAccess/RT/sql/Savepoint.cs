using System;

namespace OpenAccess.RT.sql
{
	/// <summary>
	/// A point inside a transaction that Connection.rollback(Savepoint) can return to. It has either
	/// a number given by the driver or the name it was set with.
	/// </summary>
	[com.ms.vjsharp.cor.JavaInterface()]
	public interface Savepoint
	{
		int getSavepointId();
		String getSavepointName();
	}
}
