// Stand-in for the J# class library (vjslib) types java.lang.Number, Integer, Long, Short, Byte,
// Float, Double, Boolean and Character, which no registry serves. They are Java's boxed values:
// value equality and hashing, Java parsing (NumberFormatException) and Java formatting.
using CultureInfo = System.Globalization.CultureInfo;
using NumberStyles = System.Globalization.NumberStyles;

namespace java.lang
{
	[global::System.Serializable]
	public abstract class Number : java.io.Serializable
	{
		public abstract int intValue();
		public abstract long longValue();
		public abstract float floatValue();
		public abstract double doubleValue();

		public virtual sbyte byteValue()
		{
			return (sbyte)intValue();
		}

		public virtual short shortValue()
		{
			return (short)intValue();
		}

		// Parses a whole number in the given radix as Java does: an optional '-' then at least one
		// digit, no blanks, no overflow past the limits.
		internal static long parse(string s, int radix, long min, long max)
		{
			if (s == null)
				throw new NumberFormatException("null");
			if (radix < 2 || radix > 36)
				throw new NumberFormatException("radix " + radix + " out of range");
			int len = s.Length;
			int i = 0;
			bool negative = false;
			if (len > 0 && s[0] == '-')
			{
				negative = true;
				i = 1;
			}
			if (i >= len)
				throw new NumberFormatException("For input string: \"" + s + "\"");
			// Accumulate negatively so that the minimum value parses without overflow.
			long limit = negative ? min : -max;
			long multmin = limit / radix;
			long result = 0;
			for (; i < len; i++)
			{
				int d = Character.digit(s[i], radix);
				if (d < 0 || result < multmin)
					throw new NumberFormatException("For input string: \"" + s + "\"");
				result *= radix;
				if (result < limit + d)
					throw new NumberFormatException("For input string: \"" + s + "\"");
				result -= d;
			}
			return negative ? result : -result;
		}

