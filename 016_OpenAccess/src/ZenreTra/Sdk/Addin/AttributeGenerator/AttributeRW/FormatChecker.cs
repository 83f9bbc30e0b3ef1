using System;
using EnvDTE;

using ZenreTra.Sdk.Addin.Model;
using ZenreTra.Sdk.Addin.UserOutput;

namespace ZenreTra.Sdk.Addin.AttributeGenerator.AttributeRW
{
	/// <summary>Checks that attributes can be written on the selected element.</summary>
	internal class FormatChecker
	{
		/// <summary>
		/// True for a field of a class or struct; anything else is reported to the user.
		/// </summary>
		public static bool ElementCheck(VSMetadata metadata)
		{
			if (metadata.DteCodeElement != null && metadata.DteCodeElement.Kind == vsCMElement.vsCMElementVariable
				&& metadata.Parent != null)
				return true;
			MyMessageBox.UserError("Item types can be set for fields of classes and structures only.");
			return false;
		}
	}
}
