/*
 * Declares a metadata contract exposing a field list, name, package and a link to another
 * IMdClass, plus lookup of an IMdField by name and its removal. Most settings come as get/set
 * pairs that exchange IMdValue objects, so each is read and written through one value type. The
 * class-id flag also has a plain bool pair beside its IMdValue pair, and _setPrimaryKeyFields
 * takes no argument.
 */
using System;
using System.Collections;
using OpenAccess.Sdk;
using OpenAccess.Sdk.CodeModelWrapper;
using OpenAccess.Sdk.Template;

namespace OpenAccess.Sdk.IDEMetaData
{
	public interface IMdClass
	{
		IList getFieldList();
		String getClsPackage();
		String getName();
		bool hasSubclasses();
		bool isNoPCSuperclass();
		IMdClass _getPcSuperclassMdClass();
		IMdField _findField(String name);
		void _removeField(IMdField f);
		bool _isStruct();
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
		bool isJdbcClassIdNo();
		void setJdbcClassIdNo(bool b);
	}
}
