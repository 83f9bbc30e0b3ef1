/*
 * Declares four get/set pairs that read and replace column settings as IMdValue objects: name,
 * type, length and scale.
 */
using OpenAccess.Sdk;
using OpenAccess.Sdk.CodeModelWrapper;
using OpenAccess.Sdk.Template;

namespace OpenAccess.Sdk.IDEMetaData
{
	public interface IMdColumn
	{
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
