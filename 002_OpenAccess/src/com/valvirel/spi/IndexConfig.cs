/*
 * Builds an index definition: append members by field name, then mark it fulltext or unique.
 */
using System;
namespace com.valvirel.spi
{
	[CLSCompliant(false)]
	public interface IndexConfig
	{
		IndexMemberConfig _appendMember(String fieldName);
		void  _setFulltext(bool isFulltext);
		void  _setUnique(bool isUnique);
	}
}
