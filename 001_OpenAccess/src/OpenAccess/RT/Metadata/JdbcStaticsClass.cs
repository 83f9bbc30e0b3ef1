using System;
using com.valvirel.odbms.model;
using com.valvirel.spi.jdo;
using com.valvirel.core.metadata;
using com.valvirel.core.jdbc.sql.conv;

namespace OpenAccess.RT.Metadata
{
	/// <summary> Constants shared by the meta data classes.
	/// </summary>
	public class MDStaticsClass
	{
		/// <summary>
		/// Tri-state flag values: 0 means the option was never set, as distinct from explicit FALSE
		/// or TRUE.
		/// </summary>
		public const int NOT_SET = 0;
		public const int FALSE = 1;
		public const int TRUE = 2;
		/// <summary>
		/// Identity types start at 1, leaving 0 for NOT_SET.
		/// </summary>
		public const int IDENTITY_TYPE_APPLICATION = 1;
		public const int IDENTITY_TYPE_DATASTORE = 2;
		public const int IDENTITY_TYPE_NONDURABLE = 3;
		public const int PERSISTENCE_MODIFIER_PERSISTENT = 1;
		public const int PERSISTENCE_MODIFIER_TRANSACTIONAL = 2;
		public const int PERSISTENCE_MODIFIER_NONE = 3;
		/// <summary>
		/// Null-value handling codes also start at 1, leaving 0 for NOT_SET.
		/// </summary>
		public const int NULL_VALUE_EXCEPTION = 1;
		public const int NULL_VALUE_DEFAULT = 2;
		public const int NULL_VALUE_NONE = 3;
		public const int CATEGORY_COLLECTION = 7;

        public virtual System.Object MemberwiseClone() {
            com.ms.vjsharp.lang.ObjectImpl.clone(this);
            System.Object tmpClone = base.MemberwiseClone();
            return tmpClone;
        }

        public override System.String ToString() {
            // Formats through the J# runtime so the text follows the Java Object.toString
            // convention.
            System.String tmpToString = com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
            return tmpToString;
        }
	}
}
namespace com.valvirel.core.jdbc.sql.conv
{
		
	
	/// <summary> Convert Date to/from Timestamps.</summary>
	public class DateTime2TimestampConverter:JdbcConverterBase
	{
        private static readonly long offset = new DateTime(1970, 1, 1).Ticks;
        private static readonly long minTicks;
        private static readonly long maxTicks;

		public override System.Object @get(OpenAccess.RT.sql.ResultSet rs, int index, com.valvirel.core.jdbc.metadata.JdbcColumn col)
		{
			System.Object o = rs.getDateTime(index);
			return o;
		}
		
		public override void  @set(OpenAccess.RT.sql.PreparedStatement ps, int index, com.valvirel.core.jdbc.metadata.JdbcColumn col, System.Object value)
		{
			setDateTime(ps, index, col, value);
		}
		
		public static void setDateTime(OpenAccess.RT.sql.PreparedStatement ps, int index, com.valvirel.core.jdbc.metadata.JdbcColumn col, System.Object value)
		{
			if (value == null)
			{
				ps.setNull(index, col.jdbcType, col.length, col.scale, false);
			}
			else if (value is java.util.Date)
			{
				// Column type 91 is sent as a date-only value; every other column type gets a full
				// timestamp. Both are built from the milliseconds of the java.util.Date.
				if (col.jdbcType == 91)
				{
					ps.setDate(index, new OpenAccess.RT.sql.Date(((java.util.Date) value).getTime()));
				}
				else
				{
					ps.setTimestamp(index, new OpenAccess.RT.sql.Timestamp(((java.util.Date) value).getTime()));
				}
			}
			else
			{
                // Any non-null value that is not a java.util.Date must be a boxed DateTime, or
                // this cast throws InvalidCastException.
                System.DateTime dtm = (System.DateTime)value;
                ps.setDateTime(index, dtm);
			}
		}
		
