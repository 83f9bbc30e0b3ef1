/*
 * Declares a project-level contract: loading from IMappingData sources plus Properties, saving to
 * an XmlElement under a namespace and to a backend config node, adding and removing classes by
 * name string, and compiling metadata with a separate getter for the compile errors.
 */
using System;
using System.Collections;
using System.Xml;
using OpenAccess.Sdk.CodeModelWrapper;
using OpenAccess.Sdk.Template;

namespace OpenAccess.Sdk.IDEMetaData
{
	public interface IMdProject
	{
		IList getAllClasses();
		bool addClassOrInterface(String str);
		/*throws Exception*/
		void load(IMappingData[] data, java.util.Properties props);
        /*throws Exception*/
        System.Xml.XmlElement save(System.Xml.XmlDocument doc, System.String @namespace);
        /*throws Exception*/
        void saveProps(XmlNode backendConfigNode);
		void reloadProjectClasses();
		bool removeClassOrInterface(String str);
		/*throws Exception*/
		void compileMetaData(bool quiet, bool force);
		IList getCompileMetaDataErrors();
		void syncAllClassesAndInterfaces();
		IList getTypeMappings();
		IList getJavaTypeMappings();
	}
}
