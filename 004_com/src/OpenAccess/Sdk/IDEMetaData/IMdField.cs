/*
 * Declares a per-field metadata contract that navigates to related IMdClass and IMdField objects
 * and exposes the field's name, qualified name and an underlying CodeModelWrapper Field. Several
 * boolean flags have plain get/set pairs, and the persistence modifier is exchanged as an int. The
 * remaining settings are IMdValue getter/setter pairs, the same shape IMdClass and IMdColumn use,
 * so callers can treat every editable setting alike. Two getters, for the other side of a
 * many-to-many and the inverse one-to-many, are marked as able to throw.
 */
using System;
using System.Collections;
using OpenAccess.Sdk;
using OpenAccess.Sdk.CodeModelWrapper;
using OpenAccess.Sdk.Template;

namespace OpenAccess.Sdk.IDEMetaData
{
	public interface IMdField
	{
		// gets
		IMdClass _getColElementTypeMdClass();
		IMdClass _getElementTypeMdClass();
		IMdField _getInverseField();
		IMdField _getFieldWeAreInverseFor();
		IMdClass _getMdClass();
        OpenAccess.Sdk.CodeModelWrapper.Field getField();

        // inits
		void _initMdLinkTable(IMdLinkTable t);

		int getCategory();
        String getInverseStr();
        void setInverseStr(System.String str);
		String getName();
		String getQName();
		void setPersistenceModifierInt(int value);

		int getPersistenceModifierInt();
        bool isManaged();
        void setManaged(bool b);
        void clearManaged();
		bool isPrimaryKeyField();
		void setIsPrimaryKeyField(bool b);
		bool isEmbeddedRef();
		IList getEmbeddedFields();
		int _getFieldComponentTypeCode();
		bool _removeLinkTable();
		bool _isGeneric();
        bool isAutoSetModified();
        void setAutoSetModified(System.Boolean b);
        bool isAutoSetCreated();
        void setAutoSetCreated(System.Boolean b);
        /// <summary>
        /// The link-table-name pair sits beside use-join and constraint pairs that IMdLinkTable
        /// also declares.
        /// </summary>
        IMdValue _getJdbcLinkTableName();
        void _setJdbcLinkTableName(IMdValue v);
        /*throws Exception*/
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
        /// <summary>
        /// These four pairs repeat the column settings of IMdColumn for the field itself.
        /// </summary>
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
        /*throws Exception*/
        IMdValue _getInverseOneToMany();
        void _setInverseOneToMany(IMdValue v);
        IMdValue _getOrdered();
        void _setOrdered(IMdValue v);
		IMdValue _getSqlType();
		void _setSqlType(IMdValue v);
	}
}
