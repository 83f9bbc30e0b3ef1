/*
 * Supplies Java-style helpers. It answers a property lookup with two keys handled locally, and it
 * reserves unique temp-file names whose files are deleted at process exit.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Runtime.CompilerServices;

namespace OpenAccess.RT {
    public class JSharpHelper {

        /// <summary>
        /// Set on the first createTempFile call so the ProcessExit handler is attached only once.
        /// </summary>
        static bool exitListenerActivated = false;

        /// <summary>
        /// Keys are every path handed out by createTempFile; ExitListener deletes each of them.
        /// </summary>
        static Hashtable toBeDeleted = new Hashtable();

        /// <summary>
        /// A failure to delete one path is swallowed so the remaining paths are still tried.
        /// </summary>
        public static void ExitListener(System.Object sender, System.EventArgs e) {
            foreach (string path in toBeDeleted.Keys) {
                try {
                    System.IO.File.Delete(path);
                } catch (System.Exception ex) {
                    // ignore
                }
            }
        }

        /// <summary>
        /// java.io.tmpdir maps to the .NET temp path; keys other than the two handled here go to
        /// the Java runtime.
        /// </summary>
        public static string getProperty(string key) {
            if (key.Equals("java.specification.version"))
                return "1.1";
            if (key.Equals("java.io.tmpdir"))
                return System.IO.Path.GetTempPath();
            return java.lang.System.getProperty(key);
        }

        /// <summary>
        /// Synchronized so the search for a name and its reservation in toBeDeleted cannot
        /// interleave between threads. Only a free name is reserved and returned; no file is
        /// created here.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static java.io.File createTempFile(String prefix, String extension) {
            if (exitListenerActivated == false) {
                exitListenerActivated = true;
                AppDomain.CurrentDomain.ProcessExit += new EventHandler(ExitListener);
            }

            // Candidate names are prefix0ext, prefix1ext and so on in the temp directory; the
            // first name with no existing file that was not already handed out wins.
            prefix = getProperty("java.io.tmpdir") + getProperty("file.separator") + prefix;
            java.io.File tmpFile = null;
            String tmpName = "";
            int i = 0;
            do {
                tmpName = prefix + (i++) + extension;
                tmpFile = new java.io.File(tmpName);
            }
            while (tmpFile.exists() || toBeDeleted.ContainsKey(tmpName));

            toBeDeleted[tmpName] = "";
            return tmpFile;
        }
    }
}
