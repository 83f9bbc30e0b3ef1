using System;
using System.IO;
using System.Reflection;

namespace ZenreTra.Sdk.Addin.Core
{
	/// <summary>
	/// VS.NET evironmen expects DLL resolved based on its location while VSDesigner sdk expectes ot to be executed from aplication dir.
	/// </summary>
	class ResolveHelper
	{
		private string libPath;

		public ResolveHelper()
		{
			libPath = GetLibPath(this.GetType());
		}

		internal static string GetLibPath(Type forType)
		{
			string result = Path.GetDirectoryName(forType.Assembly.CodeBase);
			// CodeBase is a URI; after GetDirectoryName the scheme prefix keeps a backslash, so
			// six characters are stripped.
			if (result.StartsWith("file:\\"))
				result = result.Substring(6);
			return result;
		}

		public Assembly GetAssembly(object sender, ResolveEventArgs args)
		{
			if (libPath != null)
			{
				string a = args.Name;
				int index = a.IndexOf(',');
				if (index > 0)
					a = a.Substring(0, index);
				string file = libPath + @"\" + a + ".dll";
				if (!File.Exists(file))
					return null;
				return Assembly.LoadFrom(file);
			}
			return null;
		}
	}
}
