// Stand-in for the J# class library (vjslib) types java.text.DecimalFormat, DecimalFormatSymbols
// and SimpleDateFormat, which no registry serves. Patterns keep Java's meaning: DecimalFormat
// rounds half-even and prints "0" for a zero with no digits; SimpleDateFormat letters are Java's.
using CultureInfo = System.Globalization.CultureInfo;
using StringBuilder = System.Text.StringBuilder;

namespace java.text
{
	public abstract class Format
	{
		protected Format()
		{
		}

		public abstract string format(object obj);
	}

	public class DecimalFormatSymbols : java.lang.Cloneable
	{
		private char decimalSeparator;
		private char groupingSeparator;
		private char minusSign;
		private char zeroDigit;

		public DecimalFormatSymbols() : this(java.util.Locale.getDefault())
		{
		}

		public DecimalFormatSymbols(java.util.Locale locale)
		{
			System.Globalization.NumberFormatInfo nf = locale.toCulture().NumberFormat;
			decimalSeparator = nf.NumberDecimalSeparator.Length > 0 ? nf.NumberDecimalSeparator[0] : '.';
			groupingSeparator = nf.NumberGroupSeparator.Length > 0 ? nf.NumberGroupSeparator[0] : ',';
			minusSign = nf.NegativeSign.Length > 0 ? nf.NegativeSign[0] : '-';
			zeroDigit = '0';
		}

		public virtual char getDecimalSeparator() { return decimalSeparator; }
		public virtual char getGroupingSeparator() { return groupingSeparator; }
		public virtual char getMinusSign() { return minusSign; }
		public virtual char getZeroDigit() { return zeroDigit; }
	}

	// The plain decimal patterns: prefix, '#' and '0' integer digits with ',' grouping, '.', '0' and
	// '#' fraction digits, suffix.
	public class DecimalFormat : Format
	{
		private DecimalFormatSymbols symbols;
		private string positivePrefix = "";
		private string positiveSuffix = "";
		private int minInt = 1;
		private int minFrac;
		private int maxFrac = 3;
		private int grouping;

		public DecimalFormat() : this("#,##0.###", new DecimalFormatSymbols())
		{
		}

		public DecimalFormat(string pattern) : this(pattern, new DecimalFormatSymbols())
		{
		}

		public DecimalFormat(string pattern, DecimalFormatSymbols symbols)
		{
			this.symbols = symbols;
			applyPattern(pattern);
		}

		public virtual void applyPattern(string pattern)
		{
			int semi = pattern.IndexOf(';');
			// The negative subpattern after ';' is dropped; Java uses it for negative numbers,
			// while here they always get the minus sign before the positive prefix.
			if (semi >= 0)
				pattern = pattern.Substring(0, semi);
			int start = 0;
			while (start < pattern.Length && "#0,.".IndexOf(pattern[start]) < 0)
				start++;
			int end = start;
			while (end < pattern.Length && "#0,.".IndexOf(pattern[end]) >= 0)
				end++;
			positivePrefix = pattern.Substring(0, start).Replace("'", "");
			// A '%' or per-mille sign in the affixes stays as literal text. Java would also
			// multiply the value by 100 or 1000.
			positiveSuffix = pattern.Substring(end).Replace("'", "");
			string number = pattern.Substring(start, end - start);
			int point = number.IndexOf('.');
			string intPart = point >= 0 ? number.Substring(0, point) : number;
			string fracPart = point >= 0 ? number.Substring(point + 1) : "";
			minInt = 0;
			foreach (char c in intPart)
			{
				if (c == '0')
					minInt++;
			}
			int lastComma = intPart.LastIndexOf(',');
			grouping = lastComma >= 0 ? intPart.Length - lastComma - 1 : 0;
			minFrac = 0;
			maxFrac = 0;
			foreach (char c in fracPart)
			{
				if (c == '0')
					minFrac++;
				if (c == '0' || c == '#')
					maxFrac++;
			}
		}

		public virtual void setMaximumFractionDigits(int newValue)
		{
			maxFrac = global::System.Math.Max(0, newValue);
			if (minFrac > maxFrac)
				minFrac = maxFrac;
		}

		public override string format(object number)
		{
			if (number is java.math.BigDecimal)
				return formatDecimal((java.math.BigDecimal)number, ((java.math.BigDecimal)number).signum() < 0);
			if (number is java.math.BigInteger)
				return formatDecimal(new java.math.BigDecimal((java.math.BigInteger)number), ((java.math.BigInteger)number).signum() < 0);
			java.lang.Number n = number as java.lang.Number;
			if (n is java.lang.Double || n is java.lang.Float)
				return format(n.doubleValue());
			if (n != null)
				return format(n.longValue());
			if (number is double || number is float || number is decimal)
				return format(System.Convert.ToDouble(number, CultureInfo.InvariantCulture));
			if (number is int || number is long || number is short || number is sbyte || number is byte)
				return format(System.Convert.ToInt64(number, CultureInfo.InvariantCulture));
			throw new java.lang.IllegalArgumentException("Cannot format given Object as a Number");
		}

		public virtual string format(double number)
		{
			if (double.IsNaN(number))
				return "\uFFFD";
			if (double.IsInfinity(number))
				return (number < 0 ? symbols.getMinusSign().ToString() : "") + positivePrefix + "\u221E" + positiveSuffix;
			bool negative = number < 0 || (number == 0 && 1 / number < 0);
			return formatDecimal(new java.math.BigDecimal(global::System.Math.Abs(number).ToString("R", CultureInfo.InvariantCulture)), negative);
		}

