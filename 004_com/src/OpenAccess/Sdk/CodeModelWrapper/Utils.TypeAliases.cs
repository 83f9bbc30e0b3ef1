using System;
using System.Collections;

namespace OpenAccess.Sdk.CodeModelWrapper
{
	public partial class Utils
	{
		/// <summary>
		/// The C# and Visual Basic names of the built-in types with their .NET type names, and the
		/// namespaces of the framework and of OpenAccess itself, which hold no classes of a
		/// project and are not searched.
		/// </summary>
		static Utils()
		{
			emptyArr = new string[0];
			dataTypeAliasMap = new java.util.HashMap();
			string[] aliases = {
				"bool", "System.Boolean", "Boolean", "System.Boolean",
				"byte", "System.Byte", "Byte", "System.Byte",
				"sbyte", "System.SByte", "SByte", "System.SByte",
				"char", "System.Char", "Char", "System.Char",
				"short", "System.Int16", "Short", "System.Int16",
				"ushort", "System.UInt16", "UShort", "System.UInt16",
				"int", "System.Int32", "Integer", "System.Int32",
				"uint", "System.UInt32", "UInteger", "System.UInt32",
				"long", "System.Int64", "Long", "System.Int64",
				"ulong", "System.UInt64", "ULong", "System.UInt64",
				"float", "System.Single", "Single", "System.Single",
				"double", "System.Double", "Double", "System.Double",
				"decimal", "System.Decimal", "Decimal", "System.Decimal",
				"string", "System.String", "String", "System.String",
				"object", "System.Object", "Object", "System.Object",
				"Date", "System.DateTime", "DateTime", "System.DateTime"
			};
			for (int i = 0; i < aliases.Length; i += 2)
			{
				dataTypeAliasMap.put(aliases[i], aliases[i + 1]);
			}
			disabledNamespaces = new Hashtable();
			disabledNamespaces["System"] = null;
			disabledNamespaces["Microsoft"] = null;
			disabledNamespaces["OpenAccess"] = null;
		}
	}
}
