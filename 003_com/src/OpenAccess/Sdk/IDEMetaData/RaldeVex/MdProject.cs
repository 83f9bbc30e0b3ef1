/*
 * Implements the project metadata interface without storing any state. Queries return new empty
 * lists, false or null, and the load, save, sync, reload and compile methods do nothing.
 * getAllClasses, getTypeMappings and getJavaTypeMappings return fresh empty ArrayLists, while save
 * and getCompileMetaDataErrors return null, so callers must handle both shapes.
 */
using OpenAccess;
using System.Xml;
using java.util;
using vjsharp = com.ms.vjsharp.lang;
using vjcor = com.ms.vjsharp.cor;

namespace OpenAccess.Sdk.IDEMetaData.RaldeVex {
    public class MdProject : OpenAccess.Sdk.IDEMetaData.IMdProject {
        public virtual List getAllClasses() {
            List classes = new ArrayList();
            return classes;
        }
        /// <summary>
        /// Returns false for every name, so each add is reported as not performed and the class
        /// list stays empty.
        /// </summary>
        public virtual bool addClassOrInterface(string str) {
            bool added = false;
            return added;
        }
        public virtual void load(OpenAccess.Sdk.IDEMetaData.IMappingData[] data, Properties props) {
        }
        /// <summary>
        /// No element is built and doc is not changed; a caller that appends the result must check
        /// for null.
        /// </summary>
        public virtual XmlElement save(XmlDocument doc, string @namespace) {
            XmlElement element = null;
            return element;
        }
        public virtual void saveProps(XmlNode backendConfigNode) {
        }
        public virtual void reloadProjectClasses() {
        }
        public virtual bool removeClassOrInterface(string str) {
            bool removed = false;
            return removed;
        }
        public virtual void compileMetaData(bool quiet, bool force) {
        }
        /// <summary>
        /// Null here differs from the empty lists returned elsewhere; treat null as having no error
        /// list before iterating.
        /// </summary>
        public virtual List getCompileMetaDataErrors() {
            List errors = null;
            return errors;
        }
        public virtual void syncAllClassesAndInterfaces() {
        }
        public virtual List getTypeMappings() {
            List mappings = new ArrayList();
            return mappings;
        }
        public virtual List getJavaTypeMappings() {
            List mappings = new ArrayList();
            return mappings;
        }
        public MdProject() {
        }
        [vjcor.JavaFlags(4227076)]
        public virtual object MemberwiseClone() {
            vjsharp.ObjectImpl.clone(this);
            object copy = base.MemberwiseClone();
            return copy;
        }
        [vjcor.JavaFlags(4227073)]
        public override string ToString() {
            return vjsharp.ObjectImpl.jloToString(this);
        }
    }
}