		public override OpenAccess.Reflect.Class getValueType()
		{
			OpenAccess.Reflect.Class typ = OpenAccess.RT.ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.DateTime)));
			return typ;
		}
		
		/// <summary> Converts a Timestamp to a DateTime, clamped to the DateTime range.</summary>
		public static System.DateTime getDateTime(OpenAccess.RT.sql.Timestamp t)
		{
			System.DateTime dateTime;
            int nineTeen = t.getYear() + 1900;
            // Years outside the DateTime range cannot be built, so they clamp to MinValue or
            // MaxValue instead of throwing.
            if (nineTeen < DateTime.MinValue.Year)
            {
                dateTime = DateTime.MinValue;
            }
            else if (nineTeen > DateTime.MaxValue.Year)
            {
                dateTime = DateTime.MaxValue;
            }
            else
            {
                // Timestamp years count from 1900 and months from 0, hence the +1900 and +1; the
                // millisecond argument is 0 because the whole fraction is taken from getNanos
                // below.
                dateTime = new DateTime(nineTeen, t.getMonth() + 1, t.getDate(), t.getHours(), t.getMinutes(), t.getSeconds(), 0);
                int nanos = t.getNanos();
                if (nanos != 0)
                    dateTime = dateTime.AddTicks(nanos / 100);
            }
			return dateTime;
		}
		
		/// <summary> Factory.</summary>
		public class Factory:NoArgJdbcConverterFactory
		{
            private DateTime2TimestampConverter converter = null;
			public override JdbcConverter createJdbcConverter(com.valvirel.core.jdbc.metadata.JdbcColumn col, System.Object args, JdbcTypeRegistry jdbcTypeRegistry)
			{
				// One converter per factory instance, reused for every column; col and args do not
				// affect it.
				if (converter == null)
					converter = new DateTime2TimestampConverter();
				return converter;
			}
		}
	}
	
	/// <summary> Convert Date to/from DateTime.</summary>
	public class DateTimeConverter:JdbcConverterBase
	{
        private static readonly long offset = new DateTime(0x1FD11C3C16000).Ticks;

        public override System.Object @get(OpenAccess.RT.sql.ResultSet rs, int index, com.valvirel.core.jdbc.metadata.JdbcColumn col)
		{
			System.Object o = rs.getDateTime(index);
			return o;
		}
		
		public override void  @set(OpenAccess.RT.sql.PreparedStatement ps, int index, com.valvirel.core.jdbc.metadata.JdbcColumn col, System.Object value)
		{
			setDateTime(ps, index, col, value);
		}
		
		public static void setDateTime(OpenAccess.RT.sql.PreparedStatement ps, int index, com.valvirel.core.jdbc.metadata.JdbcColumn col, System.Object value)
		{
			if (value == null)
			{
				ps.setNull(index, col.jdbcType, col.length, col.scale, false);
			}
			else if (value is java.util.Date)
			{
				if (col.jdbcType == 91)
				{
					ps.setDate(index, new OpenAccess.RT.sql.Date(((java.util.Date) value).getTime()));
				}
				else
				{
					ps.setTimestamp(index, new OpenAccess.RT.sql.Timestamp(((java.util.Date) value).getTime()));
				}
			}
			else
			{
                // Any non-null value that is not a java.util.Date must be a boxed DateTime, or
                // this cast throws InvalidCastException.
                System.DateTime dtm = (System.DateTime)value;
				if (col.jdbcType == 91)
				{
					ps.setDateTime(index, dtm);
				}
				else
				{
					ps.setDateTime(index, dtm);
				}
			}
		}
		
		public override OpenAccess.Reflect.Class getValueType()
		{
			OpenAccess.Reflect.Class typ = OpenAccess.RT.ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.DateTime)));
			return typ;
		}
		
		/// <summary> Factory.</summary>
		public class Factory:NoArgJdbcConverterFactory
		{
            private DateTimeConverter converter = null;
			public override JdbcConverter createJdbcConverter(com.valvirel.core.jdbc.metadata.JdbcColumn col, System.Object args, JdbcTypeRegistry jdbcTypeRegistry)
			{
				// One converter per factory instance, reused for every column; col and args do not
				// affect it.
				if (converter == null)
					converter = new DateTimeConverter();
				return converter;
			}
		}
	}
	
	/// <summary>
	/// Converter for BLOB fields holding OpenAccess.Blob values. The bytes read
	/// from the column are wrapped in a blob SCO.
	/// </summary>
	public class RaldeVexBlobConverter:TypeAsBytesConverterBase
	{
		public override System.Object @get(OpenAccess.RT.sql.ResultSet rs, int index, com.valvirel.core.jdbc.metadata.JdbcColumn col, int javaTypeCode)
		{
			// The nested converter does the actual column read; javaTypeCode is not used.
			System.Object value = nested.@get(rs, index, col);
			if (value == null)
			{
				return null;
			}
            // SQL NULL stays null; otherwise the bytes are wrapped in a blob SCO created with no
            // owner or field context.
            return new OpenAccess.RT.tracked.BlobSCOFactory().createSCO(null, null, null, null, (sbyte[])value);
		}
		
		public RaldeVexBlobConverter(JdbcConverter nested):base(nested)
		{
		}
		
		public override System.Object fromByteArray(sbyte[] buf)
		{
            // Bytes are handed back unchanged; get wraps them in a blob SCO itself.
            return buf;
		}

        public override sbyte[] toByteArray(Object value)
        {
            if (value == null)
                return null;
            // Value must be an OpenAccess.Blob whose instance is an AbstractBlob, or the casts
            // throw.
            com.valvirel.spi.BlobAdapter blob = ((OpenAccess.AbstractBlob)(OpenAccess.Blob)value).GetImplementation();
            return blob.toByteArray();
        }

		public override OpenAccess.Reflect.Class getValueType()
		{
			OpenAccess.Reflect.Class typ = OpenAccess.RT.ClassHelper.FromClass(java.lang.Class.FromType(typeof(OpenAccess.Blob)));
			return typ;
		}
		
		/// <summary> Factory.</summary>
		public class Factory:TypeAsBytesConverterBase.Factory
		{
			public override JdbcConverter createConverter(JdbcConverter nested)
			{
				return new RaldeVexBlobConverter(nested);
			}
		}

    }
	
	
	/// <summary> Convert Guid to/from strings.</summary>
	public class GuidConverter:JdbcConverterBase
	{

		public override System.Object @get(OpenAccess.RT.sql.ResultSet rs, int index, com.valvirel.core.jdbc.metadata.JdbcColumn col)
		{
			// A null column value gives null; malformed text makes the Guid constructor throw.
			System.String s = rs.getString(index);
			if (s == null)
				return null;
			System.Object o = new System.Guid(s);
			return o;
		}
		
		public override void  @set(OpenAccess.RT.sql.PreparedStatement ps, int index, com.valvirel.core.jdbc.metadata.JdbcColumn col, System.Object value)
		{
            // Value must be non-null. Guid.ToString uses the 36-character hyphenated form, so the
            // column length must allow 36 characters.
            ps.setString(index, value.ToString(), col.isUnicode, col.length);
		}
		
		public override OpenAccess.Reflect.Class getValueType()
		{
			OpenAccess.Reflect.Class typ = OpenAccess.RT.ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.Guid)));
			return typ;
		}
		
	
		/// <summary> Factory.</summary>
		public class Factory:NoArgJdbcConverterFactory
		{
            private GuidConverter converter = null;
			
			public override JdbcConverter createJdbcConverter(com.valvirel.core.jdbc.metadata.JdbcColumn col, System.Object args, JdbcTypeRegistry jdbcTypeRegistry)
			{
				// One converter per factory instance, reused for every column; col and args do not
				// affect it.
				if (converter == null)
					converter = new GuidConverter();
				return converter;
			}
		}
	}
	
	/// <summary>
	/// DateTime converter for nullable fields: SQL NULL maps to null both ways, and non-null values
	/// are read and written as in DateTime2TimestampConverter.
	/// </summary>
	public class NullDateTime2TimestampConverter:JdbcConverterBase
	{
        public override System.Object @get(OpenAccess.RT.sql.ResultSet rs, int index, com.valvirel.core.jdbc.metadata.JdbcColumn col)
		{
			OpenAccess.RT.sql.Timestamp ts = rs.getTimestamp(index);
			System.Object result = null;
			// wasNull is checked after the read, so SQL NULL maps to null rather than to a clamped
			// DateTime.
			if ((System.Object)ts != null && !rs.wasNull())
				result = DateTime2TimestampConverter.getDateTime(ts);
			return result;
		}
		
		public override void  @set(OpenAccess.RT.sql.PreparedStatement ps, int index, com.valvirel.core.jdbc.metadata.JdbcColumn col, System.Object value)
		{
			if (value == null)
			{
				ps.setNull(index, col.jdbcType, col.length, col.scale, false);
			}
			else
			{
				DateTime2TimestampConverter.setDateTime(ps, index, col, value);
			}
		}
		
        private static OpenAccess.Reflect.Class typ = null;

		public override OpenAccess.Reflect.Class getValueType()
		{
            if (typ == null)
            {
                // Computed once and cached in a static shared by all instances. Nullable DateTime
                // is preferred when the helper resolves it; otherwise plain DateTime is reported.
                typ = OpenAccess.SPI.Util.DotNetMetaDataHelper.GetDotNetNullableType(
                    "System.Nullable`1[[System.DateTime") != null ?
                    OpenAccess.RT.ClassHelper.FromType(OpenAccess.SPI.Util.DotNetMetaDataHelper.GetDotNetNullableType(
                        "System.Nullable`1[[System.DateTime")) :
                    OpenAccess.RT.ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.DateTime)));
            }
			return typ;
		}
		
		public class Factory:NoArgJdbcConverterFactory
		{
            private NullDateTime2TimestampConverter converter = null;
			public override JdbcConverter createJdbcConverter(com.valvirel.core.jdbc.metadata.JdbcColumn col, System.Object args, JdbcTypeRegistry jdbcTypeRegistry)
			{
				// One converter per factory instance, reused for every column; col and args do not
				// affect it.
				if (converter == null)
					converter = new NullDateTime2TimestampConverter();
				return converter;
			}
		}
	}
	
	/// <summary>
	/// Nullable counterpart of DateTimeConverter: SQL NULL maps to null both ways, and non-null
	/// values are written through DateTimeConverter.setDateTime.
	/// </summary>
	public class NullDateTimeConverter:JdbcConverterBase
	{
        private static readonly long offset = new DateTime(0x1FD11C3C16000).Ticks;
        private static OpenAccess.Reflect.Class typ = null;

        public override System.Object @get(OpenAccess.RT.sql.ResultSet rs, int index, com.valvirel.core.jdbc.metadata.JdbcColumn col)
        {
            System.Object o = rs.getDateTime(index);
            System.Object result = null;
            // The boxed result is returned only when the column was not SQL NULL; otherwise the
            // field gets null.
            if (o != null && !rs.wasNull())
                result = (System.DateTime)o;
            return result;
        }
		
		public override void  @set(OpenAccess.RT.sql.PreparedStatement ps, int index, com.valvirel.core.jdbc.metadata.JdbcColumn col, System.Object value)
		{
			if (value == null)
			{
				ps.setNull(index, col.jdbcType, col.length, col.scale, false);
			}
			else
			{
				DateTimeConverter.setDateTime(ps, index, col, value);
			}
		}
		

		public override OpenAccess.Reflect.Class getValueType()
		{
            if (typ == null)
            {
                // Computed once and cached in a static shared by all instances. Nullable DateTime
                // is preferred when the helper resolves it; otherwise plain DateTime is reported.
                typ = OpenAccess.SPI.Util.DotNetMetaDataHelper.GetDotNetNullableType(
                    "System.Nullable`1[[System.DateTime") != null ?
                    OpenAccess.RT.ClassHelper.FromType(OpenAccess.SPI.Util.DotNetMetaDataHelper.GetDotNetNullableType(
                        "System.Nullable`1[[System.DateTime")) :
                    OpenAccess.RT.ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.DateTime)));
            }
			return typ;
		}
		
		public class Factory:NoArgJdbcConverterFactory
		{
            private NullDateTimeConverter converter = null;
			public override JdbcConverter createJdbcConverter(com.valvirel.core.jdbc.metadata.JdbcColumn col, System.Object args, JdbcTypeRegistry jdbcTypeRegistry)
			{
				// One converter per factory instance, reused for every column; col and args do not
				// affect it.
				if (converter == null)
					converter = new NullDateTimeConverter();
				return converter;
			}
		}
	}
}
namespace OpenAccess.RT.sql
{
	
