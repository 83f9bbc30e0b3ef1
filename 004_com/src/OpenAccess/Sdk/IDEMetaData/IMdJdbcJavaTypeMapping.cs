/*
 * Describes one mapping that ties a Java type to JDBC settings. The Java type can only be read, as
 * a string. The JDBC type, SQL type, length, scale and nulls settings are each an IMdValue with a
 * getter and a setter.
 */
namespace OpenAccess.Sdk.IDEMetaData
{
	using System;
	
	[com.ms.vjsharp.cor.JavaInterface]
	public interface IMdJdbcJavaTypeMapping
	{
		
		System.String getJavaType();
		
		OpenAccess.Sdk.IDEMetaData.IMdValue _getJdbcType();
		
		void  _setJdbcType(OpenAccess.Sdk.IDEMetaData.IMdValue v);
		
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
