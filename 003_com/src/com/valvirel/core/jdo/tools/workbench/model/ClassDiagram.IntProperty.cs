using System;
using java.util;

namespace com.valvirel.core.jdo.tools.workbench.model
{
    public partial class ClassDiagram
    {
        /// <summary>
        /// The int value of a property, or def when it is not set.
        /// </summary>
        private static int getInt(Properties p, String key, int def)
        {
            String s = p.getProperty(key);
            return s == null ? def : java.lang.Integer.parseInt(s);
        }
    }
}
