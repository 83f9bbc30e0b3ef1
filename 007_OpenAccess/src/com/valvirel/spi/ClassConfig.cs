/*
 * Declares setters that fill in a class description: base class, interfaces, fields as
 * FieldConfig, embedded and interface flags, alias, extent flag, and primary-key field names given
 * as strings.
 */
namespace com.valvirel.spi
{
	using System;
	using com.ms.vjsharp.cor;
	
	[JavaInterface]    [CLSCompliant(false)]
	public interface ClassConfig
	{
		void _setBaseClass(ClassConfig newBaseClass);

		void _setInterfaces(ClassConfig[] interfaces);

		void _setFields(FieldConfig[] fields);

		void _setEmbedded(bool embedded);

		void _setInterface(bool ifc);

		void _setAlias(string newAlias);

		void _setHasExtent(bool hasExtent);

		void _setPkFields(string[] pkFields);
	}
}
