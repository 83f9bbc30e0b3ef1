/*
 * Merges the single '.vm' template in a directory with a value map, first expanding '$' references
 * inside string values from a types.properties file. templateMerge finds the template file and
 * loads or reuses the properties cached in extraMapping. It then copies the caller's entries into
 * a new map, with string values rewritten by replace, and passes that map to Template.merge
 * through a writer over the output stream. Because the properties sit in a static field, the first
 * lookup decides their contents until Reset is called.
 */
using System;
using System.Text;
using OpenAccess;
using java.io;
using java.util;
using vjsharp = com.ms.vjsharp.lang;
using vjcor = com.ms.vjsharp.cor;

namespace OpenAccess.Sdk.Template {
    public partial class TemplateUtils {
        /// <summary>
        /// Shared by every caller; null means the properties have not been loaded yet.
        /// </summary>
        private static Properties extraMapping;
        private TemplateUtils() {
        }
        /// <summary>
        /// Makes the next getExtraMapping call read types.properties again.
        /// </summary>
        public static void Reset() {
            extraMapping = null;
        }
        /// <summary>
        /// The cache is filled on the first call only. Later calls ignore templateDir and return
        /// the same Properties, even when that first call had no directory or the file failed to
        /// load.
        /// </summary>
        public static Properties getExtraMapping(string templateDir) {
            if (extraMapping == null) {
                extraMapping = new Properties();
                // The empty Properties is already cached, so it stays in use after this early
                // return.
                if (templateDir == null) {
                    global::System.Console.Out.WriteLine("Error: no template dir specified");
                    return extraMapping;
                }
                // Uses the nearest enclosing "cs" or "vb" folder, e.g. "x/cs/entity" gives
                // "x/cs/templates/types.properties". If neither occurs, the template dir itself
                // is used.
                string baseDir = TemplateUtils.getLanguageDir(templateDir);
                try {
                    FileInputStream input = new FileInputStream(new StringBuilder().Append(baseDir).Append("/templates/types.properties").ToString());
                    try {
                        // Loads into the cached object in place; the finally closes the stream
                        // whether or not load succeeds.
                        extraMapping.load(input);
                    }
                    finally {
                        input.close();
                    }
                }
                catch (IOException) {
                    // A missing or unreadable file only prints a message; merging goes on with an
                    // empty or partly loaded mapping.
                    global::System.Console.Out.WriteLine(new StringBuilder().Append(new StringBuilder().Append("Error: extra mapping not found ").Append(baseDir).ToString()).Append("/templates/types.properties").ToString());
                }
            }
            return extraMapping;
        }
        /// <summary>
        /// Checks templateDir itself first, then climbs through its parents, comparing names
        /// exactly, so 'CS' does not match. Returns templateDir unchanged when the root is reached
        /// with no match.
        /// </summary>
        private static string getLanguageDir(string templateDir) {
            File dir = new File(templateDir);
            while (dir != null) {
                string name = dir.getName();
                if (vjsharp.StringImpl.equals(name, "cs") || vjsharp.StringImpl.equals(name, "vb")) {
                    return dir.getPath();
                }
                string parent = dir.getParent();
                dir = parent == null ? null : new File(parent);
            }
            return templateDir;
        }
        [vjcor.JavaThrownExceptions("1;java/lang/Exception;")]
        public static string templateMerge(string templateDir, string templateDescr, Map data) {
            ByteArrayOutputStream outputStream = new ByteArrayOutputStream();
            TemplateUtils.templateMerge(templateDir, templateDescr, data, outputStream);
            string ret = vjsharp.StringImpl.createString(outputStream.toByteArray());
            return ret;
        }
        [vjcor.JavaThrownExceptions("1;java/lang/Exception;")]
        public static void templateMerge(string templateDir, string templateDescr, Map data, OutputStream outputStream) {
            // Throws unless templateDir holds exactly one '.vm' file.
            string templateFile = TemplateUtils.getTemplateFile(templateDir, templateDescr);
            // Adds a "null" key to the caller's own map before the entries are copied.
            data.put("null", null);
            Template template = new Template(new StringBuilder().Append(new StringBuilder().Append(templateDir).Append("/").ToString()).Append(templateFile).ToString());
            Properties extraMapping = TemplateUtils.getExtraMapping(templateDir);
            Map targetData = new HashMap();
            // Keys are copied as they are; values pass through replace, which changes only strings
            // that contain '$'.
            Iterator pairs = data.entrySet().iterator();
            while (pairs.hasNext()) {
                Map.Entry entry = (Map.Entry)pairs.next();
                targetData.put(entry.getKey(), TemplateUtils.replace(entry.getValue(), extraMapping));
            }
            BufferedWriter writer = null;
            try {
                // The writer wraps outputStream, so closing it in finally also closes the caller's
                // stream.
                writer = new BufferedWriter(new OutputStreamWriter(outputStream));
                if (template != null) {
                    template.merge(targetData, writer);
                }
                writer.flush();
            }
            finally {
                try {
                    writer.close();
                }
                catch (IOException) {
                }
            }
        }
        /// <summary>
        /// Rewrites each '$name' or '$(name)' in a string with the property of that name, using the
        /// same delimiter set as Template. Example: with T=int, "List&lt;$(T)&gt;" becomes
        /// "List&lt;int&gt;"; for '$my_T', "my" is looked up and "_T" is kept. A missing property
        /// throws, and a '{' after '$' is taken as the key "{".
        /// </summary>
        private static object replace(object val, Properties extraMapping) {
            if (val == null || !(val is string) || vjsharp.StringImpl.indexOf((string)val, "$") == -1) {
                return val;
            }
            StringTokenizer parser = new StringTokenizer((string)val, "#$(){} \t\n\r\u000C;.,&|![]<>_", true);
            StringBuilder buffer = new StringBuilder();
            while (parser.hasMoreTokens()) {
                string tok = parser.nextToken();
                if (vjsharp.StringImpl.equals(tok, "$")) {
                    bool markersMissing = false;
                    if (!parser.hasMoreTokens()) {
                        throw new java.lang.RuntimeException("internal error; unexpected end");
                    }
                    tok = parser.nextToken();
                    if (vjsharp.StringImpl.equals(tok, "(")) {
                        markersMissing = true;
                        if (!parser.hasMoreTokens()) {
                            throw new java.lang.RuntimeException("internal error; unexpected end");
                        }
                        tok = parser.nextToken();
                    }
                    string mapTo = extraMapping.getProperty(tok);
                    if (mapTo == null) {
                        throw new java.lang.RuntimeException(new StringBuilder().Append("no mapping found for: ").Append(tok).ToString());
                    }
                    buffer.Append(mapTo);
                    // In the bracket form the very next token must be ')'; no blanks are skipped.
                    if (markersMissing) {
                        if (!parser.hasMoreTokens()) {
                            throw new java.lang.RuntimeException("internal error; unexpected end");
                        }
                        tok = parser.nextToken();
                        if (!vjsharp.StringImpl.equals(tok, ")")) {
                            throw new java.lang.RuntimeException("internal error; missing closing bracket");
                        }
                    }
                    continue;
                }
                buffer.Append(tok);
            }
            return buffer.ToString();
        }
        [vjcor.JavaThrownExceptions("1;java/lang/Exception;")]
        private static string getTemplateFile(string templateDir, string templateDescr) {
            File dir = new File(templateDir);
            string[] files = dir.list(new TemplateUtils.TemplateFileFilter());
            if (files == null || files.Length == 0) {
                throw new java.lang.Exception(new StringBuilder().Append(new StringBuilder().Append(new StringBuilder().Append("No \'.vm\' files found in \'").Append(dir.getAbsolutePath()).ToString()).Append("\' for:\n").ToString()).Append(templateDescr).ToString());
            }
            string file;
            // Two or more '.vm' files are also an error, since nothing chooses between them.
            if (files.Length == 1) {
                file = files[0];
            }
            else {
                throw new java.lang.Exception(new StringBuilder().Append(new StringBuilder().Append(new StringBuilder().Append("no template file found: ").Append(templateDir).ToString()).Append(" ").ToString()).Append(templateDescr).ToString());
            }
            return file;
        }
        [vjcor.JavaFlags(4227076)]
        public virtual object MemberwiseClone() {
            vjsharp.ObjectImpl.clone(this);
            object copy = base.MemberwiseClone();
            return copy;
        }
        [vjcor.JavaFlags(4227073)]
        public override string ToString() {
            return vjsharp.ObjectImpl.jloToString(this);
        }
        /// <summary>
        /// Accepts names ending in '.vm', compared case-sensitively; the dir argument is not
        /// consulted.
        /// </summary>
        public class TemplateFileFilter : FilenameFilter {
            public virtual bool accept(File dir, string name) {
                bool accepted = vjsharp.StringImpl.endsWith(name, ".vm");
                return accepted;
            }
            public TemplateFileFilter() {
            }
            [vjcor.JavaFlags(4227076)]
            public virtual object MemberwiseClone() {
                vjsharp.ObjectImpl.clone(this);
                object copy = base.MemberwiseClone();
                return copy;
            }
            [vjcor.JavaFlags(4227073)]
            public override string ToString() {
                return vjsharp.ObjectImpl.jloToString(this);
            }
        }
    }
}
