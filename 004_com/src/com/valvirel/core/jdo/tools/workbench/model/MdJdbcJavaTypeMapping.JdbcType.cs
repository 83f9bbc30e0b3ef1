using System;
using com.valvirel.core.jdbc.metadata;

namespace com.valvirel.core.jdo.tools.workbench.model
{
    public partial class MdJdbcJavaTypeMapping
    {
        /// <summary>
        /// Sets the JDBC type by name (null for the default); the type code follows it, 0 when
        /// no type is set.
        /// </summary>
        public virtual void setJdbcType(string jdbcType)
        {
            this.jdbcType = jdbcType;
            this.jdbcTypeCode = jdbcType == null ? 0 : JdbcTypes.parse(jdbcType);
            changed();
        }
    }
}
