/*
 * Defines project operations: listing classes, adding or removing classes or interfaces by name,
 * loading from mapping data and properties, saving to XML, compiling metadata and reading the type
 * mapping lists. The JavaThrownExceptions attribute marks load, save, saveProps and
 * compileMetaData as throwing java.lang.Exception for Java callers.
 */
namespace OpenAccess.Sdk.IDEMetaData
{
	using System;
	
	[com.ms.vjsharp.cor.JavaInterface]
	public interface IMdProject
	{
		
		java.util.List getAllClasses();
		
		System.Boolean addClassOrInterface(System.String str);
		
		/// <summary>
		/// Takes an array of IMappingData together with a java.util.Properties object.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/Exception;")]
		void  load(OpenAccess.Sdk.IDEMetaData.IMappingData[] mappingData, java.util.Properties props);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/Exception;")]
		System.Xml.XmlElement save(System.Xml.XmlDocument doc, System.String @namespace);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/Exception;")]
		void  saveProps(System.Xml.XmlNode backendConfigNode);
		
		void  reloadProjectClasses();
		
		System.Boolean removeClassOrInterface(System.String str);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/Exception;")]
		void  compileMetaData(System.Boolean quiet, System.Boolean force);
		
		java.util.List getCompileMetaDataErrors();
		
		void  syncAllClassesAndInterfaces();
		
		java.util.List getTypeMappings();
		
		java.util.List getJavaTypeMappings();
		
		
	}
	
}
