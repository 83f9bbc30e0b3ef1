// Source file: com/valvirel/core/jdo/tools/workbench/model/MdJdoFile.java

using System;
using System.Collections;
using com.ms.vjsharp.cor;
using OpenAccess.Sdk.CodeModelWrapper;
using System.IO;
using System.Xml;
using EnvDTE;
using Document = org.jdom.Document;
namespace com.valvirel.core.jdo.tools.workbench.model
{
	[JavaInterfaces("2;com/valvirel/core/jdo/tools/workbench/model/MdChangeListener;com/valvirel/core/jdo/tools/workbench/model/MdProjectProvider;")]
	public partial class MdJdoFile : MdBase, MdChangeListener, MdProjectProvider
	{
		/// <summary>
		/// Status codes returned by getStatus. The constructor starts at STATUS_NOT_LOADED and
		/// createDocument moves to STATUS_LOADED.
		/// </summary>
		public const int STATUS_NOT_LOADED = 1;
		public const int STATUS_NOT_FOUND = 2;
		public const int STATUS_XML_ERROR = 3;
		public const int STATUS_LOADED = 4;
		public const int STATUS_OK = 5;
		private MdProject project;
		/// <summary>
		/// XML node this file was constructed from; replaced by reload.
		/// </summary>
		private XmlElement rootNode;
		private CodeModel codeModel;
		private java.net.URL url;
		private com.valvirel.core.jdo.tools.workbench.model.MdDocument doc;
		private int status;
		/// <summary>
		/// One MdPackage per namespace element, rebuilt by analyze and kept in step by addPackage
		/// and removePackage.
		/// </summary>
		private java.util.List packageList;
		/// <summary>
		/// -1 means no time recorded yet; hasFileChanged then reports no change.
		/// </summary>
		private long lastModified;
		[JavaThrownExceptions("1;java/net/MalformedURLException;")]
		public MdJdoFile(MdProject project, XmlElement rootNode, CodeModel codeModel)
		{
            status = STATUS_NOT_LOADED;
			packageList = new java.util.ArrayList();
			lastModified = -1;

			this.project = project;
			this.rootNode = rootNode;
            this.codeModel = codeModel;
        }
		public virtual bool isDirty()
		{
            
			// Without a document the file is never dirty, and setDirty does nothing.
			return doc != null && doc.isDirty();
		}
		public virtual void setDirty(bool dirty)
		{
            
			if (doc != null)
			{
                doc.setDirty(dirty);
			}
		}
		public virtual void metaDataChanged(MdChangeEvent e)
		{
            
			// Passes the change on to this object's listeners with the project as source, then
			// tells the project itself.
			fireMdChangeEvent(project, null);
			if (project != null)
			{
                project.jdoFileChanged();
			}
		}
		public virtual java.net.URL getUrl()
		{
            
			java.net.URL u;
			u = url;
			return u;
		}
		public virtual MdProject getProject()
		{
            
			MdProject p;
			p = project;
			return p;
		}
		public virtual void setLastModified()
		{
            
			// Records the current modification time as the baseline for hasFileChanged.
			lastModified = getLastModified();
		}
		public virtual bool hasFileChanged()
		{
            
			long lm;
			if (lastModified < 0)
			{
                return false;
			}
			lm = getLastModified();
			return lm != lastModified;
		}
		private void logError(java.lang.Exception e)
		{
            
			if (project != null)
			{
                project.getLogger().error(e);
			}
		}
		private void logError(string msg)
		{
            
			if (project != null)
			{
                project.getLogger().error(msg);
			}
		}
		private void logInfo(string msg)
		{
            
			if (project != null)
			{
                project.getLogger().info(msg);
			}
		}
		public static void upgrade(org.jdom.Document doc)
		{
            
			XmlUtils.renameExtension(doc.getRootElement(), 118, 149);
		}
		[JavaThrownExceptions("1;java/net/MalformedURLException;")]
		public virtual void createDocument(java.io.File f)
		{
            
			// Only one document per file; reload clears it so this can be called again.
			if (doc != null)
			{
                throw new java.lang.IllegalStateException("doc is not null");
			}
			// Starts from an empty "jdo" root, so analyze leaves packageList empty. The listener
			// is registered after analyze, and the document is marked dirty so the next save
			// outputs it.
			doc = new com.valvirel.core.jdo.tools.workbench.model.MdDocument(
                new com.valvirel.core.jdo.tools.workbench.model.MdElement("jdo"));
			status = STATUS_LOADED;
			analyze();
			doc.addMdChangeListener(this);
			setDirty(true);
            // Builds a file URL from the absolute path, for example "C:\a\b" on Windows becomes
            // path "/C:/a/b".
            url = new java.net.URL("file", "", slashify(f.getAbsolutePath(), f.isDirectory()));
		}
		/// <summary>
		/// Swaps the platform separator for '/', ensures a leading slash, and adds a trailing slash
		/// only for directories.
		/// </summary>
		private static string slashify(string path, bool isDirectory)
		{
            string p = path;
			if (java.io.File.separatorChar != '/')
			{
                p = p.Replace(java.io.File.separatorChar, '/');
			}
			if (!p.StartsWith("/"))
			{
                p = "/" + p;
			}
			if (!p.EndsWith("/") && isDirectory)
			{
                p = p + "/";
			}
			return p;
		}

