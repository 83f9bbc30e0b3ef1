// Stand-in for the J# class library (vjslib) types java.util.Date, Calendar, Locale, EventObject,
// StringTokenizer and BitSet, which no registry serves.
using DateTime = System.DateTime;
using DateTimeKind = System.DateTimeKind;
using CultureInfo = System.Globalization.CultureInfo;

namespace java.util
{
	// A point in time in milliseconds since 1970-01-01 UTC; the year/month/day/hour getters and
	// setters work in the local time zone, as Java's do.
	[global::System.Serializable]
	public class Date : java.io.Serializable, java.lang.Cloneable, java.lang.Comparable
	{
		private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		private long fastTime;

		public Date()
		{
			fastTime = java.lang.System.currentTimeMillis();
		}

		public Date(long date)
		{
			fastTime = date;
		}

		// year - 1900, month 0-11, day of month; midnight local time. Values out of range roll over.
		public Date(int year, int month, int date) : this(year, month, date, 0, 0, 0)
		{
		}

		public Date(int year, int month, int date, int hrs, int min) : this(year, month, date, hrs, min, 0)
		{
		}

		public Date(int year, int month, int date, int hrs, int min, int sec)
		{
			// The year 1900 + year must lie in 1 to 9999, and the rolled-over result must fit
			// DateTime, or this throws System.ArgumentOutOfRangeException. Java's Date accepts any
			// year.
			DateTime local = new DateTime(1900 + year, 1, 1, 0, 0, 0, DateTimeKind.Local)
				.AddMonths(month).AddDays(date - 1).AddHours(hrs).AddMinutes(min).AddSeconds(sec);
			fastTime = toMillis(local);
		}

		// Milliseconds since 1970-01-01 UTC of a local or UTC time.
		internal static long toMillis(DateTime t)
		{
			return (long)(t.ToUniversalTime() - Epoch).TotalMilliseconds;
		}

		internal DateTime toLocal()
		{
			return Epoch.AddMilliseconds(fastTime).ToLocalTime();
		}

		public virtual long getTime()
		{
			return fastTime;
		}

		public virtual void setTime(long time)
		{
			fastTime = time;
		}

		public virtual int getYear()
		{
			return toLocal().Year - 1900;
		}

		public virtual int getMonth()
		{
			return toLocal().Month - 1;
		}

		public virtual int getDate()
		{
			return toLocal().Day;
		}

		public virtual int getDay()
		{
			return (int)toLocal().DayOfWeek;
		}

		public virtual int getHours()
		{
			return toLocal().Hour;
		}

		public virtual int getMinutes()
		{
			return toLocal().Minute;
		}

		public virtual int getSeconds()
		{
			return toLocal().Second;
		}

		private void setField(int year, int month, int day, int hours, int minutes, int seconds)
		{
			DateTime l = toLocal();
			DateTime local = new DateTime(1900 + year, 1, 1, 0, 0, 0, DateTimeKind.Local)
				.AddMonths(month).AddDays(day - 1).AddHours(hours).AddMinutes(minutes).AddSeconds(seconds)
				.AddMilliseconds(l.Millisecond);
			fastTime = toMillis(local);
		}

		public virtual void setYear(int year)
		{
			setField(year, getMonth(), getDate(), getHours(), getMinutes(), getSeconds());
		}

		public virtual void setMonth(int month)
		{
			setField(getYear(), month, getDate(), getHours(), getMinutes(), getSeconds());
		}

		public virtual void setDate(int date)
		{
			setField(getYear(), getMonth(), date, getHours(), getMinutes(), getSeconds());
		}

		public virtual void setHours(int hours)
		{
			setField(getYear(), getMonth(), getDate(), hours, getMinutes(), getSeconds());
		}

		public virtual void setMinutes(int minutes)
		{
			setField(getYear(), getMonth(), getDate(), getHours(), minutes, getSeconds());
		}

		public virtual void setSeconds(int seconds)
		{
			setField(getYear(), getMonth(), getDate(), getHours(), getMinutes(), seconds);
		}

		public virtual bool before(Date when)
		{
			return getTime() < when.getTime();
		}

