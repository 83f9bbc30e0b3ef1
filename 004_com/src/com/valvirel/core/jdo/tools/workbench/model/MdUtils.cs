/*
 * Static helpers for the workbench model. They split dotted class names into package and class
 * parts and turn exception or message text into red HTML. They also parse semicolon-separated
 * property strings, convert between absolute and relative slash paths, build file URLs, and link
 * persistent classes to their superclasses. The methods share no state: the HTML builders call
 * replace to escape each line, putClassNameFirst relies on packageEndIndex, and toURLArray relies
 * on slashify. Paths are turned into forward-slash form before any comparison, so Windows and Unix
 * forms go through the same index arithmetic.
 */
namespace com.valvirel.core.jdo.tools.workbench.model {
    using System;
    using System.Collections;
    using System.Text;
    using OpenAccess.RT;
    using OpenAccess.Sdk.CodeModelWrapper;
    
    
    public partial class MdUtils {
        
        /// <summary>
        /// Returns everything before the last dot, e.g. "a.b.C" gives "a.b"; a name with no dot
        /// gives the empty string.
        /// </summary>
        public static string getPackage(string cname) {
            int i = cname.LastIndexOf('.');
            string qq;
            if ((i < 0)) {
                qq = "";
            }
            else {
                qq = cname.Substring(0, (i)-(0));
            }
            
            return qq;
        }
        
        /// <summary>
        /// Builds red HTML with one message line per entry. Blank lines become a placeholder text
        /// and lines starting with "--&gt; " are dropped, e.g. "x\n--&gt; y\nz" yields the body
        /// "x&lt;br&gt;z"; a null exception gives null.
        /// </summary>
        public static string getErrorHtml(java.lang.Throwable throwable) {
            if ((throwable == null)) {
                return null;
            }
            
            StringBuilder b = new StringBuilder("<html><font color=\"red\">");
            string s = throwable.getLocalizedMessage();
            // With no message, the exception's full type name is shown instead and the stack trace
            // is printed.
            if ((s == null)) {
                s = throwable.GetType().FullName;
                throwable.printStackTrace();
            }
            
            // StringTokenizer never returns empty tokens, so repeated newlines add no entries; the
            // blank check below only catches whitespace-only lines.
            java.util.StringTokenizer st = new java.util.StringTokenizer(s, "\n", false);
            ArrayList errorList = new ArrayList();
            while (st.hasMoreTokens()) {
                string token = st.nextToken();
                if (((token == null) 
                            || (token.Trim().Length == 0))) {
                    token = "No error message found.";
                }
                
                if (!token.StartsWith("--> ", StringComparison.Ordinal)) {
                    // Escaping '<' keeps text such as generic type names from being read as HTML
                    // tags.
                    token = MdUtils.replace(token, "<", "&lt;");
                    errorList.Add(token);
                }
                
            }
            
            // The separator goes only between entries, so there is no trailing <br>; an empty
            // message gives just the opening and closing tags.
            for (int i = 0; (i < errorList.Count); i++) {
                string error = ((string)(errorList[i]));
                b.Append(error);
                if ((i < (errorList.Count - 1))) {
                    b.Append("<br>");
                }
                
            }

            b.Append("</font></html>");
            return b.ToString();
        }
        
        /// <summary>
        /// Moves the class part in front of the package, e.g. "com.foo.Outer.Inner" becomes
        /// "Outer.Inner com.foo"; null, and names where packageEndIndex returns -1, come back
        /// unchanged.
        /// </summary>
        public static string putClassNameFirst(string s) {
            string qq;
            if ((null == s)) {
                qq = s;
            }
            else {
                int i2x = MdUtils.packageEndIndex(s);
                if ((i2x < 0)) {
                    qq = s;
                }
                else {
                    qq = ((((s.Substring(i2x+1))
                                + " ")
                                + s.Substring(0, (i2x)-(0))));
                }
                
            }
            
            return qq;
        }
        
