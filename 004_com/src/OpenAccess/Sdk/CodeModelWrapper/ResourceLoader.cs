namespace OpenAccess.Sdk.CodeModelWrapper
{
	using System;
	using com;
    using System.IO;

	/// <summary>
	/// Used by classHelper to load any resource. Such as schema file, xslt. Not use to load class.
	/// </summary>
	public class ResourceLoader : java.lang.ClassLoader
	{
		public override java.lang.Class loadClass(System.String className, System.Boolean resolve)
		{
			throw new java.lang.ClassNotFoundException("ResourceLoader should not be used to load classes");
		}
	
		public override java.lang.Class loadClass(System.String className)
		{
			return loadClass(className,true);
		}
	
		/// <summary>
		/// The name is appended straight to the root directory, so it must be a relative path with
		/// no leading separator. A missing file yields null, as a Java class loader would.
		/// </summary>
		public override java.io.InputStream getResourceAsStream(System.String name)
		{
			try
			{
				System.String resourceLocation;
				resourceLocation = getResourceRootDir() + name;
				return new java.io.FileInputStream(resourceLocation);
			}
			catch(java.io.FileNotFoundException e)
			{
				return null;
			}
		}

		/// <summary>
		/// Returns a directory path that always ends with a backslash.
		/// </summary>
		private static System.String getResourceRootDir()
		{
			// figure out the name of our assembly
			System.Reflection.Assembly asm = System.Reflection.Assembly.GetAssembly(typeof(ClassHelperImpl));
			System.IO.FileInfo aFileName = new System.IO.FileInfo(asm.Location);
			System.String ret;
            // A GAC copy sits apart from the install folder, so the install location is read from
            // the url entry of the __AssemblyInfo__.ini file beside it.
            if (asm.GlobalAssemblyCache) 
			{
				// find the assemblyinfo file located in the GAC. Notice we cannot let the VS shadow copy this file, as that will remove the url info from it.
				System.String tempString = aFileName.DirectoryName + "\\" + "__AssemblyInfo__.ini";
				if (!System.IO.File.Exists(tempString))
					ret = aFileName.DirectoryName + "\\";
				else
				{
					// found the ini file. Read it manually
					System.IO.StreamReader sr = new System.IO.StreamReader(tempString);
					System.String line = null;
					System.String urlValue = null;
					do
					{
						line = sr.ReadLine();
						if (line == null)
							break;
						line = line.Trim();
						if (line.ToLower().StartsWith("url=") == false)
							continue;
					
						// we found a url entry.
						urlValue = line.Substring(4);
						if (urlValue.ToLower().StartsWith("file:///"))
							urlValue = urlValue.Substring(8);

						break;
					} while (line != null);
					
					sr.Close();
					
					// make sure the url path exists.
					if (urlValue == null || System.IO.File.Exists(urlValue) == false)
						ret = aFileName.DirectoryName + "\\";
					else
					{
						System.IO.FileInfo fi = new System.IO.FileInfo(urlValue);
						ret = fi.DirectoryName + "\\";
					}
				}
			} 
			else 
			{
				ret = aFileName.DirectoryName + "\\";
			}
			return ret;
		}
	}
}
