// Stand-in for the J# class library (vjslib) types java.io.File and FilenameFilter, which no
// registry serves. J# ran on Windows, where '/' and '\' both separate names; both are read as
// separators here too, and paths are kept with this platform's separator.
using Path = System.IO.Path;
using SysFile = System.IO.File;
using SysDirectory = System.IO.Directory;

namespace java.io
{
	public interface FilenameFilter
	{
		bool accept(File dir, string name);
	}

	[System.Serializable]
	public class File : Serializable, java.lang.Comparable
	{
		public static readonly char separatorChar = Path.DirectorySeparatorChar;
		public static readonly string separator = separatorChar.ToString();
		public static readonly char pathSeparatorChar = Path.PathSeparator;
		public static readonly string pathSeparator = pathSeparatorChar.ToString();

		private readonly string path;

		public File(string pathname)
		{
			if (pathname == null)
				throw new java.lang.NullPointerException();
			path = normalize(pathname);
		}

		public File(string parent, string child)
		{
			if (child == null)
				throw new java.lang.NullPointerException();
			path = parent != null ? join(normalize(parent), normalize(child)) : normalize(child);
		}

		public File(File parent, string child)
		{
			if (child == null)
				throw new java.lang.NullPointerException();
			path = parent != null ? join(parent.path, normalize(child)) : normalize(child);
		}

		// The file of that name as a .NET stream (FileInputStream, FileOutputStream); a file that
		// cannot be opened is a FileNotFoundException, as in Java.
		internal static System.IO.Stream open(string name, System.IO.FileMode mode, System.IO.FileAccess access, System.IO.FileShare share)
		{
			string path = normalize(name);
			try
			{
				return new System.IO.FileStream(path, mode, access, share);
			}
			catch (System.IO.IOException e)
			{
				throw new FileNotFoundException(path + " (" + e.Message + ")");
			}
			catch (System.UnauthorizedAccessException e)
			{
				throw new FileNotFoundException(path + " (" + e.Message + ")");
			}
			catch (System.ArgumentException e)
			{
				throw new FileNotFoundException(path + " (" + e.Message + ")");
			}
		}

		// The path with this platform's separator, without doubled or trailing separators.
		private static string normalize(string p)
		{
			char sep = separatorChar;
			System.Text.StringBuilder sb = new System.Text.StringBuilder(p.Length);
			char prev = '\0';
			for (int i = 0; i < p.Length; i++)
			{
				char c = p[i];
				if (c == '/' || c == '\\')
					c = sep;
				// A leading double separator (a UNC name) is kept.
				if (c == sep && prev == sep && i > 1)
					continue;
				sb.Append(c);
				prev = c;
			}
			while (sb.Length > 1 && sb[sb.Length - 1] == sep && !(sb.Length == 3 && sb[1] == ':'))
				sb.Length--;
			return sb.ToString();
		}

		private static string join(string parent, string child)
		{
			// An empty parent leaves the child relative. Java's File resolves it against the root,
			// so File("", "a") is "\a" on Windows.
			if (parent.Length == 0)
				return child;
			if (child.Length > 0 && child[0] == separatorChar)
				child = child.Substring(1);
			if (parent[parent.Length - 1] == separatorChar)
				return parent + child;
			return parent + separatorChar + child;
		}

		public virtual string getName()
		{
			int index = path.LastIndexOf(separatorChar);
			return index < 0 ? path : path.Substring(index + 1);
		}

		public virtual string getParent()
		{
			int index = path.LastIndexOf(separatorChar);
			if (index < 0)
				return null;
			if (index == 0)
				return path.Length > 1 ? path.Substring(0, 1) : null;
			return path.Substring(0, index);
		}

		public virtual File getParentFile()
		{
			string p = getParent();
			return p == null ? null : new File(p);
		}

		public virtual string getPath()
		{
			return path;
		}

		public virtual bool isAbsolute()
		{
			return Path.IsPathRooted(path) && (separatorChar == '/' || path.StartsWith(separator + separator) || (path.Length > 1 && path[1] == ':'));
		}

