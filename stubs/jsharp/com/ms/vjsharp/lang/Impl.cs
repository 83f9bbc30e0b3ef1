// Stand-in for the J# class library (vjslib) helpers com.ms.vjsharp.lang.ObjectImpl, StringImpl,
// SystemImpl and ThrowableWrapper, which no registry serves. J# compiles calls of java.lang.Object
// and java.lang.String methods into calls of these statics (Object is System.Object and String is
// System.String), so they give those calls Java's meaning.
using System;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace com.ms.vjsharp.lang
{
	public sealed class ObjectImpl
	{
		private ObjectImpl()
		{
		}

		private static readonly MethodInfo objectMemberwiseClone =
			typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		// Object.clone(): a shallow copy of an array or of an object whose class is Cloneable, else
		// CloneNotSupportedException. The copy is made by System.Object's own MemberwiseClone, never by
		// an override, so the J# pattern "ObjectImpl.clone(this); return base.MemberwiseClone();" in an
		// override does not recurse.
		public static object clone(object o)
		{
			if (o == null)
				throw new java.lang.NullPointerException();
			Array a = o as Array;
			if (a != null)
				return a.Clone();
			if (!(o is java.lang.Cloneable) && !(o is ICloneable))
				throw new java.lang.CloneNotSupportedException(getClass(o).getName());
			return objectMemberwiseClone.Invoke(o, null);
		}

		public static java.lang.Class getClass(object o)
		{
			if (o == null)
				throw new java.lang.NullPointerException();
			return java.lang.Class.FromType(o.GetType());
		}

		// Object.toString() of any object: a string is itself; booleans print as Java does.
		public static string toString(object o)
		{
			if (o == null)
				throw new java.lang.NullPointerException();
			if (o is bool)
				return (bool)o ? "true" : "false";
			return o.ToString();
		}

		// java.lang.Object's own toString(): class name, '@', hash code in hex.
		public static string jloToString(object o)
		{
			return getClass(o).getName() + "@" + java.lang.Integer.toHexString(hashCode(o));
		}

		public static int hashCode(object o)
		{
			if (o == null)
				throw new java.lang.NullPointerException();
			string s = o as string;
			if (s != null)
				return StringImpl.hashCode(s);
			return o.GetHashCode();
		}

		public static bool equals(object o, object other)
		{
			if (o == null)
				throw new java.lang.NullPointerException();
			return o.Equals(other);
		}
	}

	public sealed class StringImpl
	{
		private StringImpl()
		{
		}

		private static string check(string s)
		{
			if (s == null)
				throw new java.lang.NullPointerException();
			return s;
		}

		// The charset of new String(byte[]) and String.getBytes(): the platform's default.
		internal static readonly Encoding DefaultCharset = Encoding.Default;

		public static bool equals(string s, object o)
		{
			return check(s).Equals(o as string);
		}

		public static bool equalsIgnoreCase(string s, string other)
		{
			check(s);
			return other != null && s.Length == other.Length && compareToIgnoreCase(s, other) == 0;
		}

		public static int compareTo(string s, string other)
		{
			check(s);
			check(other);
			int n = Math.Min(s.Length, other.Length);
			for (int i = 0; i < n; i++)
			{
				if (s[i] != other[i])
					return s[i] - other[i];
			}
			return s.Length - other.Length;
		}

		public static int compareTo(string s, object other)
		{
			return compareTo(s, (string)other);
		}

		public static int compareToIgnoreCase(string s, string other)
		{
			check(s);
			check(other);
			int n = Math.Min(s.Length, other.Length);
			for (int i = 0; i < n; i++)
			{
				char a = s[i];
				char b = other[i];
				if (a != b)
				{
					a = char.ToUpperInvariant(a);
					b = char.ToUpperInvariant(b);
					if (a != b)
					{
						a = char.ToLowerInvariant(a);
						b = char.ToLowerInvariant(b);
						if (a != b)
							return a - b;
					}
				}
			}
			return s.Length - other.Length;
		}

		// Java's String.hashCode(): s[0]*31^(n-1) + ... + s[n-1].
		public static int hashCode(string s)
		{
			check(s);
			int h = 0;
			for (int i = 0; i < s.Length; i++)
				h = unchecked(31 * h + s[i]);
			return h;
		}

		public static int length(string s)
		{
			return check(s).Length;
		}

		public static char charAt(string s, int index)
		{
			check(s);
			if (index < 0 || index >= s.Length)
				throw new java.lang.StringIndexOutOfBoundsException(index);
			return s[index];
		}

		public static string substring(string s, int beginIndex)
		{
			return substring(s, beginIndex, check(s).Length);
		}

		public static string substring(string s, int beginIndex, int endIndex)
		{
			check(s);
			if (beginIndex < 0)
				throw new java.lang.StringIndexOutOfBoundsException(beginIndex);
			if (endIndex > s.Length)
				throw new java.lang.StringIndexOutOfBoundsException(endIndex);
			if (beginIndex > endIndex)
				throw new java.lang.StringIndexOutOfBoundsException(endIndex - beginIndex);
			return s.Substring(beginIndex, endIndex - beginIndex);
		}

		public static int indexOf(string s, string str)
		{
			return indexOf(s, str, 0);
		}

		public static int indexOf(string s, string str, int fromIndex)
		{
			check(s);
			check(str);
			if (fromIndex < 0)
				fromIndex = 0;
			if (fromIndex > s.Length)
				return str.Length == 0 ? s.Length : -1;
			return s.IndexOf(str, fromIndex, StringComparison.Ordinal);
		}

		public static int indexOf(string s, int ch)
		{
			return indexOf(s, ch, 0);
		}

		public static int indexOf(string s, int ch, int fromIndex)
		{
			check(s);
			if (fromIndex < 0)
				fromIndex = 0;
			if (fromIndex >= s.Length)
				return -1;
			return s.IndexOf((char)ch, fromIndex);
		}

		public static int lastIndexOf(string s, string str)
		{
			check(s);
			check(str);
			if (str.Length == 0)
				return s.Length;
			return s.LastIndexOf(str, StringComparison.Ordinal);
		}

		public static int lastIndexOf(string s, int ch)
		{
			return check(s).LastIndexOf((char)ch);
		}

		public static bool startsWith(string s, string prefix)
		{
			return check(s).StartsWith(check(prefix), StringComparison.Ordinal);
		}

		public static bool endsWith(string s, string suffix)
		{
			return check(s).EndsWith(check(suffix), StringComparison.Ordinal);
		}

		// Java's trim(): drops every leading and trailing char <= ' '.
		public static string trim(string s)
		{
			check(s);
			int start = 0;
			int end = s.Length;
			while (start < end && s[start] <= ' ')
				start++;
			while (end > start && s[end - 1] <= ' ')
				end--;
			return start == 0 && end == s.Length ? s : s.Substring(start, end - start);
		}

		public static string toLowerCase(string s)
		{
			return check(s).ToLowerInvariant();
		}

		public static string toLowerCase(string s, java.util.Locale locale)
		{
			return check(s).ToLower(locale.toCulture());
		}

		public static string toUpperCase(string s)
		{
			return check(s).ToUpperInvariant();
		}

		public static string replace(string s, char oldChar, char newChar)
		{
			return check(s).Replace(oldChar, newChar);
		}

		public static string toString(string s)
		{
			return check(s);
		}

		// String.valueOf(Object): "null" for null, else the object's toString().
		public static string valueOf(object o)
		{
			return o == null ? "null" : ObjectImpl.toString(o);
		}

		public static string valueOf(int i)
		{
			return i.ToString(CultureInfo.InvariantCulture);
		}

		public static string valueOf(long l)
		{
			return l.ToString(CultureInfo.InvariantCulture);
		}

		public static string valueOf(char c)
		{
			return c.ToString();
		}

		public static string valueOf(bool b)
		{
			return b ? "true" : "false";
		}

		public static string valueOf(double d)
		{
			return java.lang.Double.toString(d);
		}

		public static string valueOf(float f)
		{
			return java.lang.Float.toString(f);
		}

		public static string valueOf(char[] chars)
		{
			return new string(chars);
		}

		// new String(byte[]): J# bytes are signed; they are decoded with the default charset.
		public static string createString(sbyte[] bytes)
		{
			if (bytes == null)
				throw new java.lang.NullPointerException();
			byte[] b = new byte[bytes.Length];
			Buffer.BlockCopy(bytes, 0, b, 0, bytes.Length);
			return DefaultCharset.GetString(b);
		}

		public static string createString(char[] chars)
		{
			if (chars == null)
				throw new java.lang.NullPointerException();
			return new string(chars);
		}
	}

	public sealed class SystemImpl
	{
		private SystemImpl()
		{
		}

		// System.arraycopy with Java's checks and exceptions; overlapping ranges copy correctly.
		public static void arraycopy(object src, int srcPos, object dest, int destPos, int length)
		{
			if (src == null || dest == null)
				throw new java.lang.NullPointerException();
			Array s = src as Array;
			Array d = dest as Array;
			if (s == null || d == null)
				throw new java.lang.ArrayStoreException();
			if (srcPos < 0 || destPos < 0 || length < 0 || srcPos + length > s.Length || destPos + length > d.Length)
				throw new java.lang.ArrayIndexOutOfBoundsException();
			try
			{
				Array.Copy(s, srcPos, d, destPos, length);
			}
			catch (ArrayTypeMismatchException)
			{
				throw new java.lang.ArrayStoreException();
			}
			catch (InvalidCastException)
			{
				throw new java.lang.ArrayStoreException();
			}
		}
	}

	// Carries a .NET exception that is not a java.lang.Throwable where J# code wants a Throwable.
	public class ThrowableWrapper : java.lang.Throwable
	{
		private readonly Exception wrapped;

		public ThrowableWrapper(Exception wrapped) : base(wrapped.Message, wrapped)
		{
			this.wrapped = wrapped;
		}

		public Exception getWrappedException()
		{
			return wrapped;
		}

		public static java.lang.Throwable wrapThrowable(Exception e)
		{
			if (e == null)
				return null;
			java.lang.Throwable t = e as java.lang.Throwable;
			return t != null ? t : new ThrowableWrapper(e);
		}

		public override string ToString()
		{
			return wrapped.ToString();
		}
	}
}
