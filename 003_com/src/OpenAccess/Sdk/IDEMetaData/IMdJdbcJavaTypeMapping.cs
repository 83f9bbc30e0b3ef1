/*
 * Maps one Java type, named by getJavaType, to JDBC settings: JDBC and SQL type, length, scale and
 * nulls, each as a readable and writable IMdValue.
 */
using OpenAccess;
using js = com.ms.vjsharp.lang;

namespace OpenAccess.Sdk.IDEMetaData {
    public interface IMdJdbcJavaTypeMapping {
        string getJavaType();
        IMdValue _getJdbcType();
        void _setJdbcType(IMdValue v);
        IMdValue _getSqlType();
        void _setSqlType(IMdValue v);
        IMdValue _getLength();
        void _setLength(IMdValue v);
        IMdValue _getScale();
        void _setScale(IMdValue v);
        IMdValue _getNulls();
        void _setNulls(IMdValue v);
    }
}
