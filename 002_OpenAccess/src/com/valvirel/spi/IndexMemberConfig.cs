/*
 * Per-member index settings: significance and descending order.
 */
using System;
namespace com.valvirel.spi
{
	[CLSCompliant(false)]
	public interface IndexMemberConfig
	{
		void  _setSignificance(int significance);
		void  _setDescending(bool isDescending);
	}
}