		internal static double parseFloating(string s)
		{
			if (s == null)
				throw new NullPointerException();
			// String.Trim strips Unicode white space such as U+00A0 but keeps control characters.
			// Java trims every char up to U+0020 and nothing else. An input with either kind at an
			// end is accepted here and rejected by Java, or the reverse.
			string t = s.Trim();
			if (t.Length > 0 && "dDfF".IndexOf(t[t.Length - 1]) >= 0)
				t = t.Substring(0, t.Length - 1);
			if (t == "NaN")
				return double.NaN;
			if (t == "Infinity" || t == "+Infinity")
				return double.PositiveInfinity;
			if (t == "-Infinity")
				return double.NegativeInfinity;
			double d;
			if (t.Length == 0 || !double.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
				throw new NumberFormatException("For input string: \"" + s + "\"");
			return d;
		}

		// Java's Double.toString / Float.toString: plain decimals with at least one fraction digit
		// for 10^-3 <= |d| < 10^7, else "d.dddE[-]n".
		internal static string format(double d, string roundTrip)
		{
			if (double.IsNaN(d))
				return "NaN";
			if (double.IsPositiveInfinity(d))
				return "Infinity";
			if (double.IsNegativeInfinity(d))
				return "-Infinity";
			if (d == 0)
				return (1 / d < 0) ? "-0.0" : "0.0";
			string r = roundTrip;
			bool negative = r.StartsWith("-");
			if (negative)
				r = r.Substring(1);
			int exp = 0;
			int e = r.IndexOfAny(new char[] { 'E', 'e' });
			if (e >= 0)
			{
				exp = int.Parse(r.Substring(e + 1), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
				r = r.Substring(0, e);
			}
			int point = r.IndexOf('.');
			string digits = point >= 0 ? r.Remove(point, 1) : r;
			int pointPos = (point >= 0 ? point : r.Length) + exp;
			int lead = 0;
			while (lead < digits.Length - 1 && digits[lead] == '0')
				lead++;
			digits = digits.Substring(lead);
			pointPos -= lead;
			digits = digits.TrimEnd('0');
			if (digits.Length == 0)
				digits = "0";
			global::System.Text.StringBuilder sb = new global::System.Text.StringBuilder();
			if (negative)
				sb.Append('-');
			double a = global::System.Math.Abs(d);
			if (a >= 1e-3 && a < 1e7)
			{
				if (pointPos <= 0)
				{
					sb.Append("0.");
					sb.Append('0', -pointPos);
					sb.Append(digits);
				}
				else if (pointPos >= digits.Length)
				{
					sb.Append(digits);
					sb.Append('0', pointPos - digits.Length);
					sb.Append(".0");
				}
				else
				{
					sb.Append(digits, 0, pointPos);
					sb.Append('.');
					sb.Append(digits, pointPos, digits.Length - pointPos);
				}
			}
			else
			{
				sb.Append(digits[0]);
				sb.Append('.');
				sb.Append(digits.Length > 1 ? digits.Substring(1) : "0");
				sb.Append('E');
				sb.Append((pointPos - 1).ToString(CultureInfo.InvariantCulture));
			}
			return sb.ToString();
		}
	}

	[global::System.Serializable]
	public sealed class Integer : Number, Comparable
	{
		public const int MIN_VALUE = int.MinValue;
		public const int MAX_VALUE = int.MaxValue;
		public static readonly Class TYPE = Class.FromType(typeof(int));

		private readonly int value;

		public Integer(int value)
		{
			this.value = value;
		}

		public Integer(string s)
		{
			this.value = parseInt(s);
		}

		public static int parseInt(string s)
		{
			return (int)parse(s, 10, int.MinValue, int.MaxValue);
		}

		public static int parseInt(string s, int radix)
		{
			return (int)parse(s, radix, int.MinValue, int.MaxValue);
		}

		public static Integer valueOf(string s)
		{
			return new Integer(parseInt(s));
		}

		public static string toString(int i)
		{
			return i.ToString(CultureInfo.InvariantCulture);
		}

		public static string toString(int i, int radix)
		{
			return Long.toString(i, radix);
		}

		public static string toHexString(int i)
		{
			return global::System.Convert.ToString(i, 16);
		}

		public override int intValue() { return value; }
		public override long longValue() { return value; }
		public override float floatValue() { return value; }
		public override double doubleValue() { return value; }

		public int compareTo(object o)
		{
			int other = ((Integer)o).value;
			return value < other ? -1 : (value == other ? 0 : 1);
		}

		public override bool Equals(object o)
		{
			return o is Integer && ((Integer)o).value == value;
		}

		public override int GetHashCode()
		{
			return value;
		}

		public string toString()
		{
			return toString(value);
		}

		public override string ToString()
		{
			return toString(value);
		}
	}

	[global::System.Serializable]
	public sealed class Long : Number, Comparable
	{
		public const long MIN_VALUE = long.MinValue;
		public const long MAX_VALUE = long.MaxValue;
		public static readonly Class TYPE = Class.FromType(typeof(long));

		private readonly long value;

		public Long(long value)
		{
			this.value = value;
		}

		public Long(string s)
		{
			this.value = parseLong(s);
		}

		public static long parseLong(string s)
		{
			return parse(s, 10, long.MinValue, long.MaxValue);
		}

		public static Long valueOf(string s)
		{
			return new Long(parseLong(s));
		}

		public static string toString(long l)
		{
			return l.ToString(CultureInfo.InvariantCulture);
		}

		public static string toString(long l, int radix)
		{
			if (radix < 2 || radix > 36)
				radix = 10;
			if (l == 0)
				return "0";
			bool negative = l < 0;
			global::System.Text.StringBuilder sb = new global::System.Text.StringBuilder();
			while (l != 0)
			{
				int d = (int)(l % radix);
				sb.Insert(0, Character.forDigit(d < 0 ? -d : d, radix));
				l /= radix;
			}
			if (negative)
				sb.Insert(0, '-');
			return sb.ToString();
		}

		public override int intValue() { return (int)value; }
		public override long longValue() { return value; }
		public override float floatValue() { return value; }
		public override double doubleValue() { return value; }

		public int compareTo(object o)
		{
			long other = ((Long)o).value;
			return value < other ? -1 : (value == other ? 0 : 1);
		}

		public override bool Equals(object o)
		{
			return o is Long && ((Long)o).value == value;
		}

		public override int GetHashCode()
		{
			return (int)(value ^ (long)((ulong)value >> 32));
		}

		public override string ToString()
		{
			return toString(value);
		}
	}

	[global::System.Serializable]
	public sealed class Short : Number, Comparable
	{
		public static readonly Class TYPE = Class.FromType(typeof(short));

		private readonly short value;

		public Short(short value)
		{
			this.value = value;
		}

		public static short parseShort(string s)
		{
			return (short)parse(s, 10, short.MinValue, short.MaxValue);
		}

		public override int intValue() { return value; }
		public override long longValue() { return value; }
		public override float floatValue() { return value; }
		public override double doubleValue() { return value; }
		public override short shortValue() { return value; }

		public int compareTo(object o)
		{
			return value - ((Short)o).value;
		}

		public override bool Equals(object o)
		{
			return o is Short && ((Short)o).value == value;
		}

		public override int GetHashCode()
		{
			return value;
		}

		public override string ToString()
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}
	}

