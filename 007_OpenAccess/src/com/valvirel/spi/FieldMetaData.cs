/*
 * Declares read-only embedding flags for a field and for its items, keys and values, plus the item
 * type.
 */
namespace com.valvirel.spi
{
	using System;
	using com.ms.vjsharp.cor;
	
	[JavaInterface]    [CLSCompliant(false)]
	public interface FieldMetaData
	{
		bool _getItemsEmbedded();

		bool _getKeysEmbedded();

		bool _getValuesEmbedded();

		bool _getEmbedded();

		TypeMetaData _getItemType();
	}
}