		public virtual bool after(Date when)
		{
			return getTime() > when.getTime();
		}

		public virtual int compareTo(object o)
		{
			long other = ((Date)o).getTime();
			long t = getTime();
			return t < other ? -1 : (t == other ? 0 : 1);
		}

		public override bool Equals(object obj)
		{
			Date d = obj as Date;
			return d != null && d.getTime() == getTime();
		}

		public override int GetHashCode()
		{
			long ht = getTime();
			return (int)ht ^ (int)(ht >> 32);
		}

		// Java's form: "EEE MMM dd HH:mm:ss zzz yyyy", the zone written as GMT+hh:mm.
		public override string ToString()
		{
			DateTime l = toLocal();
			global::System.TimeSpan off = global::System.TimeZoneInfo.Local.GetUtcOffset(l);
			// The zone is always written as GMT+hh:mm or GMT-hh:mm. Java's Date.toString writes
			// the zone's short name, such as EST, when it has one.
			string zone = "GMT" + (off < global::System.TimeSpan.Zero ? "-" : "+") + off.ToString("hh\\:mm");
			return l.ToString("ddd MMM dd HH:mm:ss ", CultureInfo.InvariantCulture) + zone + " " + l.Year.ToString(CultureInfo.InvariantCulture);
		}

		public virtual object MemberwiseClone()
		{
			return com.ms.vjsharp.lang.ObjectImpl.clone(this);
		}
	}

	// Only named as a parameter type by the code (JDBC getDate(..., Calendar) forms).
	[global::System.Serializable]
	public abstract class Calendar : java.io.Serializable, java.lang.Cloneable
	{
		protected Calendar()
		{
		}
	}

	[global::System.Serializable]
	public sealed class Locale : java.io.Serializable, java.lang.Cloneable
	{
		public static readonly Locale US = new Locale("en", "US");
		public static readonly Locale ENGLISH = new Locale("en", "");

		private readonly string language;
		private readonly string country;
		private readonly string variant;

		public Locale(string language, string country) : this(language, country, "")
		{
		}

		public Locale(string language, string country, string variant)
		{
			if (language == null || country == null || variant == null)
				throw new java.lang.NullPointerException();
			this.language = language.ToLowerInvariant();
			this.country = country.ToUpperInvariant();
			this.variant = variant;
		}

		public static Locale getDefault()
		{
			CultureInfo c = CultureInfo.CurrentCulture;
			string country = "";
			try
			{
				if (!c.IsNeutralCulture && c.Name.Length > 0)
					country = new global::System.Globalization.RegionInfo(c.Name).TwoLetterISORegionName;
			}
			catch (global::System.ArgumentException)
			{
			}
			return new Locale(c.TwoLetterISOLanguageName == "iv" ? "en" : c.TwoLetterISOLanguageName, country);
		}

		public string getLanguage()
		{
			return language;
		}

		public string getCountry()
		{
			return country;
		}

		public string getVariant()
		{
			return variant;
		}

		// The .NET culture of this locale; the invariant culture when .NET knows none.
		internal CultureInfo toCulture()
		{
			try
			{
				return CultureInfo.GetCultureInfo(country.Length > 0 ? language + "-" + country : language);
			}
			catch (global::System.ArgumentException)
			{
				return CultureInfo.InvariantCulture;
			}
		}

		public override bool Equals(object o)
		{
			Locale l = o as Locale;
			return l != null && l.language == language && l.country == country && l.variant == variant;
		}

		public override int GetHashCode()
		{
			return ToString().GetHashCode();
		}

		public override string ToString()
		{
			string s = language;
			if (country.Length > 0 || variant.Length > 0)
				s += "_" + country;
			if (variant.Length > 0)
				s += "_" + variant;
			return s;
		}
	}

	[global::System.Serializable]
	public class EventObject : java.io.Serializable
	{
		[global::System.NonSerialized]
		protected object source;

		public EventObject(object source)
		{
			if (source == null)
				throw new java.lang.IllegalArgumentException("null source");
			this.source = source;
		}

		public virtual object getSource()
		{
			return source;
		}

		public override string ToString()
		{
			return java.lang.Class.FromType(GetType()).getName() + "[source=" + source + "]";
		}

