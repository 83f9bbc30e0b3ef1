/*
 * Extends TypeMetaData with field lookups by int slot number, two arrays of slot numbers, an
 * alias, and a factory that returns a new instance as object.
 */
namespace com.valvirel.spi
{
	using System;
	using com.ms.vjsharp.cor;
	
	[JavaInterface]    [CLSCompliant(false)]
	[JavaInterfaces("1;com/valvirel/spi/TypeMetaData;")]
	public interface ClassMetaData : TypeMetaData
	{
		FieldMetaData _getFieldMetaData(int slotnum);

		TypeMetaData _getFieldTypeMetaData(int slotnum);

		int[] _getRefSlotNums();

		int[] _getSlotNums();

		object _newInstance();

		string _getAlias();
	}
}