	/// <summary>
	/// The exception thrown when errors (Batches or Commands) occur during
	/// Batch Updates.
	/// </summary>
	public class BatchUpdateException : SQLException
	{
        private int[] updateCounts;
		
		/// <summary> Construct as <code>BatchUpdateException</code> object without
		/// setting an update counts.
		/// </summary>
		public BatchUpdateException()
		{
			// No counts are known, so getUpdateCounts returns null.
			updateCounts = null;
		}

		public BatchUpdateException(int[] updateCounts) {
			this.updateCounts = updateCounts;
		}

		/// <summary> Construct as <code>BatchUpdateException</code> object
		/// with a reason and the <code>updateCounts</code>.
		/// </summary>
		public BatchUpdateException(System.String reason, int[] updateCounts):base(reason)
		{
			
			// The array reference is kept as given, not copied; later changes by the caller show
			// through getUpdateCounts.
			this.updateCounts = updateCounts;
		}
		
		/// <summary> Construct as <code>BatchUpdateException</code> object
		/// with a reason, the SQLState and the <code>updateCounts</code>.
		/// </summary>
		public BatchUpdateException(System.String reason, System.String SQLState, int[] updateCounts):base(reason, SQLState)
		{

			this.updateCounts = updateCounts;
		}
		
		/// <summary> Construct as <code>BatchUpdateException</code> object
		/// with a reason, the SQLState, the SQL Error Code and the
		/// <code>updateCounts</code>.
		/// </summary>
		public BatchUpdateException(System.String reason, System.String SQLState, int vendorCode, int[] updateCounts):base(reason, SQLState, vendorCode)
		{

			this.updateCounts = updateCounts;
		}

