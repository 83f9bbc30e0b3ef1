// Stand-in for the J# class library (vjslib) types java.math.BigInteger and BigDecimal, which no
// registry serves, over System.Numerics.BigInteger. A BigDecimal is an unscaled integer and a scale,
// as in Java.
using NetBig = System.Numerics.BigInteger;
using CultureInfo = System.Globalization.CultureInfo;

namespace java.math
{
	[System.Serializable]
	public class BigInteger : java.lang.Number, java.lang.Comparable
	{
		internal readonly NetBig value;

		internal BigInteger(NetBig value)
		{
			this.value = value;
		}

		public BigInteger(string val) : this(val, 10)
		{
		}

		public BigInteger(string val, int radix)
		{
			if (val == null)
				throw new java.lang.NullPointerException();
			if (radix < 2 || radix > 36)
				throw new java.lang.NumberFormatException("Radix out of range");
			int i = 0;
			bool negative = false;
			if (val.Length > 0 && val[0] == '-')
			{
				negative = true;
				i = 1;
			}
			if (i >= val.Length)
				throw new java.lang.NumberFormatException("Zero length BigInteger");
			NetBig v = NetBig.Zero;
			for (; i < val.Length; i++)
			{
				int d = java.lang.Character.digit(val[i], radix);
				if (d < 0)
					throw new java.lang.NumberFormatException("For input string: \"" + val + "\"");
				v = v * radix + d;
			}
			value = negative ? -v : v;
		}

		public static BigInteger valueOf(long val)
		{
			return new BigInteger(new NetBig(val));
		}

		public override int intValue() { return unchecked((int)longValue()); }
		public override long longValue() { return unchecked((long)(ulong)(value & ulong.MaxValue)); }
		public override float floatValue() { return (float)value; }
		public override double doubleValue() { return (double)value; }

		public virtual int signum()
		{
			return value.Sign;
		}

		public virtual int compareTo(object o)
		{
			return value.CompareTo(((BigInteger)o).value);
		}

		public override bool Equals(object o)
		{
			BigInteger b = o as BigInteger;
			return b != null && b.value == value;
		}

		public override int GetHashCode()
		{
			return value.GetHashCode();
		}

