using System;
using System.Collections;
using jdo = com.valvirel.core.jdo;
using java.io;
using System.IO;
using java.util;
using com.valvirel.core.jdbc.metadata;

namespace com.valvirel.core.jdo.tools.workbench
{
	/// <summary>
	/// Summary description for Utils.
	/// </summary>
	public partial class Utils
	{
		public static readonly bool JDK13;

		private Utils()
		{
		}

		/// <summary>
		/// Turn the properties object into a String with name=value entries split by semi-colons.
		/// </summary>
		/// <param name="p"></param>
		/// <returns></returns>
		public static System.String toPropertyString(java.util.Properties p)
		{
			java.lang.StringBuffer s = new java.lang.StringBuffer();
			bool b = true;
			java.util.Hashtable ht = p;
			java.util.Iterator i = ht.entrySet().iterator();
			while (i.hasNext())
			{
				if (b)
				{
					b = false;
				}
				else
				{
					s.append(';');
				}
				java.util.Map.Entry e = (java.util.Map.Entry) i.next();
				s.append(e.getKey());
				s.append('=');
				s.append(e.getValue());
			}
			return s.ToString();
		}

		/// <summary>
		/// Return a string representation of the object including the class name and identity hash code.
		/// </summary>
		/// <param name="o"></param>
		/// <returns></returns>
		public static System.String tos(object o)
		{
			if (o == null)
			{
				return null;
			}
			System.String className = com.ms.vjsharp.lang.ObjectImpl.getClass(o).getName();
			int i = className.LastIndexOf('.');
			if (i >= 0)
			{
				className = className.Substring(i + 1);
			}
			return className + '@' + java.lang.Integer.toHexString(java.lang.System.identityHashCode(o));
		}

		/// <summary>
		/// Return whether current OS is a Windows platform or not.
		/// </summary>
		/// <returns>whether current OS is a Windows platform or not</returns>
		public static bool isWindowsPlatform()
		{
			System.String osName = java.lang.System.getProperty("os.name");
			return (osName != null && osName.StartsWith("Windows"));
		}

		/// <summary>
		/// Trim, make lower case and remove illegal chars from a package name.
		/// Digits and periods are illegal at the start of a package name.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public static System.String fixPackageName(System.String name)
		{
			if (name == null || name.Trim().Length == 0)
				return null;
			char[] buf = name.ToCharArray();
			bool start = true;
			// The loop below always rewrites c, so this first read only gives c an initial value.
			char c = buf[0];
			for (int i = 0; i < buf.Length; i++)
			{
				c = java.lang.Character.toLowerCase(buf[i]);
				buf[i] = c;
				// A char is dropped while start is true, i.e. at the beginning or right after a
				// period, so "1.2abc" becomes "abc" and "a..b" becomes "a.b".
				if (start && (c == '.' || java.lang.Character.isDigit(c)))
				{
					// remove this char
					char[] newBuf = new char[buf.Length - 1];
					java.lang.System.arraycopy(buf, 0, newBuf, 0, i);
					java.lang.System.arraycopy(buf, i + 1, newBuf, i, newBuf.Length - i);
					buf = newBuf;
					// Stepping i back makes the next pass read the char that was shifted into slot
					// i.
					--i;
					continue;
				}
				else if (c != '.' && !java.lang.Character.isLetterOrDigit(c))
				{
					char[] newBuf = new char[buf.Length - 1];
					java.lang.System.arraycopy(buf, 0, newBuf, 0, i);
					java.lang.System.arraycopy(buf, i + 1, newBuf, i, newBuf.Length - i);
					buf = newBuf;
					--i;
				}
				// start is left as it was when a leading digit or period is removed, so every leading
				// digit or period after a period is dropped in turn.
				start = c == '.';
			}
			return new System.String(buf);
		}

		/// <summary>
		/// Trim, capitalize first letter, remove periods and remove the other illegal chars
		/// from a class name.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public static System.String fixClassName(System.String name)
		{
			if (name == null || name.Trim().Length == 0)
				return null;
			char[] buf = name.ToCharArray();
			for (int i = 0; i < buf.Length; i++)
			{
				char c = buf[i];
				// Only the char that lands in slot 0 counts as first, so "12Ab" loses both digits
				// and gives "Ab".
				if (!java.lang.Character.isLetterOrDigit(c) || (i == 0 && java.lang.Character.isDigit(c)))
				{
					// remove this char
					char[] newBuf = new char[buf.Length - 1];
					java.lang.System.arraycopy(buf, 0, newBuf, 0, i);
					java.lang.System.arraycopy(buf, i + 1, newBuf, i, newBuf.Length - i);
					buf = newBuf;
					--i;
				}
			}
			// Throws IndexOutOfRangeException if every char was removed, e.g. for "!!!".
			buf[0] = java.lang.Character.toUpperCase(buf[0]);
			System.String s = new System.String(buf);
			// The check is made on the raw input name, not on the cleaned string s.
			if (isReservedWord(name))
			{
				s = s + "1";
			}
			return s;
		}

