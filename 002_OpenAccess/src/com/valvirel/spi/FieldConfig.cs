/*
 * Setter-only settings for one persisted field: dependent and embedded flags, item, key and value
 * TypeConfig, serialization externalizer name, persistence modifier, default fetch group and auto
 * value type.
 */
using System;
namespace com.valvirel.spi
{
	[CLSCompliant(false)]
	public interface FieldConfig
	{
		void  _setDepend(bool isDepend);
		void  _setItemType(TypeConfig itemType);
		void  _setKeyType(TypeConfig keyType);
		void  _setValueType(TypeConfig valueType);
		void  _setSerialized(String externalizer);
		void  _setPersistenceModifier(int modifier);
		void  _setEmbedded(bool isEmbedded);
		void  _setDefaultFetchGroup(bool defaultFetchGroup);
		void  _setAutoValue(System.String type);
	}
}
