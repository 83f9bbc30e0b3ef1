/*
 * Declares setters for a field description: flags, item, key and value types as TypeConfig, an
 * externalizer name, an int persistence modifier and an auto-value type string.
 */
namespace com.valvirel.spi
{
	using System;
	using com.ms.vjsharp.cor;
	
	[JavaInterface]    [CLSCompliant(false)]
	public interface FieldConfig
	{
		void _setDepend(bool isDepend);

		void _setItemType(TypeConfig itemType);

		void _setKeyType(TypeConfig keyType);

		void _setValueType(TypeConfig valueType);

		void _setSerialized(string externalizer);

		void _setPersistenceModifier(int modifier);

		void _setEmbedded(bool isEmbedded);

		void _setDefaultFetchGroup(bool defaultFetchGroup);

		void _setAutoValue(string type);
	}
}
