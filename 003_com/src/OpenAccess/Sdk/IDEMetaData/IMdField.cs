/*
 * Gives the IDE a view of one field's metadata: its owning class, its element or
 * collection-element class, inverse links, persistence and managed flags, and JDBC column settings
 * passed as IMdValue pairs. An inverse relationship can be reached from either side, through
 * _getInverseField and _getFieldWeAreInverseFor. A link table is attached with _initMdLinkTable
 * and dropped with _removeLinkTable.
 */
using OpenAccess;
using OpenAccess.Sdk.CodeModelWrapper;
using java.util;
using js = com.ms.vjsharp.lang;

namespace OpenAccess.Sdk.IDEMetaData {
    public interface IMdField {
        IMdClass _getColElementTypeMdClass();
        IMdClass _getElementTypeMdClass();
        IMdField _getInverseField();
        IMdField _getFieldWeAreInverseFor();
        IMdClass _getMdClass();
        Field getField();
        void _initMdLinkTable(IMdLinkTable t);
        int getCategory();
        /// <summary>
        /// The inverse is also exchanged as a string, alongside the IMdField form returned by
        /// _getInverseField.
        /// </summary>
        string getInverseStr();
        void setInverseStr(string str);
        string getName();
        string getQName();
        /// <summary>
        /// The persistence modifier travels as an int, with a matching int getter below.
        /// </summary>
        void setPersistenceModifierInt(int value);
        int getPersistenceModifierInt();
        bool isManaged();
        void setManaged(bool b);
        void clearManaged();
        bool isPrimaryKeyField();
        void setIsPrimaryKeyField(bool b);
        bool isEmbeddedRef();
        List getEmbeddedFields();
        int _getFieldComponentTypeCode();
        bool _removeLinkTable();
        bool _isGeneric();
        bool isAutoSetModified();
        void setAutoSetModified(bool b);
        bool isAutoSetCreated();
        void setAutoSetCreated(bool b);
        /// <summary>
        /// Each _getX below pairs with a _setX taking an IMdValue, mirroring IMdColumn's name,
        /// type, length and scale accessors.
        /// </summary>
        IMdValue _getJdbcLinkTableName();
        void _setJdbcLinkTableName(IMdValue v);
        IMdValue _getOtherSideOfManyToMany();
        void _setOtherSideOfManyToMany(IMdValue v);
        IMdValue _getDependent();
        void _setDependent(IMdValue v);
        IMdValue _getKeysDependent();
        void _setKeysDependent(IMdValue v);
        IMdValue _getJdbcUseJoin();
        void _setJdbcUseJoin(IMdValue v);
        IMdValue _getJdbcConstraint();
        void _setJdbcConstraint(IMdValue v);
        IMdValue _getColumnName();
        void _setColumnName(IMdValue v);
        IMdValue _getJdbcType();
        void _setJdbcType(IMdValue v);
        IMdValue _getLength();
        void _setLength(IMdValue v);
        IMdValue _getScale();
        void _setScale(IMdValue v);
        IMdValue _getNullValue();
        void _setNullValue(IMdValue v);
        IMdValue _getInverseOneToMany();
        void _setInverseOneToMany(IMdValue v);
        IMdValue _getOrdered();
        void _setOrdered(IMdValue v);
        IMdValue _getSqlType();
        void _setSqlType(IMdValue v);
    }
}