		/// <summary> Return the array of update counts.</summary>
		public virtual int[] getUpdateCounts() {
			// Returns the stored array itself, or null when no counts were supplied.
			int[] result = updateCounts;
			return result;
		}
	}
	
	/// <summary> An exception that reports a DataTruncation warning (on reads)
	/// or throws a DataTruncation exception (on writes) when JDBC
	/// unexpectedly truncates a data value.
	/// 
	/// <p>The SQLstate for a DataTruncation is <code>01004</code>.
	/// 
	/// </summary>
	public class DataTruncation:SQLWarning
	{
		private int index;
		private bool parameter;
		private bool read;
		private int dataSize;
		private int transferSize;

		/// <summary>
		/// SQLState is fixed at 01004 for every truncation.
		/// </summary>
		public DataTruncation(int index, bool parameter, bool read, int dataSize, int transferSize) :
			base("Data truncation", "01004")
		{
			this.index = index;
			this.parameter = parameter;
			this.read = read;
			this.dataSize = dataSize;
			this.transferSize = transferSize;
            // Each construction writes a trace line through DriverManager.println.
            DriverManager.println("    DataTruncation: index(" + index + ") parameter(" + (parameter ? "true" : "false") +
                ") read(" + (read ? "true" : "false") + ") data size(" + dataSize + ") transfer size(" + transferSize + ")");
		}

