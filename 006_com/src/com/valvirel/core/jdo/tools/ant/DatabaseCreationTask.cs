/*
 * Ant task that collects connection and output settings through its setters and, when executed,
 * calls createDatabase. It opts out of the base connection pool. prepareDriver builds its SQL
 * driver from the project configuration, and runScript runs SQL scripts one statement at a time.
 */
namespace com.valvirel.core.jdo.tools.ant {
    using System;
    using System.IO;

    public partial class DatabaseCreationTask : JdoTaskBase
    {
        private String outPutdir;
        private Boolean direct;
        public String outName;
        private String completePath;
        /// <summary>
        /// Read through alreadyExisted; it starts out false.
        /// </summary>
        private Boolean alreadyExists;
        private Boolean checkOnly;
        private String dbname;
        private Boolean integSec;
        private String servername;
        private String username;
        private String password;
        private String @params;
        private com.valvirel.core.common.config.ConfigInfo config;
        private com.valvirel.core.jdbc.JdbcConfig jdbcConfig;
        private OpenAccess.RT.sql.Driver jdbcDriver;
        private com.valvirel.core.jdbc.sql.SqlDriver sqlDriver;
        private void initializeDefaults() {
            direct = false;
            alreadyExists = false;
            checkOnly = false;
        }

        /// <summary>
        /// This and setOutPutdir write the same field, so whichever is called last wins.
        /// </summary>
        public virtual void setOutputdir(String dir)
        {
            this.outPutdir = dir;
        }

        public virtual void setOut(String o)
        {
            this.outName = o;
        }

        public virtual String getOutputName()
        {
            return this.completePath;
        }

        public virtual void setDirect(Boolean direct)
        {
            this.direct = direct;
        }

        public virtual void setOutPutdir(String outPutdir)
        {
            this.outPutdir = outPutdir;
        }

        public virtual void setDatabaseName(String n)
        {
            this.dbname = n;
        }

        public virtual Boolean alreadyExisted()
        {
            return this.alreadyExists;
        }

        public virtual void setCheckOnly(Boolean co)
        {
            this.checkOnly = co;
        }

        public virtual void setUser(String u)
        {
            this.username = u;
        }

        public virtual void setPassword(String p)
        {
            this.password = p;
        }

        public virtual void setIntegratedSecurity(Boolean isec)
        {
            this.integSec = isec;
        }

        public virtual void setParameters(String p)
        {
            this.@params = p;
        }

        public virtual void setServername(String p)
        {
            this.servername = p;
        }

        public override Boolean isCreateConnectionPool()
        {
            // Always answers false to the base task's connection-pool check.
            Boolean _tmp18 = false;
            return _tmp18;
        }

        public override void execute()
        {
            this.createDatabase();
        }

        private String getFileName(com.valvirel.core.jdbc.sql.SqlDriver sqlDriver)
        {
            // When no output name was set, this builds Database_Creation_<driver
            // name>_<timestamp>.sql and caches it in outName for later calls.
            if ((this.outName == null)) {
                java.text.SimpleDateFormat dateFormat = new java.text.SimpleDateFormat("yyyy-MM-dd_HH-mm-ss");
                this.outName = (((("Database_Creation_" + sqlDriver.getName()) + "_") + dateFormat.format(new java.util.Date())) + ".sql");
            }

            return this.outName;
        }

        private void assureDir(String d)
        {
            java.io.File f = new java.io.File(d);
            if (f.exists()) {
                if (!f.isDirectory()) {
                    throw new java.io.IOException(((("The path \'" + d) + "\' is not a directory.")));
                }
            } else if (!f.mkdir()) {
                throw new java.io.IOException(((("Unable to generate directory \'" + d) + "\'.")));
            }
        }

        private void prepareDriver()
        {
            // Each step consumes the one before it. configProperties becomes a ConfigInfo, that
            // becomes a JdbcConfig, its driver name yields the JDBC driver, and that together with
            // the configured db yields the SqlDriver. Call this before anything reads sqlDriver.
            com.valvirel.core.common.config.ConfigParser parser = this.getConfigParser();
            this.config = parser.parse(this.configProperties);
            this.jdbcConfig = new com.valvirel.core.jdbc.JdbcConfigParser().parse(this.config);
            this.jdbcDriver = com.valvirel.core.jdbc.sql.SqlDriver.createJdbcDriver(this.jdbcConfig.baseConfig.drivername, null);
            this.sqlDriver = com.valvirel.core.jdbc.sql.SqlDriver.createSqlDriver(this.jdbcConfig.db, this.jdbcDriver);
        }

        public virtual void runScript(OpenAccess.RT.sql.Connection con, String script)
        {
            // Pending work on a manual-commit connection is rolled back and autocommit is turned
            // on, so each script statement is committed on its own.
            if (!con.getAutoCommit()) {
                con.rollback();
                con.setAutoCommit(true);
            }

            SQLScriptParser parser = new SQLScriptParser();
            // Splits the script into parts; each part is logged and then executed on its own
            // statement.
            java.util.ArrayList parts = parser.parse(script, true);
            java.util.Iterator iterator = parts.iterator();
            while (iterator.hasNext()) {
                SQLScriptParser.SQLScriptPart part = (SQLScriptParser.SQLScriptPart)iterator.next();
                this.logInfo((("Executing: " + part.getSql())));
                OpenAccess.RT.sql.Statement stmt = null;
                try {
                    stmt = con.createStatement();
                    // A failing statement propagates out of runScript and the remaining parts are
                    // not run; parts already executed stay committed.
                    stmt.execute(part.getSql());
                } finally {
						// Close failures are ignored, so they do not replace an exception thrown
						// by execute.
						if (stmt != null) {
							try {
								stmt.close();
							} catch (OpenAccess.RT.sql.SQLException) {
							}
						}
				}
            }
        }

        public DatabaseCreationTask() {
            initializeDefaults();
        }
    }
}
