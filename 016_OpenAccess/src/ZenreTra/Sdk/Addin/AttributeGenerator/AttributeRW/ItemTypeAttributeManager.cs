using System;
using System.Collections;
using EnvDTE;

using ZenreTra.Sdk.Addin.Model;
using ZenreTra.Sdk.Addin.Core;

namespace ZenreTra.Sdk.Addin.AttributeGenerator.AttributeRW
{
	/// <summary>
	/// The element types of a collection field: from the type arguments of a generic
	/// declaration, else from its [ItemType(...)] attribute.
	/// </summary>
	internal class ItemTypeAttributeManager
	{
		private static readonly string[] oneItemCollections = new string[] {
			"ArrayList", "IList", "ICollection", "IEnumerable", "CollectionBase" };
		private static readonly string[] twoItemCollections = new string[] {
			"Hashtable", "IDictionary", "SortedList", "DictionaryBase" };

		private static bool IsCollection(string typeName, string[] names)
		{
			string simple = typeName;
			int dot = simple.LastIndexOf('.');
			if (dot >= 0)
				simple = simple.Substring(dot + 1);
			return Array.IndexOf(names, simple.Trim()) >= 0;
		}

		/// <summary>
		/// Sets kind and the one or two element types (itemType, and for two the value type
		/// second); a collection without an ItemType attribute gets its kind with empty types.
		/// </summary>
		public static void GetExistingItemTypes(VSMetadata metadata, ref AddinDefs.ItemTypeKind kind, ref string itemType, ref string secondItemType)
		{
			kind = AddinDefs.ItemTypeKind.NoItemType;
			itemType = "";
			secondItemType = "";
			CodeVariable variable = metadata.DteCodeElement as CodeVariable;
			if (variable == null)
				return;
			string typeName = variable.Type.AsString;

			string[] generic = AttributeText.GetGenericArguments(typeName);
			if (generic != null)
			{
				if (generic.Length == 1)
				{
					kind = AddinDefs.ItemTypeKind.GenericOneItemType;
					itemType = generic[0];
				}
				else if (generic.Length == 2)
				{
					kind = AddinDefs.ItemTypeKind.GenericTwoItemTypes;
					itemType = generic[0];
					secondItemType = generic[1];
				}
				return;
			}

			if (IsCollection(typeName, oneItemCollections))
				kind = AddinDefs.ItemTypeKind.OneItemType;
			else if (IsCollection(typeName, twoItemCollections))
				kind = AddinDefs.ItemTypeKind.TwoItemTypes;
			else
				return;

			CodeAttribute attr = VSMetadata.FindAttribute(metadata.DteCodeElement, "ItemType");
			if (attr == null)
				return;
			ArrayList types = AttributeText.GetTypeArguments(attr.Value);
			if (types.Count > 0)
				itemType = (string)types[0];
			if (types.Count > 1)
				secondItemType = (string)types[1];
		}

		/// <summary>
		/// Writes [ItemType(typeof(itemType))], or with two types the key and value types; the
		/// types of a generic declaration are not written.
		/// </summary>
		public static void WriteItemTypeToFile(VSMetadata metadata, AddinDefs.ItemTypeKind kind, string itemType, string secondItemType)
		{
			string value;
			if (kind == AddinDefs.ItemTypeKind.OneItemType)
				value = AttributeText.TypeOf(metadata.Project, itemType);
			else if (kind == AddinDefs.ItemTypeKind.TwoItemTypes)
				value = AttributeText.TypeOf(metadata.Project, itemType) + ", " + AttributeText.TypeOf(metadata.Project, secondItemType);
			else
				return;
			VSMetadata.WriteAttribute(metadata.DteCodeElement, "ItemType", value);
		}
	}
}
