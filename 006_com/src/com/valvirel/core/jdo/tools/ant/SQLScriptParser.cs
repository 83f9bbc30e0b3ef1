namespace com.valvirel.core.jdo.tools.ant {
    using System;
    using System.Text;

    /// <summary>
    /// Splits an SQL script as the SqlDrivers write it into its statements. A statement ends
    /// with a ';' at the end of a line or before a line that holds only "go" (the SQL Server
    /// batch separator). A ';' inside a quoted string or a quoted name does not end it.
    /// </summary>
    public class SQLScriptParser
    {
        public SQLScriptParser()
        {
        }

        /// <summary>
        /// Return the statements of script as SQLScriptParts, in order. With dropComments the
        /// lines starting with "--" are left out, and a statement of nothing but comments is
        /// dropped.
        /// </summary>
        public virtual java.util.ArrayList parse(String script, bool dropComments)
        {
            java.util.ArrayList parts = new java.util.ArrayList();
            StringBuilder sql = new StringBuilder();
            char quote = '\0';
            String[] lines = script.Replace("\r\n", "\n").Split('\n');
            for (int i = 0; i < lines.Length; i++) {
                String line = lines[i];
                String trimmed = line.Trim();
                if (quote == '\0') {
                    if (trimmed.Equals("go", StringComparison.OrdinalIgnoreCase)) {
                        add(parts, sql);
                        continue;
                    }
                    if (dropComments && trimmed.StartsWith("--")) {
                        continue;
                    }
                }
                bool end = false;
                for (int j = 0; j < line.Length; j++) {
                    char c = line[j];
                    if (quote != '\0') {
                        if (c == quote) {
                            quote = '\0';
                        }
                    } else if (c == '\'' || c == '"' || c == '`') {
                        quote = c;
                    } else if (c == '-' && j + 1 < line.Length && line[j + 1] == '-') {
                        // the rest of the line is a comment
                        if (!dropComments) {
                            sql.Append(line.Substring(j));
                        }
                        break;
                    } else if (c == ';' && line.Substring(j + 1).Trim().Length == 0) {
                        end = true;
                        break;
                    }
                    sql.Append(c);
                }
                if (end) {
                    add(parts, sql);
                } else {
                    sql.Append('\n');
                }
            }
            add(parts, sql);
            return parts;
        }

        private static void add(java.util.ArrayList parts, StringBuilder sql)
        {
            String s = sql.ToString().Trim();
            sql.Length = 0;
            if (s.Length > 0) {
                parts.add(new SQLScriptPart(s));
            }
        }

        /// <summary>
        /// One statement of a script.
        /// </summary>
        public class SQLScriptPart
        {
            private readonly String sql;

            public SQLScriptPart(String sql)
            {
                this.sql = sql;
            }

            public virtual String getSql()
            {
                return sql;
            }

            public override String ToString()
            {
                return sql;
            }
        }
    }
}
