/*
 * Date that holds only year, month and day on top of java.util.Date. valueOf parses
 * "year-month-day" text into the base class's form, with year minus 1900 and a zero-based month.
 * ToString turns that back into dash-separated text. The time-of-day accessors throw instead of
 * reading or changing hours, minutes or seconds.
 */
using System;
using com.ms.vjsharp.lang;
using java.lang;

namespace OpenAccess.RT.sql
{
	public class Date : java.util.Date
	{
		[Obsolete()]
		public Date(int year, int month, int day)
			: base(year, month, day)
		{
		}

		public Date(long date)
			: base(date)
		{
		}

		public override void setTime(long date)
		{
			base.setTime(date);
		}

		public static Date valueOf(string s)
		{
			if (s == null)
			{
				throw new java.lang.IllegalArgumentException();
			}
			else
			{
				int year;
				int month;
				int day;
				int firstDash = StringImpl.indexOf(s, '-');
				int secondDash = StringImpl.indexOf(s, '-', firstDash + 1);
				// Both dashes must be present, the first past index 0, with at least one character
				// after the second. For example, "10-3-5" gives year -1890, month 2 and day 5,
				// while "10-3-" throws; digits that parseInt rejects throw from parseInt.
				if ((firstDash > 0) & (secondDash > 0) & (secondDash < StringImpl.length(s) - 1))
				{
					year = java.lang.Integer.parseInt(StringImpl.substring(s, 0, firstDash)) - 1900;
					month = java.lang.Integer.parseInt(StringImpl.substring(s, firstDash + 1, secondDash)) - 1;
					day = java.lang.Integer.parseInt(StringImpl.substring(s, secondDash + 1));
				}
				else
				{
					throw new java.lang.IllegalArgumentException();
				}
				return new Date(year, month, day);
			}
		}

		public override string ToString()
		{
			int year = getYear() + 1900;
			int month = getMonth() + 1;
			int day = getDate();
			string yearString = java.lang.Integer.toString(year);
			string monthString;
			// Padding is added only below 10, so month 3 becomes "03", while the year is never
			// padded and year 5 prints as "5".
			if (month < 10)
			{
				monthString = "0" + month;
			}
			else
			{
				monthString = java.lang.Integer.toString(month);
			}
			string dayString;
			if (day < 10)
			{
				dayString = "0" + day;
			}
			else
			{
				dayString = java.lang.Integer.toString(day);
			}
			
			return yearString + "-" + monthString + "-" + dayString;
		}

		[Obsolete()]
		public override int getHours()
		{
			// All six time-of-day overrides throw IllegalArgumentException, so this type exposes
			// no time part through them.
			throw new java.lang.IllegalArgumentException();
		}

		[Obsolete()]
		public override int getMinutes()
		{
			throw new java.lang.IllegalArgumentException();
		}

		[Obsolete()]
		public override int getSeconds()
		{
			throw new java.lang.IllegalArgumentException();
		}

		[Obsolete()]
		public override void setHours(int i)
		{
			throw new java.lang.IllegalArgumentException();
		}

		[Obsolete()]
		public override void setMinutes(int i)
		{
			throw new java.lang.IllegalArgumentException();
		}

		[Obsolete()]
		public override void setSeconds(int i)
		{
			throw new java.lang.IllegalArgumentException();
		}
	}
}
