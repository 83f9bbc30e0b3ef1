namespace com.valvirel.core.jdo.tools.ant {
    using System;

    public partial class CreateJdbcSchemaTask
    {
        /// <summary>
        /// Write the DDL for all tables of the model to the output file and, with direct, run it
        /// against the database.
        /// </summary>
        private void generateDatabase(com.valvirel.core.jdbc.JdbcStorageManager sm, Boolean direct, com.valvirel.core.jdbc.JdbcStorageManagerFactory smf)
        {
            com.valvirel.core.jdbc.sql.SqlDriver sqlDriver = sm.getSqlDriver();
            java.util.ArrayList tables = sm.getJdbcMetaData().getTables();
            java.io.File file = this.getOutputFile(sqlDriver);
            // The writer is opened before the try. If the connection or the DDL fails, the finally
            // still closes it, and whatever was written so far stays in the file.
            java.io.PrintWriter @out = new java.io.PrintWriter(new java.io.FileWriter(file));
            com.valvirel.core.jdbc.JdbcConnectionSource src = null;
            OpenAccess.RT.sql.Connection con = null;
            try {
                // Without direct, con stays null and generateDDL gets no connection.
                if (direct) {
                    src = sm.getJdbcConnectionSource();
                    this.logInfo(("Creating schema on " + src.getURL()));
                    con = src.getConnection(false, true);
                }
                sqlDriver.generateDDL(tables, con, @out, this.comments);
                @out.flush();
                // completeName was set by getOutputFile above.
                this.logInfo(("Schema script written to " + this.completeName));
            } finally {
                @out.close();
                if (con != null) {
                    try {
                        // Failures in returning the connection are swallowed, so they cannot
                        // replace an exception thrown in the try.
                        src.returnConnection(con);
                    } catch (OpenAccess.RT.sql.SQLException) {
                    }
                }
            }
        }

        /// <summary>
        /// The script file: outName in the output directory. Its full path is kept for
        /// getOutputName.
        /// </summary>
        private java.io.File getOutputFile(com.valvirel.core.jdbc.sql.SqlDriver sqlDriver)
        {
            String name = this.getFileName(sqlDriver);
            java.io.File file;
            // Without an output directory the name is taken relative to the working directory.
            if (this.outputDir != null) {
                this.assureDir(this.outputDir);
                file = new java.io.File(this.outputDir, name);
            } else {
                file = new java.io.File(name);
            }
            // This is kept as a side effect; the log messages of generateDatabase rely on it.
            this.completeName = file.getAbsolutePath();
            return file;
        }

        /// <summary>
        /// Check the tables in the database against the model. The differences are reported
        /// and fail the task.
        /// </summary>
        private void validateDatabase(com.valvirel.core.jdbc.JdbcStorageManager sm)
        {
            com.valvirel.core.jdbc.sql.SqlDriver sqlDriver = sm.getSqlDriver();
            com.valvirel.core.jdbc.JdbcConnectionSource src = sm.getJdbcConnectionSource();
            java.io.StringWriter errors = new java.io.StringWriter();
            java.io.StringWriter fix = new java.io.StringWriter();
            // When checkDDL throws, the exception leaves the method after the finally, so ok is
            // always set when it is read below.
            bool ok;
            OpenAccess.RT.sql.Connection con = null;
            try {
                this.logInfo(("Validating schema on " + src.getURL()));
                con = src.getConnection(false, false);
                java.io.PrintWriter epw = new java.io.PrintWriter(errors);
                java.io.PrintWriter fpw = new java.io.PrintWriter(fix);
                ok = sqlDriver.checkDDL(sm.getJdbcMetaData().getTables(), con, epw, fpw, new com.valvirel.core.jdbc.sql.diff.ControlParams());
                epw.flush();
                fpw.flush();
            } finally {
                if (con != null) {
                    try {
                        src.returnConnection(con);
                    } catch (OpenAccess.RT.sql.SQLException) {
                    }
                }
            }
            // Only the error text is reported. A mismatch throws a build exception, which fails
            // the task.
            if (ok) {
                this.logInfo("Schema is valid");
            } else {
                this.logError(errors.ToString());
                this.throwBuildException("Schema does not match the model", null);
            }
        }
    }
}
