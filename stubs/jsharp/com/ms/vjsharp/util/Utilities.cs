// Stand-in for the J# class library (vjslib) helper com.ms.vjsharp.util.Utilities, which no
// registry serves. J# compiles Java's numeric narrowing casts into these calls.
namespace com.ms.vjsharp.util
{
	public sealed class Utilities
	{
		private Utilities()
		{
		}

		// Java's (int) of a float: NaN gives 0, values past the int range give its limits, others
		// are cut towards zero.
		public static int floatToInt(float f)
		{
			if (float.IsNaN(f))
				return 0;
			if (f >= 2147483647f)
				return int.MaxValue;
			if (f <= -2147483648f)
				return int.MinValue;
			return (int)f;
		}
	}
}