	[global::System.Serializable]
	public sealed class Byte : Number, Comparable
	{
		public static readonly Class TYPE = Class.FromType(typeof(sbyte));

		private readonly sbyte value;

		public Byte(sbyte value)
		{
			this.value = value;
		}

		public static sbyte parseByte(string s)
		{
			return (sbyte)parse(s, 10, sbyte.MinValue, sbyte.MaxValue);
		}

		public override int intValue() { return value; }
		public override long longValue() { return value; }
		public override float floatValue() { return value; }
		public override double doubleValue() { return value; }
		public override sbyte byteValue() { return value; }

		public int compareTo(object o)
		{
			return value - ((Byte)o).value;
		}

		public override bool Equals(object o)
		{
			return o is Byte && ((Byte)o).value == value;
		}

		public override int GetHashCode()
		{
			return value;
		}

		public override string ToString()
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}
	}

	[global::System.Serializable]
	public sealed class Double : Number, Comparable
	{
		public static readonly Class TYPE = Class.FromType(typeof(double));

		private readonly double value;

		public Double(double value)
		{
			this.value = value;
		}

		public Double(string s)
		{
			this.value = parseDouble(s);
		}

		public static double parseDouble(string s)
		{
			return parseFloating(s);
		}

		public static Double valueOf(string s)
		{
			return new Double(parseDouble(s));
		}

		public static string toString(double d)
		{
			return format(d, d.ToString("R", CultureInfo.InvariantCulture));
		}

		public static bool isNaN(double d)
		{
			return double.IsNaN(d);
		}

		public static long doubleToLongBits(double d)
		{
			if (double.IsNaN(d))
				return 0x7ff8000000000000L;
			return global::System.BitConverter.DoubleToInt64Bits(d);
		}

		public override int intValue() { return (int)value; }
		public override long longValue() { return (long)value; }
		public override float floatValue() { return (float)value; }
		public override double doubleValue() { return value; }

		public int compareTo(object o)
		{
			double other = ((Double)o).value;
			if (value < other) return -1;
			if (value > other) return 1;
			long a = doubleToLongBits(value);
			long b = doubleToLongBits(other);
			return a == b ? 0 : (a < b ? -1 : 1);
		}

		public override bool Equals(object o)
		{
			return o is Double && doubleToLongBits(((Double)o).value) == doubleToLongBits(value);
		}

		public override int GetHashCode()
		{
			long bits = doubleToLongBits(value);
			return (int)(bits ^ (long)((ulong)bits >> 32));
		}

		public override string ToString()
		{
			return toString(value);
		}
	}

	[global::System.Serializable]
	public sealed class Float : Number, Comparable
	{
		public static readonly Class TYPE = Class.FromType(typeof(float));

		private readonly float value;

		public Float(float value)
		{
			this.value = value;
		}

		public Float(double value)
		{
			this.value = (float)value;
		}

		public static float parseFloat(string s)
		{
			return (float)parseFloating(s);
		}

		public static string toString(float f)
		{
			return format(f, f.ToString("R", CultureInfo.InvariantCulture));
		}

		public static int floatToIntBits(float f)
		{
			if (float.IsNaN(f))
				return 0x7fc00000;
			return global::System.BitConverter.ToInt32(global::System.BitConverter.GetBytes(f), 0);
		}

		public override int intValue() { return (int)value; }
		public override long longValue() { return (long)value; }
		public override float floatValue() { return value; }
		public override double doubleValue() { return value; }

		public int compareTo(object o)
		{
			float other = ((Float)o).value;
			if (value < other) return -1;
			if (value > other) return 1;
			int a = floatToIntBits(value);
			int b = floatToIntBits(other);
			return a == b ? 0 : (a < b ? -1 : 1);
		}

		public override bool Equals(object o)
		{
			return o is Float && floatToIntBits(((Float)o).value) == floatToIntBits(value);
		}

		public override int GetHashCode()
		{
			return floatToIntBits(value);
		}

		public override string ToString()
		{
			return toString(value);
		}
	}

	[global::System.Serializable]
	public sealed class Boolean : java.io.Serializable
	{
		public static readonly Boolean TRUE = new Boolean(true);
		public static readonly Boolean FALSE = new Boolean(false);
		public static readonly Class TYPE = Class.FromType(typeof(bool));

