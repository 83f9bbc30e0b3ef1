using System;
using System.Globalization;

namespace OpenAccess.RT.Adonet2Generic.Impl
{
	/// <summary>
	/// Contains utility methods.
	/// </summary>
	internal sealed class Utilities
	{
		/// <summary>
		/// Fixed culture so date strings parse the same regardless of machine settings.
		/// </summary>
		internal static CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US");

		/// <summary>
		/// Java dates count years from 1900 and months from 0, hence the +1900 and +1 adjustments.
		/// </summary>
		internal static DateTime Convert(java.util.Date d)
		{
			d.getYear();
			DateTime dt = new DateTime(d.getYear() + 1900, 
				d.getMonth() + 1, d.getDate(),
				d.getHours(), d.getMinutes(), d.getSeconds(), 0);
			OpenAccess.RT.sql.Timestamp ts = d as OpenAccess.RT.sql.Timestamp;
			if (ts != null)
			{
				// is a timestamp -
				// java.sql.Timestamp has nanosecond resolution
				int ns = ts.getNanos();
				if (ns != 0)
				{
					// .net datetime has 100 ns resolution
					dt = dt.AddTicks(ns / 100);
				} // end if ns != 0
			} // end if ts
			return dt;
		} // end Convert

		internal static DateTime Convert(String s)
		{
			return DateTime.Parse(s, culture);
		} // end Convert
	} // end class Utilities
} // end namespace OpenAccess.RT.Adonet2Generic.Impl