        /// <summary>
        /// Returns the index of the dot that ends the package part, or -1 when there is no dot, the
        /// last dot is at index 0, or the name ends with a dot. Starting at the last dot, it steps
        /// back over earlier segments that begin with 'A' to 'Z': for "com.foo.Outer.Inner" it
        /// moves from 13 to 7 and stops at "foo", returning 7.
        /// </summary>
        public static int packageEndIndex(string s) {
            int iz = s.LastIndexOf('.');
            if (((iz <= 0) 
                        || (iz >= (s.Length - 1)))) {
                return -1;
            }
            
            for (  
            ; ; ) {
                int iy = s.LastIndexOf('.', (iz)-(1), iz);
                // A dot at index 0 ends the search without moving iz.
                if ((iy <= 0)) {
                    break;
                }
                
                char ch = s[iy+1];
                if ((((ch < 'A') 
                            || (ch > 'Z')) 
                            == false)) {
                    iz = iy;
                }
                else {
                    break;
                }
                
            }
            
            return iz;
        }

        /// <summary>
        /// Parses "key=value;key=value" into props, e.g. "a=1;b=2" puts a→1 and b→2; a null string
        /// leaves props untouched.
        /// </summary>
        public static void parseProperties(string ps, java.util.Properties props) {
            if (null == ps)
                return;

            java.util.StringTokenizer st = new java.util.StringTokenizer(ps, "=", false);
            while (st.hasMoreTokens()) {
                string key;
                string val;

                try {
                    // Switching delimiters on each call is what splits the pairs: with "=" the key
                    // runs up to the next '='. From the second pair on, the key starts with the
                    // ';' left after the previous value, which is stripped here.
                    key = st.nextToken("=");
                    if (key.StartsWith(";", StringComparison.Ordinal)) {
                        key = key.Substring(1);
                    }
                }
                catch (java.util.NoSuchElementException) {
                    break;
                }

                try {
                    // With ";" as delimiter the token starts at the '=' that ended the key, e.g.
                    // "=1", so its first character is dropped. Later '=' signs stay in the value,
                    // so "a=x=y" stores "x=y".
                    val = st.nextToken(";");
                    val = val.Substring(1);
                    props.put(key, val);
                }
                catch (java.util.NoSuchElementException) {
                    // A key with nothing after it, as in "a=1;b", lands here and aborts the parse;
                    // pairs already put stay in props.
                    throw new JDOFatalUserException(("Expected semicolon delimited property=value pairs: '"
                        + (ps + "'")));
                }
            }
        }

        public static bool isStringNotEmpty(string str) {
            return ((null != str) 
                        && (str.Trim().Length > 0));
        }
        
        /// <summary>
        /// Returns the part after the last dot, e.g. "a.b.C" gives "C"; without a dot the whole
        /// name is returned.
        /// </summary>
        public static string getClass(string cname) {
            int i = cname.LastIndexOf('.');
            string qq;
            if ((i < 0)) {
                qq = cname;
            }
            else {
                qq = cname.Substring((i+1));
            }
            
            return qq;
        }
        
        /// <summary>
        /// Same layout as the Throwable overload, but blank lines are skipped rather than replaced
        /// and lines starting with "--&gt; " are kept; null gives null.
        /// </summary>
        public static string getErrorHtml(string errorMessage) {
            if ((null == errorMessage)) {
                return null;
            }
            
            StringBuilder content = new StringBuilder("<html><font color=\"red\">");
            java.util.StringTokenizer st = new java.util.StringTokenizer(errorMessage, "\n", false);
            ArrayList errorList = new ArrayList();
            while (st.hasMoreTokens()) {
                string token = st.nextToken();
                if (((token == null) 
                            || (token.Trim().Length == 0))) {
                    continue;
                }
                
                token = MdUtils.replace(token, "<", "&lt;");
                errorList.Add(token);
            }
            
            for (int i = 0; (i < errorList.Count); i++) {
                string error = ((string)(errorList[i]));
                content.Append(error);
                if ((i < (errorList.Count - 1))) {
                    content.Append("<br>");
                }
                
            }
            
            content.Append("</font></html>");
            return content.ToString();
        }
        
        /// <summary>
        /// Each list element is cast to java.io.File and becomes a "file" URL whose path comes from
        /// slashify.
        /// </summary>
        public static java.net.URL[] toURLArray(java.util.List cp) {
            int n = cp.size();
            java.net.URL[] urls = new java.net.URL[n];
            for (int i = 0; (i < n); i++) {
                java.io.File f = ((java.io.File)(cp.get(i)));
                urls[i] = new java.net.URL("file", "", MdUtils.slashify(f.getAbsolutePath(), f.isDirectory()));
            }
            
            return urls;
        }
        
