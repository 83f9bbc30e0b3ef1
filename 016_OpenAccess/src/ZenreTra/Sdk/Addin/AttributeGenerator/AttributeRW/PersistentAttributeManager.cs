using System;
using System.Collections;
using EnvDTE;

using ZenreTra.Sdk.Addin.Model;

namespace ZenreTra.Sdk.Addin.AttributeGenerator.AttributeRW
{
	/// <summary>Reads and writes the [Persistent] attribute of the selected class in its source.</summary>
	internal class PersistentAttributeManager
	{
		/// <summary>
		/// Reads whether the class is [Persistent] and has an extent; false when its attributes
		/// cannot be read.
		/// </summary>
		public static bool GetPersistentAttributes(VSMetadata metadata, ref bool persistent, ref bool extent)
		{
			try
			{
				CodeAttribute attr = VSMetadata.FindAttribute(metadata.DteCodeElement, "Persistent");
				persistent = attr != null;
				extent = true;
				if (attr != null && attr.Value != null)
				{
					string value = attr.Value.Replace(" ", "").ToLower();
					if (value.IndexOf("hasextent=false") >= 0 || value.IndexOf("hasextent:=false") >= 0)
						extent = false;
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Marks the class [Persistent] (without extent when noExtent, with its application
		/// identity class when one is given), or removes the mark; with save the source file is
		/// saved afterwards.
		/// </summary>
		public static void WritePersistentFlagsToFile(VSMetadata metadata, bool persistent, bool noExtent, bool save, string appIdClassName)
		{
			CodeElement element = metadata.DteCodeElement;
			string value = null;
			if (persistent)
			{
				ArrayList args = new ArrayList();
				if (noExtent)
					args.Add(AttributeText.Named(metadata.Project, "HasExtent", AttributeText.IsVB(metadata.Project) ? "False" : "false"));
				if (appIdClassName != null && appIdClassName.Length > 0)
					args.Add(AttributeText.Named(metadata.Project, "ApplicationIdentityClassName", "\"" + appIdClassName + "\""));
				value = String.Join(", ", (string[])args.ToArray(typeof(string)));
			}
			VSMetadata.WriteAttribute(element, "Persistent", value);
			if (save && element.ProjectItem != null)
				element.ProjectItem.Save(String.Empty);
		}
	}
}
