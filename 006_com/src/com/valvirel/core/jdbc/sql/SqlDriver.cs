using java.io;
using java.util;
using OpenAccess.RT.sql;
using com.valvirel.core.common;
using com.valvirel.core.metadata;
using com.valvirel.core.util;
using com.valvirel.core.util.classhelper;
using com.valvirel.core.jdbc.conn;
using com.valvirel.core.jdbc.metadata;
using com.valvirel.core.jdbc.sql.conv;
using com.valvirel.core.jdbc.sql.diff;
using com.valvirel.core.jdbc.sql.exp;

namespace com.valvirel.core.jdbc.sql
{
    /// <summary>
    /// This is the base class for database type specific helper classes for generating 
    /// SQL. There should be a subclass for each database type you want to map to.
    /// </summary>
    /// <remarks>
    /// A subclass is normally created by calling the static <see cref="createSqlDriver"/>.
    /// </remarks>
	public abstract partial class SqlDriver {

        /// <summary>
        /// Constructor. 
        /// </summary>
        /// <remarks>
        /// Subclasses that need to initialise any variables in the constructor
        /// must still call this constructor.
        /// </remarks>
        public SqlDriver() {
            // Reset here so getTempTableName cannot run before setAllTableAndViewNames has read
            // the live table names.
            allTableList = null;
            // The format is built with US symbols, so the decimal separator is always '.' whatever
            // the current culture; the fractional digits are not cut, so 2.25 stays 2.25 and 3.0
            // is written as "3". This field is static, so every new driver replaces the shared
            // instance.
            doubleFormat = new java.text.DecimalFormat("#.#", new java.text.DecimalFormatSymbols(Locale.US));
            doubleFormat.setMaximumFractionDigits(340);
        }

        //* ==========================================================================

        /// <summary>
        /// Get the name for this database type.
        /// </summary>
        /// <returns>
        /// the name for this database type.
        /// </returns>
        public abstract string getName();

        /// <summary>
        /// Return the columns that may be mapped to java types.
        /// </summary>
        public abstract List getSQLTypeList();

        /// <summary>
        /// Get the major version of the JDBC driver.
        /// </summary>
        /// <returns>
        /// the major version of the JDBC driver or -1 for unknown.
        /// </returns>
        public virtual int getMajorVersion() {
            int i = -1;
            return i;
        }

        /// <summary>
        /// Get the minor version of the JDBC driver.
        /// </summary>
        /// <returns>
        /// the minor version of the JDBC driver or -1 for unknown.
        /// </returns>
        public virtual int getMinorVersion() {
            int i = -1;
            return i;
        }

        /// <summary>
        /// Get the minor version patch level of the JDBC driver.
        /// </summary>
        /// <returns>
        /// the minor version patch level of the JDBC driver or NOT_SET for unknown.
        /// </returns>
        public virtual string getMinorVersionPatchLevel() {
            string s = "NOT_SET";
            return s;
        }

        /// <summary>
        /// Get the version of the JDBC driver.
        /// </summary>
        /// <returns>
        /// the version of the JDBC driver or NOT_SET for unknown.
        /// </returns>
        public virtual string getVersion() {
            string s = "NOT_SET";
            return s;
        }

        //* ==========================================================================

        /// <summary>
        /// Create a new SqlDriver sub class for the database name.
        /// </summary>
        /// <param name="name">The name value returned by <see cref="getNameFromURL"/>.</param>
        /// <param name="jdbcDriver">The driver to customize or null.</param>
        /// <remarks>
        /// If the database name is not known this throws a runtime exception.
        /// </remarks>
        /// <returns>The appropriate instance of a <see cref="SqlDriver"/></returns>
        public static SqlDriver createSqlDriver(string name, Driver jdbcDriver)
        {
            SqlDriver driver;
            // Only these three names get a driver; every other name that getNameFromURL can
            // return, such as "postgres" or "db2", ends in the exception below.
            if (name.Equals("mssql")) {
                driver = new MsSqlDriver();
            }
            else if (name.Equals("oracle")) {
                driver = new OracleSqlDriver();
            }
            else if (name.Equals("mysql")) {
                driver = new MySqlSqlDriver();
            }
            else {
                // An unknown name is a runtime failure, not a null return, so callers never
                // receive a driver they cannot use.
                throw BindingSupportImpl.getInstance().runtime("Unknown db: " + name);
            }
            // Vendor customization is optional and runs only after the subclass has been built.
            if (jdbcDriver != null) {
                driver.customizeForDriver(jdbcDriver);
            }
            return driver;
        }

        /// <summary>
        /// Create the JDBC driver by class name. The class is loaded through loader, or by name
        /// when loader is null, and a failure is a runtime exception.
        /// </summary>
        public static Driver createJdbcDriver(string driverName, java.lang.ClassLoader loader)
        {
            try {
                java.lang.Class cls = java.lang.Class.forName(driverName, true, loader);
                return (Driver)System.Activator.CreateInstance(cls.ToType());
            } catch (System.Exception x) {
                throw BindingSupportImpl.getInstance().runtime(
                    "Unable to load JDBC driver '" + driverName + "': " + x.Message, x as java.lang.Throwable);
            }
        }

        //* ==========================================================================

        /// <summary>
        /// Get the database name from a URL by parsing the protocol part that
        /// follows the first colon.
        /// </summary>
        /// <param name="url">A database connection string to identify the database 
        /// type.</param>
        /// <remarks>
        /// <para>
        /// If for example the connection string is jdbc:oracle:thin:@dbserver:1521:database
        /// then oracle is used to determine the database name.
        /// </para>
        /// </remarks>
        /// <returns>the database name or null if unknown.</returns>
        public static string getNameFromURL(string url) {
            // The URL is lowercased first, so "JDBC:Oracle:thin" and "jdbc:oracle:thin" map to the
            // same name.
            url = url.ToLower(System.Globalization.CultureInfo.CurrentCulture);
            string s;
            // With no colon there is no protocol part, and the result is null.
            int i = url.IndexOf(':');
            if (i < 0)
                s = null;
            else
            {
                // Skip the colon. The scan below starts one character later, so the first protocol
                // character is always included even if it is not an identifier character.
                i++;
                int j;
                // Stop at the first character that cannot be part of a Java identifier, so
                // "jdbc:oracle:thin:@h" yields "oracle" and "jdbc:microsoft:sqlserver" yields
                // "microsoft".
                for (j = i + 1; j < url.Length; j++) {
                    char c = url[j];
                    if (!java.lang.Character.isJavaIdentifierPart(c))
                        break;
                }
                string s1 = url.Substring(i, j - i);
                // The table maps a URL protocol token to the database name used by
                // createSqlDriver. A token that is not listed gives null.
                System.Collections.Hashtable map = new System.Collections.Hashtable();
                map["cache"] = "cache";
                map["db2"] = "db2";
                map["firebirdsql"] = "firebird";
                map["hsqldb"] = "hypersonic";
                map["informix"] = "informix";
                map["interbase"] = "interbase";
                // The protocol token "microsoft" maps to the name "mssql".
                map["microsoft"] = "mssql";
                map["mysql"] = "mysql";
                map["oracle"] = "oracle";
                map["pointbase"] = "pointbase";
                map["postgresql"] = "postgres";
                map["sapdb"] = "sapdb";
                map["sybase"] = "sybase";
                
                // A Hashtable lookup with a missing key returns null, and that null is the
                // "unknown" result.
                s = (string)map[s1];
            }
            return s;
        }

        //* ==========================================================================

        /// <summary>
        /// JDBC driver name.
        /// </summary>
        /// <param name="url">A database connection string to identify the database 
        /// type.</param>
        /// <returns>
        /// the driver class name that normally appears in Class.forName to
        /// load the driver or null of unknown.
        /// </returns>
        public static string getDriverFromURL(string url) {
            // Unlike getNameFromURL, this method accepts a null URL and returns null for it.
            if (url == null) return null;
            string s = url.ToLower();
            int i = s.IndexOf(':');
            if (i < 0)
                return null;
            i++;
            int j;
            // The token is found the same way as in getNameFromURL; both tables must keep the same
            // keys so a URL resolves in both.
            for (j = i + 1; j < s.Length; j++) {
                char c = s[j];
                if (!java.lang.Character.isJavaIdentifierPart(c))
                    break;
            }
            string s1 = s.Substring(i, j - i);
            System.Collections.Hashtable map = new System.Collections.Hashtable();
            map["cache"] = "com.intersys.jdbc.CacheDriver";
            map["db2"] = "com.ibm.db2.jcc.DB2Driver";
            map["firebirdsql"] = "org.firebirdsql.jdbc.FBDriver";
            map["hsqldb"] = "org.hsqldb.jdbcDriver";
            map["informix"] = "com.informix.jdbc.IfxDriver";
            map["interbase"] = "interbase.interclient.Driver";
            map["microsoft"] = "com.microsoft.jdbc.sqlserver.SQLServerDriver";
            map["mysql"] = "com.mysql.jdbc.Driver";
            map["oracle"] = "oracle.jdbc.driver.OracleDriver";
            map["pointbase"] = "com.pointbase.jdbc.jdbcUniversalDriver";
            map["postgresql"] = "org.postgresql.Driver";
            map["sapdb"] = "com.sap.dbtech.jdbc.DriverSapDB";
            map["sybase"] = "com.sybase.jdbc2.jdbc.SybDriver";
            // An unlisted protocol gives null.
            return (string)map[s1];
        }

        //* ==========================================================================

        /// <summary>
        /// Return type converters for this database type.
        /// </summary>
        public JdbcTypeMapping[] getTypeMappings() {
            // The result has one slot per JDBC_TYPES entry, in the same order.
            int i = JDBC_TYPES.Length;
            JdbcTypeMapping[] ans = new JdbcTypeMapping[i];
            string database = getName();
            for (int j = 0; j < i; j++) {
                int k = JDBC_TYPES[j];
                JdbcTypeMapping m = getTypeMapping(k);
                // A null mapping from an override is kept as a null slot, so indexes still line up
                // with JDBC_TYPES.
                if (m != null) {
                    m.setDatabase(database);
                    m.setJdbcType(k);
                }
                // The slot is stored even when null, so callers must check for it.
                ans[j] = m;
            }
            return ans;
        }

        /// <summary>
        /// Return the JdbcTypeMapping for a JDBC type.
        /// </summary>
        /// <param name="jdbcType">constant sql.Types type.</param>
        /// <returns>
        /// JdbcTypeMapping for the java type specified.
        /// </returns>
        /// <remarks>
        /// <para>
        /// Subclasses should override to modify the defaults.
        /// </para>
        /// </remarks>
        public virtual JdbcTypeMapping getTypeMapping(int jdbcType) {
            switch (jdbcType) {
                case -7:    // BIT
                case 16:    // BOOLEAN
                case -6:    // TINYINT
                case 5:     // SMALLINT
                case 4:     // INTEGER
                case -5:    // BIGINT
                    // The numeric arguments after the name are passed to JdbcTypeMapping
                    // unchanged. Integer types get zero length and scale.
                    return new JdbcTypeMapping(JdbcTypes.toString(jdbcType), 0, 0, 2, 2, null);
                    
                case 6:     // FLOAT
                case 7:     // REAL
                case 8:     // DOUBLE
                case 91:    // DATE
                case 92:    // TIME
                case 93:    // TIMESTAMP
                case 2004:  // BLOB
                case 2005:  // CLOB
                case -1:    // LONGVARCHAR
                case -4:    // LONGVARBINARY
                    // These types also have zero length and scale; only the fifth argument differs
                    // from the integer group.
                    return new JdbcTypeMapping(JdbcTypes.toString(jdbcType), 0, 0, 2, 1, null);
                    
                case 3:     // DECIMAL
                    // DECIMAL defaults to length 20 and scale 0.
                    return new JdbcTypeMapping(JdbcTypes.toString(jdbcType), 20, 0, 2, 2, null);
                    
                case 2:     // NUMERIC
                    // NUMERIC defaults to length 20 and scale 10.
                    return new JdbcTypeMapping(JdbcTypes.toString(jdbcType), 20, 10, 2, 2, null);
                    
                case 1:     // CHAR
                case 12:    // VARCHAR
                    // Character types default to length 255.
                    return new JdbcTypeMapping(JdbcTypes.toString(jdbcType), 255, 0, 2, 2, null);
                    
                case -2:    // BINARY
                case -3:    // VARBINARY
                    // Binary types share the driver's single bytes converter factory.
                    return new JdbcTypeMapping(JdbcTypes.toString(jdbcType), 255, 0, 2, 2, bytesConverterFactory);
                    
                // 2009 is not a standard type code here. It is used for unsigned 64-bit values and
                // is mapped as DECIMAL(20,0), wide enough for the largest ulong.
                case 2009:
                    return new JdbcTypeMapping(JdbcTypes.toString(3), 20, 0, 2, 2, null);
                default: 
                    // An unlisted code is an internal error, not a null return.
                    throw BindingSupportImpl.getInstance().@internal("Invalid type in getTypeMapping: " + jdbcType);
            }
        }

        //* ==========================================================================