        public virtual bool hasDocument()
		{
            
			return doc != null;
		}
		[JavaThrownExceptions("1;java/lang/Exception;")]
		public virtual XmlElement save(XmlDocument xmlDoc, string @namespace)
		{
            
			// Returns null when nothing changed, so callers must handle a null result. Dirty is
			// cleared only after output succeeds; if output throws, the file stays dirty.
			if (!isDirty())
			{
                return null;
			}
            org.jdom.output.DotNetDOMOutputter domOutputter = new org.jdom.output.DotNetDOMOutputter(@namespace);
            XmlElement out_ = domOutputter.output(doc, xmlDoc);
			setDirty(false);
			return out_;
		}
		public virtual int getStatus()
		{
            
			return status;
		}
		public virtual java.util.List getPackageList()
		{
            
			return packageList;
		}
		public virtual MdPackage findPackage(string name)
		{
            
			int i;
			int n;
			MdPackage mp;
			string s;
			i = packageList.size();
			n = 0;
			// Linear scan that returns the first package with an equal name, or null; a null name
			// matches nothing.
			while (n < i)
			{
                
				mp = (MdPackage)packageList.get(n);
				s = mp.getName();
				if (s != null && s.Equals(name))
				{
                    return mp;
				}
				n++;
			}
			return null;
		}
		[JavaThrownExceptions("1;java/lang/Exception;")]
		public virtual void addPackage(MdPackage p)
		{
            org.jdom.Document d = getDocument();
            MdElement root = (MdElement)d.getRootElement();
            // The element goes into the document and the root is marked dirty before the list is
            // updated, keeping the XML and packageList in step.
            root.addContent(p.getElement());
            XmlUtils.makeDirty(root);
			packageList.add(p);
		}
		[JavaThrownExceptions("1;java/lang/Exception;")]
		public virtual void removePackage(MdPackage p)
		{
            org.jdom.Document d = getDocument();
            MdElement root = (MdElement)d.getRootElement();
            root.removeContent(p.getElement());
            XmlUtils.makeDirty(root);
			packageList.remove(p);
		}
		