		public override string ToString()
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}
	}

	[System.Serializable]
	public class BigDecimal : java.lang.Number, java.lang.Comparable
	{
		public const int ROUND_UP = 0;
		public const int ROUND_DOWN = 1;
		public const int ROUND_CEILING = 2;
		public const int ROUND_FLOOR = 3;
		public const int ROUND_HALF_UP = 4;
		public const int ROUND_HALF_DOWN = 5;
		public const int ROUND_HALF_EVEN = 6;
		public const int ROUND_UNNECESSARY = 7;

		private readonly NetBig intVal;
		private readonly int scaleValue;

		private BigDecimal(NetBig intVal, int scale)
		{
			this.intVal = intVal;
			this.scaleValue = scale;
		}

		public BigDecimal(BigInteger val) : this(val.value, 0)
		{
		}

		public BigDecimal(BigInteger unscaledVal, int scale) : this(unscaledVal.value, scale)
		{
			if (scale < 0)
				throw new java.lang.NumberFormatException("Negative scale");
		}

		// The exact value of the double: 0.1 becomes 0.1000000000000000055511151231257827021181583404541015625.
		public BigDecimal(double val)
		{
			if (double.IsNaN(val) || double.IsInfinity(val))
				throw new java.lang.NumberFormatException("Infinite or NaN");
			long valBits = System.BitConverter.DoubleToInt64Bits(val);
			int sign = (valBits >> 63) == 0 ? 1 : -1;
			int exponent = (int)((valBits >> 52) & 0x7ffL);
			long significand = exponent == 0 ? (valBits & ((1L << 52) - 1)) << 1 : (valBits & ((1L << 52) - 1)) | (1L << 52);
			exponent -= 1075;
			if (significand == 0)
			{
				intVal = NetBig.Zero;
				scaleValue = 0;
				return;
			}
			while ((significand & 1) == 0)
			{
				significand >>= 1;
				exponent++;
			}
			NetBig v = new NetBig(sign * significand);
			if (exponent >= 0)
			{
				intVal = v * NetBig.Pow(2, exponent);
				scaleValue = 0;
			}
			else
			{
				intVal = v * NetBig.Pow(5, -exponent);
				scaleValue = -exponent;
			}
		}

		// "[-]digits[.digits][e[+-]digits]".
		public BigDecimal(string val)
		{
			if (val == null)
				throw new java.lang.NullPointerException();
			string s = val;
			int exp = 0;
			int e = s.IndexOfAny(new char[] { 'e', 'E' });
			if (e >= 0)
			{
				if (!int.TryParse(s.Substring(e + 1), System.Globalization.NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out exp))
					throw new java.lang.NumberFormatException(val);
				s = s.Substring(0, e);
			}
			bool negative = false;
			if (s.StartsWith("-") || s.StartsWith("+"))
			{
				negative = s[0] == '-';
				s = s.Substring(1);
			}
			int point = s.IndexOf('.');
			string digits = point >= 0 ? s.Remove(point, 1) : s;
			int scale = point >= 0 ? s.Length - point - 1 : 0;
			if (digits.Length == 0 || s.IndexOf('.', point + 1) >= 0)
				throw new java.lang.NumberFormatException(val);
			foreach (char c in digits)
			{
				if (c < '0' || c > '9')
					throw new java.lang.NumberFormatException(val);
			}
			NetBig v = NetBig.Parse(digits, CultureInfo.InvariantCulture);
			scale -= exp;
			if (scale < 0)
			{
				v = v * NetBig.Pow(10, -scale);
				scale = 0;
			}
			intVal = negative ? -v : v;
			scaleValue = scale;
		}

		public static BigDecimal valueOf(long val)
		{
			return new BigDecimal(new NetBig(val), 0);
		}

		public static BigDecimal valueOf(long unscaledVal, int scale)
		{
			// Java rejects a negative scale here with NumberFormatException; this stub keeps it.
			return new BigDecimal(new NetBig(unscaledVal), scale);
		}

		public virtual int scale()
		{
			return scaleValue;
		}

		public virtual int signum()
		{
			return intVal.Sign;
		}

		public virtual BigInteger unscaledValue()
		{
			return new BigInteger(intVal);
		}

		// The integer part (the fraction cut off towards zero).
		public virtual BigInteger toBigInteger()
		{
			return new BigInteger(NetBig.Divide(intVal, NetBig.Pow(10, scaleValue)));
		}

		public virtual BigDecimal setScale(int newScale, int roundingMode)
		{
			if (newScale < 0)
				throw new java.lang.ArithmeticException("Negative scale");
			if (roundingMode < ROUND_UP || roundingMode > ROUND_UNNECESSARY)
				throw new java.lang.IllegalArgumentException("Invalid rounding mode");
			if (newScale >= scaleValue)
				return new BigDecimal(intVal * NetBig.Pow(10, newScale - scaleValue), newScale);
			NetBig divisor = NetBig.Pow(10, scaleValue - newScale);
			NetBig remainder;
			NetBig q = NetBig.DivRem(intVal, divisor, out remainder);
			if (remainder.IsZero)
				return new BigDecimal(q, newScale);
			int sign = intVal.Sign;
			int cmpHalf = (NetBig.Abs(remainder) * 2).CompareTo(divisor);
			bool increment;
			switch (roundingMode)
			{
				case ROUND_UP: increment = true; break;
				case ROUND_DOWN: increment = false; break;
				case ROUND_CEILING: increment = sign > 0; break;
				case ROUND_FLOOR: increment = sign < 0; break;
				case ROUND_HALF_UP: increment = cmpHalf >= 0; break;
				case ROUND_HALF_DOWN: increment = cmpHalf > 0; break;
				case ROUND_HALF_EVEN: increment = cmpHalf > 0 || (cmpHalf == 0 && !q.IsEven); break;
				default: throw new java.lang.ArithmeticException("Rounding necessary");
			}
			if (increment)
				q += sign;
			return new BigDecimal(q, newScale);
		}

		public override int intValue() { return toBigInteger().intValue(); }
		public override long longValue() { return toBigInteger().longValue(); }
		public override float floatValue() { return (float)doubleValue(); }

		public override double doubleValue()
		{
			return double.Parse(ToString(), CultureInfo.InvariantCulture);
		}

		public virtual int compareTo(object o)
		{
			BigDecimal b = (BigDecimal)o;
			int s = System.Math.Max(scaleValue, b.scaleValue);
			NetBig x = intVal * NetBig.Pow(10, s - scaleValue);
			NetBig y = b.intVal * NetBig.Pow(10, s - b.scaleValue);
			return x.CompareTo(y);
		}

		// Equal in value and scale, as Java's equals.
		public override bool Equals(object o)
		{
			BigDecimal b = o as BigDecimal;
			return b != null && b.scaleValue == scaleValue && b.intVal == intVal;
		}

		public override int GetHashCode()
		{
			return 31 * intVal.GetHashCode() + scaleValue;
		}

		// Plain notation: the unscaled digits with a point before the last scale() of them.
		public override string ToString()
		{
			string digits = NetBig.Abs(intVal).ToString(CultureInfo.InvariantCulture);
			string sign = intVal.Sign < 0 ? "-" : "";
			if (scaleValue == 0)
				return sign + digits;
			if (digits.Length <= scaleValue)
				digits = new string('0', scaleValue - digits.Length + 1) + digits;
			int p = digits.Length - scaleValue;
			return sign + digits.Substring(0, p) + "." + digits.Substring(p);
		}
	}
}
