/*
 * Holds settings for one JDBC type. The JDBC type itself has only a getter, while SQL type,
 * length, scale and nulls can also be set.
 */
using OpenAccess;
using js = com.ms.vjsharp.lang;

namespace OpenAccess.Sdk.IDEMetaData {
    public interface IMdJdbcTypeMapping {
        IMdValue _getJdbcType();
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
