/*
 * Read side of class metadata: per-slot field and field-type metadata, slot-number lists, alias,
 * and a factory for new instances.
 */
using System;
namespace com.valvirel.spi
{
	[CLSCompliant(false)]
	public interface ClassMetaData:TypeMetaData
	{
		FieldMetaData _getFieldMetaData(int slotnum);
		TypeMetaData _getFieldTypeMetaData(int slotnum);
		int[] _getRefSlotNums();
		int[] _getSlotNums();
		System.Object _newInstance();
		String _getAlias();
	}
}
