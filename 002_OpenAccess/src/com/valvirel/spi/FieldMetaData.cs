/*
 * Read side of field metadata: embedded flags for the field, its items, keys and values, plus the
 * item type.
 */
using System;
namespace com.valvirel.spi
{
	[CLSCompliant(false)]
	public interface FieldMetaData
	{
		bool _getItemsEmbedded();
		bool _getKeysEmbedded();
		bool _getValuesEmbedded();
		bool _getEmbedded();
		TypeMetaData _getItemType();
	}
}
