/*
 * Builds JDOM metadata documents whose root is a mapping element holding one namespace element per
 * package, each holding class elements. getMetaDataDocument groups a collection of generated
 * classes into a fresh document. It creates a namespace element the first time a package is seen
 * and caches it by package name. The private helpers work on a Hashtable of documents keyed by
 * FileInfo: they pick the document for a source directory, index existing namespaces, and remove
 * empty namespaces or classes matched by name or table. getRoot is called before every root
 * access, so a document without a root gets one.
 */
namespace com.valvirel.core.jdo.tools.workbench.classgeneration.codegen
{
	using System;
	
	
	//----------------------
	// <generated_from name="workbench/classgeneration/codegen/JdoFileCreater.java"/>
	//-----------------------
	public class JdoFileCreater
	{
		/// <summary>
		/// An empty collection still yields a document with an empty mapping root, through the
		/// getRoot call; otherwise the first package element created adds the root. Classes of the
		/// same package share one namespace element in arrival order; for example, classes in
		/// packages a, b, a give two namespace elements, the first holding two classes.
		/// </summary>
		public static org.jdom.Document getMetaDataDocument(java.util.Collection classes)
		{
			System.Collections.Hashtable packageElements = new System.Collections.Hashtable();
			org.jdom.Document doc = new org.jdom.Document();
			if (classes.size() == 0)
			{
				getRoot(doc);
			}
			java.util.Iterator it = classes.iterator();
			while (it.hasNext())
			{
				GenClass gc = (GenClass) it.next();
				System.String packName = gc.getPackageName();
				org.jdom.Element packEle = (org.jdom.Element) packageElements[packName];
				if (packEle == null)
				{
					packEle = getPackageElement(packName, packageElements, doc);
				}
				packEle.addContent(gc.getElement());
			}
			return doc;
		}
		
		/// <summary>
		/// Removes each namespace element that has no child elements, across all documents in the
		/// table. Matches are gathered first and removed afterwards, so no child list is changed
		/// while it is being iterated.
		/// </summary>
		private static void  removeEmptyPackages(System.Collections.Hashtable docs)
		{
			System.Collections.ArrayList packEles = new System.Collections.ArrayList();
			System.Collections.IEnumerator docsIt = docs.Values.GetEnumerator();
			while (docsIt.MoveNext())
			{
				org.jdom.Document doc = (org.jdom.Document) docsIt.Current;
				org.jdom.Element root = getRoot(doc);
				java.util.Iterator packEleIt = root.getChildren("namespace").iterator();
				while (packEleIt.hasNext())
				{
					org.jdom.Element packEle = (org.jdom.Element) packEleIt.next();
					java.util.Iterator clsEleIt = packEle.getChildren().iterator();
					if (!clsEleIt.hasNext())
					{
						packEles.Add(packEle);
					}
				}
			}
			System.Collections.IEnumerator empIt = packEles.GetEnumerator();
			while (empIt.MoveNext())
			{
				org.jdom.Element ele = (org.jdom.Element) empIt.Current;
				((org.jdom.Element) ele.getParent()).removeContent(ele);
			}
		}
		
		/// <summary>
		/// Removes, from every document, each class element with an extension whose key is
		/// db-table-name and whose value equals name. The break stops at the first matching
		/// extension, so a class is listed once; as in removeEmptyPackages, removal waits until all
		/// scans end.
		/// </summary>
		private static void  removeClassByTable(System.String name, System.Collections.Hashtable docs)
		{
			System.Collections.ArrayList clsEles = new System.Collections.ArrayList();
			System.Collections.IEnumerator docsIt = docs.Values.GetEnumerator();
			while (docsIt.MoveNext())
			{
				org.jdom.Document doc = (org.jdom.Document) docsIt.Current;
				org.jdom.Element root = getRoot(doc);
				java.util.Iterator packEleIt = root.getChildren("namespace").iterator();
				while (packEleIt.hasNext())
				{
					org.jdom.Element packEle = (org.jdom.Element) packEleIt.next();
					java.util.Iterator clsEleIt = packEle.getChildren("class").iterator();
					while (clsEleIt.hasNext())
					{
						org.jdom.Element clsEle = (org.jdom.Element) clsEleIt.next();
						java.util.Iterator jdoEleIt = clsEle.getChildren("extension").iterator();
						while (jdoEleIt.hasNext())
						{
							org.jdom.Element jdoEle = (org.jdom.Element) jdoEleIt.next();
							System.String vendor = jdoEle.getAttributeValue("key");
							if (vendor != null && vendor.Equals("db-table-name"))
							{
								System.String tableAttrValue = jdoEle.getAttributeValue("value");
								if (tableAttrValue != null && tableAttrValue.Equals(name))
								{
									clsEles.Add(clsEle);
									break;
								}
							}
						}
					}
				}
			}
			System.Collections.IEnumerator empIt = clsEles.GetEnumerator();
			while (empIt.MoveNext())
			{
				org.jdom.Element ele = (org.jdom.Element) empIt.Current;
				((org.jdom.Element) ele.getParent()).removeContent(ele);
			}
		}
		