		public virtual string format(long number)
		{
			return formatDecimal(java.math.BigDecimal.valueOf(number), number < 0);
		}

		// As Java, a negative number keeps its sign even when it rounds to zero.
		private string formatDecimal(java.math.BigDecimal value, bool negative)
		{
			java.math.BigDecimal r = value.setScale(maxFrac, java.math.BigDecimal.ROUND_HALF_EVEN);
			string plain = r.ToString();
			if (plain.StartsWith("-"))
				plain = plain.Substring(1);
			int point = plain.IndexOf('.');
			string intDigits = point >= 0 ? plain.Substring(0, point) : plain;
			string fracDigits = point >= 0 ? plain.Substring(point + 1) : "";
			while (fracDigits.Length > minFrac && fracDigits.EndsWith("0"))
				fracDigits = fracDigits.Substring(0, fracDigits.Length - 1);
			intDigits = intDigits.TrimStart('0');
			if (intDigits.Length < minInt)
				intDigits = new string('0', minInt - intDigits.Length) + intDigits;
			if (intDigits.Length == 0 && fracDigits.Length == 0)
				intDigits = "0";
			StringBuilder sb = new StringBuilder();
			if (negative)
				sb.Append(symbols.getMinusSign());
			sb.Append(positivePrefix);
			for (int i = 0; i < intDigits.Length; i++)
			{
				if (grouping > 0 && i > 0 && (intDigits.Length - i) % grouping == 0)
					sb.Append(symbols.getGroupingSeparator());
				sb.Append((char)(symbols.getZeroDigit() + (intDigits[i] - '0')));
			}
			if (fracDigits.Length > 0)
			{
				sb.Append(symbols.getDecimalSeparator());
				foreach (char c in fracDigits)
					sb.Append((char)(symbols.getZeroDigit() + (c - '0')));
			}
			sb.Append(positiveSuffix);
			return sb.ToString();
		}
	}

	// Formats dates by a Java pattern (y M d H h m s S E a z, quoted text in '...').
	public class SimpleDateFormat : Format
	{
		private string pattern;
		private readonly CultureInfo culture;

		public SimpleDateFormat() : this("yy-MM-dd HH:mm")
		{
		}

		public SimpleDateFormat(string pattern) : this(pattern, java.util.Locale.getDefault())
		{
		}

		public SimpleDateFormat(string pattern, java.util.Locale locale)
		{
			if (pattern == null)
				throw new java.lang.NullPointerException();
			this.pattern = pattern;
			this.culture = locale.toCulture();
		}

		public virtual string toPattern()
		{
			return pattern;
		}

		public override string format(object obj)
		{
			java.util.Date d = obj as java.util.Date;
			if (d == null)
				throw new java.lang.IllegalArgumentException("Cannot format given Object as a Date");
			return format(d);
		}

		public virtual string format(java.util.Date date)
		{
			System.DateTime t = date.toLocal();
			StringBuilder sb = new StringBuilder();
			int i = 0;
			while (i < pattern.Length)
			{
				char c = pattern[i];
				if (c == '\'')
				{
					int close = pattern.IndexOf('\'', i + 1);
					if (close == i + 1)
					{
						sb.Append('\'');
						i += 2;
						continue;
					}
					if (close < 0)
						close = pattern.Length;
					sb.Append(pattern, i + 1, close - i - 1);
					i = close + 1;
					continue;
				}
				if (!((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z')))
				{
					sb.Append(c);
					i++;
					continue;
				}
				int n = 1;
				while (i + n < pattern.Length && pattern[i + n] == c)
					n++;
				i += n;
				sb.Append(field(c, n, t));
			}
			return sb.ToString();
		}

		private string field(char c, int n, System.DateTime t)
		{
			switch (c)
			{
				case 'G': return t.Year > 0 ? "AD" : "BC";
				case 'y': return n <= 2 ? (t.Year % 100).ToString("00") : pad(t.Year, n);
				case 'M':
					if (n >= 4) return t.ToString("MMMM", culture);
					if (n == 3) return t.ToString("MMM", culture);
					return pad(t.Month, n);
				case 'd': return pad(t.Day, n);
				case 'H': return pad(t.Hour, n);
				case 'k': return pad(t.Hour == 0 ? 24 : t.Hour, n);
				case 'K': return pad(t.Hour % 12, n);
				case 'h': return pad(t.Hour % 12 == 0 ? 12 : t.Hour % 12, n);
				case 'm': return pad(t.Minute, n);
				case 's': return pad(t.Second, n);
				case 'S': return pad(t.Millisecond, n);
				case 'E': return n >= 4 ? t.ToString("dddd", culture) : t.ToString("ddd", culture);
				case 'D': return pad(t.DayOfYear, n);
				// AM and PM are fixed English text here; Java takes them from the locale's
				// DateFormatSymbols.
				case 'a': return t.Hour < 12 ? "AM" : "PM";
				case 'z':
				case 'Z':
					System.TimeSpan off = System.TimeZoneInfo.Local.GetUtcOffset(t);
					// 'z' always prints a GMT offset here; Java prints the zone's short name when
					// it has one.
					return (c == 'z' ? "GMT" : "") + (off < System.TimeSpan.Zero ? "-" : "+") + off.ToString(c == 'z' ? "hh\\:mm" : "hhmm");
				default:
					throw new java.lang.IllegalArgumentException("Illegal pattern character '" + c + "'");
			}
		}

		private static string pad(int v, int n)
		{
			return v.ToString(CultureInfo.InvariantCulture).PadLeft(n, '0');
		}
	}
}
