/*
 * Ant task and command-line tool that can drop existing tables, generate the JDBC schema and
 * validate the database. Setters map task attributes onto fields, and string flags are parsed by
 * isTrue. execute first runs base.execute and returns silently unless the storage manager factory
 * is JDBC-based. It then drops, generates and validates in that order on one borrowed storage
 * manager, and hands the manager back at the end.
 */
namespace com.valvirel.core.jdo.tools.ant {
    using System;
    using System.IO;

    public partial class CreateJdbcSchemaTask : JdoTaskBase
    {
        public Boolean droptables;
        public Boolean validate;
        public Boolean comments;
        /// <summary>
        /// Usage text; the option names match the setter-backed task attributes.
        /// </summary>
        private const String HELP = "Usage: java com.valvirel.core.jdo.tools.ant.CreateJdbcSchemaTask\n       [-out <name of file for SQL script, default valvirel.sql>]\n       [-droptables <true | false>]\n       [-createtables <true | false>]\n\n       [-validate <true | false>]\n\n       [-comments <true | false>]\n\n       [-project <name of project file, default valvirel.properties>]\nWARNING: The droptables option will drop all tables with the same\n         names (case insensitive) as tables in the generated schema!\n\nThis Class can also be used as an Ant task. The command line arguments\nhave the same names and functions as the task attributes.\n";
        public String outName;
        public Boolean direct;
        private String logEvents;
        private String outputDir;
        private String completeName;
        private void initializeDefaults() {
            droptables = false;
            comments = true;
        }

        public virtual void setOut(String @out)
        {
            this.outName = @out;
        }

        public virtual String getOutputName()
        {
            return this.completeName;
        }

        public virtual void setOutputdir(String dir)
        {
            this.outputDir = dir;
        }

        public virtual void setDestdir(String destDir)
        {
            this.setOutputdir(destDir);
        }

        private String getFileName(com.valvirel.core.jdbc.sql.SqlDriver sqlDriver)
        {
            if ((this.outName == null)) {
                // When no output name was set, this builds Schema_Creation_<driver
                // name>_<timestamp>.sql using the yyyy-MM-dd_HH-mm-ss pattern. The name is stored
                // in outName, so later calls return the same name.
                java.text.SimpleDateFormat dateFormat = new java.text.SimpleDateFormat("yyyy-MM-dd_HH-mm-ss");
                this.outName = (((("Schema_Creation_" + sqlDriver.getName()) + "_") + dateFormat.format(new java.util.Date())) + ".sql");
            }

            return this.outName;
        }

        public virtual void setCreatetables(String direct)
        {
            this.setDirect(direct);
        }

        public virtual void setDirect(String s)
        {
            this.direct = isTrue(s);
        }

        private static Boolean isTrue(String s)
        {
            // Only the exact, case-sensitive strings "*" and "true" count as true; "TRUE", "yes"
            // or null all give false.
            return ((("*".Equals(s) || "true".Equals(s))) ? true : false);
        }

        public virtual void setDroptables(String s)
        {
            this.droptables = isTrue(s);
        }

        public virtual void setValidate(String s)
        {
            this.validate = isTrue(s);
        }

        public virtual void setLogEvents(String logEvents)
        {
            this.logEvents = logEvents;
        }

        public virtual void setComments(Boolean comments)
        {
            this.comments = comments;
        }

        public override void execute()
        {
            base.execute();
            // Without a JDBC storage manager factory there is nothing to drop or generate, so the
            // task ends without an error.
            if (!(this.innermostSmf is com.valvirel.core.jdbc.JdbcStorageManagerFactory)) {
                return;
            }

            this.pes.setLogEvents(this.logEvents);
            com.valvirel.core.jdbc.JdbcStorageManager sm = (com.valvirel.core.jdbc.JdbcStorageManager)this.innermostSmf.getStorageManager();
            // The order matters: dropping comes first, then generation, then validation of the
            // result.
            if (this.droptables) {
                this.dropAllTables(sm);
            }

            this.generateDatabase(sm, this.direct, (com.valvirel.core.jdbc.JdbcStorageManagerFactory)this.innermostSmf);
            if (this.validate) {
                this.validateDatabase(sm);
            }

            this.innermostSmf.returnStorageManager(sm);
        }

        private void dropAllTables(com.valvirel.core.jdbc.JdbcStorageManager sm)
        {
            com.valvirel.core.jdbc.JdbcConnectionSource src = sm.getJdbcConnectionSource();
            OpenAccess.RT.sql.Connection con = null;
            try {
                this.logInfo((("Dropping tables in schema on " + src.getURL())));
				con = src.getConnection(false, true);
                // Maps lower-cased names to the names as the database stores them. The lookup
                // below lowers each metadata table name, so matching ignores case while the drop
                // uses the database's own spelling. Database tables that are absent from the
                // metadata are left alone.
                java.util.HashMap tablesMapToLower = sm.getDatabaseTableNames(con);
                java.util.ArrayList tableList = sm.getJdbcMetaData().getTables();
                for (Int32 i = 0; i < tableList.size(); i++) {
                    com.valvirel.core.jdbc.metadata.JdbcTable table = (com.valvirel.core.jdbc.metadata.JdbcTable)tableList.get(i);
                    String tableToDrop = (String)tablesMapToLower.get(table.name.ToLower());
                    if ((tableToDrop != null)) {
                        sm.getSqlDriver().dropTable(con, tableToDrop);
                    }
                }

                // The finally block still runs after this return and hands the connection back.
                return;
            } catch (OpenAccess.RT.sql.SQLException x) {
                // SQL errors are rethrown as a build error whose message is the exception's class
                // name followed by its message.
                this.throwBuildException(((com.ms.vjsharp.lang.ObjectImpl.getClass(x).getName() + ": ") + x.getMessage()), x);
            } finally {
					// Errors while returning the connection are swallowed, so they do not replace
					// the outcome of the try block.
					if (con != null) {
						try {
							src.returnConnection(con);
						} catch (OpenAccess.RT.sql.SQLException) {
						}
					}
				}
        }

        private void assureDir(String d)
        {
            java.io.File f = new java.io.File(d);
            // A path that exists as a file is an error. A missing path is created with mkdir,
            // which creates only the last directory, so a missing parent makes it fail.
            if (f.exists()) {
                if (!f.isDirectory()) {
                    throw new java.io.IOException(((("The path \'" + d) + "\' is not a directory.")));
                }
            } else if (!f.mkdir()) {
                throw new java.io.IOException(((("Unable to generate directory \'" + d) + "\'.")));
            }
        }

        public CreateJdbcSchemaTask() {
            initializeDefaults();
            // Logged events default to errors; setLogEvents overrides this value before execute
            // passes it on.
            this.logEvents = "errors";
        }
    }
}
