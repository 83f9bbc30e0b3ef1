using System;

using OpenAccess.Sdk.Addin.Model;
using OpenAccess.Sdk.IDEMetaData;

using ZenreTra.Sdk.Addin.Model;
using VSMetadata = OpenAccess.Sdk.Addin.Model.VSMetadata;

namespace OpenAccess.Sdk.Addin.UserControls.Voa
{
	/// <summary>Finds classes in the project's mapping and tells persistent from basic types.</summary>
	internal class MdClassHelper
	{
		/// <summary>The mapping's class of that full name, or null.</summary>
		public static IMdClass GetMdClassByFullName(IMdProject mdProject, string fullName)
		{
			if (mdProject == null || fullName == null)
				return null;
			java.util.Iterator it = mdProject.getAllClasses().iterator();
			while (it.hasNext())
			{
				IMdClass cls = it.next() as IMdClass;
				if (cls == null)
					continue;
				string name = cls.getName();
				string package = cls.getClsPackage();
				if (name == fullName || (package != null && package.Length > 0 && package + "." + name == fullName))
					return cls;
			}
			return null;
		}

		/// <summary>
		/// Whether the type is a persistent class: in the mapping, or marked [Persistent] in the
		/// solution's code.
		/// </summary>
		public static bool isPersistent(VSMetadata metadata, string typeName)
		{
			if (typeName == null || typeName.Length == 0)
				return false;
			if (GetMdClassByFullName(metadata.MdProject, typeName) != null)
				return true;
			if (metadata.Project == null)
				return false;
			VSCodeElement element = metadata.Project.GetCodeTypeFromFullNameWithLocation(typeName);
			return element != null && VSMetadata.FindAttribute(element.DteCodeElement, "Persistent") != null;
		}

		private static readonly string[] basicTypes = new string[] {
			"bool", "byte", "sbyte", "short", "ushort", "int", "uint", "long", "ulong", "float", "double",
			"decimal", "char", "string", "System.Boolean", "System.Byte", "System.SByte", "System.Int16",
			"System.UInt16", "System.Int32", "System.UInt32", "System.Int64", "System.UInt64", "System.Single",
			"System.Double", "System.Decimal", "System.Char", "System.String", "System.DateTime", "System.Guid",
			"Boolean", "Byte", "SByte", "Int16", "UInt16", "Int32", "UInt32", "Int64", "UInt64", "Single",
			"Double", "Decimal", "Char", "String", "DateTime", "Guid", "Integer", "Short", "Date" };

		/// <summary>Whether the type is one the runtime stores in a column of its own (no class).</summary>
		public static bool isBasicType(string typeName)
		{
			if (typeName == null)
				return false;
			string name = typeName.Trim();
			if (name.EndsWith("?"))
				name = name.Substring(0, name.Length - 1);
			return Array.IndexOf(basicTypes, name) >= 0;
		}
	}
}
