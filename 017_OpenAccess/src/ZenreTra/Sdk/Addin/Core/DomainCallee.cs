/*
 * Runs inside a separate application domain. It reads an assembly path from the domain data slot
 * "path" and loads that assembly. It then writes "true" or "false" to the slot "result": "true" if
 * the assembly carries EnhancedAttribute or ReferenceData.GetConfigRoot finds a config root for
 * it.
 */
using System;
using OpenAccess.RT;

namespace ZenreTra.Sdk.Addin.Core
{
	/// <summary>
	/// Summary description for DomainCallee.
	/// </summary>
	[Serializable]
	class DomainCallee
	{
		public DomainCallee()
		{
		}

		public static void IsPersistentLibrary()
		{
			try
			{
				string path = (string)AppDomain.CurrentDomain.GetData("path");
				System.Reflection.Assembly asm = System.Reflection.Assembly.LoadFrom(path);
				bool isPersistent = false;
				object[] attribs = asm.GetCustomAttributes(true);
				foreach(object attrib in attribs)
				{
					// Matching by full name rather than by type also matches an attribute type
					// loaded from a different assembly copy.
					if (attrib.GetType().FullName == typeof(EnhancedAttribute).FullName) //fix for different versions in the designer
					{
						isPersistent = true;
						break;
					}
				}
				if (!isPersistent)
				{
					string configPath = null;
					isPersistent = (OpenAccess.Config.References.ReferenceData.GetConfigRoot(asm, ref configPath) != null);
				}
				AppDomain.CurrentDomain.SetData("result", isPersistent ? "true" : "false");
			}
			catch(System.Exception)
			{
				// Any failure counts as persistent, so the caller keeps that library.
				AppDomain.CurrentDomain.SetData("result", "true");
			}
		}
	}
}