        /// <summary>
        /// Converts a platform path to URL path form: separators become '/', a leading '/' is added
        /// and directories get a trailing '/'. On Windows, the directory C:\lib becomes "/C:/lib/".
        /// </summary>
        private static string slashify(string path, bool isDirectory) {
            string p = path;
            if ((System.IO.Path.DirectorySeparatorChar != '/')) {
                p = p.Replace(System.IO.Path.DirectorySeparatorChar, '/');
            }
            
            if (!p.StartsWith("/", StringComparison.Ordinal)) {
                p = "/" + p;
            }
            
            if (!p.EndsWith("/", StringComparison.Ordinal)) {
                if (isDirectory) {
                    p = p + "/";
                }
                
            }
            
            return p;
        }
        
        public static string getVersion() {
            string v = null;
            return v;
        }
        
        /// <summary>
        /// Expresses fPath relative to the directory fDir with '/' separators. For example,
        /// "/a/b/c.txt" gives "../b/c.txt" against "/a/x", "c.txt" against "/a/b", and fDir itself
        /// gives ".". With no common leading characters the absolute path is returned.
        /// </summary>
        public static string toRelativePath(java.io.File fPath, java.io.File fDir) {
            string p = fPath.getAbsolutePath();
            string d = fDir.getAbsolutePath();
            bool winFilenames = true;
            if ((!winFilenames && p.IndexOf(':') > 0)) {
                return p;
            }
            
            p = p.Replace('\\', '/');
            d = d.Replace('\\', '/');
            // The trailing slash makes every segment of d end in '/', which the "../" count below
            // relies on.
            if (!d.EndsWith("/", StringComparison.Ordinal)) {
                d = d + "/";
            }
            
            // A directory path with a trailing slash matches d exactly, so the same directory
            // yields ".".
            if ((fPath.isDirectory() 
                        && !p.EndsWith("/", StringComparison.Ordinal))) {
                p = p + "/";
            }
            
            int n = d.Length;
            int m = p.Length;
            int i;
            for (i = 0;
                 ((i < n) 
                            && (i < m));
                 i++) {
                char ch = p[i];
                char dch = d[i];
                // On the first differing character, i moves back to just after the last '/' before
                // it in both strings. This keeps a segment from being split: "/a/b/c.txt" against
                // "/a/x/" differs at 3 and keeps i at 3, after "/a/".
                if ((ch != dch)) {
                    int k = Math.Min(p.LastIndexOf('/', i), d.LastIndexOf('/', i));
                    if ((k >= 0)) {
                        i = (k+1);
                    }
                    
                    break;
                }
                
            }
            
            // When p ends partway into a longer segment of d, as file "/a/b" against "/a/bc/", i
            // moves back to that segment's start (3). The result is then "../b" rather than "../".
            if (((i == m) 
                        && (i < (n-1)) 
                        && !p.EndsWith("/", StringComparison.Ordinal))) {
                int k = p.LastIndexOf('/', (i-1));
                if ((k >= 0)) {
                    i = (k+1);
                }
                
            }
            
            // Nothing shared, e.g. different drive letters, so the absolute path is returned.
            if ((i == 0)) {
                return p;
            }
            
            // Reaching the end of d means p lies inside it: the rest of p is returned, or "." when
            // nothing remains.
            if (((i == n) 
                        || (i == (n-1)))) {
                if ((i == m)) {
                    return ".";
                }
                
                return p.Substring(i);
            }
            
            StringBuilder sb = new StringBuilder((m+n));
            int j = i;
            for (  
            ; ; ) {
                // Adds one "../" for each '/' left in d after the common prefix, which is one per
                // remaining directory level.
                int k = d.IndexOf('/', j);
                if ((k < 0)) {
                    break;
                }
                
                sb.Append("../");
                j = (k+1);
            }
            
            sb.Append(p.Substring(i));
            return sb.ToString();
        }
        
