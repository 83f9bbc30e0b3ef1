namespace com.valvirel.core.jdo.tools.workbench.model {
    using System;
    
    public partial class MdUtils {
        
        /// <summary>
        /// The length of the longest prefix shared by all the names that is made of whole parts
        /// split by sep (the separator after it not counted); e.g. "com.a.x" and "com.a.y" give 5
        /// ("com.a"), "com.a" and "com.a.b" give 5, no names give 0.
        /// </summary>
        public static int getCommonPrefixLength(java.util.List names, char sep) {
            if (names.size() == 0) {
                return 0;
            }
            string first = (string)names.get(0);
            int n = first.Length;
            for (int i = 1; i < names.size(); i++) {
                string s = (string)names.get(i);
                int k = 0;
                while (k < n && k < s.Length && s[k] == first[k]) {
                    k++;
                }
                n = k;
            }
            bool whole = true;
            for (int i = 0; i < names.size(); i++) {
                string s = (string)names.get(i);
                if (n < s.Length && s[n] != sep) {
                    whole = false;
                }
            }
            if (whole || n == 0) {
                return n;
            }
            int cut = first.LastIndexOf(sep, n - 1);
            return cut < 0 ? 0 : cut;
        }
    }
}