        public virtual HashMap getJavaTypeMappings() {
            // The map is keyed by program type. A later add for the same type replaces the earlier
            // entry, so the order of the calls below matters.
            HashMap ans = new HashMap(61);
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Boolean.TYPE), -7, false));
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.lang.Boolean))), -7, true));
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Byte.TYPE), -6, false));
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.lang.Byte))), -6, true));
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Short.TYPE), 5, false));
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.lang.Short))), 5, true));
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Integer.TYPE), 4, false));
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.lang.Integer))), 4, true));
            // This char mapping is overwritten further down by the CharConverter entry with length
            // 1.
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Character.TYPE), 1, false));
            // This Character mapping is also replaced further down by the converter-based entry.
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.lang.Character))), 1, true));
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Long.TYPE), -5, false));
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.lang.Long))), -5, true));
            // The extra false argument distinguishes the floating-point entries from the integral
            // ones above.
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Float.TYPE), 7, false, false));
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.lang.Float))), 7, true, false));
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Double.TYPE), 8, false, false));
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.lang.Double))), 8, true, false));
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(string))), 12, true));
            // Dates map to TIMESTAMP (93).
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.Date))), 93, true, false));
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.math.BigDecimal))), 2, true));
            // BigInteger has no fraction, so it is stored as NUMERIC(20,0) instead of the default
            // NUMERIC(20,10).
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.math.BigInteger))), 2, 20, 0, 2, null));
            // An unsigned byte is widened to SMALLINT, since TINYINT would not hold values above
            // 127 on databases where it is signed.
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(byte))), 5, true));
            // Each unsigned type is widened to the next larger signed type: ushort to INTEGER,
            // uint to BIGINT, and ulong to the 2009 code (DECIMAL(20,0)).
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(ushort))), 4, false));
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(uint))), -5, false));
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(ulong))), 2009, false));
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(decimal))), 2, true));
            // Guid maps to code -11; this base class has no type mapping for that code.
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(System.Guid))), -11, false));
            // Nullable types are looked up by name. If a name does not resolve, that mapping is
            // skipped, not reported as an error.
            addDotNetNullableType(ans, "System.Nullable`1[[System.Bool", -7);
            addDotNetNullableType(ans, "System.Nullable`1[[System.Byte", 5);
            addDotNetNullableType(ans, "System.Nullable`1[[System.Int16", 5);
            addDotNetNullableType(ans, "System.Nullable`1[[System.Int32", 4);
            addDotNetNullableType(ans, "System.Nullable`1[[System.Int64", -5);
            addDotNetNullableType(ans, "System.Nullable`1[[System.Single", 7);
            addDotNetNullableType(ans, "System.Nullable`1[[System.Double", 8);
            addDotNetNullableType(ans, "System.Nullable`1[[System.Char", 1);
            addDotNetNullableType(ans, "System.Nullable`1[[System.UInt32", -5);
            addDotNetNullableType(ans, "System.Nullable`1[[System.UInt64", 2009);
            addDotNetNullableType(ans, "System.Nullable`1[[System.UInt16", 4);
            addDotNetNullableType(ans, "System.Nullable`1[[System.SByte", -6);
            addDotNetNullableType(ans, "System.Nullable`1[[System.Decimal", 2);
            // DateTime maps to TIMESTAMP, the same as java.util.Date.
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(System.DateTime))), 93, false, false));
            addDotNetNullableType(ans, "System.Nullable`1[[System.DateTime", 93);
            // OpenAccess.Blob values go through their own converter and are stored as BLOB.
            JdbcConverterFactory blobFactory = new RaldeVexBlobConverter.Factory();
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(OpenAccess.Blob))), 2004, blobFactory));
            JdbcConverterFactory f = new LocaleConverter.Factory();
            // A Locale is stored in a CHAR(6) column through its converter.
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.Locale))), 1, 6, 0, 2, f));
            f = new CharConverter.Factory();
            // These two entries replace the earlier plain Character and char entries: a
            // single-character CHAR(1) column through CharConverter.
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.lang.Character))), 1, 1, 0, 2, f));
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Character.TYPE), 1, 1, 0, 1, f));
            // Nullable char gets the same CharConverter mapping, but only if the type resolves.
            System.Type nullableChar = OpenAccess.SPI.Util.DotNetMetaDataHelper.GetDotNetNullableType("System.Nullable`1[[System.Char");
            if (nullableChar != null) {
                java.lang.Class cls = java.lang.Class.FromType(nullableChar);
                add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(cls), 1, 1, 0, 2, f));
            }
            f = new ByteArrayConverter.Factory();
            // Every primitive array type is stored as a BLOB through a converter that matches its
            // element type.
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(sbyte[]))), 2004, f));
            f = new ShortArrayConverter.Factory();
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(short[]))), 2004, f));
            f = new IntArrayConverter.Factory();
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(int[]))), 2004, f));
            f = new LongArrayConverter.Factory();
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(long[]))), 2004, f));
            f = new BooleanArrayConverter.Factory();
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(bool[]))), 2004, f));
            f = new CharArrayConverter.Factory();
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(char[]))), 2004, f));
            f = new FloatArrayConverter.Factory();
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(float[]))), 2004, f));
            f = new DoubleArrayConverter.Factory();
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(double[]))), 2004, f));
            f = new UByteArrayConverter.Factory();
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(byte[]))), 2004, f));
            f = new UInt16ArrayConverter.Factory();
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(ushort[]))), 2004, f));
            f = new UInt32ArrayConverter.Factory();
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(uint[]))), 2004, f));
            f = new UInt64ArrayConverter.Factory();
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(ulong[]))), 2004, f));
            // File and URL are stored as VARCHAR with length -1, through string converters.
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.io.File))), 12, -1, 0, 0, new FileConverter.Factory(), false));
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.net.URL))), 12, -1, 0, 0, new URLConverter.Factory(), false));
            // The runtime Timestamp type uses its own converter on TIMESTAMP.
            add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(OpenAccess.RT.sql.Timestamp))), 93, new TimestampConverter.Factory(), false));
            return ans;
        }

        /// <summary>
        /// Add one type mapping to ans. The database is filled in here.
        /// </summary>
        public virtual void add(HashMap ans, JdbcJavaTypeMapping m) {
            // The database name is set before the mapping is stored, so every entry in the map
            // carries this driver's name.
            m.setDatabase(getName());
            // The key is the mapping's own program type, so a second mapping for the same type
            // replaces the first.
            ans.put(m.getJavaType(), m);
        }

        /// <summary>
        /// Add a mapping for a .NET nullable type if that type can be resolved.
        /// </summary>
        private void addDotNetNullableType(HashMap ans, string name, int id) {
            // A null result means the nullable type cannot be resolved, and then no mapping is
            // added.
            System.Type type = OpenAccess.SPI.Util.DotNetMetaDataHelper.GetDotNetNullableType(name);
            if (type != null) {
                java.lang.Class cls = java.lang.Class.FromType(type);
                add(ans, new JdbcJavaTypeMapping(ClassHelper.get().FromClass(cls), id, true));
            }
        }

        /// <summary>   
        /// Custmize the JDBC driver using vendor specific properties.
        /// </summary>
        public virtual void customizeForDriver(Driver jdbcDriver) {
        }

        //* ==========================================================================

        /// <summary>
        /// Find out whether JDBC driver customization is required for the JDBC server.
        /// </summary>
        /// <returns>Returns true if customizeForServer should be called.</returns>
        public virtual bool isCustomizeForServerRequired() {
            return false;
        }

        /// <summary>
        /// Custmize the JDBC driver using vendor specific SQL for a server.
        /// </summary>
        public virtual void customizeForServer(Connection con) {
        }

        //* ==========================================================================

        /// <summary>
        /// Create a JdbcNameGenerator.
        /// </summary>
        /// <returns>
        /// the JdbcNameGenerator.
        /// </returns>
        public virtual JdbcNameGenerator createJdbcNameGenerator() {
            // This goes through the overridable factory below, so a subclass that overrides only
            // createDefaultJdbcNameGenerator still affects this result.
            JdbcNameGenerator gen = createDefaultJdbcNameGenerator();
            return gen;
        }

        /// <summary>
        /// Create a DefaultJdbcNameGenerator.
        /// </summary>
        /// <returns>
        /// the DefaultJdbcNameGenerator.
        /// </returns>
        public virtual DefaultJdbcNameGenerator createDefaultJdbcNameGenerator() {
            DefaultJdbcNameGenerator gen = new DefaultJdbcNameGenerator();
            // The generator is tagged with this driver's database name.
            gen.setDatabaseType(getName());
            return gen;
        }

        //* ==========================================================================

        /// <summary>
        /// Does this database driver have problems with clearBatch being called before
        /// a statement is closed? 
        /// </summary>
        /// <returns>true if clearBatch should not be called before statement is
        /// closed, false otherwise.</returns>
        public virtual bool isClearBatchRequired() {
            return false;
        }

        /// <summary>
        /// Does this database driver support adding StringStatements to a statement
        /// and then executing them as a single batch?
        /// </summary>
        /// <returns>true if insert batching is supported.</returns>
        public virtual bool isInsertBatchingSupported() {
            return false;
        }

        /// <summary>
        /// Does this database driver support adding PreparedStatements to a statement
        /// and then executing them as a single batch?
        /// </summary>
        /// <returns>true if update batching is supported.</returns>
        public virtual bool isUpdateBatchingSupported() {
            return false;
        }

        /// <summary>
        /// Does this database support update batching for a given jdbc type?
        /// </summary>
        /// <param name="jdbcType">jdbc type.</param>
        /// <returns>true if batching is supported for the given jdbc type.</returns>
        public virtual bool isBatchingSupportedForJdbcType(int jdbcType) {
            return true;
        }

        /// <summary>
        /// Does this database support scrollable result sets?
        /// </summary>
        /// <returns>true if scrollable ResultSets are supported.</returns>
        public virtual bool isScrollableResultSetSupported() {
            return false;
        }

        /// <summary>
        /// Does this database support setting fetch size on a PreparedStatement? If
        /// it does then a non zero fetch size will be set for each PreparedStatement
        /// created.
        /// </summary>
        /// <returns>true if PreparedStatement fetch size is set for queries.</returns>
        public virtual bool isFetchSizeSupported() {
            return true;
        }

        /// <summary>
        /// Can prepared statements be closed and put back into a pool without
        /// failure of proper tests. Return true unless you find any problems.
        /// </summary>
        /// <returns>true if prepared statement pooling seems to work.</returns>
        public virtual bool isPreparedStatementPoolingOK() {
            return true;
        }

        /// <summary>
        /// Return the default max number of prepared statements that will be
        /// cached. 0 disables prepared statement caching.
        /// </summary>
        public virtual int getDefaultPsCacheMax() {
            return 0;
        }

        //* ==========================================================================

        /// <summary>
        /// Does this database use the ansi leftOuter join syntax
        /// <code>(t1 left join t2 on t1.x = t2.x)</code>instead of
        /// <code>(t1, t2 where t1.x = t2.x(+))</code> 
        /// </summary>
        public virtual bool isAnsiJoinSyntax() {
            return false;
        }

        /// <summary>
        /// Does the subquery part of a join reference any columns defined in the
        /// outer query besides the join column?
        /// </summary>
        /// <returns> true if the subquery part of a join can use outer query cols,
        /// false otherwise.</returns>
        public virtual bool isSubQueryJoinMayUseOuterQueryCols() {
            return true;
        }

        /// <summary>
        /// Are nulls allowed as the result of a relationship join?
        /// </summary>
        /// <returns> true if null foreign keys are ok.</returns>
        public virtual bool isNullForeignKeyOk() {
            return false;
        }

        /// <summary>
        /// In the SELECT col1, col2, col3, ... should the orderCols be 
        /// included directly in this column list.
        /// </summary>
        public virtual bool isPutOrderColsInSelect() {
            return false;
        }

         /// <summary>
        /// In the SELECT col1, col2, col3, ... should we include extra index
        /// columns for primary key and foreign key columns. 
        /// </summary>
        public virtual bool isUseIndexesForOrderCols() {
            return false;
        }     

        /// <summary>
        /// Return the string to insert between a table name and an alias in 
        /// SQL. Most databases insert a space here but some insert <code>AS</code>
        /// </summary>
        public virtual string getAliasPrepend() {
            return " ";
        }

        /// <summary>
        /// Can you create, see and delete foreign key indexes?
        /// </summary>
        /// <returns>
        /// true if FK indexes can be created, dropped and showed in the database.
        /// </returns>
        public virtual bool isFKIndexUserVisible() {
            return false;
        }

        /// <summary>
        /// Is a LIKE then equals match 'abc%' the same as 'abc'?
        /// </summary>
        /// <returns>true if dirty handling for this database type.</returns>
        public virtual bool isLikeStupid() {
            return false;
        }

        /// <summary>
        /// The maximum number of operands allowed in an IN operator, or 0 for no
        /// maximum.
        /// </summary>
        /// <returns>the max number of operand allowed, 0 for no constraint.</returns>
        public virtual int getMaxInOperands() {
            // The base driver allows at most 10 operands in an IN list. A return of 0 would mean
            // no limit.
            return 10;
        }

        /// <summary>
        /// Does this database optimize queries with exists correlated subselect
        /// containing filter if expression is using condition or? 
        /// (like <code>exists (select * from depot WHERE supplier.city = 'London' or employee.city = 'London')</code>)
        /// If not this can cause cartesian problems.
        /// </summary>
        public virtual bool isOptimizeExistsUnderOrToOuterJoin() {
            return true;
        }

        /// <summary>
        /// Is an exists subselect converted into a select distinct join?
        /// </summary>
        /// <returns>true if exists subselect is converted into select distinct.</returns>
        public virtual bool isConvertExistsToDistinctJoin() {
            return false;
        }

        /// <summary>
        /// Are exists correlated subselect converted into join, or are left outer
        /// joins converted into left inner if semantics is not changed.
        /// </summary>
        /// <param name="type">how to convert query</param>
        /// <returns>true to do conversion.</returns>
        public virtual bool isConvertExistsToJoins(int type) {
            // Only type 1 asks for the conversion in the base driver. Types 0, 2 and 3 decline it.
            switch (type) {
                case 0:
                    return false;
                case 1:
                    return true;
                case 2:
                case 3:
                    return false;
            }
            // Any type outside 0–3 is an internal error.
            throw BindingSupportImpl.getInstance().@internal("Unknown type '" + type + "'");
        }

        /// <summary>
        /// Is extra set of parens required in sql?
        /// </summary>
        /// <returns>true if extra set of parens required.</returns>
        public virtual bool isExtraParens() {
            return false;
        }

        /// <summary>
        /// Is setTransactionIsolation supported by this database?
        /// </summary>
        public virtual bool isSetTransactionIsolationLevelSupported() {
            return true;
        }

        /// <summary>
        /// Can we create primary keys with an autoinc column?
        /// </summary>
        public virtual bool isAutoIncSupported() {
            return false;
        }

        /// <summary>
        /// Are comments supported in DDL?
        /// </summary>
        public virtual bool isCommentSupported() {
            return true;
        }

         //* ==========================================================================

        /// <summary>
        /// Generate DDL suitable for this database for the tables.
        /// </summary>
        /// <param name="tables">array of tables.</param>
        /// <param name="con">A connection to use to create the schema. If null then
        /// no SQL commands are executed.</param>
        /// <param name="out">The writer to send DDL to or null for no writing.</param>
        /// <param name="comments">true to include comments in the DDL.</param>
        public virtual void generateDDL(
            ArrayList tables, Connection con, PrintWriter @out, bool comments) {
            // The statement is created only when a connection is given. With a null connection the
            // DDL is only written to out.
            StatementWithLastSQL stat = null;
            try
            {
                if (con != null) {
                    stat = new StatementWithLastSQL(con.createStatement());
                }
                // Each pass goes through every table before the next one starts: all tables, then
                // all indexes, then all foreign keys. A constraint may reference any table in the
                // list, so every table must exist first.
                int size = tables.size();
                for (int i = 0; i < size; i++) {
                    JdbcTable t = (JdbcTable) tables.get(i);
                    generateCreateTable(t, stat, @out, comments);
                }
                for (int i = 0; i < size; i++) {
                    JdbcTable t = (JdbcTable) tables.get(i);
                    generateCreateIndexes(t, stat, @out, comments);
                }
                for (int i = 0; i < size; i++) {
                    JdbcTable t = (JdbcTable) tables.get(i);
                    generateConstraints(t, stat, @out, comments);
                }
            } catch (SQLException x) {
                // The failure message includes the last SQL that was run, when a statement exists,
                // so the failing DDL shows in the error.
                string details;
                if (stat == null)
                {
                    details = (x.ToString());
                }
                else
                {
                    details = (x + "\nMost recent SQL:\n" + stat.getLastSQL());
                }

             // A DDL failure is mapped as non-fatal.
             throw mapException(x, details, false);
            } finally {
                // Closing errors are swallowed so they cannot hide the exception that is already
                // propagating.
                if (stat != null) {
                    try {
                        stat.close();
                    } catch (SQLException) {
                    }
                }
            }
        }

        //* ==========================================================================

        /// <summary>
        /// Generate the statement to create this table.
        /// </summary>
        /// <param name="t">table to create.</param>
        /// <param name="stat">SQL statement that may be invoked to create the table if null
        /// it is ignored.</param>
        /// <param name="out">text stream to write to.</param>
        /// <param name="comments">true of comments are to be included.</param>
        public virtual void generateCreateTable( JdbcTable t,
            Statement stat, PrintWriter @out, bool comments) {
            CharBuf s = new CharBuf();
            // A comment is written only if comments are requested, the database supports them and
            // the table has one.
            if (comments && isCommentSupported() && t.comment != null) {
                s.append(comment(t.comment));
                s.append('\n');
            }
            s.append("CREATE TABLE ");
            s.append(t.name);
            s.append(" (\n");
            JdbcColumn[] cols = t.getColsForCreateTable();
            int l = cols.Length;
            bool first = true;
            // Every column line ends with a comma from appendCreateColumn. The primary key clause
            // below therefore follows without any extra separator.
            for (int i = 0; i < l; i++) {
                if (first) {
                    first = false;
                }
                else {
                    s.append("\n");
                }
                s.append("    ");
                appendCreateColumn(t, cols[i], s, comments);
            }
            // The primary key clause is always emitted, even for a table without key columns;
            // appendColumnNameList writes nothing for a null list.
            s.append("\n    ");
            appendPrimaryKeyConstraint(t, s);
            appendIndexesInCreateTable(t, s);
            s.append("\n)");
            // The table type comes after the closing parenthesis; the base implementation adds
            // nothing.
            appendTableType(t, s);
            string sql = s.ToString();
            // The SQL is printed before it is executed, so a failing statement still appears in
            // the written script.
            if (@out != null) {
                print(@out, sql);
            }
            if (stat != null) {
                stat.execute(sql);
            }
        }

        /// <summary>
        /// Format a comment line. Its text starts with -- and should be
        /// compatible with most database types.
        /// </summary>
        public virtual string comment(string msg) {
            return "-- " + msg;
        }

        /// <summary>
        /// Add a table type specifier for create table.
        /// </summary>
        public virtual void appendTableType(JdbcTable t, CharBuf s) {
        }

        /// <summary>
        /// Add indexes to CREATE TABLE <code>INDEX idx ON (d,e,f)</code>.
        /// </summary>
        public virtual void appendIndexesInCreateTable(JdbcTable t, CharBuf s) {
        }

        //* ==========================================================================

        /// <summary>
        /// Print the ddl to a stream.
        /// </summary>
        public virtual void print(
            PrintWriter @out, string sql) {
            // Each statement ends with ";" followed by a blank line.
            @out.print(sql);
            @out.println(";");
            @out.println();
        }

        /// <summary>
        /// Create the column definition for the table and append it to s.
        /// </summary>
        public virtual void appendCreateColumn( JdbcTable t,
            JdbcColumn c, CharBuf s, bool comments) {
            // Record where this column's text starts, so the comment can be aligned relative to
            // it.
            int pos = s.size();
            s.append(c.name);
            s.append(' ');
            appendColumnType(c, s);
            // The auto-increment clause goes before the NULL clause.
            if (c.autoinc)
            {
            	appendCreateColumnAutoInc(t, c, s);
            }
            appendCreateColumnNulls(t, c, s);
            // The trailing comma is always written; generateCreateTable relies on it to separate
            // this column from the primary key clause.
            s.append(',');
            if (comments && isCommentSupported() && c.comment != null) {
                s.append(' ');
                // The comment starts COMMENT_COL (40) characters after the start of this column's
                // text. If the definition is already longer, only the single space above separates
                // them.
                pos += COMMENT_COL;
                while (s.size() < pos) {
                    s.append(' ');
                }
                s.append(comment(c.comment));
            }
        }

        public virtual void appendColumnType(JdbcColumn c, CharBuf s) {
            // The zero-scale choice is overridable per column.
            appendColumnType(c, s, useZeroScale(c));
        }

        /// <summary>
        /// Should a zero scale be written in the column type?
        /// </summary>
        public virtual bool useZeroScale(JdbcColumn c) {
            return false;
        }

        public virtual void appendColumnType(JdbcColumn c, CharBuf s, 
            bool useZeroScale) {

            // A column with no SQL type cannot be rendered, so this is an internal error.
            if (c.sqlType == null) {
                throw BindingSupportImpl.getInstance().@internal(
                    "sqlType is null: " + c);
            }

            s.append(c.sqlType);

            // With length and scale both 0, no parentheses are written: "INTEGER". With length 10
            // and scale 0 the result is "VARCHAR(10)", or "NUMERIC(10,0)" when useZeroScale is
            // set.
            if (c.length != 0 || c.scale != 0) {
                s.append('(');
                s.append(c.length);
                if (c.scale != 0 || useZeroScale) {
                    s.append(',');
                    s.append(c.scale);
                }
                s.append(')');
            }
        }

        public virtual string getTypeName(int jdbcType) {
            return JdbcTypes.toString(jdbcType);
        }

        public virtual void appendCreateColumnNulls( JdbcTable t,
            JdbcColumn c, CharBuf s) {
            // Only NOT NULL is ever written; a nullable column gets no clause.
            if (!c.nulls) {
                s.append(" NOT NULL");
            }
        }

        public virtual void appendCreateColumnAutoInc( JdbcTable t,
            JdbcColumn c, CharBuf s) {
        }

        public virtual void appendPrimaryKeyConstraint( JdbcTable t, CharBuf s) {
            // The base syntax puts the CONSTRAINT name after the column list.
            s.append("PRIMARY KEY (");
            appendColumnNameList(t.pk, s);
            s.append(") CONSTRAINT ");
            s.append(t.pkConstraintName);
        }

        /// <summary>
        /// Create a comma seperated list of column names from an array of
        /// JdbcColumns.
        /// </summary>
        public virtual void appendColumnNameList(JdbcColumn[] cols, CharBuf s) {
            // A null list writes nothing, which leaves "PRIMARY KEY ()" for a table without a key.
            if (cols == null)
                return;
            int length = cols.Length;
            for (int i = 0; i < length; i++) {
                if (i > 0)
                    s.append(", ");
                s.append(cols[i].name);
            }
        }

        /// <summary>
        /// Generate the index DDL for a Table.
        /// </summary>
        /// <param name="t">table to create.</param>
        /// <param name="stat">SQL statement that may be invoked to create the index if null
        /// it is ignored.</param>
        /// <param name="out">text stream to write to.</param>
        /// <param name="comments">true of comments are to be included.</param>
        public virtual void generateCreateIndexes(
            JdbcTable t, Statement stat, PrintWriter @out, bool comments) {
            // A table with a null index array is skipped.
            JdbcIndex[] indexes = t.indexes;
            if (indexes == null)
                return;
            CharBuf s = new CharBuf();
            for (int i = 0; i < indexes.Length; i++) {
                JdbcIndex idx = indexes[i];
                // The one buffer is reused for every index, so it is cleared for each one.
                s.clear();
                appendCreateIndex(s, t, idx, comments);
                // An override can write nothing to skip an index; empty output is neither printed
                // nor executed.
                if (s.size() > 0) {
                    string sql = s.ToString();
                    if (@out != null) {
                        print(@out, sql);
                    }
                    if (stat != null) {
                        stat.execute(sql);
                    }
                }
            }
        }

        /// <summary>
        /// Create the SQL to add an index to a table.
        /// </summary>
        public virtual void appendCreateIndex(
            CharBuf s, JdbcTable t, JdbcIndex idx, bool comments) {
            if (comments && isCommentSupported() && idx.comment != null) {
                s.append(comment(idx.comment));
                s.append('\n');
            }
            s.append("CREATE ");
            if (idx.unique) {
                s.append("UNIQUE ");
            }
            s.append("INDEX ");
            s.append(idx.name);
            s.append(" ON ");
            s.append(t.name);
            s.append('(');
            // The first column is read without a check, so every index must have at least one
            // column.
            s.append(idx.cols[0].name);
            int length = idx.cols.Length;
            for (int i = 1; i < length; i++) {
                s.append(',');
                s.append(' ');
                s.append(idx.cols[i].name);
            }
            s.append(')');
        }

        /// <summary>
        /// Generate the constraint DDL for a Table. 
        /// </summary>
        /// <param name="t">table to create.</param>
        /// <param name="stat">SQL statement that may be invoked to create the constraint if null
        /// it is ignored.</param>
        /// <param name="out">text stream to write to.</param>
        /// <param name="comments">true of comments are to be included.</param>
        public virtual void generateConstraints(
            JdbcTable t, Statement stat, PrintWriter @out, bool comments) {
            // A table with a null constraint array is skipped.
            JdbcConstraint[] constraints = t.constraints;
            if (constraints == null)
                return;
            CharBuf s = new CharBuf();
            for (int i = 0; i < constraints.Length; i++) {
                JdbcConstraint c = constraints[i];
                s.clear();
                appendRefConstraint(s, c);
                string sql = s.ToString();
                // An override can produce empty SQL to skip a constraint.
                if (!sql.Equals("")) {
                    if (@out != null) {
                        print(@out, sql);
                    }
                    if (stat != null) {
                        stat.execute(sql);
                    }
                }
            }
        }

        public virtual void appendRefConstraint(
            CharBuf s, JdbcConstraint c) {
                s.append("ALTER TABLE ");
                s.append(c.src.name);
                s.append(" ADD CONSTRAINT (FOREIGN KEY (");
                appendColumnNameList(c.srcCols, s);
                s.append(") REFERENCES ");
                s.append(c.dest.name);
                s.append('(');
                appendColumnNameList(c.dest.pk, s);
                s.append(") CONSTRAINT ");
                s.append(c.name);
                s.append(')');
        }


        /// <summary>
        /// Get the names of all the tables in the database the connection is to.
        /// </summary>
        /// <param name="con">The connection to reverse engineer.</param>
        /// <returns>
        /// an ArrayList of String objects with the full name of each table.
        /// </returns>
        public virtual ArrayList getTableNames(Connection con) {
            ResultSet rs = null;
            try {
                // Only the driver's schema is read; the base getSchema returns null, which does
                // not filter by schema.
                rs = con.getMetaData().getTables(null, getSchema(con), null, null);
                ArrayList tableAl = new ArrayList();
                while (rs.next()) {
                    // Column 4 is TABLE_TYPE and column 3 is TABLE_NAME. Only plain tables are
                    // collected, not views or system tables, and both values are trimmed because
                    // some drivers pad them.
                    if (rs.getString(4).Trim().Equals("TABLE"))
                        tableAl.add(rs.getString(3).Trim());
                }
                return tableAl;
            }
            finally {
                // Closing errors are ignored so they cannot hide a read failure.
                if (rs != null) {
                    try {
                        rs.close();
                    }
                    catch (SQLException) {
                    }
                }
            }
        }

        //* ==========================================================================

        /// <summary>
        /// Drop a table for reverse engineering. Used by the unit tests.
        /// </summary>
        /// <param name="con">The connection to reverse engineer.</param>
        /// <param name="table">The name of the table to drop.</param>
        public virtual void dropTable(Connection con, string table) {
            StatementWithLastSQL stat = null;

            try {
                stat = new StatementWithLastSQL(con.createStatement());

                dropTable(con, table, stat);
                
            } catch (SQLException x) {
                string details;
                if (stat == null)
                {
                    details = (x.ToString());
                }
                else
                {
                    // The error message carries the DROP statement that failed.
                    details = (x + "\nMost recent SQL:\n" + stat.getLastSQL());
                }

              // The failure is mapped as non-fatal.
              throw mapException(x, details, false);
            } finally {
                if (stat != null) {
                    try {
                        stat.close();
                    } catch (SQLException) {
                    }
                }
            }
        }

        public virtual void dropTable(Connection con, string table, Statement stat)
        {
            // The table name goes into the SQL as it is, so a quoted name must be passed already
            // quoted.
            stat.execute("DROP TABLE " + table);
        }

        //* ==========================================================================

        /// <summary>
        /// Append a ? parameter to s for a col in a where or order by clause.
        /// E.g. WHERE c0=? is created by appendWhereParam(s, c0).
        /// </summary>
        public virtual void appendWhereParam(CharBuf s, JdbcColumn c) {
            s.append("?");
        }

        /// <summary>
        /// Append c0=? and c1=? ... for cols, each parameter as appendWhereParam writes it.
        /// </summary>
        public virtual void appendWhereParams(CharBuf s, JdbcColumn[] cols) {
            for (int i = 0; i < cols.Length; i++) {
                if (i > 0)
                    s.append(" and ");
                s.append(cols[i].name);
                s.append('=');
                appendWhereParam(s, cols[i]);
            }
        }

        /// <summary>
        /// Return the appropriate string for either a binary operand or a unary
        /// operand.
        /// </summary>
        public virtual string getSqlBinaryOp(int op) {
            switch (op) {
                case 1: 
                    return "=";
                    
                case 2: 
                    return "<>";
                    
                case 3: 
                    return ">";
                    
                case 4: 
                    return "<";
                    
                case 5: 
                    return ">=";
                    
                case 6: 
                    return "<=";
                    
                case 7: 
                    return "LIKE";
                    
                case 8: 
                    return "||";
                    
                case 9: 
                    return "+";
                    
                case 10: 
                    return "-";
                    
                case 11: 
                    return "*";
                    
                case 12: 
                    return "/";
                    
                default: 
                    throw BindingSupportImpl.getInstance().@internal(
                        "Unknown op: " + op);
            }
        }

        /// <summary>
        /// Append a literal value for either tests or orderings. String values are
        /// quoted with embedded quotes doubled.
        /// </summary>
        public virtual void appendSqlLiteral(int type, string value, CharBuf s) {
            // Only type 1 is quoted; every other type is written exactly as given.
            if (type == 1) {
                s.append('\'');
                int length = value.Length;
                for (int i = 0; i < length; i++) {
                    char c = value[i];
                    // Each single quote is doubled, so O'Brien becomes 'O''Brien'.
                    if (c == '\'') {
                        s.append('\'');
                    }
                    s.append(c);
                }
                s.append('\'');
            }
            else {
                s.append(value);
            }
        }

        /// <summary>
        /// Append a column name to a CharBuf. This appends alias+"."+col.name to
        /// s.
        /// Overide this to generate SQL that does not support or require aliases.
        /// </summary>
        /// <param name="col">column to insert or null to append *.</param>
        /// <param name="alias">alias for the table - can be null.</param>
        /// <param name="s">buffer to append to.</param>
        public virtual void appendSqlColumn(JdbcColumn col, string alias, CharBuf s) {
            // With a null alias only the column name is written; with a null column the result is
            // "alias.*" or "*".
            if (alias != null) {
                s.append(alias);
                s.append('.');
            }
            if (col == null) {
                s.append('*');
            }
            else {
                s.append(col.name);
            }
        }

        /// <summary>
        /// Append a FROM entry to a CharBuf. This appends table name + space + alias
        /// to s. The alias may be null.
        /// Overide this to generate SQL that does not support or require aliases
        /// as well as for syntax differences.
        /// </summary>
        /// <param name="table">table - must not be null.</param>
        /// <param name="alias">alias for the table - can be null.</param>
        /// <param name="s">buffer to append to.</param>
        public virtual void appendSqlFrom(JdbcTable table, string alias, CharBuf s) {
            s.append(table.name);
            if (alias != null) {
                s.append(' ');
                s.append(alias);
            }
        }

        /// <summary>
        /// Append a FROM entry to a CharBuf for join. This appends ", " followed by
        /// an optional OUTER, the table name and the alias to s.
        /// Overide this to generate SQL that does not support or require aliases
        /// as well as for syntax differences.
        /// </summary>
        /// <param name="table">table - must not be null.</param>
        /// <param name="alias">alias for the table - can be null.</param>
        /// <param name="exp">join expression or null.</param>
        /// <param name="outer">true if the join is outer.</param>
        /// <param name="s">buffer to append to.</param>
        public virtual void appendSqlFromJoin(
            JdbcTable table, string alias, SqlExp exp, bool outer, CharBuf s) {
            // The base syntax is comma-separated, with an optional OUTER keyword; the join
            // expression is not used here.
            s.append(',');
            s.append(' ');
            if (outer) {
                s.append("OUTER ");
            }
            s.append(table.name);
            if (alias != null) {
                s.append(' ');
                s.append(alias);
            }
        }

        /// <summary>
        /// Append a JOIN entry to a CharBuf. This appends " leftAlias.left.name =
        /// rightAlias.right.name" to s.
        /// </summary>
        public virtual void appendSqlJoin(string leftAlias, JdbcColumn left,
            string rightAlias, JdbcColumn right, bool outer, CharBuf s) {
            s.append(leftAlias);
            s.append('.');
            s.append(left.name);
            s.append(' ');
            s.append('=');
            s.append(' ');
            s.append(rightAlias);
            s.append('.');
            s.append(right.name);
        }

        /// <summary>
        /// Return the JDBC parameter string for a sql type code.
        /// </summary>
        public virtual string getSqlParamString(int jdbcType) {
            return "?";
        }

        /// <summary>
        /// Return the JDBC parameter string for a sql type code.
        /// </summary>
        public virtual char[] getSqlParamStringChars(int jdbcType) {
            return DEFAULT_PARAM_CHARS;
        }

        /// <summary>
        /// Get the name of a unary function.
        /// </summary>
        /// <param name="func">the function code.</param>
        /// <returns>
        /// the function name.
        /// </returns>
        public virtual string getSqlUnaryFunctionName(int func) {
            switch (func) {
                case 1: 
                    return "lower";
                    
                case 2: 
                    return "upper";
                    
                default: 
                    throw BindingSupportImpl.getInstance().@internal("Unknown func: " + func);
            }
        }

        /// <summary>
        /// Get the SQL this driver wants us to use to validate a connection.
        /// </summary>
        public virtual string getConnectionValidateSQL() {
            return null;
        }

        /// <summary>
        /// Get the SQL this driver wants us to execute after making a connection.
        /// </summary>
        /// <returns>
        /// the SQL to execute or null if none.
        /// </returns>
        public virtual string getConnectionInitSQL() {
            return null;
        }

        /// <summary>
        /// Prepare this driver/database for getting the plan for a query. This is only
        /// used for debugging.
        /// </summary>
        /// <returns>
        /// the modified SQL.
        /// </returns>
        public virtual string prepareForGetQueryPlan(Connection con, string sql) {
            return sql;
        }

        /// <summary>
        /// Gets the query execution plan for a query.
        /// </summary>
        /// <returns>
        /// the query plan as a string or null if not supported.
        /// </returns>
        public virtual string getQueryPlan(Connection con, PreparedStatement ps) {
            return null;
        }

        /// <summary>
        /// Cleanup after (maybe) modifying the driver to enable query plan selection.
        /// </summary>
        /// <param name="con">A connection.</param>
        public virtual void cleanupForGetQueryPlan(Connection con) {
        }

        /// <summary>
        /// Return the SQL to run after an insert to get the value of an autoinc
        /// column. This must return null if we to use getAutoIncColumnValue to
        /// determine this.
        /// </summary>
        public virtual string getAutoIncPostInsertSQLSuffix(JdbcTable classTable) {
            return null;
        }

        /// <summary>
        /// Get the value of an autoinc column for the last row inserted via a
        /// particular Statement. The stat param is the statement
        /// that was used to do the insert.
        /// </summary>
        /// <param name="classTable">The table the autoinc column is in.</param>
        /// <param name="con">Database connection.</param>
        /// <param name="stat">Statement.</param>
        /// <returns>Autoinc value of prior SQL statement.</returns>
        public virtual object getAutoIncColumnValue( JdbcTable classTable,
            Connection con, Statement stat) {
            // The base driver has no auto-increment support, so any call to this method fails.
            throw BindingSupportImpl.getInstance().@internal(
                "autoincrement or identity columns not supported for '" +
                getName() + "' table '" + classTable.name + "'");
        }

        /// <summary>
        /// Enable or disable autoinc identity inserts for a table.
        /// </summary>
        /// <param name="con">Database connection.</param>
        /// <param name="table">Table name.</param>
        /// <param name="on">Turn identity insert on/off.</param>
        public virtual void enableIdentityInsert(Connection con, string table, bool on) {
        }

        /// <summary>
        /// Return the SQL for a select for update. This is used for locking the datastore.
        /// </summary>
        /// <returns>
        /// the select for update SQL.
        /// </returns>
        public virtual char[] getSelectForUpdate() {
            return FOR_UPDATE;
        }

        /// <summary>
        /// Does this driver support putting the table name used in a select for a
        /// select for update anywhere in the select or do the table names have to be
        /// the last ones?
        /// </summary>
        /// <returns>
        /// true if a normal sql select with select for uptdate appended can
        /// be generated.
        /// </returns>
        public virtual bool isSelectForUpdateAppendTable() {
            return false;
        }

        /// <summary>
        /// Does this database allow us to use select distinct with a select for
        /// update?
        /// </summary>
        /// <returns>
        /// true if select distinct is compatible with select for update.
        /// </returns>
        public virtual bool isSelectForUpdateWithDistinctOk() {
            return true;
        }

        /// <summary>
        /// Does this database allow us to use aggregate functions with a select for
        /// update?
        /// </summary>
        /// <returns>
        /// true if aggregate functions are compatible with select for
        /// update.
        /// </returns>
        public virtual bool isSelectForUpdateWithAggregateOk() {
            return false;
        }

        //* ==========================================================================

        /// <summary>
        /// Return the statements to add a column.
        /// </summary>
        public virtual void appendAddNewColumn( JdbcTable t, JdbcColumn c, CharBuf s,
            bool comments) {

            // The comment and the following newline come before the ALTER, so the comment ends up
            // on its own line.
            if (comments && isCommentSupported() && c.comment != null) {
                s.append(comment("add column for field " + c.comment));
            }
            
            s.append("\n");
            s.append("ALTER TABLE ");
            s.append(t.name);
            s.append(" ADD ");
            s.append(c.name);
            s.append(' ');
            appendColumnType(c, s);
            
            if (c.autoinc) {
                appendCreateColumnAutoInc(t, c, s);
            }
            
            // A nullable column is added in a single statement.
            if (c.nulls) {
                appendCreateColumnNulls(t, c, s);
                s.append(";\n");
            }
            else {
                // A NOT NULL column is added in three steps: add it as nullable, fill the existing
                // rows with a type default, then change it to NOT NULL. Adding it as NOT NULL at
                // once could fail on a table that already has rows.
                s.append(";\n");
                s.append("UPDATE ");
                s.append(t.name);
                s.append(" SET ");
                s.append(c.name);
                s.append(" = ");
                // The filler is "0" for numeric types and "' '" for all other types.
                s.append(getDefaultForType(c));
                s.append(";\n");
                s.append("ALTER TABLE ");
                s.append(t.name);
                s.append(" MODIFY ");
                s.append(c.name);
                s.append(' ');
                appendColumnType(c, s);
                if (c.autoinc) {
                    appendCreateColumnAutoInc(t, c, s);
                }
                appendCreateColumnNulls(t, c, s);
                s.append(";\n");
            }
        }

        /// <summary>
        /// Return the statements to modify a column.
        /// </summary>
        public virtual void appendModifyColumn(
            TableDiff tableDiff, ColumnDiff diff, CharBuf s, bool comments) {
            JdbcTable table = tableDiff.getOurTable();
            JdbcColumn c = diff.getOurCol();
            
            // Exactly one of these two comments is written: the field comment if the column has
            // one, otherwise the column name.
            if (comments && isCommentSupported() && c.comment != null) {
                s.append(comment( "modify column for field " + c.comment));
            }
            
            if (comments && isCommentSupported() && c.comment == null) {
            	s.append(comment( "modify column " + c.name));
            }
            s.append("\n");
            s.append("ALTER TABLE ");
            s.append(table.name);
            s.append(" MODIFY ");
            s.append(c.name);
            s.append(' ');
            // The full column definition is written again, not only the part that changed.
            appendColumnType(c, s);
            if (c.autoinc) {
                appendCreateColumnAutoInc(table, c, s);
            }
            appendCreateColumnNulls(table, c, s);
        }

         /// <summary>
        /// Return the statements to drop a column (<code>ALTER TABLE foo DROP COLUMN bar;</code>)
        /// </summary>
        public virtual void appendDropColumn(
            TableDiff tableDiff, JdbcColumn c, CharBuf s, bool comments) {
            if (comments && isCommentSupported()) {
                s.append(comment("dropping unknown column " + c.name));
            }
            
            s.append("\n");
            s.append("ALTER TABLE ");
            s.append(tableDiff.getOurTable().name);
            s.append(" DROP COLUMN ");
            s.append(c.name);
        }

        /// <summary>
        /// Return the SQL to drop a constraint (<code>ALTER TABLE foo DROP CONSTRAINT bar;</code>).
        /// </summary>
        public virtual void appendRefDropConstraint(CharBuf s,
            JdbcConstraint c, bool comments) {
            s.append("ALTER TABLE ");
            s.append(c.src.name);
            s.append(" DROP CONSTRAINT ");
            s.append(c.name);
        }

        /// <summary>
        /// Return the SQL to drop an index.
        /// </summary>
        public virtual void appendDropIndex(
            CharBuf s, JdbcTable t, JdbcIndex idx, bool comments) {
            s.append("DROP INDEX ");
            s.append(idx.name);
        }
        
        /// <summary>
        /// Return the SQL to add a primary key constraint.
        /// </summary>
        public virtual void addPrimaryKeyConstraint(JdbcTable t, CharBuf s) {
            s.append("ALTER TABLE ");
            s.append(t.name);
            s.append(" ADD ");
            appendPrimaryKeyConstraint(t, s);
        }
        
        /// <summary>
        /// Return the SQL to drop the primary key constraint.
        /// </summary>
        public virtual void dropPrimaryKeyConstraint(
            JdbcTable t, CharBuf s) {
            s.append("ALTER TABLE ");
            s.append(t.name);
            s.append(" DROP CONSTRAINT ");
            s.append(t.pkConstraintName);
        }

        /// <summary>
        /// Return SQL command terminator.
        /// </summary>
        public virtual string getRunCommand() {
            return ";\n";
        }

        /// <summary>
        /// Return true if the tables can be queried as in the database. Errors
        /// are written to out.
        /// </summary>
        public virtual bool checkDDLForStartup( ArrayList tables, Connection con,
            PrintWriter @out, PrintWriter fix, ControlParams @params) {
            Statement stat = null;
            bool ok = true;
            try {
                // Any open work is rolled back before switching to auto-commit, so the probe
                // queries run outside the caller's transaction.
                con.rollback();
                con.setAutoCommit(true);
                stat = con.createStatement();
                int size = tables.size();
                // Every table is checked even after one fails, so all errors are reported in one
                // run.
                for (int i = 0; i < size; i++) {
                    JdbcTable t = (JdbcTable) tables.get(i);
                    if (!checkTable(t, stat, @out)) {
                        ok = false;
                    }
                }
            }
            finally {
                if (stat != null) {
                    try {
                        stat.close();
                    }
                    catch (SQLException) {
                    }
                }
                // Auto-commit is switched off again even if a check throws.
                con.setAutoCommit(false);
            }
            if (!ok) {
                // This path gives no fix script; only a marker comment is written.
                fix.println(comment("NOT IMPLEMENTED"));
            }
            return ok;
        }

        /// <summary>
        /// Check stat(select * from blah where 1 = 2) to see if table is ok. An errors
        /// encountered are printed to out.
        /// </summary>
        public virtual bool checkTable(JdbcTable t, Statement stat,
            PrintWriter @out) {
            CharBuf sb = new CharBuf();
            sb.append("select ");
            // A table with no columns produces "select " followed by the table name with no
            // "from", so the first query fails and the fallback checks run.
            int l = t.cols.Length;
            for (int i = 0; i < l; i++) {
                sb.append(t.cols[i].name);
                if (i != l - 1) {
                    sb.append(", ");
                }
                else {
                    sb.append(" from ");
                }
            }
            sb.append(t.name);
            // "where 1 = 2" matches no rows, so the query only checks that the table and columns
            // exist.
            sb.append(" where 1 = 2");
            string sql = sb.ToString();
            try {
                stat.executeQuery(sql);
                return true;
            }
            catch (SQLException) {
                printError(@out, t.name);
                bool atLeastNameOK = false;
                // Selecting "*" tells a missing table apart from a missing column.
                try {
                    sb.clear();
                    sb.append("select * from ");
                    sb.append(t.name);
                    sb.append(" where 1 = 2");
                    stat.executeQuery(sb.ToString());
                    atLeastNameOK = true;
                }
                catch (SQLException) {
                    printErrorMsg(@out, "Table '" + t.name + "' does not exist.");
                }
                // Each column is probed on its own, so every missing column is reported, not only
                // the first.
                if (atLeastNameOK) {
                    sb.clear();
                    sb.append(" from ");
                    sb.append(t.name);
                    sb.append(" where 1 = 2");
                    string n = sb.ToString();
                    string colName = null;
                    for (int i = 0; i < l; i++) {
                        colName = t.cols[i].name;
                        sb.clear();
                        sb.append("select ");
                        sb.append(colName);
                        sb.append(n);
                        try {
                            stat.executeQuery(sb.ToString());
                        }
                        catch (SQLException) {
                            printErrorMsg(@out, "Column '" + colName + "' does not exist.");
                        }
                    }
                }
                // Once the full select has failed, the result is false even if every single-column
                // probe succeeds.
                return false;
            }
        }

        private static void printError(PrintWriter @out, string tableName) {
            @out.print("\nTable ");
            @out.print(tableName);
            @out.println(" : FAIL");
        }

        private static void printErrorMsg(PrintWriter @out, string error) {
            @out.print("    ");
            @out.println(error);
        }

        //* ==========================================================================

        /// <summary>
        /// Get all database table and column metadata. This uses the DatabaseMetaData
        /// API to read the database schema. 
        /// </summary>
        /// <param name="tables">An ArrayList of JdbcTable.</param>
        /// <param name="con">A connection to the database.</param>
        /// <returns>
        /// A HashMap of all tables in the database. Each key is a lower case table
        /// name (String). Each value is a JdbcTable.
        /// </returns>
        public virtual HashMap getDatabaseMetaData(ArrayList tables, Connection con)
        {
            HashMap dbMap;

            ControlParams @params = new ControlParams();
            // Only columns are read; indexes, keys and constraints are skipped.
            @params.setColumnsOnly(true);

            try
            {
                // Server customization runs before the metadata is read.
                customizeForServer(con);
                con.rollback();
                con.setAutoCommit(true);
                dbMap = getDBSchema(con, @params);
                setAllTableAndViewNames(con);
            } finally
            {
                // Auto-commit is switched off again even if reading the schema fails.
                con.setAutoCommit(false);
            }
            fillDatabaseMetaData(tables, dbMap);
            return dbMap;
        }

        public virtual void fillDatabaseMetaData(ArrayList tables, HashMap dbMap) {
            int len = tables.size();
            System.Globalization.CultureInfo locale = System.Globalization.CultureInfo.CurrentCulture;

            for (int i = 0; i < len; i++) {
                JdbcTable ourTable = (JdbcTable) tables.get(i);
                // The lookup uses the lowercase name, matching the keys getDBSchema returns.
                JdbcTable dbTable = (JdbcTable) dbMap.get(ourTable.name.ToLower(locale));
                if (dbTable!=null) {
                    // The expected model's comments are copied onto the live schema objects.
                    dbTable.comment= (ourTable.comment);
                    if (ourTable.cols!=null) {
                        for (int j = 0; j < ourTable.cols.Length; j++) {
							JdbcColumn column = ourTable.cols[j];
                            JdbcColumn dbColumn = null;
                            if (dbTable.cols!=null) {
                                for (int k = 0; k < dbTable.cols.Length; k++) {
                                    JdbcColumn currentColumn = dbTable.cols[k];
                                    // Columns are matched without regard to case. Only the first
                                    // match gets the comment.
                                    if (column.name.Equals(currentColumn.name, System.StringComparison.OrdinalIgnoreCase)) {
                                        dbColumn = currentColumn;
                                        dbColumn.comment= (column.comment);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        //* ==========================================================================

        /// <summary>
        /// Check the DDL for a set of tables. Errors are written to errors and
        /// the statements to fix them to fix.
        /// </summary>
        public virtual bool checkDDL(ArrayList tables, Connection con,
            PrintWriter errors, PrintWriter fix, ControlParams @params)
        {
            HashMap dbMap;

            try
            {
                customizeForServer(con);
                con.rollback();
                con.setAutoCommit(true);
                dbMap = getDBSchema(con, @params);
                setAllTableAndViewNames(con);
            } finally
            {
                con.setAutoCommit(false);
            }
            HashMap _nameMap = new HashMap();
            ArrayList _sharedCols = new ArrayList();
            System.Globalization.CultureInfo
                locale = System.Globalization.CultureInfo.CurrentCulture;
            try
            {
                HashMap columnNameMap = new HashMap();
                for (var i = tables.iterator(); i.hasNext();)
                {
                    JdbcTable t = (JdbcTable)i.next();
                    // The live table name replaces the expected name for the rest of the check, so
                    // generated SQL uses the database's spelling. The expected name is kept in
                    // _nameMap and restored in the finally block.
                    JdbcTable jdbcT = (JdbcTable)dbMap.get(t.name.ToLower(locale));
                    if (jdbcT!=null)
                    {
                        _nameMap.put(t.name, t);
                        t.name = jdbcT.name;
                    }

                    columnNameMap.clear();
                    List colList = t.getColumnList();
                    for (var j = colList.iterator(); j.hasNext();)
                    {
                        JdbcColumn c = (JdbcColumn)j.next();
                        string name = c.name.ToLower(locale);
                        // HashMap.put returns the previous value, so a non-null result means a
                        // second column in this table has the same lowercase name. That column is
                        // marked shared.
                        if (columnNameMap.put(name, name) != null)
                        {
                            c.setShared(true);
                            _sharedCols.add(c);
                        }
                    }
                }
                columnNameMap = null;

                // allTableList is cleared on both exit paths, since the temporary table names it
                // tracks belong to this one run.
                ArrayList errList = checkAllTables(tables, dbMap, @params);
                if (errList.isEmpty())
                {
                    allTableList = null;
                    return true;
                }
                DiffUtil.reportErrors(errList, errors);
                reportFixes(errList, fix);
                allTableList = null;
                return false;
            }
            finally
            {
                // The expected table names and the shared flags are always restored, so a failed
                // check does not leave the model changed.
                for (var i = _nameMap.keySet().iterator(); i.hasNext();)
                {
                    string key = (string)i.next();
                    JdbcTable t = (JdbcTable)_nameMap.get(key);
                    t.name = key;
                }

                for (var it = _sharedCols.iterator(); it.hasNext();)
                {
                    JdbcColumn c = (JdbcColumn)it.next();
                    c.setShared(false);
                }
            }
        }

        public virtual string getCatalog (Connection con)
		{
			return null;
		}
        
        public virtual string getSchema (Connection con)
		{
			return null;
		}

        /// <summary>
        /// If this table schema should be handled.
        /// </summary>
        /// <param name="tableName">the table name to check.</param>
        /// <returns>false if the table should be ignored.</returns>
        public virtual bool isValidSchemaTable (string tableName) {
			return true;
		}

        public virtual HashMap getDBSchema (Connection con, ControlParams @params)
		{
            DatabaseMetaData dmd = con.getMetaData();
			HashMap tableDescMap = new HashMap();
			string catalog = getCatalog (con);
			string schema = getSchema (con);
			string prevTableName = null;

            // All columns of all tables come in a single call. The loop below starts a new table
            // whenever TABLE_NAME changes, so it relies on rows for one table arriving next to
            // each other.
            ResultSet rsColumns = dmd.getColumns(catalog, schema, null, null);
			ArrayList columns = null;
			while (rsColumns.next ()) 
			{
				string tableName = rsColumns.getString ("TABLE_NAME");
				// Rows of an excluded table are skipped before the grouping logic, so they never
				// start or end a table.
				if (!isValidSchemaTable (tableName))
					continue;
					
				if (prevTableName == null)
				{
					prevTableName = tableName;
					columns = new ArrayList ();
					
					JdbcTable desc = new JdbcTable ();
					desc.name = prevTableName;
					tableDescMap.put(prevTableName, desc);
				}
				// When TABLE_NAME changes, the collected columns are stored on the previous table
				// and a new table is started.
				if (!tableName.Equals(prevTableName))
				{
					int count = columns.size ();
                    JdbcColumn[] colArray = new JdbcColumn[count];
                    columns.toArray(colArray);
					JdbcTable desc = (JdbcTable) tableDescMap.get(prevTableName);
                    desc.cols = colArray;
					prevTableName = tableName;
					columns.clear ();
					
					JdbcTable newTable = new JdbcTable ();
					newTable.name = prevTableName;
					tableDescMap.put(prevTableName, newTable);
				}
				
				JdbcColumn col = new JdbcColumn ();
				col.name = rsColumns.getString ("COLUMN_NAME");
				col.sqlType = rsColumns.getString ("TYPE_NAME");
				col.jdbcType = rsColumns.getInt ("DATA_TYPE");
				col.length = rsColumns.getInt ("COLUMN_SIZE");
				col.scale = rsColumns.getInt ("DECIMAL_DIGITS");
				col.nulls = "YES".Equals(rsColumns.getString ("IS_NULLABLE"));
				// An OTHER column whose type name is "longtext" is treated as CLOB (2005).
				if (col.jdbcType == 1111 && col.sqlType.Equals("longtext")) // OTHER longtext is a CLOB
					col.jdbcType = 2005;
				// BOOLEAN (16) is stored as BIT (-7), so it compares with the BIT mappings.
				if (col.jdbcType == 16) // force BOOLEAN to BIT
					col.jdbcType = -7;
				// For these types the reported size and digits are cleared, so they never register
				// a length or scale difference against the model, which uses 0 for them.
				switch (col.jdbcType)
				{
					case -7:    // BIT
					case -6:    // TINYINT
					case 5:     // SMALLINT
					case 4:     // INTEGER
					case -5:    // BIGINT
					case -4:    // LONGVARBINARY
					case 2004:  // BLOB
					case -1:    // LONGVARCHAR
					case 2005:  // CLOB
					case 91:    // DATE
					case 92:    // TIME
					case 93:    // TIMESTAMP
						col.length = 0;
						col.scale = 0;
						break;
				}
				columns.add(col);
			}
			
			// The last table's columns are stored here, since no change of name follows it. With
			// no rows at all, columns stays null and the map stays empty.
			if (columns != null) // last entry
			{
				int count = columns.size();
				JdbcColumn[] colArray = new JdbcColumn[count];
				columns.toArray(colArray);
				JdbcTable desc = (JdbcTable) tableDescMap.get(prevTableName);
				desc.cols = colArray;
				prevTableName = null;
				columns.clear ();
			}
			
			if (rsColumns!=null) {
				try	{
					rsColumns.close();
				} catch (SQLException) {
				}
			}
			
			if (!@params.checkColumnsOnly ())
			{
				Set tableNames = tableDescMap.keySet();
				if (@params.isCheckPK())
				{
					// Do one table at a time when getting the PKs because the order of
					// columns in the primary key comes back as ascending column 
					// NAME not column position when you call getPrimaryKeys with a null
					// table name.
					for (var iter = tableNames.iterator(); iter.hasNext(); )
					{
						string tableName = (string) iter.next();
						JdbcTable desc = (JdbcTable) tableDescMap.get(tableName);
						HashMap pkColNames = new HashMap();
						HashMap pkNames = new HashMap();
						// Each table's key is read separately. pkCols below is then filled in the
						// table's column order, not in key sequence.
						ResultSet rsPK = dmd.getPrimaryKeys (catalog, schema, tableName);
						int pkColCount = 0;
						while (rsPK.next ())
						{
							pkColCount++;
							pkColNames.put(rsPK.getString("COLUMN_NAME"), null);
							string pkName = rsPK.getString("PK_NAME");
							// Every row sets the constraint name again; all rows of one key carry
							// the same name.
							desc.pkConstraintName = pkName;
							pkNames.put(pkName, null);
						}
						rsPK.close ();
						
						// A table without primary key rows keeps a null pk.
						if (pkColCount != 0)
						{
							int arraySize = pkColCount;
                            JdbcColumn[] pkCols = new JdbcColumn[arraySize];
                            int pkIndex = 0;
                            JdbcColumn col;
                            for (int i = 0; i < desc.cols.Length; i++) {
                                col = desc.cols[i];
                                if (pkColNames.containsKey(col.name))
                                {
                                    pkCols[pkIndex] = col;
									col.pk = true;
                                    pkIndex++;
                                }
                            }
                            desc.pk = pkCols;
						}
					}                                    
				}
				// Indexes are read only when the driver hides foreign key indexes.
				if (@params.isCheckIndex () && !isFKIndexUserVisible())
				{
					for (var it = tableNames.iterator(); it.hasNext(); )
					{
						string tableName = (string) it.next();
						JdbcTable t = (JdbcTable) tableDescMap.get(tableName);
						ResultSet indexRs = null;
						try {
							indexRs = dmd.getIndexInfo(catalog, schema, tableName, false, false);
						} catch (SQLException) {
							// A table whose index information cannot be read is removed from the
							// key set, and therefore from the map, so it is dropped from the
							// schema.
							it.remove ();
							continue;
						}
						
						HashMap indexNames = new HashMap();
						ArrayList idxList =  new ArrayList();
						while (indexRs.next())
						{
							string indexName = indexRs.getString("INDEX_NAME");
							// Rows without an index name, the primary key's own index and
							// "SYS_IDX_" indexes are skipped.
							if (indexName == null || indexName.Equals(t.pkConstraintName) ||
								indexName.StartsWith("SYS_IDX_"))
							{ // dont' do PK indexes
								continue;
							}
							// A multi-column index returns one row per column. A known name
							// appends that row's column to the existing index.
							if (indexNames.containsKey(indexName))
							{ // get existing index
								JdbcIndex desc = null;
								for (var iter = idxList.iterator(); iter.hasNext(); )
								{
									JdbcIndex idx = (JdbcIndex) iter.next();
									if (idx.name.Equals(indexName))
                                    {
                                        desc = idx;
                                    }
                                }
								if (desc!=null) {
									JdbcColumn[] cols = desc.cols;
									int length = cols.Length;

									JdbcColumn[] newCols = new JdbcColumn[length+1];
									System.Array.Copy(cols, 0, newCols, 0, cols.Length);
									
									string colName = indexRs.getString ("COLUMN_NAME");

									for (int i = 0; i < t.cols.Length; i++)
									{
										JdbcColumn col = t.cols[i];
										if (colName.Equals(col.name))
										{
											// If the column is not found, the new last slot stays
											// null.
											newCols[length] = col;
											col.partOfIndex = true;
										}
									}
									desc.setCols(newCols);
								}
							}
							else 
							{ // new index
								indexNames.put(indexName, null);
								
								JdbcIndex desc = new JdbcIndex ();
								desc.name = indexName;
								desc.unique = !indexRs.getBoolean ("NON_UNIQUE");
								short indImpOrSta = indexRs.getShort("TYPE");
								// Type 1 in the TYPE column marks a clustered index.
								if (indImpOrSta == 1) // clustered index
								{
									desc.clustered = true;
								}
								
								string colName = indexRs.getString ("COLUMN_NAME");
								{
									int arraySize = 1;
									JdbcColumn[] cols = new JdbcColumn [arraySize];
									for (int i = 0; i < t.cols.Length; i++)
									{
										JdbcColumn col = t.cols[i];
										if (colName.Equals(col.name))
										{
											cols[0] = col;
											col.partOfIndex = true;
										}
									}
								
									// An index whose first column is unknown is dropped, and its
									// later rows find no entry, so they add nothing.
									if (cols[0]!=null) { // some columns will not be found
										desc.setCols (cols);
										idxList.add(desc);
									}
								}
							}
						}
						if (idxList!=null) {
							int arraySize = idxList.size ();
							JdbcIndex[] indexes = new JdbcIndex [arraySize];
							
							if (indexes!=null) {
								idxList.toArray (indexes);
								t.indexes= (indexes);
							}
						}
							
						if (indexRs != null) {
							try	{
								indexRs.close ();
							} catch (SQLException) {
							}
						}
					}
				}

				if (@params.isCheckConstraint ())
				{
					for (var it = tableNames.iterator(); it.hasNext(); )
					{
						string tableName = (string) it.next();
						JdbcTable t = (JdbcTable) tableDescMap.get(tableName);
                        ResultSet fkRs = null;
						try	{
							fkRs = dmd.getImportedKeys (catalog, schema, tableName);
						} catch (SQLException) {
							// A table whose imported keys cannot be read is removed from the
							// schema.
							it.remove ();
							continue;
						}
						
						HashMap fkNamesAndTables = new HashMap();
						ArrayList constrList = new ArrayList();
						while (fkRs.next())
						{
							string fkName = fkRs.getString ("FK_NAME");
							if (fkNamesAndTables.containsKey(fkName))
							{ // get existing constraint
								JdbcConstraint desc = null;
								for (var iter = constrList.iterator();iter.hasNext();)
								{
									JdbcConstraint constr = (JdbcConstraint) iter.next();
									if (constr.name.Equals(fkName))
                                        desc = constr;
                                }
								// A constraint name is recorded only after its entry is added to
								// constrList, so desc is always found here.
								JdbcColumn[] cols = desc.srcCols;
								int length = cols.Length;

								JdbcColumn[] newCols = new JdbcColumn[length+1];
								System.Array.Copy(cols, 0, newCols, 0, cols.Length);
								
								string colName = fkRs.getString ("FKCOLUMN_NAME");
								for (int i = 0; i < t.cols.Length; i++)
								{
									JdbcColumn col = t.cols[i];
									if (colName.Equals(col.name))
									{
										newCols[length] = col;
										col.foreignKey = true;
									}
								}
								desc.srcCols= (newCols);
							} 
							else
							{ // new FK
								fkNamesAndTables.put(fkName, null);

								JdbcConstraint desc = new JdbcConstraint();
								desc.name = fkName;
								desc.src = t;

								string colName = fkRs.getString ("FKCOLUMN_NAME");
								
								int arraySize = 1;
								JdbcColumn[] cols = new JdbcColumn [arraySize];
								for (int i = 0; i < t.cols.Length; i++)
								{
									JdbcColumn col = t.cols[i];
									if (colName.Equals(col.name))
									{
										cols[0] = col;
										col.foreignKey = true;
									}
								}
								desc.srcCols= (cols);
								
								// The referenced table is looked up by its exact name; a table
								// outside this schema gives a null dest.
								desc.dest = (JdbcTable) tableDescMap.get(fkRs.getString ("PKTABLE_NAME"));
								
								constrList.add(desc);
							}
						}
						
						if (constrList!=null) {
							int arraySize = constrList.size ();
							JdbcConstraint[] constrs = new JdbcConstraint [arraySize];
							
							if (constrs!=null) {
								constrList.toArray (constrs);
								t.constraints= (constrs);
							}
						}
						
						if (fkRs != null) {
							try	{
								fkRs.close ();
							} catch (SQLException) {
							}
						}
					}
				}
				
			}
			
			// The returned map is keyed by lowercase table name, so lookups ignore case.
			System.Globalization.CultureInfo locale = System.Globalization.CultureInfo.CurrentCulture;
			HashMap caseInsensitiveMap = new HashMap();
			Collection tables = tableDescMap.values();
			for (var iter = tables.iterator(); iter.hasNext(); )
			{
				JdbcTable t = (JdbcTable) iter.next();
				caseInsensitiveMap.put(t.name.ToLower(locale), t);
			}
			// Names that contain spaces are quoted after the map is built, so the map keys stay
			// unquoted.
			fixAllNames(caseInsensitiveMap);
			
			return caseInsensitiveMap;
		}
		
		public virtual bool isDirectDropColumnSupported()
		{
			return true;
		}

		public virtual bool isDirectAddColumnSupported(JdbcColumn ourCol)
		{
			return true;
		}
		
		public virtual  bool isDirectNullColumnChangesSupported()
		{
			return true;
		}

		public virtual bool isDirectScaleColumnChangesSupported(JdbcColumn ourCol, JdbcColumn dbCol)
		{
			return true;
		}

		public virtual bool isDirectLenghtColumnChangesSupported(JdbcColumn ourCol, JdbcColumn dbCol)
		{
			return true;
		}

		public virtual bool isDirectTypeColumnChangesSupported(JdbcColumn ourCol, JdbcColumn dbCol)
		{
			return true;
		}

		public virtual bool isDropConstraintsForDropTableSupported()
		{
			return true;
		}

		public virtual bool isDropPrimaryKeySupported()
		{
			return true;
		}
		
		public virtual bool isAddSequenceColumn(JdbcColumn addColumn)
		{
			// A column whose comment is exactly "<sequence>" counts as a sequence column. Its
			// addition blocks direct column changes.
			if (addColumn.comment!=null && addColumn.comment.Equals("<sequence>"))
            {
                return true;
            }
            return false;
		}

		/// <summary>
		/// A column the database has in its primary key but the model no longer has is the
		/// sequence column of a list link table that became a set. Its removal blocks direct
		/// column changes, as the rows must be merged.
		/// </summary>
		public virtual bool isDropSequenceColumn(TableDiff tableDiff, JdbcColumn dropColumn)
		{
			JdbcTable dbTable = tableDiff.getDbTable();
			if (dbTable == null || dbTable.pk == null)
				return false;
			for (int i = 0; i < dbTable.pk.Length; i++)
			{
				if (dbTable.pk[i].name.Equals(dropColumn.name, System.StringComparison.OrdinalIgnoreCase))
					return true;
			}
			return false;
		}
		
		private ArrayList checkAllTables(
			ArrayList tables, HashMap dbMap, ControlParams @params)
		{
			System.Globalization.CultureInfo locale = System.Globalization.CultureInfo.CurrentCulture;
			ArrayList ansList = new ArrayList();
			int tablesSize = tables.size();
			for (int i = 0; i < tablesSize; i++) {
				JdbcTable t = (JdbcTable) tables.get(i);
				// A null TableDiff means the table matches and adds no entry.
				TableDiff diff = DiffUtil.checkTable(this, t, (JdbcTable) dbMap.get(t.name.ToLower(locale)), @params);
				if (diff != null) {
					ansList.add(diff);
				}
			}
			
			ArrayList outAddConstraints = new ArrayList();
			
			// Fix the drop constraints
            for (var iter = ansList.iterator(); iter.hasNext(); )
            {
                TableDiff tableDiff = (TableDiff)iter.next();
                JdbcTable dbTable = tableDiff.getDbTable();
                // When an existing primary key changes, every live foreign key that points to this
                // table is scheduled for dropping. If the model has an equivalent constraint with
                // the same name, it is scheduled to be added back after the key is rebuilt.
                for (var colIter = tableDiff.getPkDiffs().iterator(); colIter.hasNext(); )
                {
                    PKDiff pkDiff = (PKDiff)colIter.next();
                    if (!pkDiff.isMissingPK())
                    {
                        for (var it = tables.iterator(); it.hasNext(); )
                        {
                            JdbcTable ourTable = (JdbcTable)it.next();
                            JdbcTable dbOurTable = (JdbcTable)dbMap.get(ourTable.name.ToLower(locale));
                            if (dbOurTable != null && dbOurTable.constraints != null)
                            {
                                for (int i = 0; i < dbOurTable.constraints.Length; i++)
                                {
                                    JdbcConstraint constr = dbOurTable.constraints[i];
                                    // outAddConstraints keeps a constraint from being scheduled
                                    // twice when several key diffs touch the same table.
                                    if (constr.dest != null && dbTable != null && constr.dest.name.Equals(dbTable.name, System.StringComparison.OrdinalIgnoreCase) && !outAddConstraints.contains(constr))
                                    {
                                        pkDiff.setDropConstraintsRefs(constr);
                                        outAddConstraints.add(constr);
                                        for (int j = 0; ourTable.constraints != null && j < ourTable.constraints.Length; j++)
                                        {
                                            JdbcConstraint ourConstr = ourTable.constraints[j];
                                            if (ourConstr.name.Equals(constr.name, System.StringComparison.OrdinalIgnoreCase)
                                                && DiffUtil.checkConstraint(ourConstr, constr, @params) == null)
                                            {
                                                pkDiff.setAddConstraintsRefs(ourConstr);
                                            }
                                        }
                                    }							
                                }
                            }
                        }
                    }
                }
            }
			
			// hide drop constrains
			for (var iter2 = ansList.iterator(); iter2.hasNext(); )
            {
                TableDiff tableDiff = (TableDiff)iter2.next();

                for (var colIter = tableDiff.getConstraintDiffs().iterator(); colIter.hasNext(); )
                {
                    ConstraintDiff constraintDiff = (ConstraintDiff)colIter.next();
                    // Constraints already dropped for a key change are not dropped again by their
                    // own diff.
                    if (outAddConstraints.contains(constraintDiff.getDbConstraint()))
                        constraintDiff.setDrop(false);
                }
            }
			
			ArrayList noColDropTables = new ArrayList();
			for (var iter = ansList.iterator(); iter.hasNext(); )
            {
                TableDiff tableDiff = (TableDiff)iter.next();
                JdbcTable table = tableDiff.getOurTable();
                // A table is marked as not directly changeable as soon as one of its column
                // changes needs a rebuild.
                bool isRecreatable = true;
                for (var it = tableDiff.getColDiffs().iterator(); it.hasNext(); )
                {
                    ColumnDiff diff = (ColumnDiff)it.next();
                    if (diff.isExtraCol())
                    {
                        if (isDropSequenceColumn(tableDiff, diff.getDbCol()))
                            isRecreatable = false;
                        else if (!isDirectDropColumnSupported())
                            isRecreatable = false;
                    }
                    if (diff.isMissingCol())
                    {
                        if (isAddSequenceColumn(diff.getOurCol()))
                            isRecreatable = false;
                        else if (!isDirectAddColumnSupported(diff.getOurCol()))
                            isRecreatable = false;
                    }
                    if (diff.isLenghtDiff() && !isDirectLenghtColumnChangesSupported(diff.getOurCol(), diff.getDbCol()))
                        isRecreatable = false;
                    if (diff.isNullDiff() && !isDirectNullColumnChangesSupported())
                        isRecreatable = false;
                    if (diff.isScaleDiff() && !isDirectScaleColumnChangesSupported(diff.getOurCol(), diff.getDbCol()))
                        isRecreatable = false;
                    if (diff.isTypeDiff() && !isDirectTypeColumnChangesSupported(diff.getOurCol(), diff.getDbCol()))
                        isRecreatable = false;
                }
                if (!isRecreatable)
                    noColDropTables.add(table);
            }
			
            // For each table that needs a rebuild, the foreign keys that other model tables hold
            // against it are scheduled to be recreated. Only creation is scheduled, with no drop.
            for (var iter = noColDropTables.iterator(); iter.hasNext(); )
            {
                JdbcTable ourTable = (JdbcTable)iter.next();

                for (var it = tables.iterator(); it.hasNext(); )
                {
                    JdbcTable t = (JdbcTable)it.next();
                    if (!noColDropTables.contains(t) && t.constraints != null)
                    {
                        for (int j = 0; j < t.constraints.Length; j++)
                        {
                            JdbcConstraint constr = t.constraints[j];
                            if (constr.dest == ourTable)
                            {
                                TableDiff d = null;
                                for (var i = ansList.iterator(); i.hasNext(); )
                                {
                                    TableDiff newDiff = (TableDiff)i.next();
                                    if (newDiff.getOurTable() == constr.src)
                                        d = newDiff;
                                }
                                // A table without its own diff gets a diff that carries only this
                                // constraint and is not reported as an error.
                                if (d == null)
                                {
                                    d = new TableDiff(constr.src, null);
                                    ConstraintDiff cd = new ConstraintDiff(constr, null);
                                    cd.setRecreate(true);
                                    cd.setDrop(false);
                                    d.getConstraintDiffs().add(cd);
                                    d.setHasRealErrors(false);
                                    ansList.add(d);
                                }
                                else
                                {
                                    ConstraintDiff cd = null;
                                    for (var i = d.getConstraintDiffs().iterator(); i.hasNext(); )
                                    {
                                        ConstraintDiff cntrD = (ConstraintDiff)i.next();
                                        if (cntrD.getOurConstraint() == constr)
                                        {
                                            cntrD.setRecreate(true);
                                            cntrD.setDrop(false);
                                            cd = cntrD;
                                        }
                                    }
                                    if (cd == null)
                                    {
                                        cd = new ConstraintDiff(constr, null);
                                        cd.setRecreate(true);
                                        cd.setDrop(false);
                                        d.getConstraintDiffs().add(cd);
                                    }
                                }
                            }
                        }
                    }
                }
            }
			// When a database cannot drop the constraints along with a table, every live foreign
			// key that points into a rebuilt table is scheduled for an explicit drop.
			if (!isDropConstraintsForDropTableSupported())
            {
                for (var iter = noColDropTables.iterator(); iter.hasNext(); )
                {
                    JdbcTable t = (JdbcTable)iter.next();
                    for (var it = dbMap.keySet().iterator(); it.hasNext(); )
                    {
						string dbTableName = (string)it.next();
                        JdbcTable dbTable = (JdbcTable)dbMap.get(dbTableName.ToLower(locale));
                        bool dbTabelNotOurTable = false;
                        if (dbTable != null)
                        {
                            for (var i = noColDropTables.iterator(); i.hasNext(); )
                            {
                                JdbcTable ourTable = (JdbcTable)i.next();
                                if (ourTable.name.Equals(dbTable.name, System.StringComparison.OrdinalIgnoreCase))
                                    dbTabelNotOurTable = true;
                            }
                        }
                        // This check runs even when dbTable is null; for keys from the map's own
                        // key set the lookup returns an entry.
                        if (!dbTabelNotOurTable && dbTable.constraints != null)
                        {
                            for (int j = 0; j < dbTable.constraints.Length; j++)
                            {
                                JdbcConstraint constr = dbTable.constraints[j];
                                // Constraints are matched against the rebuilt table by name
                                // without regard to case.
                                if (constr.dest.name.Equals(t.name, System.StringComparison.OrdinalIgnoreCase))
                                {
                                    TableDiff d = null;
                                    for (var i = ansList.iterator(); i.hasNext(); )
                                    {
                                        TableDiff newDiff = (TableDiff)i.next();
                                        if (newDiff.getOurTable() == constr.src)
                                            d = newDiff;
                                    }
                                    if (d == null)
                                    {
                                        d = new TableDiff(null, constr.src);
                                        ConstraintDiff cd = new ConstraintDiff(null, constr);
                                        cd.setDrop(true);
                                        d.getConstraintDiffs().add(cd);
                                        d.setHasRealErrors(false);
                                        ansList.add(d);
                                    }
                                    else
                                    {
                                        ConstraintDiff cd = null;
                                        for (var i = d.getConstraintDiffs().iterator(); i.hasNext(); )
                                        {
                                            ConstraintDiff cntrD = (ConstraintDiff)i.next();
                                            if (cntrD.getDbConstraint() == constr)
                                            {
                                                cntrD.setDrop(true);
                                                cd = cntrD;
                                            }
                                        }
                                        if (cd == null)
                                        {
                                            cd = new ConstraintDiff(null, constr);
                                            cd.setDrop(true);
                                            d.getConstraintDiffs().add(cd);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return ansList;
		}
		
		public virtual void fixCoulumns(
			TableDiff tableDiff, PrintWriter @out)
		{
			CharBuf s = new CharBuf();
			ArrayList colDiffs = tableDiff.getColDiffs();
			ArrayList pkDiffs = tableDiff.getPkDiffs();
			bool missingPK = false;
			bool fixpk = false;
			for (var it = pkDiffs.iterator(); it.hasNext(); )
			{
				PKDiff diff = (PKDiff)it.next();
				if (diff.isMissingPK())
					missingPK = true;
				else if (diff.isMissingPKCol() || diff.isExtraPKCol())
				{
					fixpk = true;
					// Foreign keys that point to this table are dropped before its primary key.
					if (!diff.getDropConstraintsRefs().isEmpty())
					{
						for (var iter = diff.getDropConstraintsRefs().iterator(); iter.hasNext(); )
						{
							JdbcConstraint constr = (JdbcConstraint)iter.next();
							s.clear();
							appendRefDropConstraint(s, constr, true);
							string sql = s.ToString();
							print(@out, sql);
						}
					}
				}
			}
			// The old key is dropped using the live table's constraint name.
			if (fixpk && isDropPrimaryKeySupported())
			{
				s.clear();
				dropPrimaryKeyConstraint(tableDiff.getDbTable(), s);
				print(@out, s.ToString());
			}
			
			bool direct = true;
			bool seq = false;
			for (var it = colDiffs.iterator(); it.hasNext(); )
			{
                ColumnDiff diff = (ColumnDiff)it.next();
                if (diff.isExtraCol())
                {
                    if (isDropSequenceColumn(tableDiff, diff.getDbCol()))
                        seq = true;
                    else if (!isDirectDropColumnSupported())
                        direct = false;
                }
                if (diff.isMissingCol())
                {
                    if (isAddSequenceColumn(diff.getOurCol()))
                        seq = true;
                    else if (!isDirectAddColumnSupported(diff.getOurCol()))
                        direct = false;
                }
                if (diff.isLenghtDiff() && !isDirectLenghtColumnChangesSupported(diff.getOurCol(), diff.getDbCol()))
                    direct = false;
                if (diff.isNullDiff() && !isDirectNullColumnChangesSupported())
                    direct = false;
                if (diff.isScaleDiff() && !isDirectScaleColumnChangesSupported(diff.getOurCol(), diff.getDbCol()))
                    direct = false;
                if (diff.isTypeDiff() && !isDirectTypeColumnChangesSupported(diff.getOurCol(), diff.getDbCol()))
                    direct = false;
            }
			
			// With a sequence column but no other blocker, constraints and indexes are dropped
			// around the column changes and then created again.
			if (seq && direct != false)
            {
                if (!isDropConstraintsForDropTableSupported())
                {
                    // drop constraints
                    fixConstraintsForNonDirectColumns(tableDiff, @out, true);
                    // drop indexes
                    fixIndexForNonDirectColumns(tableDiff, @out, true);
                }
                for (var it = colDiffs.iterator(); it.hasNext(); )
                {
                    ColumnDiff diff = (ColumnDiff)it.next();
                    if (diff.isExtraCol())
                    {
                        s.clear();
                        appendDropColumn(tableDiff, diff.getDbCol(), s, true);
                        print(@out, s.ToString());
                    }

                    // A missing column takes the add path. The else-if means that added columns
                    // are never also modified.
                    if (diff.isMissingCol())
                    {
                        s.clear();
                        appendAddNewColumn(tableDiff.getOurTable(), diff.getOurCol(), s, true);
                        // The add SQL already ends its statements with ";\n", so it is written
                        // with println and not with print.
                        @out.println(s.ToString());
                    }
                    else if (diff.isLenghtDiff() || diff.isNullDiff() || diff.isScaleDiff() || diff.isTypeDiff())
                    {
                        s.clear();
                        appendModifyColumn(tableDiff, diff, s, true);
                        print(@out, s.ToString());
                    }
                }
                // create indexes
                fixIndexForNonDirectColumns(tableDiff, @out, false);
                // create constraints
                fixConstraintsForNonDirectColumns(tableDiff, @out, false);
            }
            else if (direct)
            {

                for (var it = colDiffs.iterator(); it.hasNext(); )
                {
                    ColumnDiff diff = (ColumnDiff)it.next();
                    if (diff.isExtraCol())
                    {
                        s.clear();
                        appendDropColumn(tableDiff, diff.getDbCol(), s, true);
                        print(@out, s.ToString());
                    }
                    if (diff.isMissingCol())
                    {
                        s.clear();
                        appendAddNewColumn(tableDiff.getOurTable(), diff.getOurCol(), s, true);
                        @out.println(s.ToString());
                    }
                    else if (diff.isLenghtDiff() || diff.isNullDiff() || diff.isScaleDiff() || diff.isTypeDiff())
                    {
                        s.clear();
                        appendModifyColumn(tableDiff, diff, s, true);
                        print(@out, s.ToString());
                    }

                }
                // The key is rebuilt only on the direct path. The other paths leave it to
                // fixColumnsNonDirect.
                if (missingPK || fixpk)
                {
                    s.clear();
                    addPrimaryKeyConstraint(tableDiff.getOurTable(), s);
                    print(@out, s.ToString());
                }
            }
            else
            {
                if (!isDropConstraintsForDropTableSupported())
                {
                    // drop constraints

                    fixConstraintsForNonDirectColumns(tableDiff, @out, true);
                    // drop indexes
                    fixIndexForNonDirectColumns(tableDiff, @out, true);
                }
                // The base implementation writes nothing for changes that need a rebuild;
                // subclasses must supply the rebuild SQL.
                fixColumnsNonDirect(tableDiff, @out);
                // create indexes
                fixIndexForNonDirectColumns(tableDiff, @out, false);
                // create constraints
                fixConstraintsForNonDirectColumns(tableDiff, @out, false);
            }
		}
		
		public virtual void fixConstraintsForNonDirectColumns(
			TableDiff tableDiff, PrintWriter @out, bool drop)
		{
			JdbcConstraint[] constraints = null;
			if (drop)
			{
				if (tableDiff.getDbTable() != null)
					constraints = tableDiff.getDbTable().constraints;
			}
			else
				constraints = tableDiff.getOurTable().constraints;
			
			if (constraints != null)
			{
				for (int i = 0; i < constraints.Length; i++)
				{
					JdbcConstraint constr = constraints[i];
					// Only constraints that have no diff of their own are written, so none is
					// dropped or created twice.
					ConstraintDiff diff = getConstraintDiffForName(tableDiff, constr.name, drop);
					if (diff == null)
					{
						CharBuf s = new CharBuf();
						if (drop)
						{
							appendRefDropConstraint(s, constr, false);
						}
						else
						{
							appendRefConstraint(s, constr);
						}
						string sql = s.ToString();
						print(@out, sql);
					}
				}
			}
		}

		public virtual void fixAllNames(HashMap nameMap)
		{
			Collection tables = nameMap.values();
			for (var iter = tables.iterator(); iter.hasNext(); )
			{
				JdbcTable t = (JdbcTable) iter.next();

				// table name
				string name = t.name;
				// Names that contain a space are wrapped in double quotes so they can be used in
				// generated SQL.
				if (name.IndexOf(' ') != -1)
					t.name = "\"" + name + "\"";

				// col names
				JdbcColumn[] cols = t.cols;
				if (cols != null)
				{
					for (int i = 0; i < cols.Length; i++)
					{
						JdbcColumn col = cols[i];
						string colName = col.name;
						if (colName.IndexOf(' ') != -1)
							col.name = "\"" + colName + "\"";
					}
				}
				
				// index names
				JdbcIndex[] indexes = t.indexes;
				if (indexes != null)
				{
					for (int i = 0; i < indexes.Length; i++)
					{
						JdbcIndex index = indexes[i];
						string indexName = index.name;
						if (indexName.IndexOf(' ') != -1)
							index.name = "\"" + indexName + "\"";
					}
				}
				
				// constraints
				JdbcConstraint[] constraints = t.constraints;
				if (constraints != null)
				{
					for (int i = 0; i < constraints.Length; i++)
					{
						JdbcConstraint constraint = constraints[i];
						string constraintName = constraint.name;
						if (constraintName.IndexOf(' ') != -1)
							constraint.name = "\"" + constraintName + "\"";
					}
				}

				// pk
				string n = t.pkConstraintName;
				if (n != null && n.IndexOf(' ') != -1)
					t.pkConstraintName = "\"" + n + "\"";
			}
		}
		
		public virtual void fixIndexForNonDirectColumns(
			TableDiff tableDiff, PrintWriter @out, bool drop)
		{
			JdbcIndex[] indexes = null;
			if (drop)
			{
				if (tableDiff.getDbTable() != null)
					indexes = tableDiff.getDbTable().indexes;
			}
			else
				indexes = tableDiff.getOurTable().indexes;
			
			if (indexes != null)
			{
				for (int i = 0; i < indexes.Length; i++)
				{
					JdbcIndex index = indexes[i];
					// Only indexes that have no diff of their own are written, so none is dropped
					// or created twice.
					IndexDiff diff = getIndexDiffForName(tableDiff, index.name, drop);
					if (diff == null)
					{
						CharBuf s = new CharBuf();
						if (drop)
						{
							appendDropIndex(s, tableDiff.getDbTable(), index, false);
						}
						else
						{
							appendCreateIndex(s, tableDiff.getOurTable(), index, false);
						}
						string sql = s.ToString();
						print(@out, sql);
					}
				}
			}
		}

        public virtual void fixColumnsNonDirect(TableDiff tableDiff, 
        	PrintWriter @out)
        {
        }

		/// <summary>
		/// The fix script runs in this order: drop constraints, drop indexes, change or create
		/// tables, create indexes, create constraints, then restore the foreign keys removed for
		/// key changes. Drops come first so that no table or key change is blocked by a reference.
		/// </summary>
		public virtual void reportFixes(ArrayList diffList, PrintWriter @out)
		{
			for (var iter = diffList.iterator(); iter.hasNext(); )
			{
				TableDiff diff = (TableDiff)iter.next();
				ArrayList constrDiffs = diff.getConstraintDiffs();
				for (var it = constrDiffs.iterator(); it.hasNext(); )
				{
					ConstraintDiff constrDiff = (ConstraintDiff)it.next();
					// A constraint missing from the database has nothing to drop.
					if (constrDiff.drop() && !constrDiff.isMissingConstraint())
					{
						JdbcConstraint constr = constrDiff.getDbConstraint();
						if (constr == null)
							constr = constrDiff.getOurConstraint();
						CharBuf s = new CharBuf();
						appendRefDropConstraint(s, constr, true);
						string sql = s.ToString();
						print(@out, sql);
					}
				}
			}
			
			for (var iter = diffList.iterator(); iter.hasNext(); )
			{
				TableDiff diff = (TableDiff)iter.next();
				JdbcTable table = diff.getDbTable();

				ArrayList indexDiffs = diff.getIndexDiffs();

				for (var it = indexDiffs.iterator(); it.hasNext(); )
				{
					IndexDiff indexDiff = (IndexDiff)it.next();
					if (indexDiff.isExtraIndex() || indexDiff.isExtraCol() || indexDiff.isMissingCol() || indexDiff.isUniqueness())
					{
						JdbcIndex index = indexDiff.getDbIndex();
						CharBuf s = new CharBuf();
						// An index that exists only in the model has nothing to drop.
						if (index != null)
						{
							appendDropIndex(s, table, index, true);
							string sql = s.ToString();
							print(@out, sql);
						}
					}
				}
			}

			for (var iter = diffList.iterator(); iter.hasNext(); )
			{
				TableDiff diff = (TableDiff)iter.next();
				if (diff.isMissingTable())
				{
					generateCreateTable(diff.getOurTable(), null, @out, true);
				}
				else
				{
					fixCoulumns(diff, @out);
				}
			}

			for (var iter = diffList.iterator(); iter.hasNext(); )
			{
				TableDiff diff = (TableDiff)iter.next();
				JdbcTable table = diff.getOurTable();

				ArrayList indexDiffs = diff.getIndexDiffs();
				for (var it = indexDiffs.iterator(); it.hasNext(); )
				{
					IndexDiff indexDiff = (IndexDiff)it.next();
					if (indexDiff.isMissingIndex() || indexDiff.isExtraCol() || indexDiff.isMissingCol() || indexDiff.isUniqueness())
					{
						JdbcIndex index = indexDiff.getOurIndex();
						CharBuf s = new CharBuf();
						appendCreateIndex(s, table, index, false);
						string sql = s.ToString();
						print(@out, sql);
					}
				}
			}

			for (var iter = diffList.iterator(); iter.hasNext(); )
			{
				TableDiff diff = (TableDiff)iter.next();
				ArrayList constrDiffs = diff.getConstraintDiffs();
				for (var it = constrDiffs.iterator(); it.hasNext(); )
				{
					ConstraintDiff constrDiff = (ConstraintDiff)it.next();
                    if (constrDiff.isMissingConstraint() || constrDiff.isExtraCol() || constrDiff.isMissingCol() || constrDiff.isRecreate())
					{
						JdbcConstraint constr = constrDiff.getOurConstraint();
						CharBuf s = new CharBuf();
						appendRefConstraint(s, constr);
						string sql = s.ToString();
						print(@out, sql);
					}
				}
			}

			for (var iter = diffList.iterator(); iter.hasNext(); )
			{
				TableDiff diff = (TableDiff)iter.next();
				ArrayList pkDiffs = diff.getPkDiffs();
				for (var it = pkDiffs.iterator(); it.hasNext(); )
				{
					PKDiff pkDiff = (PKDiff)it.next();
					for (var cnt = pkDiff.getAddConstraintsRefs().iterator();
						cnt.hasNext();)
					{
						JdbcConstraint constr = (JdbcConstraint) cnt.next();
						CharBuf s = new CharBuf();
						appendRefConstraint(s, constr);
						string sql = s.ToString();
						print(@out, sql);
					}
				}
			}
		}

		public virtual bool checkSqlType(
			JdbcColumn ourCol, JdbcColumn dbCol)
		{
			// The second comparison alone gives the same result; the exact match only returns
			// earlier.
			return ourCol.sqlType.Equals (dbCol.sqlType) || ourCol.sqlType.Equals(
				dbCol.sqlType, System.StringComparison.OrdinalIgnoreCase);
		}
		
		/**
		 * Check that the JDBC types are the same.  If not then we need to invent our own logic 
		 * to determine if the types are the same.  We'll use the SQL types to then determine if
		 * the types are the same. It works out that the SQL types don't need to be a perfect match,
		 * they just need to be equivalent.
		 */
		public virtual bool checkType(
			JdbcColumn ourCol, JdbcColumn dbCol)
		{
			// Equal JDBC codes match. Otherwise a model type name that starts with the database
			// type name also matches, so "VARCHAR2" matches "VARCHAR".
			if (ourCol.jdbcType == dbCol.jdbcType)
				return true;
			System.Globalization.CultureInfo locale = System.Globalization.CultureInfo.CurrentCulture;
			string ourt = ourCol.sqlType.ToUpper(locale);
			string dbt = dbCol.sqlType.ToUpper(locale);
			if (ourt.StartsWith(dbt, System.StringComparison.Ordinal))
				return true;
			// The remaining matches are pairs that are treated as equivalent. The table is not
			// symmetric: INTEGER accepts NUMERIC, but NUMERIC does not accept INTEGER.
			switch (ourCol.jdbcType)
			{
                case -7: // BIT
                    switch (dbCol.jdbcType)
                    {
                        case -6: // TINYINT
                        case 5:  // SMALLINT
                            return true;
                        default:
                            return false;
                    }
                case -6: // TINYINT
                    switch (dbCol.jdbcType)
                    {
                        case -7: // BIT
                        case 5:  // SMALLINT
                            return true;
                        default:
                            return false;
                    }
                case 5: // SMALLINT
                    switch (dbCol.jdbcType)
                    {
                        case -7: // BIT
                        case -6: // TINYINT
                            return true;
                        default:
                            return false;
                    }
                case 4: // INTEGER
                    switch (dbCol.jdbcType)
                    {
                        case 2: // NUMERIC
                            return true;
                        default:
                            return false;
                    }
                case -5: // BIGINT
                    switch (dbCol.jdbcType)
                    {
                        case 2: // NUMERIC
                        case 3: // DECIMAL
                            return true;
                        default:
                            return false;
                    }
                case 6: // FLOAT
                    switch (dbCol.jdbcType)
                    {
                        case 8: // DOUBLE
                        case 7: // REAL
                            return true;
                        default:
                            return false;
                    }
                case 7: // REAL
                    switch (dbCol.jdbcType)
                    {
                        case 8: // DOUBLE
                        case 6: // FLOAT
                            return true;
                        default:
                            return false;
                    }
                case 8: // DOUBLE
                    switch (dbCol.jdbcType)
                    {
                        case 6: // FLOAT
                        case 7: // REAL
                            return true;
                        default:
                            return false;
                    }
                case 2: // NUMERIC
                    switch (dbCol.jdbcType)
                    {
                        case 3:  // DECIMAL
                        case -5: // BIGINT
                            return true;
                        default:
                            return false;
                    }
                case 3: // DECIMAL
                    switch (dbCol.jdbcType)
                    {
                        case 2: // NUMERIC
                            return true;
                        default:
                            return false;
                    }
                case 1: // CHAR
                    switch (dbCol.jdbcType)
                    {
                        case 12: // VARCHAR
                            return true;
                        default:
                            return false;
                    }
                case 12: // VARCHAR
                    switch (dbCol.jdbcType)
                    {
                        case 1: // CHAR
                            return true;
                        default:
                            return false;
                    }
                case -1: // LONGVARCHAR
                    switch (dbCol.jdbcType)
                    {
                        case 2005: // CLOB
                            return true;
                        default:
                            return false;
                    }
                case 91: // DATE
                    switch (dbCol.jdbcType)
                    {
                        case 93: // TIMESTAMP
                        case 92: // TIME
                            return true;
                        default:
                            return false;
                    }
                case 92: // TIME
                    switch (dbCol.jdbcType)
                    {
                        case 93: // TIMESTAMP
                        case 91: // DATE
                            return true;
                        default:
                            return false;
                    }
                case 93: // TIMESTAMP
                    switch (dbCol.jdbcType)
                    {
                        case 91: // DATE
                        case 92: // TIME
                            return true;
                        default:
                            return false;
                    }
                case -2: // BINARY
                    return dbCol.jdbcType == -2;
                case -3: // VARBINARY
                    return dbCol.jdbcType == -3;
                case -4: // LONGVARBINARY
                    return dbCol.jdbcType == 2004;
                case 2004: // BLOB
                    return dbCol.jdbcType == -4;
                case 2005: // CLOB
                    return dbCol.jdbcType == -1;
                case 0: // NULL
                    return dbCol.jdbcType == 0;
                case 1111: // OTHER
                    return dbCol.jdbcType == 1111;
                case 2001: // DISTINCT
                    return dbCol.jdbcType == 2001;
                case 2002: // STRUCT
                    return dbCol.jdbcType == 2002;
                case 2006: // REF
                    return dbCol.jdbcType == 2006;
                case 2000: // JAVA_OBJECT
                    return dbCol.jdbcType == 2000;
            }
			return false;
		}

		public virtual bool checkScale(
			JdbcColumn ourCol, JdbcColumn dbCol)
		{
			// The scale of date and time columns is never compared.
			switch (ourCol.jdbcType)
            {
				case 91: // DATE
				case 92: // TIME
				case 93: // TIMESTAMP
					return true;
				default:
					return ourCol.scale == dbCol.scale;
            }
		}

		public virtual bool checkNulls(
			JdbcColumn ourCol, JdbcColumn dbCol)
		{
            return ourCol.nulls == dbCol.nulls;
		}
		
		public virtual bool checkLenght(
			JdbcColumn ourCol, JdbcColumn dbCol)
		{
			// A model length of 0 means the length is not specified, so it matches any length in
			// the database.
			return ourCol.length == dbCol.length || ourCol.length == 0;
		}

		public virtual string getDefaultValueComment()
		{
			return "  " + comment("Please enter your own default value here.");
		}

		/// <summary>
		/// This value fills existing rows when a NOT NULL column is added. Non-numeric types get a
		/// single-space string.
		/// </summary>
		public virtual string getDefaultForType(JdbcColumn ourCol)
		{
			switch (ourCol.jdbcType)
			{
				case -7:    // BIT
				case -6:    // TINYINT
				case 5:     // SMALLINT
				case 4:     // INTEGER
				case -5:    // BIGINT
				case 6:     // FLOAT
				case 7:     // REAL
				case 8:     // DOUBLE
                case 2:     // NUMERIC
                case 3:     // DECIMAL
					return "0";

				case 1:     // CHAR
				case 12:    // VARCHAR
				case -1:    // LONGVARCHAR
				case 2005:  // CLOB
					return "' '";

				case 91:    // DATE
				case 92:    // TIME
				case 93:    // TIMESTAMP
					return "' '";

				case -2:    // BINARY
				case -3:    // VARBINARY
				case -4:    // LONGVARBINARY
				case 2004:  // BLOB
					return "' '";
                default:
                    return "' '";
			}
		}
		
		public virtual ColumnDiff getColumnDiffForName(
			TableDiff tableDiff, string name)
		{
			for (var iter = tableDiff.getColDiffs().iterator(); iter.hasNext(); )
			{
				ColumnDiff diff = (ColumnDiff)iter.next();
				JdbcColumn ourCol = diff.getOurCol();
				if (ourCol != null && ourCol.name.Equals(name, System.StringComparison.OrdinalIgnoreCase))
					return diff;
			}
			return null;
		}
		
		public virtual IndexDiff getIndexDiffForName(
			TableDiff tableDiff, string name, bool db)
		{
			for (var iter = tableDiff.getIndexDiffs().iterator(); iter.hasNext(); )
			{
				IndexDiff diff = (IndexDiff)iter.next();
				JdbcIndex index = null;
				if (db)
				{
					index = diff.getDbIndex();
				}
				else
				{
					index = diff.getOurIndex();
				}
				if (index != null && index.name.Equals(name, System.StringComparison.OrdinalIgnoreCase))
					return diff;
			}
			return null;
		}
		
		public virtual ConstraintDiff getConstraintDiffForName(
			TableDiff tableDiff, string name, bool db)
		{
			for (var iter = tableDiff.getConstraintDiffs().iterator(); iter.hasNext(); )
			{
				ConstraintDiff diff = (ConstraintDiff) iter.next();
				JdbcConstraint constraint = null;
				if (db)
				{
					constraint = diff.getDbConstraint();
				}
				else
				{
					constraint = diff.getOurConstraint();
				}
				if (constraint != null && constraint.name.Equals(name, System.StringComparison.OrdinalIgnoreCase))
					return diff;
			}
			return null;
		}

		public virtual void setAllTableAndViewNames(Connection con)
		{
			ResultSet tableRs = null;
			try	{
				tableRs = con.getMetaData().getTables(null, null, null, null);
				System.Globalization.CultureInfo locale = System.Globalization.CultureInfo.CurrentCulture;
				allTableList = new ArrayList();
				while (tableRs.next())
				{
					// Names are stored in uppercase so that getTempTableName can compare them
					// without regard to case.
					allTableList.add(tableRs.getString(3).Trim().ToUpper(locale));
				}
			} finally {
				if (tableRs != null) {
					try	{
						tableRs.close ();
					} catch (SQLException) {
					}
				}
			}
		}
		
		public virtual string getTempColumnName (JdbcTable table)
		{
			// The suffix starts at 'a'. On a clash the last 'a' is replaced with the next letter
			// and the scan starts again from the first column, so the name is unused when the loop
			// ends.
			char lastChar = 'a';
			CharBuf temp = new CharBuf("temp_column_" + lastChar);
			for (int i = 0; i < table.cols.Length; i++)
			{
				JdbcColumn c = table.cols[i];
				if (c.name.Equals(temp.ToString(), System.StringComparison.OrdinalIgnoreCase))
				{
					int lastIndex = temp.ToString().LastIndexOf(lastChar);
                    temp.replace(lastIndex, lastIndex + 1, ++lastChar);
					i = -1;
				}
			}
			return temp.ToString();
		}
		
		public virtual string getTempTableName(JdbcTable table, int lenght)
		{
            // The name is shortened first, so it fits before any suffix is tried.
            string name = "temp_" + table.name;
			if (lenght < name.Length)
				name = shrinkName(name, lenght);

			char lastChar = 'a';
            System.Globalization.CultureInfo
                locale = System.Globalization.CultureInfo.CurrentCulture;
			// Requires setAllTableAndViewNames to have run. With allTableList null this fails.
			while (allTableList.contains(name.ToUpper(locale)))
			{
				// The first clash adds "_a", so "temp_t" becomes "temp_t_a"; later clashes advance
				// that letter to b, c and so on.
				if (lastChar == 'a')
				{
					name = name + '_' + lastChar;
					lastChar++;
				}
				else
				{
					int lastIndex = name.LastIndexOf('_');
					CharBuf cbuf = new CharBuf(name);
                    cbuf.replace(lastIndex + 1, lastIndex + 2, ++lastChar);
					name = cbuf.ToString();
				}
				// A suffix can push the name over the limit, so the name is shortened again.
				if (lenght < name.Length)
					name = shrinkName(name, lenght);
			}
			// The chosen name is reserved, so a second call in the same run picks a different one.
			allTableList.add(name.ToUpper(locale));
			
			return name;
		}

		public virtual string shrinkName(string name, int maxlen)
		{
			int length = name.Length;
			if (length <= maxlen)
				return name;
			// Vowels after the first character are removed until the name is short enough. Any
			// rest is then cut, so "temp_orders" with a limit of 8 becomes "tmp_rdrs".
			int diference = length - maxlen;
			System.Text.StringBuilder buff = new System.Text.StringBuilder();
			buff.Append(name[0]);
			int i = 1;
			while (diference > 0 && i < length)
			{
				char j = name[i++];
                switch (j)
                {
                    case 'e':
                    case 'a':
                    case 'i':
                    case 'o':
                    case 'u':
						diference--;
						break;
					default:
						buff.Append (j);
						break;
				}
			}
			
			// The unscanned tail is appended only when enough vowels were removed; otherwise the
			// name is the first character plus its consonants.
			if (diference==0) {
				buff.Append (name.Substring(i));
			}

			// Hard cut, in case removing vowels was not enough.
			if (buff.Length>maxlen) {
				buff.Length=maxlen;
			}
			
			return buff.ToString();
		}

		public virtual string pad(int i)
		{
			char[] chr = new char[i];
			for (int x = 0; x < chr.Length; x++)
			{
				chr[x] = ' ';
			}
			return new string(chr);
		}

		public virtual bool useColumnIndexForGroupBy()
		{
			return false;
		}

		/// <summary>
		/// Get the type code to use for an aggregate function. 
		/// </summary>
		/// <param name="aggType">constant value indicating type of aggregate</param>
		/// <param name="currentTypeCode">type code of the class being aggregated</param>
		/// <returns>the type code necessary to select back the aggregate function</returns>
		public virtual int getAggregateTypeCode(int aggType, int currentTypeCode)
		{
            switch (aggType)
            {
                // Aggregate type 2 returns code 7 for integer types and for codes 14 and 15;
                // aggregate type 3 always returns code 13.
                case 2:
                    if (MDStaticUtils.isIntegerType(currentTypeCode))
                        return 7;
                    if (currentTypeCode == 14 || currentTypeCode == 15)
                        return 7;
                    return currentTypeCode;
                case 3:
                    return 13;
                case 4:
                case 5:
                    return currentTypeCode;
                // Aggregate type 1 widens signed integer types to code 5 and unsigned integer
                // types to code 45.
                case 1:
                    if (MDStaticUtils.isSignedIntegerType(currentTypeCode))
                        return 5;
                    if (MDStaticUtils.isUnsignedIntegerType(currentTypeCode))
                        return 45;
                    return currentTypeCode;
                default:
                    throw BindingSupportImpl.getInstance().@internal("Aggregate type '" + aggType + "' is not supported.");
            }
		}


		/// <summary>
		/// Should order columns be put in the group by clause?
		/// </summary>
		/// <returns>true if order cols should be put in the group by clause.</returns>
		public virtual bool putOrderColsInGroupBy()
		{
			return true;
		}

		/// <summary>
		/// Update the class metadata for a post insert key generator.
		/// </summary>
		/// <param name="cmd"></param>
		/// <param name="mappingResolver"></param>
		public virtual void updateClassForPostInsertKeyGen(ClassMetaData cmd, JdbcMappingResolver mappingResolver)
		{

		}
		
		public virtual bool useColAliasForAddedCols() 
		{
			return false;
		}
		
		public virtual bool isOracleStoreProcs()
		{
			return false;
		}
		
		public virtual java.lang.RuntimeException mapException(
			java.lang.Throwable cause, string message, bool isFatal)
		{
            return defaultMapException(cause, message, isFatal);
		}

		public static java.lang.RuntimeException defaultMapException(
			java.lang.Throwable cause, string message, bool isFatal)
		{
            com.valvirel.spi.BindingSupportIfc bs = BindingSupportImpl.getInstance();
            if (cause is SQLException)
            {
                SQLException sqlEx = (SQLException)cause;
                displaySQLException(sqlEx);
            }

            java.lang.RuntimeException ex;
            // The persistence layer's own exceptions pass through unchanged.
            if (bs.isOwnException(cause))
            {
                ex = (java.lang.RuntimeException)cause;
            }
            else if (bs.isError(cause))
            {
                // An out-of-memory error is wrapped. Any other Error is rethrown, not returned.
                if (bs.isOutOfMemoryError(cause))
                {
                    ex = bs.exception(cause.ToString(), cause);
                }
                else
                {
                    throw (java.lang.Error)cause;
                }
            }
            else if (isFatal)
            {
                // When no message is given, the cause's own text is used.
                ex = bs.fatalDatastore(message != null ? message : JdbcUtils.toString(cause), cause);
            }
            else
            {
                ex = bs.datastore(message != null ? message : JdbcUtils.toString(cause), cause);
            }

            return ex;
		}

		private static void displaySQLException(SQLException ex)
		{
		}

		public static java.lang.RuntimeException mapException(SqlDriver sqlDriver, java.lang.Throwable cause, string message)
		{
			// With no explicit isFatal argument, the exception is mapped as fatal.
			return mapException(sqlDriver, cause, message, true);
		}

		public static java.lang.RuntimeException mapException(SqlDriver sqlDriver, java.lang.Throwable cause, string message, bool isFatal)
		{
			java.lang.RuntimeException ex;
			// With no driver, the default mapping is used.
			if (sqlDriver != null)
			{
				ex = sqlDriver.mapException(cause, message, isFatal);
			}
			else
			{
				ex = defaultMapException(cause, message, isFatal);
			}
			return ex;
		}

		public virtual bool isHandleLockTimeout()
		{
			return false;
		}
		
		public virtual bool isHandleDuplicateKey() 
		{
			return false;
		}
		
		/**
		 * @return true if the given cause is a lock timeout
		 */
		public virtual bool isLockTimeout(java.lang.Throwable e)
		{
			return false;
		}
	
		/**
		 * @return true if the given cause is a duplicate key
		 */
		public virtual bool isDuplicateKey(java.lang.Throwable e)
		{
			return false;
		}

		/**
		 * Convert the given double value to the SQL representation of the double.
		 * @param x The value to convert
		 * @return The string representation of the SQL literal
		 */
		public virtual string toSqlLiteral (double d)
		{
			return doubleFormat.format(d);
		}
		
		/**
		 * Convert the given long value to the SQL representation of the long.
		 * @param x The value to convert
		 * @return The string representation of the SQL literal
		 */
		public virtual string toSqlLiteral (long l)
		{
			return l.ToString ();//This method accepts both short and int
		}
		
		/**
		 * Convert the given String value to the SQL representation of the String, also include quotes.  This is used in converting the DEFAULT_VALUE clause of a
		 * Column to its string representation.
		 * @param x The value to convert
		 * @return The string representation of the SQL literal
		 */
		public virtual string toSqlLiteral (string s)
		{
			// Embedded single quotes are doubled. A null string gives "''", the same as an empty
			// string.
			return '\'' + (s != null ? s.Replace("'", "''") : s) + '\'';
		}
		
		/**
		 * Convert the given boolean  value to the SQL representation of the boolean.
		 * @param x The value to convert
		 * @return The string representation of the SQL literal
		 */
		public virtual string toSqlLiteral (bool b)
		{
			return !b?"FALSE":"TRUE";
		}
		
		public virtual bool isParallelFetchingSupported ()
		{
			return false;
		}

		public virtual string createDatabase(string url, Properties p,
			Driver drv, PrintWriter @out)
		{
			throw BindingSupportImpl.getInstance().invalidOperation(
				"Creation of database not supported with this driver/backend.");
		}
		
		public new virtual object MemberwiseClone()
		{
			// The runtime's clone hook runs before the shallow copy is made.
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}
		
		public override string ToString()
		{
			return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
		}

        // ==========================================================================
        // Fields
        
        /// <summary>
        /// Char to show parameters in query logging.
        /// </summary>
        public static readonly char[] DEFAULT_PARAM_CHARS =
            {'?'};

        /// <summary>
        /// Ordered list of jdbc types for which these driver class defines
        /// JdbcTypeMapping
        /// </summary>
        public static readonly int[] JDBC_TYPES = {
            -7,     // BIT
            -6,     // TINYINT
            5,      // SMALLINT
            4,      // INTEGER
            -5,     // BIGINT
            6,      // FLOAT
            7,      // REAL
            8,      // DOUBLE
            2,      // NUMERIC
            3,      // DECIMAL
            -2,     // BINARY
            -3,     // VARBINARY
            1,      // CHAR
            12,     // VARCHAR
            -1,     // LONGVARCHAR
            91,     // DATE
            92,     // TIME
            93,     // TIMESTAMP
            16,     // BOOLEAN
            2004,   // BLOB
            2005    // CLOB
        };

        public BytesConverter.Factory bytesConverterFactory = new BytesConverter.Factory();

        public NullBytesAsBinaryConverter.Factory nullBytesAsBinaryConverterFactory =
            new NullBytesAsBinaryConverter.Factory();

		/// <summary>
		/// Column comments in CREATE TABLE start this many characters after the start of the column
		/// definition.
		/// </summary>
		public const int COMMENT_COL = 40;

		// Statics ------------------------------------------------------------------------

		// Used by getSelectForUpdate().
		private static char[] FOR_UPDATE = {
		                                       'F', 'O', 'R', ' ', 'U', 'P', 'D',
		                                       'A', 'T', 'E'
		                                   };

		/// <summary>
		/// Uppercase names of every table and view, filled by setAllTableAndViewNames during a
		/// schema check and reset to null when the check ends.
		/// </summary>
		private ArrayList allTableList;
        /// <summary>
        /// Formatter for converting doubles to strings. Use this instead of
        /// toString to be independent of locale.
        /// </summary>
		public static java.text.DecimalFormat doubleFormat;
    }
}
