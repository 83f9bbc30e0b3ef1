/*
 * Describes link table settings for do-not-create, use-join and constraint, each an IMdValue with
 * a getter and setter, plus the link table columns.
 */
namespace OpenAccess.Sdk.IDEMetaData
{
	[com.ms.vjsharp.cor.JavaInterface]
	public interface IMdLinkTable
	{
		
		OpenAccess.Sdk.IDEMetaData.IMdValue _getJdbcDoNotCreateTable();
		
		void  _setJdbcDoNotCreateTable(OpenAccess.Sdk.IDEMetaData.IMdValue v);
		
		OpenAccess.Sdk.IDEMetaData.IMdValue _getJdbcUseJoin();
		
		void  _setJdbcUseJoin(OpenAccess.Sdk.IDEMetaData.IMdValue v);
		
		OpenAccess.Sdk.IDEMetaData.IMdValue _getJdbcConstraint();
		
		void  _setJdbcConstraint(OpenAccess.Sdk.IDEMetaData.IMdValue v);
		
		/// <summary>
		/// The columns come back as a java.util.Hashtable, and no setter is declared for them.
		/// </summary>
		java.util.Hashtable _getLinkTableCols();
		
		
	}
	
}