		/// <summary>
		/// Removes only the first class element whose name attribute equals className; breaking
		/// right after the removal keeps the iterator from advancing over the changed list.
		/// </summary>
		private static void  removeClass(System.String className, org.jdom.Element packEle)
		{
			java.util.Iterator it = packEle.getChildren("class").iterator();
			while (it.hasNext())
			{
				org.jdom.Element element = (org.jdom.Element) it.next();
				System.String attr = element.getAttributeValue("name");
				if (attr != null && attr.Equals(className))
				{
					packEle.removeContent(element);
					break;
				}
			}
		}
		
		
		/// <summary>
		/// Returns the cached namespace element for the package. If there is none, it creates one
		/// in the document whose file lies closest above srcDir, and the three-argument overload
		/// adds it to the cache.
		/// </summary>
		private static org.jdom.Element getPackageElement(System.String packName, System.Collections.Hashtable packageElements, System.Collections.Hashtable docs, System.IO.FileInfo srcDir)
		{
			org.jdom.Element packEle = (org.jdom.Element) packageElements[packName];
			if (packEle == null)
			{
				System.IO.FileInfo mds = getJdoFileForPackage(docs.Keys, srcDir);
				org.jdom.Document doc = (org.jdom.Document) docs[mds];
				packEle = getPackageElement(packName, packageElements, doc);
			}
			return packEle;
		}
		
		/// <summary>
		/// Always creates and appends a new namespace element, even if one exists for the package,
		/// and overwrites the cache entry, so callers check the cache first.
		/// </summary>
		private static org.jdom.Element getPackageElement(System.String packName, System.Collections.Hashtable packageElements, org.jdom.Document doc)
		{
			org.jdom.Element packEle = new org.jdom.Element("namespace");
			getRoot(doc).addContent(packEle);
			packEle.setAttribute("name", packName);
			packageElements[packName] = packEle;
			return packEle;
		}
		
		/// <summary>
		/// Walks from srcDir up through its parent directories and returns the first file whose
		/// directory equals the current path by exact string comparison. Example: with srcDir
		/// C:\p\src\com\x and a file C:\p\src\a.jdo, the paths C:\p\src\com\x and C:\p\src\com fail
		/// and C:\p\src matches. If no ancestor matches, it returns the first file in the
		/// collection's enumeration order, or null when the collection is empty.
		/// </summary>
		private static System.IO.FileInfo getJdoFileForPackage(System.Collections.ICollection jdoFiles, System.IO.FileInfo srcDir)
		{
			while (srcDir != null)
			{
				System.Collections.IEnumerator it = jdoFiles.GetEnumerator();
				while (it.MoveNext())
				{
					System.IO.FileInfo mdFile = (System.IO.FileInfo) it.Current;
					if (mdFile.DirectoryName.Equals(srcDir.FullName))
					{
						return mdFile;
					}
				}
				// At a root directory DirectoryName is null, which ends the walk.
				srcDir = srcDir.DirectoryName == null ? null : new System.IO.FileInfo(srcDir.DirectoryName);
			}
			System.Collections.IEnumerator it2 = jdoFiles.GetEnumerator();
			System.IO.FileInfo result;
			if (it2.MoveNext())
			{
				result = (System.IO.FileInfo) it2.Current;
			}
			else
			{
				result = null;
			}
			return result;
		}
		
		/// <summary>
		/// Indexes existing namespace elements by their name attribute; with duplicate names the
		/// later element wins.
		/// </summary>
		private static void  fillPackageElements(org.jdom.Document document, System.Collections.Hashtable packageElements)
		{
			org.jdom.Element root = getRoot(document);
			java.util.List packEles = root.getChildren("namespace");
			for (int i = 0; i < packEles.size(); i++)
			{
				org.jdom.Element ele = (org.jdom.Element) packEles.get(i);
				packageElements[ele.getAttributeValue("name")] = ele;
			}
		}
		
		/// <summary>
		/// Lazily gives a document a mapping root, so callers can pass a newly constructed
		/// Document.
		/// </summary>
		private static org.jdom.Element getRoot(org.jdom.Document document)
		{
			if (!document.hasRootElement())
			{
				document.setRootElement(new org.jdom.Element("mapping"));
			}
			return document.getRootElement();
		}
	}
}
