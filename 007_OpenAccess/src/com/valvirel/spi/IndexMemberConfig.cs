/*
 * Per-member index settings: an int significance and a flag for descending order.
 */
namespace com.valvirel.spi
{
	using System;
	using com.ms.vjsharp.cor;
	
	[JavaInterface]    [CLSCompliant(false)]
	public interface IndexMemberConfig
	{
		void _setSignificance(int significance);

		void _setDescending(bool isDescending);
	}
}
