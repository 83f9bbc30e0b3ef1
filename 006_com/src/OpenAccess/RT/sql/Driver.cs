/*
 * Declares what a driver implements: opening a Connection from a URL and properties, checking
 * whether it accepts a URL, describing connection properties, and reporting its version,
 * compliance and batch behavior.
 */
using com.ms.vjsharp.cor;

namespace OpenAccess.RT.sql
{
    [JavaInterface]
    public interface Driver {
        bool getADOBatchBehavior();
        string getPhysicalConnectionString(string logicalString, java.util.Properties props);
        /// <summary>
        /// Only connect, acceptsURL and getPropertyInfo declare SQLException in their attribute;
        /// the other members declare none.
        /// </summary>
        [JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        Connection connect(string url, java.util.Properties info);
        [JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        bool acceptsURL(string url);
        [JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        DriverPropertyInfo[] getPropertyInfo(string url, java.util.Properties info);
        int getMajorVersion();
        int getMinorVersion();
        bool jdbcCompliant();
    }
}
