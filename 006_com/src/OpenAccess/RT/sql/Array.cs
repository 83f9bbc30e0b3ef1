using System;

namespace OpenAccess.RT.sql
{
	/// <summary>
	/// SQL array value; its elements are all of one base type.
	/// </summary>
	[com.ms.vjsharp.cor.JavaInterface()]
	public interface Array
	{
		String getBaseTypeName();
		/// <summary>
		/// One of the Types codes.
		/// </summary>
		int getBaseType();
		Object getArray();
	}
}
