/*
 * Declares three id parts: two of them are int values and one is a short.
 */
namespace com.poet.rt.db
{
	using System;
	using com.ms.vjsharp.cor;
	
	[JavaInterface]    [CLSCompliant(false)]
	public interface Identifiable
	{
		int _pt_getBlkId();

		int _pt_getLVal();

		short _pt_getHVal();
	}
}
