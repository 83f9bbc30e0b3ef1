/*
 * Declares accessors for a path string, an XML root element, an array of mapping elements and an
 * EnvDTE code model.
 */
using System;
using System.Xml;
using EnvDTE;

namespace OpenAccess.Sdk.IDEMetaData
{
	public interface IMappingData
	{
		String getPath();
        
		XmlElement getRoot();
		XmlElement[] getMappings();
		CodeModel getCodeModel();
	}
}
