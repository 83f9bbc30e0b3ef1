/*
 * Declares IMdValue get/set pairs for three settings and a getter that returns the link table's
 * columns as an untyped Hashtable.
 */
using OpenAccess.Sdk.CodeModelWrapper;
using OpenAccess.Sdk.Template;

namespace OpenAccess.Sdk.IDEMetaData
{
	public interface IMdLinkTable
	{
		IMdValue _getJdbcDoNotCreateTable();
		void _setJdbcDoNotCreateTable(IMdValue v);
		IMdValue _getJdbcUseJoin();
		void _setJdbcUseJoin(IMdValue v);
		IMdValue _getJdbcConstraint();
		void _setJdbcConstraint(IMdValue v);
		System.Collections.Hashtable _getLinkTableCols();
	}
}
