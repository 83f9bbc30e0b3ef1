/*
 * Builds an index description; _appendMember takes a field name and returns an IndexMemberConfig
 * for that member's settings.
 */
namespace com.valvirel.spi
{
	using System;
	using com.ms.vjsharp.cor;
	
	[JavaInterface]    [CLSCompliant(false)]
	public interface IndexConfig
	{
		IndexMemberConfig _appendMember(string fieldName);

		void _setFulltext(bool isFulltext);

		void _setUnique(bool isUnique);
	}
}
