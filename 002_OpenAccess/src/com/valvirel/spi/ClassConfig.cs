/*
 * Setter-only builder for a class's persistence settings: base class, interfaces, FieldConfig
 * entries, embedded and interface flags, alias, extent and primary-key field names.
 */
using System;
namespace com.valvirel.spi
{
	[CLSCompliant(false)]
	public interface ClassConfig
	{
		void  _setBaseClass(ClassConfig newBaseClass);
		void  _setInterfaces(ClassConfig[] interfaces);
		void  _setFields(FieldConfig[] fields);
		void  _setEmbedded(bool embedded);
		void  _setInterface(bool ifc);
		void  _setAlias(String newAlias);
		void  _setHasExtent(bool hasExtent);
		void  _setPkFields(String[] pkFields);
	}
}