        /// <summary> Get the index of column or parameter that was truncated.</summary>
        public virtual int getIndex() {
            return index;
        }
        /// <summary> Test if the value was a parameter.</summary>
        public virtual bool getParameter() {
            return parameter;
        }
        /// <summary> Test if the value was truncated on a read.</summary>
        public virtual bool getRead() {
            return read;
        }
        /// <summary> Get the number of bytes of data that should have been transferred.</summary>
        public virtual int getDataSize() {
            return dataSize;
        }
        /// <summary> Get the number of bytes of data actually transferred.</summary>
        public virtual int getTransferSize() {
            return transferSize;
        }
	}
	/// <summary>
	/// A <code>java.util.Date</code> subclass for SQL DATE values.
	/// <p>Humans normally format SQL DATE values YYYY-MM-DD, for example
	/// "2001-09-18", whereas java.util and subclasses format a date
	/// with times, for example "Tue Sep 18 19:38:57 PDT 2001".
	/// <p>To conform with expectations that humans have for SQL DATE
	/// values, JDBC applications should use this class instead of
	/// the java.util.Date parent class, because this class formats
	/// only the date and throws an IllegalArgumentException
	/// on methods that get or set the time of day.
	/// </summary>
	public class Date : java.util.Date
	{
		/// <summary> Constructs a Date object from the given year, month, and day.
		/// 
		/// <P>The result is undefined if a given argument is out of bounds.
		/// </summary>
		/// <param name="year">The year minus 1900; must be 0 to 8099. (Note that 8099 is 9999 minus 1900.)
		/// </param>
		/// <param name="month">0 to 11
		/// </param>
		/// <param name="day">1 to 31
		/// </param>
		[System.Obsolete]
        public Date(int year, int month, int day) : 
            base(year, month, day)
		{
		}
		
		/// <summary> Constructs a Date object using the given milliseconds time value.
		/// </summary>
		public Date(long date) : 
            base(date)
		{
		}
		
		/// <summary> Sets the time. Javadoc inherited from java.util.Date.
		/// </summary>
		/// <param name="date">milliseconds since January 1, 1970, 00:00:00 GMT.
		/// </param>
        public override void setTime(long date)
		{
            // Only forwards to java.util.Date; the time of day is not cleared here.
            base.setTime(date);
		}
		