		public virtual object MemberwiseClone()
		{
			return com.ms.vjsharp.lang.ObjectImpl.clone(this);
		}
	}

	public class StringTokenizer : Enumeration
	{
		private int currentPosition;
		private int newPosition;
		private readonly int maxPosition;
		private readonly string str;
		private string delimiters;
		private readonly bool retDelims;
		private bool delimsChanged;

		public StringTokenizer(string str, string delim, bool returnDelims)
		{
			if (str == null)
				throw new java.lang.NullPointerException();
			this.str = str;
			this.maxPosition = str.Length;
			this.delimiters = delim;
			this.retDelims = returnDelims;
			this.newPosition = -1;
		}

		public StringTokenizer(string str, string delim) : this(str, delim, false)
		{
		}

		public StringTokenizer(string str) : this(str, " \t\n\r\f", false)
		{
		}

		private bool isDelim(char c)
		{
			return delimiters != null && delimiters.IndexOf(c) >= 0;
		}

		private int skipDelimiters(int startPos)
		{
			if (delimiters == null)
				throw new java.lang.NullPointerException();
			int position = startPos;
			while (!retDelims && position < maxPosition && isDelim(str[position]))
				position++;
			return position;
		}

		private int scanToken(int startPos)
		{
			int position = startPos;
			while (position < maxPosition && !isDelim(str[position]))
				position++;
			if (retDelims && startPos == position && position < maxPosition && isDelim(str[position]))
				position++;
			return position;
		}

		public virtual bool hasMoreTokens()
		{
			newPosition = skipDelimiters(currentPosition);
			return newPosition < maxPosition;
		}

		public virtual string nextToken()
		{
			currentPosition = (newPosition >= 0 && !delimsChanged) ? newPosition : skipDelimiters(currentPosition);
			delimsChanged = false;
			newPosition = -1;
			if (currentPosition >= maxPosition)
				throw new NoSuchElementException();
			int start = currentPosition;
			currentPosition = scanToken(currentPosition);
			return str.Substring(start, currentPosition - start);
		}

		public virtual string nextToken(string delim)
		{
			delimiters = delim;
			delimsChanged = true;
			return nextToken();
		}

		public virtual bool hasMoreElements()
		{
			return hasMoreTokens();
		}

		public virtual object nextElement()
		{
			return nextToken();
		}

		public virtual int countTokens()
		{
			int count = 0;
			int currpos = currentPosition;
			while (currpos < maxPosition)
			{
				currpos = skipDelimiters(currpos);
				if (currpos >= maxPosition)
					break;
				currpos = scanToken(currpos);
				count++;
			}
			return count;
		}
	}

	// Only named as a parameter and return type by the code.
	[global::System.Serializable]
	public class BitSet : java.lang.Cloneable, java.io.Serializable
	{
		/// <summary>
		/// Equals and GetHashCode are not overridden, so two BitSets are equal only when they are
		/// the same object. Java's BitSet.equals compares the bits that are set.
		/// </summary>
		private global::System.Collections.BitArray bits;

		public BitSet() : this(64)
		{
		}

		public BitSet(int nbits)
		{
			if (nbits < 0)
				throw new java.lang.NegativeArraySizeException();
			bits = new global::System.Collections.BitArray(nbits);
		}

		public virtual bool get(int bitIndex)
		{
			if (bitIndex < 0)
				throw new java.lang.IndexOutOfBoundsException(bitIndex.ToString());
			return bitIndex < bits.Length && bits[bitIndex];
		}

		public virtual void set(int bitIndex)
		{
			if (bitIndex < 0)
				throw new java.lang.IndexOutOfBoundsException(bitIndex.ToString());
			if (bitIndex >= bits.Length)
				bits.Length = global::System.Math.Max(2 * bits.Length, bitIndex + 1);
			bits[bitIndex] = true;
		}

		public virtual void clear(int bitIndex)
		{
			if (bitIndex < 0)
				throw new java.lang.IndexOutOfBoundsException(bitIndex.ToString());
			if (bitIndex < bits.Length)
				bits[bitIndex] = false;
		}
	}
}
