/*
 * Acts as a class loader that refuses to load classes and serves resources as plain files under a
 * root directory. Both loadClass overloads end in a ClassNotFoundException. getResourceAsStream
 * opens the root plus the name and returns null when the file is missing. The root is the
 * directory of the assembly that holds ClassHelperImpl. When that assembly sits in the global
 * assembly cache, an __AssemblyInfo__.ini beside it may point elsewhere. In that case the ini's
 * url entry names a file, and that file's directory becomes the root.
 */
using System;
using OpenAccess.RT;
using OpenAccess.SPI.Util;
namespace com.valvirel.core.util.classhelper.dotnet11
{
	/// <summary>
	/// Class loader that only serves resources from the library's directory.
	/// </summary>
	public class ResourceLoader : java.lang.ClassLoader
	{
		public override  java.lang.Class loadClass(String className, bool resolve)
		{
			throw new java.lang.ClassNotFoundException("ResourceLoader should not be used to load classes");
		}
		public override  java.lang.Class loadClass(String className)
		{
			// This overload calls the two-argument one, so it throws as well.
			java.lang.Class cls = loadClass(className, true);
			return cls;
		}
		public override  java.io.InputStream getResourceAsStream(String name)
		{
			try
			{
				// The name is appended as given, so it must be relative with no leading separator;
				// every root returned ends in a backslash.
				return new java.io.FileInputStream(getResourceRootDir() + name);
			}
			catch (java.io.FileNotFoundException)
			{
				return null;
			}
		}

        private static string getResourceRootDir()
        {
            System.IO.FileInfo fileInfo;
            System.IO.StreamReader sr;
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetAssembly(typeof(ClassHelperImpl));
            string resourceRootDir = "";
            fileInfo = new System.IO.FileInfo(asm.Location);
            // An assembly that is not loaded from the cache always uses its own directory.
            if (asm.GlobalAssemblyCache == false)
                return fileInfo.DirectoryName + "\\";
            string infoFile = fileInfo.DirectoryName + "\\__AssemblyInfo__.ini";
            if (System.IO.File.Exists(infoFile) == false)
                return fileInfo.DirectoryName + "\\";
            sr = new System.IO.StreamReader(infoFile);
            string line = null;
            string url = null;
            do
            {
                line = sr.ReadLine();
                if (line == null)
                    break;
                line = line.Trim();
                // Only the first trimmed line starting with url= (in any case) is used, and
                // reading stops there.
                if (line.ToLower().StartsWith("url="))
                {
                    url = line.Substring(4);
                    if (url.ToLower().StartsWith("file:///"))
                        url = url.Substring(8);
                    break;
                }
            }
            while (line != null);
            sr.Close();
            // If no url line is found or the named file does not exist, the root falls back to the
            // assembly directory.
            if (url == null || !System.IO.File.Exists(url))
                return fileInfo.DirectoryName + "\\";
            fileInfo = new System.IO.FileInfo(url);
            resourceRootDir = fileInfo.DirectoryName + "\\";
            return resourceRootDir;
        }
    }
}
