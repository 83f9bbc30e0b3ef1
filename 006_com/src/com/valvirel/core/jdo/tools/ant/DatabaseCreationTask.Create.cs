namespace com.valvirel.core.jdo.tools.ant {
    using System;

    public partial class DatabaseCreationTask
    {
        /// <summary>
        /// Create the database the configuration points at, unless it exists. The database
        /// name, server, user, password and parameters given to the task replace those of the
        /// connection URL. The CREATE DATABASE script comes from the SqlDriver; it is written to
        /// the output file and, with direct, run on the server. checkOnly only finds out whether
        /// the database exists.
        /// </summary>
        private void createDatabase()
        {
            this.prepareDriver();
            String url = this.config.url;
            if (this.dbname != null) {
                url = setUrlPart(url, "Database", this.dbname);
            }
            if (this.servername != null) {
                url = setUrlPart(url, "Server", this.servername);
            }
            if (this.integSec) {
                url = setUrlPart(url, "Integrated Security", "true");
            }
            if (this.@params != null && this.@params.Length > 0) {
                url = url.TrimEnd(';') + ";" + this.@params;
            }
            java.util.Properties p = new java.util.Properties();
            String user = this.username != null ? this.username : this.config.username;
            String password = this.password != null ? this.password : this.config.password;
            if (user != null) {
                p.put("user", user);
            }
            if (password != null) {
                p.put("password", password);
            }

            this.alreadyExists = this.databaseExists(url, p);
            if (this.alreadyExists) {
                this.logInfo("The database already exists");
                return;
            }
            if (this.checkOnly) {
                return;
            }

            java.io.StringWriter sw = new java.io.StringWriter();
            java.io.PrintWriter pw = new java.io.PrintWriter(sw);
            String serverUrl = this.sqlDriver.createDatabase(url, p, this.jdbcDriver, pw);
            pw.flush();
            String script = sw.ToString();

            String name = this.getFileName(this.sqlDriver);
            java.io.File file;
            if (this.outPutdir != null) {
                this.assureDir(this.outPutdir);
                file = new java.io.File(this.outPutdir, name);
            } else {
                file = new java.io.File(name);
            }
            this.completePath = file.getAbsolutePath();
            java.io.PrintWriter @out = new java.io.PrintWriter(new java.io.FileWriter(file));
            try {
                @out.println(script);
            } finally {
                @out.close();
            }
            this.logInfo(("Database creation script written to " + this.completePath));

            if (this.direct) {
                OpenAccess.RT.sql.Connection con = this.jdbcDriver.connect(serverUrl, p);
                try {
                    this.runScript(con, script);
                } finally {
                    con.close();
                }
                this.logInfo("Database created");
            }
        }

        /// <summary>
        /// Connect to url: true if that works, false if the driver reports that the database
        /// does not exist. Any other failure is thrown.
        /// </summary>
        private Boolean databaseExists(String url, java.util.Properties p)
        {
            OpenAccess.RT.sql.Connection con;
            try {
                con = this.jdbcDriver.connect(url, p);
            } catch (System.Exception x) {
                java.lang.Throwable t = x as java.lang.Throwable;
                if (t == null) {
                    throw;
                }
                java.lang.RuntimeException e = this.sqlDriver.mapException(t, null, false);
                if (e is OpenAccess.Exceptions.DatabaseNotFoundException) {
                    return false;
                }
                throw e;
            }
            try {
                con.close();
            } catch (OpenAccess.RT.sql.SQLException) {
            }
            return true;
        }

        /// <summary>
        /// Replace the value of key in a connection string of key=value pairs (keys compared
        /// without regard to case), or add the pair.
        /// </summary>
        private static String setUrlPart(String url, String key, String value)
        {
            String[] parts = url.Split(';');
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            bool found = false;
            for (int i = 0; i < parts.Length; i++) {
                String part = parts[i];
                if (part.Trim().Length == 0) {
                    continue;
                }
                int eq = part.IndexOf('=');
                if (eq > 0 && part.Substring(0, eq).Trim().Equals(key, StringComparison.OrdinalIgnoreCase)) {
                    part = key + "=" + value;
                    found = true;
                }
                sb.Append(part).Append(';');
            }
            if (!found) {
                sb.Append(key).Append('=').Append(value).Append(';');
            }
            return sb.ToString();
        }
    }
}
