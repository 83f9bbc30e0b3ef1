/*
 * One member returns a base type name as a string, listing SQLException as thrown.
 */
namespace OpenAccess.RT.sql
{
	using System;
	using System.Runtime.CompilerServices;
	[com.ms.vjsharp.cor.JavaInterface]
	public interface Ref
	{
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		System.String getBaseTypeName();
	}
}