		private static java.util.HashSet reserverdWords;
		private static bool isReservedWord(System.String name)
		{
			// The set is compared against lower-case text, so the match ignores case.
			return reserverdWords.contains(name.ToLower());
		}

		/// <summary>
		/// Convert remove non-alpha characters and adjust case as appropriate to convert
		/// a String to camel case. A character following a removed character is made
		/// upper case; if the String is not mixed case the other characters are made lower case.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public static System.String camel(System.String name)
		{
			if (name == null)
			{
				return null;
			}
			bool toUpper = false;
			char[] buf = name.ToCharArray();
			// Mixed-case input such as "orderId" keeps its case; input in one case such as
			// "ORDER_ID" is lowered first, so it gives "orderId".
			bool toLower = !isMixedCase(name);
			for (int i = 0; i < buf.Length; i++)
			{
				char c = buf[i];
				if (toUpper)
				{
					c = java.lang.Character.toUpperCase(c);
					buf[i] = c;
				}
				else if (toLower)
				{
					c = java.lang.Character.toLowerCase(c);
					buf[i] = c;
				}
				// Only the char right after a removed char is raised; a run of removed chars
				// passes the flag along, because each removal sets it again.
				toUpper = false;
				if (!java.lang.Character.isLetterOrDigit(c) || (i == 0 && java.lang.Character.isDigit(c)))
				{
					toUpper = true;
					// remove this char
					char[] newBuf = new char[buf.Length - 1];
					java.lang.System.arraycopy(buf, 0, newBuf, 0, i);
					java.lang.System.arraycopy(buf, i + 1, newBuf, i, newBuf.Length - i);
					buf = newBuf;
					--i;
				}
			}
			return new System.String(buf);
		}

		/// <summary>
		/// Return whether the specified text has any lower case and upper case characters.
		/// </summary>
		/// <returns> whether the specified text has any lower case and upper case characters</returns>
		public static System.Boolean isMixedCase(System.String text)
		{
			if (text == null)
			{
				return false;
			}
			char[] buf = text.ToCharArray();
			Boolean lower = false;
			Boolean upper = false;
			for (int i = 0; i < buf.Length; i++)
			{
				char c = buf[i];
				if (char.IsLetter(c))
				{
					if (char.IsLower(c))
					{
						lower = true;
					}
					if (char.IsUpper(c))
					{
						upper = true;
					}

					if (lower && upper)
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Trim, lower case the first character and remove illegal chars from a field name.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public static System.String fixFieldName(System.String name)
		{
			if (name == null || name.Trim().Length == 0)
				return null;
			char[] buf = name.ToCharArray();
			for (int i = 0; i < buf.Length; i++)
			{
				char c = buf[i];
				if (!java.lang.Character.isLetterOrDigit(c) || (i == 0 && java.lang.Character.isDigit(c)))
				{
					// remove this char
					char[] newBuf = new char[buf.Length - 1];
					java.lang.System.arraycopy(buf, 0, newBuf, 0, i);
					java.lang.System.arraycopy(buf, i + 1, newBuf, i, newBuf.Length - i);
					buf = newBuf;
					--i;
				}
			}
			// Same empty-result case as fixClassName: a name with no letters or digits throws
			// here.
			buf[0] = java.lang.Character.toLowerCase(buf[0]);
			System.String s = new System.String(buf);
			// The renames run before the reserved-word check, so their results are checked too.
			if (s.Equals("jdoVersion"))
			{
				s = "version";
			}
			if (s.Equals("jdoClass"))
			{
				s = "classType";
			}
			if (isReservedWord(s))
			{
				s = s + "1";
			}
			return s;
		}

		/// <summary>
		/// Create the file or directory if it does not exist, creating missing parent directories first.
		/// </summary>
		public static void createFile(java.io.File file, bool dir) 
		{
			if (!file.exists()) 
			{
				// The parent is found by splitting on backslash, so this relies on Windows-style
				// paths.
				java.io.File parent = getParentFile(file);
				if (parent != null && !parent.exists()) 
				{
					// Parents are created first, deepest last, since mkdir makes only one level.
					createFile(parent, true);
				}
				if (dir) 
				{
					file.mkdir();
				} 
				else 
				{
					(System.IO.File.Create(file.getAbsolutePath())).Close();
				}
			}
		}

		/// <summary>
		/// Return a new list containing only the specified object.
		/// </summary>
		/// <param name="obj">
		/// </param>
		/// <returns> java.util.List
		/// </returns>
		public static java.util.List singletonList(object obj) 
		{
			java.util.List columnList = new java.util.ArrayList();
			columnList.add(obj);
			return columnList;
		}

		public static java.io.File getParentFile(java.io.File file) 
		{
			System.String filePath = file.getAbsolutePath();
			// A path with no backslash has no parent here, and the recursion in createFile stops.
			int lastIndex = filePath.LastIndexOf("\\");
			return (lastIndex < 0) ? null : new java.io.File(filePath.Substring(0, lastIndex));
		}
	}
}