        /// <summary>
        /// Make an absolute path from path underneath the specified directory.
        /// </summary>
        /// <param name="path">path, that will be made absolute</param>
        /// <param name="dir">directory</param>
        /// <returns>absolute path</returns>
        public static string toAbsolutePath(string path, string dir) {
            if ((path == null)) {
                return null;
            }
            
            path = path.Replace('\\', '/');
            // A path starting with '/' or containing ':' (such as a drive letter) counts as
            // absolute and is returned with backslashes already converted.
            if (((path.StartsWith("/", StringComparison.Ordinal) 
                        || (path.IndexOf(':') >= 0)) 
                        == true)) {
                return path;
            }
            
            dir = dir.Replace('\\', '/');
            // Without a trailing slash, each LastIndexOf below steps back exactly one directory.
            if (dir.EndsWith("/", StringComparison.Ordinal)) {
                dir = dir.Substring(0, (dir.Length-(1)));
            }
            
            int n = dir.Length;
            int end = n;
            int i = 0;
            int j;
            for (  
            ; ; ) {
                // Only "../" at the current position counts, so the loop stops at the first one
                // further along or at none. Each one moves end to the previous '/' in dir, e.g.
                // "../x/y" under "/a/b" sets end to 2 and joins "/a" with "x/y".
                j = path.IndexOf("../", i, StringComparison.Ordinal);
                if ((j != i)) {
                    break;
                }
                
                end = (end > 0) ? dir.LastIndexOf('/', (end-(1))) : -1;
                // More "../" than dir has levels returns path unchanged.
                if ((end < 0)) {
                    return path;
                }
                
                i = (i+3);
            }
            
            java.io.File f;
            if ((end == n)) {
                if (".".Equals(path)) {
                    f = new java.io.File(dir);
                }
                else {
                    f = new java.io.File(dir, path);
                }
                
            }
            else {
                f = new java.io.File(dir.Substring(0, end), path.Substring(i));
            }
            
            return f.ToString();
        }
        
        /// <summary>
        /// Replaces each non-overlapping occurrence of repl, left to right with ordinal matching,
        /// e.g. "a&lt;b&lt;c" with "&lt;"→"&amp;lt;" gives "a&amp;lt;b&amp;lt;c"; null text gives
        /// null.
        /// </summary>
        public static string replace(string text, string repl, string with) {
            if ((null == text)) {
                return null;
            }
            
            StringBuilder buf = new StringBuilder(text.Length);
            int start = 0;
            int end = 0;
            while ((end = text.IndexOf(repl, start, StringComparison.Ordinal)) != -1) {
                buf.Append(text.Substring(start, end - start)).Append(with);
                start = (end+repl.Length);
            }
            
            buf.Append(text.Substring(start));
            return buf.ToString();
        }
        
        /// <summary>
        /// Fill the pcSuperclass attribute of all persistent classes whose
        /// superclass is also in the list. The unqualified name is used when
        /// both classes are in the same package.
        /// </summary>
        /// <param name="allClasses">list of persistent classes of project</param>
        /// <returns>true if any pcSuperclass attribute was set</returns>
        public static bool fillPCSuperclassAttr(java.util.List allClasses) {
            // Skips entries that are not MdClass, have no Class from getCls, or whose Class has no
            // superclass.
            bool changed = false;
            for (int i = (allClasses.size()-1);
                 (i >= 0);
                 i--) {
                object o = allClasses.get(i);
                if ((o is MdClass)) {
                    MdClass cls = ((MdClass)(o));
                    Class cm = cls.getCls();
                    if (cm == null) {
                        continue;
                    }

                    Class superClass = cm.getSuperclass();
                    if ((null == superClass)) {
                        continue;
                    }

                    // The superclass name is matched against each entry's qualified name. The
                    // first match found from the end of the list is used and the search stops.
                    string qname = superClass.getName();
                    for (int j = (allClasses.size()-1);
                         (j >= 0);
                         j--) {
                        MdClass m = ((MdClass)(allClasses.get(j)));
                        if (((null == m)
                                    || !(m.getQName().Equals(qname)))) {
                            continue;
                        }

                        if (m.getMdPackage() == cls.getMdPackage()) {
                            qname = m.getName();
                        }

                        cls.setPcSuperclass(new MdValue(qname));
                        changed = true;
                        break;
                    }
                }
            }
            
            return changed;
        }
        
        /// <summary>
        /// Reads the os.name system property; a missing property counts as not Windows.
        /// </summary>
        public static bool isWindowsPlatform() {
            string os = java.lang.System.getProperty("os.name");
            return ((null != os) 
                        && os.StartsWith("Windows", StringComparison.Ordinal));
        }
    }
}
