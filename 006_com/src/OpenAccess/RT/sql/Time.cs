using System;

namespace OpenAccess.RT.sql
{
	/// <summary>
	/// Time of day only; the date part is fixed at 1970-01-01.
	/// </summary>
	[Serializable]
	public class Time : java.util.Date
	{
		[Obsolete()]
		public Time(int hour, int minute, int second)
			: base(70, 0, 1, hour, minute, second)
		{
		}

		public Time(long time)
			: base(time)
		{
		}

		/// <summary>
		/// Formats as hh:mm:ss.
		/// </summary>
		public override string ToString()
		{
			return String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:D2}:{1:D2}:{2:D2}", getHours(), getMinutes(), getSeconds());
		}
	}
}