        public virtual void analyze()
		{
            // Rebuilds the list from each "namespace" child of the root, in document order; doc
            // must be set.
            packageList.clear();
            MdElement root = (MdElement)doc.getRootElement();
            java.util.List children = root.getChildren("namespace");
			java.util.Iterator i = children.iterator();
			while (i.hasNext())
			{
                MdElement e = (MdElement)i.next();
                packageList.add(new MdPackage(this, e));
			}
		}
		/// <param name="a">java.util.List[MdClass|MdInterface]</param>
		public virtual void getAllClasses(java.util.List a)
		{
            
			int cnt;
			int n;
			MdPackage mp;
			cnt = packageList.size();
			n = 0;
			while (n < cnt)
			{
                
				mp = (MdPackage)packageList.get(n);
				a.addAll(mp.getClassList());
				n++;
			}
		}
		/// <param name="a">java.util.List[MdClass|MdInterface]</param>
		public virtual void getAllInterfaces(java.util.List a)
		{
            
			int cnt;
			int n;
			MdPackage mp;
			cnt = packageList.size();
			n = 0;
			while (n < cnt)
			{
                
				mp = (MdPackage)packageList.get(n);
				a.addAll(mp.getInterfaceList());
				n++;
			}
		}
		public virtual void dump()
		{
            
			if (doc == null)
			{
                java.lang.System.@out.println("No doc");
			}
			else
			{
				try
				{
                    org.jdom.output.XMLOutputter xmlout = new org.jdom.output.XMLOutputter(XmlUtils.XML_FORMAT);
                    xmlout.output(doc, java.lang.System.@out);
                }
                catch (java.io.IOException e)
				{
                    e.printStackTrace(java.lang.System.@out);
				}
			}
		}
		public virtual void reload(XmlElement rootNode)
		{
            
			// Drops the document and its dirty state, so hasDocument becomes false. packageList is
			// left as it was.
			doc = null;
			this.rootNode = rootNode;
		}
		[JavaThrownExceptions("1;java/lang/Exception;")]
		private void addClassesFromCodeModel(MdDocument doc, CodeModel cm)
		{
            if (cm == null)
			{
                return;
			}

			Hashtable tmp = new System.Collections.Hashtable();
			// Collects every type found in the code model into tmp.
			OpenAccess.Sdk.CodeModelWrapper.Utils.SearchAllTypes(cm.CodeElements, tmp, 0);

			java.util.List sortedlist = new java.util.ArrayList();
			this.getAllClasses(sortedlist);
            this.getAllInterfaces(sortedlist);

            int cnt = sortedlist.size();
			Hashtable map = new Hashtable(cnt);
            // Indexes known classes and interfaces by qualified name; Hashtable.Add throws
            // ArgumentException if two share a name.
            for (int i = cnt - 1; i >= 0; i--)
			{
                MdClassOrInterface c = (MdClassOrInterface
                    )sortedlist.get(i);
                map.Add(c.getQName(), c);
            }

            foreach (CodeType ct in tmp.Values)
            {
                // Only types missing from the metadata are added, as an interface when the code
                // type is a CodeInterface and as a class otherwise.
                if (!map.ContainsKey(ct.FullName))
                {
                    addClassOrInterface(ct.FullName, ct is CodeInterface);
                }
            }
        }
		[JavaThrownExceptions("1;java/lang/Exception;")]
		public virtual MdClassOrInterface addClassOrInterface(string name, bool isInterface)
		{
            
			MdPackage p;
			MdClassOrInterface coi;
			// Splits at the last dot: "A.B.C" gives package "A.B" and simple name "C"; a name with
			// no dot gives package "" and stays whole.
			string pkg = (name.LastIndexOf(".") != -1) ? name.Substring(0, name.LastIndexOf("."))
                : "";
			string simpleName = (name.LastIndexOf(".") != -1) ? name.Substring(name.LastIndexOf(".") + 1)
                : name;
			p = null;
			java.util.Iterator i = packageList.iterator();
			while (i.hasNext())
			{
                
				MdPackage mp = (MdPackage)i.next();
                if (mp.getName().Equals(pkg))
				{
                    p = mp;
					break;
				}
			}
			// No package with that name yet, so one is created and added, which also dirties the
			// document.
			if (p == null)
			{
                p = new MdPackage(this, pkg);
				addPackage(p);
			}
			coi = (isInterface) ? 
                (MdClassOrInterface)new MdInterface(project, p, simpleName) : 
                (MdClassOrInterface)new MdClass(project, p, simpleName);
			p.addClassOrInterface(coi);
			return coi;
		}
		public virtual MdProject getMdProject()
		{
            
			return getProject();
		}
	}
}
