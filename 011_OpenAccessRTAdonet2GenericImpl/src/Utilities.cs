using System;
using System.Data.SqlClient;
using System.Globalization;
using java.lang;
using java.util;
using java.sql;

using OpenAccess.Config.Sql;

using OpenAccess.RT.sql;

namespace OpenAccess.RT.Adonet2Generic.Impl
{
	/// <summary> Some useful utilities for generated finderimpls</summary>
	sealed class Utilities
	{
		/// <summary>
		/// Fixed en-US culture so date parsing does not depend on the machine settings.
		/// </summary>
		internal static System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

		/// <summary> Convert java.util.Date to C# DateTime structure.
		/// A timestamp may be sub-sec aware and carry nanoseconds;
		/// for the DateTime they are taken with 100ns resolution.
		/// </summary>
		/// <param name="d">The JAVA DAte
		/// </param>
		/// <returns> The DateTime
		/// </returns>
		internal static System.DateTime Convert(java.util.Date d)
		{
			// java.util.Date counts years from 1900 and months from 0; for example year 124, month
			// 0 becomes 2024-01.
			System.DateTime result = new System.DateTime(d.getYear() + 1900, d.getMonth() + 1, d.getDate(),
				d.getHours(), d.getMinutes(), d.getSeconds(), 0);
			OpenAccess.RT.sql.Timestamp tstmp = (object) d as OpenAccess.RT.sql.Timestamp;
			if (tstmp != null)
			{
				int fraction = tstmp.getNanos();
				if (fraction != 0)
				{
					// JAVA: nanos (10^9 sec)
					// C#: Ticks every 100ns (10^7 sec)
					result = result.AddTicks(fraction / 100);
				}
			}
			return result;
		}

		internal static System.DateTime Convert(System.String s)
		{
			return System.DateTime.Parse(s, culture);
		}

	}
}
