using System;
namespace OpenAccess.RT
{
	using System.Globalization;

	/// <summary>
	/// Helper class for Java / .Net Decimal type conversions.
	/// </summary>
	[System.CLSCompliant(false), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public sealed class DecimalHelper
	{
		/// <summary>
		/// Converts a Java integer to an unsigned .Net integer.
		/// </summary>
		/// <param name="x">Java signed integer value.</param>
		/// <returns>Integer as if it were unsigned.</returns>
		public static long IntToUnsigned(int x) {
			// Zero and positive values pass through; negatives are reread as 32-bit unsigned, for
			// example -1 gives 4294967295.
			if (x > 0) {
				return x;
			}
			uint y = (uint) x;
			return y;
		}

		/// <summary>
		/// Converts a Java long integer value to unsigned.
		/// </summary>
		public static ulong LongToUnsigned(long x) {
			return (ulong) x;
		}

		/// <summary>
		/// Adds two Java long integers.
		/// </summary>
		/// <param name="x">First value.</param>
		/// <param name="y">Second value.</param>
		/// <returns>x+y</returns>
		public static ulong Add(long x, long y) {
			// The sum is formed as a signed long first, so an overflow wraps before the cast to
			// ulong.
			return (ulong) (x+y);
		}

		/// <summary>
		/// Converts a Java unsigned into to a C# unsigned integer value.
		/// </summary>
		public static long UIntToUnsigned(uint x) {
			return (long) x;
		}

		/// <summary>
		/// Converts a signed Short to a unsigned Int.
		/// </summary>
		public static int ShortToUnsigned(short x) {
			// Negative values are reread as 16-bit unsigned, for example -1 gives 65535.
			if (x > 0) {
				return x;
			} else {
				ushort y = (ushort) x;
				return y;
			}
		}

		/// <summary>
		/// Conversts an unsigned Short to Int.
		/// </summary>
		public static int UShortToUnsigned(ushort x) {
			return (int) x;
		}

		/// <summary>
		/// Conversts a Java Byte to an unsigned Short value.
		/// </summary>
		public static short ByteToUnsigned(sbyte x) {
			// Negative values are reread as 8-bit unsigned, for example -1 gives 255.
			if (x > 0) {
				return x;
			} else {
				byte y = (byte) x;
				return y;
			}
		}
		
		/// <summary>
		/// Converts a java Unsigned Byte to C# unsigned short.
		/// </summary>
		public static short UByteToUnsigned(System.Object x) {
			// The unbox only works if x is a boxed byte; any other boxed type throws an
			// InvalidCastException.
			return (byte) x;
		}

		/// <summary>
		/// Convert a C# ulong to its decimal string notation.
		/// </summary>
		/// <returns>Decimal notation of the given ulong value.</returns>
		public static string ULongToString(Object x) {
			java.lang.Number n = x as java.lang.Number;
			if( n != null ) {
				// Java numbers are read as signed long and then reread as unsigned, so -1 prints
				// as 18446744073709551615.
				ulong ibm = (ulong) n.longValue();
				return ibm.ToString(CultureInfo.InvariantCulture);
			}
			ulong y = (ulong) x;
			return y.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Ensure boxing.
		/// </summary>
		/// <param name="i">An Integer</param>
		/// <returns>The Int boxed as Object.</returns>
		public static object Box(int i) {
			return i;
		}

		/// <summary>
		/// Unwraps Java Number instances to correct .Net types
		/// </summary>
		/// <param name="x">Wrapped type (e.g. java.lang.Integer).</param>
		/// <returns>.Net equivalent type (e.g. Int) or non-numeric types unchanged.</returns>
		public static object BoxWrappedValue(object x) {
			java.lang.Integer xx = x as java.lang.Integer;
			if (xx != null) {
				return xx.intValue();
			}
			java.lang.Long yy = x as java.lang.Long;
			if (yy != null) {
				return yy.longValue();
			}
			java.lang.Short zz = x as java.lang.Short;
			if (zz != null) {
				return zz.shortValue();
			}
			java.lang.Double dd = x as java.lang.Double;
			if (dd != null) {
				return (double) dd.doubleValue();
			}
			java.lang.Float ff = x as java.lang.Float;
			if (ff != null) {
				return (float) ff.floatValue();
			} 
			java.lang.Byte bb = x as java.lang.Byte;
			if (bb != null) {
				return bb.byteValue();
			}
			java.math.BigDecimal bd = x as java.math.BigDecimal;
			if (bd != null) {
				// The value is parsed from its text form with the invariant culture, so a '.'
				// decimal separator is read the same under every locale.
				return decimal.Parse(bd.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture);
			}
			java.math.BigInteger bi = x as java.math.BigInteger;
			if (bi != null) {
				// longValue keeps only the low 64 bits of a larger BigInteger.
				return bi.longValue();
			}
			java.lang.Boolean boo = x as java.lang.Boolean;
			if (boo != null) {
				return boo.booleanValue();
			}
			// if we fall out here then can assume that Java side is larger indicating sub interface. otherwise it should 
			// be already either or Java includes some dotnet types we might not know on dotnet platformn ...
			return x;
		}

	}
}
