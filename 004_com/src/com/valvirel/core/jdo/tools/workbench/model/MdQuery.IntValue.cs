using System;
using org.jdom;

namespace com.valvirel.core.jdo.tools.workbench.model
{
    public partial class MdQuery
    {
        /// <summary>
        /// The int value of a direct child's text.
        /// </summary>
        private int getInt(Element e, System.String name)
        {
            return java.lang.Integer.parseInt(get(e, name).Trim());
        }
    }
}
