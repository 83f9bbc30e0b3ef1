using System;

namespace OpenAccess.RT
{
	/// <summary>
	/// The property descriptors of persistent classes tell the binding code the declared type and,
	/// for collections, the element types.
	/// </summary>
	internal interface IExtendedPropertyDescriptor
	{
		Type RealPropertyType { get; }

		Type KeyType { get; }

		Type ValueType { get; }

		bool IsPrimitiveCollection { get; }

		bool IsIDictionary { get; }
	}
}
