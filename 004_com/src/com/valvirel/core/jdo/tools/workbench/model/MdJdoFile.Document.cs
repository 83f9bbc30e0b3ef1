using System;
using System.Xml;

namespace com.valvirel.core.jdo.tools.workbench.model
{
	public partial class MdJdoFile
	{
		/// <summary>
		/// The document of the file, built on first use from its mapping node (or empty when
		/// there is none), upgraded, analyzed and completed with the types of the code model.
		/// </summary>
		public virtual org.jdom.Document getDocument()
		{
			if (doc == null)
			{
				if (rootNode == null)
				{
					doc = new MdDocument(new MdElement("mapping"));
				}
				else
				{
					org.jdom.input.DotNetBuilder builder = new org.jdom.input.DotNetBuilder();
					builder.setFactory(MdJDOMFactory.getInstance());
					doc = (MdDocument)builder.build(rootNode);
				}
				upgrade(doc);
				status = STATUS_LOADED;
				analyze();
				addClassesFromCodeModel(doc, codeModel);
				doc.addMdChangeListener(this);
				status = STATUS_OK;
				setLastModified();
			}
			return doc;
		}

		/// <summary>
		/// The time the file was last changed, or 0 when it is not a file.
		/// </summary>
		private long getLastModified()
		{
			if (url == null || !"file".Equals(url.getProtocol()))
			{
				return 0;
			}
			return new java.io.File(url.getFile()).lastModified();
		}
	}
}
