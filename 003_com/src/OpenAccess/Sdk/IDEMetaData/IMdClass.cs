/*
 * Gives the IDE a view of one class's metadata: its name, package and field list, and links to its
 * Pc superclass and subclasses. Each JDBC class setting is read and written as an IMdValue. Fields
 * are looked up by name, removed one at a time and marked as primary keys through
 * _setPrimaryKeyFields.
 */
using OpenAccess;
using OpenAccess.Sdk.IDEMetaData;
using java.util;
using js = com.ms.vjsharp.lang;

namespace OpenAccess.Sdk.IDEMetaData {
    public interface IMdClass {
        List getFieldList();
        string getClsPackage();
        string getName();
        bool hasSubclasses();
        bool isNoPCSuperclass();
        IMdClass _getPcSuperclassMdClass();
        IMdField _findField(string name);
        void _removeField(IMdField f);
        bool _isStruct();
        /// <summary>
        /// Each _getX from here on pairs with a _setX taking the same IMdValue type, so an editor
        /// can read a setting and write it back.
        /// </summary>
        IMdValue _getJdbcTableName();
        void _setJdbcTableName(IMdValue v);
        IMdValue _getPcSuperclass();
        void _setPcSuperclass(IMdValue v);
        IMdValue _getIdentityType();
        void _setIdentityType(IMdValue v);
        IMdValue _getObjectIdClass();
        void _setObjectIdClass(IMdValue v);
        IMdValue _getJdbcKeyGenerator();
        void _setJdbcKeyGenerator(IMdValue v);
        IMdValue _getJdbcOptimisticLocking();
        void _setJdbcOptimisticLocking(IMdValue v);
        IMdValue _getJdbcOptimsticLockingField();
        void _setJdbcOptimsticLockingField(IMdValue v);
        IMdValue _getJdbcInheritance();
        void _setJdbcInheritance(IMdValue v);
        IMdValue _getJdbcClassId();
        void _setJdbcClassId(IMdValue v);
        IMdValue _getJdbcDoNotCreateTable();
        void _setJdbcDoNotCreateTable(IMdValue v);
        void _setPrimaryKeyFields();
        /// <summary>
        /// The class-id "no" flag uses a plain bool, unlike the IMdValue-based class-id accessors
        /// above.
        /// </summary>
        bool isJdbcClassIdNo();
        void setJdbcClassIdNo(bool b);
    }
}
