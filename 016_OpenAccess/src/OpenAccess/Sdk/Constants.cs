using System;

namespace OpenAccess.Sdk
{
	/// <summary>
	/// The codes the workbench metadata reports for a field, as the metadata window tells them
	/// apart.
	/// </summary>
	internal class Constants
	{
		/// <summary>Field categories, as IMdField.getCategory() returns them.</summary>
		internal enum MetaFieldCategory
		{
			Unknown = 0,
			Primivitive = 4,
			/// <summary>a reference to one object</summary>
			Base = 5,
			/// <summary>a collection</summary>
			Association = 7,
			/// <summary>an array</summary>
			Reference = 8,
			/// <summary>a map</summary>
			FetchGroup = 9
		}

		/// <summary>
		/// Element types of a collection, as IMdField._getFieldComponentTypeCode() returns them:
		/// 0 while the field is unresolved, -1 for a type with no type code (a class of the
		/// model); the relationship kinds are the values below those.
		/// </summary>
		internal enum MetaFieldType
		{
			Unknown = 0,
			Unsupported = -1,
			TypeOneToOne = -2,
			TypeOneToMany = -3,
			TypeManyToMany = -4
		}
	}
}
