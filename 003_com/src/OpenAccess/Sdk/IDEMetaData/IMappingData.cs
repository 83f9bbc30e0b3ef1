/*
 * Describes one mapping source: its path, XML root, mapping elements and the IDE code model.
 */
using OpenAccess;
using System.Xml;
using js = com.ms.vjsharp.lang;

namespace OpenAccess.Sdk.IDEMetaData {
    public interface IMappingData {
        string getPath();
        XmlElement getRoot();
        XmlElement[] getMappings();
        EnvDTE.CodeModel getCodeModel();
    }
}
