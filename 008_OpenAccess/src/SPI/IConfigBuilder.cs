using System;
using System.Reflection;
using com.valvirel.spi;

namespace OpenAccess.SPI
{
	/// <summary>
	/// Builds the mapping metadata of the persistent classes that <see cref="ConfigCollector"/>
	/// finds in an enhanced assembly.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	[CLSCompliant(false)]
	public interface IConfigBuilder
	{
		/// <summary>
		/// Starts over for the given assembly.
		/// </summary>
		void Init(Assembly input);

		/// <summary>
		/// Whether fields of the assembly's classes are embedded unless marked otherwise.
		/// </summary>
		bool GetEmbeddedDefault(Assembly inputAssembly);

		bool IsNonEmbedded(Attribute attr);

		/// <summary>
		/// Hands the collected values on to the classes, once all are collected.
		/// </summary>
		void PropagateValues();

		ClassConfig GetOrCreateClassConfig(string fullClassName, bool register, bool isIfc, Type appIdType);

		TypeConfig GetOrCreateTypeConfig(string typeName);

		TypeConfig GetArrayTypeConfig(TypeConfig baseType);

		FieldConfig CreateFieldConfig(ClassConfig destData, string fieldName, TypeConfig fieldType, bool isPkField);

		IndexConfig CreateIndexConfig(ClassConfig destData, string indexName);

		void CreateFetchGroup(ClassConfig destData, OpenAccess.FetchGroupAttribute fga);

		void CreateFetchGroup(ClassConfig destData, string field, OpenAccess.FetchFieldAttribute ffa);
	}
}
