/*
 * Describes one JDBC type mapping whose SQL type, length, scale and nulls settings are IMdValue
 * objects with getters and setters.
 */
namespace OpenAccess.Sdk.IDEMetaData
{
	[com.ms.vjsharp.cor.JavaInterface]
	public interface IMdJdbcTypeMapping
	{
		
		/// <summary>
		/// The JDBC type has a getter but no setter, so it cannot be replaced through this
		/// interface.
		/// </summary>
		OpenAccess.Sdk.IDEMetaData.IMdValue _getJdbcType();
		
		OpenAccess.Sdk.IDEMetaData.IMdValue _getSqlType();
		
		void  _setSqlType(OpenAccess.Sdk.IDEMetaData.IMdValue v);
		
		OpenAccess.Sdk.IDEMetaData.IMdValue _getLength();
		
		void  _setLength(OpenAccess.Sdk.IDEMetaData.IMdValue v);
		
		OpenAccess.Sdk.IDEMetaData.IMdValue _getScale();
		
		void  _setScale(OpenAccess.Sdk.IDEMetaData.IMdValue v);
		
		OpenAccess.Sdk.IDEMetaData.IMdValue _getNulls();
		
		void  _setNulls(OpenAccess.Sdk.IDEMetaData.IMdValue v);
		
		
	}
	
}