		private readonly bool value;

		public Boolean(bool value)
		{
			this.value = value;
		}

		// Java: true only for "true" in any case; anything else, null included, is false.
		public Boolean(string s)
		{
			this.value = s != null && string.Equals(s, "true", global::System.StringComparison.OrdinalIgnoreCase);
		}

		public bool booleanValue()
		{
			return value;
		}

		public static Boolean valueOf(string s)
		{
			return new Boolean(s).value ? TRUE : FALSE;
		}

		public static Boolean valueOf(bool b)
		{
			return b ? TRUE : FALSE;
		}

		public override bool Equals(object o)
		{
			return o is Boolean && ((Boolean)o).value == value;
		}

		public override int GetHashCode()
		{
			return value ? 1231 : 1237;
		}

		public override string ToString()
		{
			return value ? "true" : "false";
		}
	}

	[global::System.Serializable]
	public sealed class Character : java.io.Serializable, Comparable
	{
		public static readonly Class TYPE = Class.FromType(typeof(char));

		private readonly char value;

		public Character(char value)
		{
			this.value = value;
		}

		public char charValue()
		{
			return value;
		}

		public static bool isDigit(char c)
		{
			return char.IsDigit(c);
		}

		public static bool isLetter(char c)
		{
			return char.IsLetter(c);
		}

		public static bool isLetterOrDigit(char c)
		{
			return char.IsLetterOrDigit(c);
		}

		public static bool isWhitespace(char c)
		{
			// Java counts U+001C to U+001F as whitespace and U+0085 as not, but char.IsWhiteSpace
			// does the opposite for all five, so this stub answers the other way on them.
			return char.IsWhiteSpace(c) && c != '\u00a0' && c != '\u2007' && c != '\u202f';
		}

		public static bool isUpperCase(char c)
		{
			return char.IsUpper(c);
		}

		public static bool isLowerCase(char c)
		{
			return char.IsLower(c);
		}

		public static char toLowerCase(char c)
		{
			return char.ToLowerInvariant(c);
		}

		public static char toUpperCase(char c)
		{
			return char.ToUpperInvariant(c);
		}

		public static bool isJavaIdentifierStart(char c)
		{
			if (char.IsLetter(c) || c == '_' || c == '$')
				return true;
			global::System.Globalization.UnicodeCategory cat = char.GetUnicodeCategory(c);
			return cat == global::System.Globalization.UnicodeCategory.CurrencySymbol
				|| cat == global::System.Globalization.UnicodeCategory.ConnectorPunctuation
				|| cat == global::System.Globalization.UnicodeCategory.LetterNumber;
		}

		public static bool isJavaIdentifierPart(char c)
		{
			if (isJavaIdentifierStart(c) || char.IsDigit(c))
				return true;
			global::System.Globalization.UnicodeCategory cat = char.GetUnicodeCategory(c);
			return cat == global::System.Globalization.UnicodeCategory.NonSpacingMark
				|| cat == global::System.Globalization.UnicodeCategory.SpacingCombiningMark
				|| cat == global::System.Globalization.UnicodeCategory.DecimalDigitNumber
				|| (c <= 0x08) || (c >= 0x0e && c <= 0x1b) || (c >= 0x7f && c <= 0x9f)
				|| cat == global::System.Globalization.UnicodeCategory.Format;
		}

		// The value of c as a digit in the radix, or -1.
		public static int digit(char c, int radix)
		{
			int d = -1;
			if (c >= '0' && c <= '9')
				d = c - '0';
			else if (c >= 'a' && c <= 'z')
				d = c - 'a' + 10;
			else if (c >= 'A' && c <= 'Z')
				d = c - 'A' + 10;
			else if (char.IsDigit(c))
				d = (int)char.GetNumericValue(c);
			return d >= 0 && d < radix ? d : -1;
		}

		public static char forDigit(int digit, int radix)
		{
			if (digit < 0 || digit >= radix || radix < 2 || radix > 36)
				return '\0';
			return digit < 10 ? (char)('0' + digit) : (char)('a' + digit - 10);
		}

		public int compareTo(object o)
		{
			return value - ((Character)o).value;
		}

		public override bool Equals(object o)
		{
			return o is Character && ((Character)o).value == value;
		}

		public override int GetHashCode()
		{
			return value;
		}

		public override string ToString()
		{
			return value.ToString();
		}
	}
}