		/// <summary> Constructs a Date object from a string in YYYY-MM-DD format.
		/// 
		/// <p>The string must be in JDBC date escape format,
		/// that is, be of the form yyyy-[m]m-[d]d,where "yyyy" is the year, "[m]m" is
		/// the month and "[d]d" is the day.
		/// </summary>
		/// <param name="s">IN: String to convert.
		/// </param>
		/// <exception cref="java.lang.IllegalArgumentException">if called with a badly formatted Date </exception>
		public static Date valueOf(System.String s)
		{
			if (s == null)
			{
				throw new java.lang.IllegalArgumentException();
			}
			
			int year;
			int month;
			int day;
			int idx1 = s.IndexOf('-');
			int idx2 = s.IndexOf('-', idx1+1);
			// Requires a non-empty year before the first '-', a second '-', and at least one
			// character after it. A leading '-' puts idx1 at 0 and is rejected.
			if (idx1 > 0  &&  
					idx2 > 0  &&  
					idx2 < s.Length-1
			   )
			{
				// Fields are stored Date-style: "2001-9-18" gives year 101, month 8, day 18. An
				// empty month throws NumberFormatException from parseInt, and range is not checked
				// here.
				year = java.lang.Integer.parseInt(s.Substring(0, idx1)) - 1900;
				month = java.lang.Integer.parseInt(s.Substring(idx1+1, idx2 - idx1 - 1)) - 1;
				day = java.lang.Integer.parseInt(s.Substring(idx2+1));
			}
			else
			{
				throw new java.lang.IllegalArgumentException();
			}
			
			return new Date(year, month, day);
		}
		
		/// <summary> Formats a date in date escape format yyyy-mm-dd.</summary>
		/// <returns> String, date in JDBC date escape format.
		/// 
		/// </returns>
        public override System.String ToString()
		{
			// Undo the 1900 year base and the 0-based month before formatting.
			int year = base.getYear() + 1900;
			int month = base.getMonth() + 1;
			int day = base.getDate();
			
			System.String yearString = java.lang.Integer.toString(year);
			System.String monthString;
			System.String dayString;
			// Month and day are zero-padded to two digits, but the year is not: year 999, January
			// 5 formats as "999-01-05".
			if (month < 10)
				monthString = "0" + month;
			else
				monthString = java.lang.Integer.toString(month);

			if (day < 10)
				dayString = "0" + day;
			else
				dayString = java.lang.Integer.toString(day);
			
			return yearString + "-" + monthString + "-" + dayString;
		}
		
		/// <summary> This method is not valid for SQL DATE values.
		/// </summary>
		/// <exception cref="IllegalArgumentException">thrown if the method is called.</exception>
        [Obsolete]
        public override int getHours()
		{
			// SQL DATE carries no time of day, so every time-of-day getter and setter throws.
			throw new java.lang.IllegalArgumentException();
		}
		
		/// <summary> This method is not valid for SQL DATE values.
		/// </summary>
		/// <exception cref="IllegalArgumentException">thrown if the method is called.</exception>
        [Obsolete]
        public override int getMinutes()
		{
			throw new java.lang.IllegalArgumentException();
		}
		
		/// <summary> This method is not valid for SQL DATE values.
		/// </summary>
		/// <exception cref="IllegalArgumentException">thrown if the method is called.</exception>
        [Obsolete]
        public override int getSeconds()
		{
			throw new java.lang.IllegalArgumentException();
		}
		
		/// <summary> This method is not valid for SQL DATE values.
		/// </summary>
		/// <exception cref="IllegalArgumentException">thrown if the method is called.</exception>
        [Obsolete]
        public override void setHours(int i)
		{
			throw new java.lang.IllegalArgumentException();
		}
		
		/// <summary> This method is not valid for SQL DATE values.
		/// </summary>
		/// <exception cref="IllegalArgumentException">thrown if the method is called.</exception>
        [Obsolete]
        public override void setMinutes(int i)
		{
			throw new java.lang.IllegalArgumentException();
		}
		
		/// <summary> This method is not valid for SQL DATE values.
		/// </summary>
		/// <exception cref="IllegalArgumentException">thrown if the method is called.</exception>
        [Obsolete]
        public override void setSeconds(int i)
		{
			throw new java.lang.IllegalArgumentException();
		}
	}
}
