using System;

namespace OpenAccess.RT.sql
{
	/// <summary>
	/// Date and time with a nanosecond part. The base date holds whole seconds only; the fraction of
	/// the second lives in nanos, so 12:00:00.25 is 12:00:00 plus 250000000 nanos.
	/// </summary>
	[Serializable]
	public class Timestamp : java.util.Date
	{
		private int nanos;

		/// <summary>
		/// year is counted from 1900 and month from 0, as in java.util.Date; nano is 0..999999999.
		/// </summary>
		[Obsolete()]
		public Timestamp(int year, int month, int date, int hour, int minute, int second, int nano)
			: base(year, month, date, hour, minute, second)
		{
			if (nano > 999999999 || nano < 0)
			{
				throw new java.lang.IllegalArgumentException("nanos > 999999999 or < 0");
			}
			nanos = nano;
		}

		public Timestamp(long time)
			: base((time / 1000) * 1000)
		{
			nanos = (int)((time % 1000) * 1000000);
			// Times before 1970 give a negative remainder: borrow one second so nanos stays positive.
			if (nanos < 0)
			{
				nanos = 1000000000 + nanos;
				base.setTime(((time / 1000) - 1) * 1000);
			}
		}

		/// <summary>
		/// Milliseconds since 1970, the whole milliseconds of nanos included.
		/// </summary>
		public override long getTime()
		{
			return base.getTime() + (nanos / 1000000);
		}

		public virtual int getNanos()
		{
			return nanos;
		}

		/// <summary>
		/// Formats as yyyy-mm-dd hh:mm:ss.fffffffff with trailing zeros of the fraction dropped (at
		/// least one digit stays).
		/// </summary>
		public override string ToString()
		{
			string fraction = nanos.ToString("D9", System.Globalization.CultureInfo.InvariantCulture).TrimEnd('0');
			if (fraction.Length == 0)
			{
				fraction = "0";
			}
			return String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:D4}-{1:D2}-{2:D2} {3:D2}:{4:D2}:{5:D2}.{6}",
				getYear() + 1900, getMonth() + 1, getDate(), getHours(), getMinutes(), getSeconds(), fraction);
		}
	}
}
