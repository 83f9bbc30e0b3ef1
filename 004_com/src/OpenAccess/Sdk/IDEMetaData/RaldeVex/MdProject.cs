/*
 * Implements IMdProject with fixed results: the list getters return a new empty ArrayList on each
 * call, adding and removing a class report false, save returns null, and load, saveProps,
 * reloadProjectClasses, compileMetaData and syncAllClassesAndInterfaces do nothing.
 */
using System;
using System.Collections;
using EnvDTE;
using System.Xml;
using OpenAccess.Sdk;
using OpenAccess.Sdk.CodeModelWrapper;
using OpenAccess.Sdk.Template;

namespace OpenAccess.Sdk.IDEMetaData.RaldeVex
{
	public class MdProject : IMdProject
	{
		public virtual IList getAllClasses()
		{
			IList result = new ArrayList();
			return result;
		}
		
		public virtual bool addClassOrInterface(String str)
		{
			bool result = false;
			return result;
		}
		
		/* throws Exception */
		public virtual void  load(IMappingData[] data, java.util.Properties props)
		{
		}
		
		/* throws Exception */
		public virtual XmlElement save(XmlDocument doc, String @namespace)
		{
			// No element is built, so callers that append the result to doc must handle null.
			XmlElement root = null;
			return root;
		}
		
		/* throws Exception */
		public virtual void  saveProps(XmlNode backendConfigNode)
		{
		}
		
		public virtual void  reloadProjectClasses()
		{
		}
		
		public virtual bool removeClassOrInterface(String str)
		{
			bool result = false;
			return result;
		}

		/* throws Exception */
		public virtual void compileMetaData(bool quiet, bool force)
		{
		}
		
		/// <summary>
		/// Unlike the other list getters this returns null, not an empty list, so callers must
		/// null-check before iterating errors.
		/// </summary>
		public virtual IList getCompileMetaDataErrors()
		{
			IList result = null;
			return result;
		}

		public virtual void syncAllClassesAndInterfaces()
		{
		}
		
		public virtual IList getTypeMappings()
		{
			IList result = new ArrayList();
			return result;
		}
		
		public virtual IList getJavaTypeMappings()
		{
			IList result = new ArrayList();
			return result;
		}
	}
}