		// Relative paths are resolved against the user.dir property.
		public virtual string getAbsolutePath()
		{
			if (isAbsolute())
				return path;
			return Path.GetFullPath(Path.Combine(java.lang.System.getProperty("user.dir"), path));
		}

		public virtual File getAbsoluteFile()
		{
			return new File(getAbsolutePath());
		}

		public virtual string getCanonicalPath()
		{
			return Path.GetFullPath(getAbsolutePath());
		}

		public virtual bool exists()
		{
			string p = getAbsolutePath();
			return SysFile.Exists(p) || SysDirectory.Exists(p);
		}

		public virtual bool isDirectory()
		{
			return SysDirectory.Exists(getAbsolutePath());
		}

		public virtual bool isFile()
		{
			return SysFile.Exists(getAbsolutePath());
		}

		public virtual bool canRead()
		{
			// Only existence is checked. Java's canRead also checks that the file may be read.
			return exists();
		}

		public virtual long length()
		{
			string p = getAbsolutePath();
			return SysFile.Exists(p) ? new System.IO.FileInfo(p).Length : 0L;
		}

		public virtual long lastModified()
		{
			string p = getAbsolutePath();
			if (!exists())
				return 0L;
			return java.util.Date.toMillis(SysFile.GetLastWriteTimeUtc(p));
		}

		// Makes this directory only when its parent exists, as Java's mkdir does.
		public virtual bool mkdir()
		{
			string p = getAbsolutePath();
			if (exists())
				return false;
			string parent = Path.GetDirectoryName(p);
			if (parent != null && !SysDirectory.Exists(parent))
				return false;
			try
			{
				SysDirectory.CreateDirectory(p);
				return true;
			}
			catch (System.IO.IOException)
			{
				return false;
			}
			catch (System.UnauthorizedAccessException)
			{
				return false;
			}
		}

		public virtual bool mkdirs()
		{
			if (exists())
				return false;
			try
			{
				SysDirectory.CreateDirectory(getAbsolutePath());
				return true;
			}
			catch (System.IO.IOException)
			{
				return false;
			}
			catch (System.UnauthorizedAccessException)
			{
				return false;
			}
		}

		public virtual bool delete()
		{
			string p = getAbsolutePath();
			try
			{
				if (SysFile.Exists(p))
				{
					SysFile.Delete(p);
					return true;
				}
				if (SysDirectory.Exists(p))
				{
					SysDirectory.Delete(p, false);
					return true;
				}
			}
			catch (System.IO.IOException)
			{
			}
			catch (System.UnauthorizedAccessException)
			{
			}
			return false;
		}

		// The names in this directory, or null when it is not one.
		public virtual string[] list()
		{
			string p = getAbsolutePath();
			if (!SysDirectory.Exists(p))
				return null;
			string[] entries = SysDirectory.GetFileSystemEntries(p);
			string[] names = new string[entries.Length];
			for (int i = 0; i < entries.Length; i++)
				names[i] = Path.GetFileName(entries[i]);
			return names;
		}

		public virtual string[] list(FilenameFilter filter)
		{
			string[] names = list();
			if (names == null || filter == null)
				return names;
			System.Collections.Generic.List<string> r = new System.Collections.Generic.List<string>();
			foreach (string n in names)
			{
				if (filter.accept(this, n))
					r.Add(n);
			}
			return r.ToArray();
		}

		public virtual int compareTo(object o)
		{
			// Paths compare ordinally and case-sensitively, as in Equals and GetHashCode. Java on
			// Windows ignores case in all three.
			return string.CompareOrdinal(path, ((File)o).path);
		}

		public override bool Equals(object obj)
		{
			File f = obj as File;
			return f != null && f.path == path;
		}

		public override int GetHashCode()
		{
			return com.ms.vjsharp.lang.StringImpl.hashCode(path) ^ 1234321;
		}

		public override string ToString()
		{
			return path;
		}
	}
}
