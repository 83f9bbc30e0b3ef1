/*
 * Exposes a column's name, JDBC type, length and scale, each read and written as an IMdValue
 * through paired accessors.
 */
using OpenAccess;
using js = com.ms.vjsharp.lang;

namespace OpenAccess.Sdk.IDEMetaData {
    public interface IMdColumn {
        IMdValue _getColumnName();
        void _setColumnName(IMdValue v);
        IMdValue _getJdbcType();
        void _setJdbcType(IMdValue v);
        IMdValue _getLength();
        void _setLength(IMdValue v);
        IMdValue _getScale();
        void _setScale(IMdValue v);
    }
}
