// Source file: com/valvirel/core/jdo/tools/workbench/model/MdJDOMFactory.java

using com.ms.vjsharp.cor;
using org;
namespace com.valvirel.core.jdo.tools.workbench.model
{
	public class MdJDOMFactory:org.jdom.DefaultJDOMFactory
	{
		/// <summary>
		/// Created once when the class is initialized, so getInstance never returns null and every
		/// caller shares this one factory.
		/// </summary>
		private static MdJDOMFactory instance = new MdJDOMFactory();
		/// <summary>
		/// Returns the shared factory.
		/// </summary>
		public static MdJDOMFactory getInstance()
		{
            
			MdJDOMFactory inst;
			inst = instance;
            return inst;
		}
		
		/// <summary>
		/// Private, so the static instance is the only one and callers must go through getInstance.
		/// </summary>
		private MdJDOMFactory()
		{
            
		}
		
		/// <summary>
		/// Each override builds the Md subclass instead of the plain JDOM type, so anything built
		/// through this factory can be cast to MdDocument or MdElement.
		/// </summary>
		public override org.jdom.Document document(org.jdom.Element rootElement, org.jdom.DocType docType)
		{
            
			return new MdDocument(rootElement, docType);
		}
		
		public override org.jdom.Document document(org.jdom.Element rootElement)
		{
            
			return new MdDocument(rootElement);
		}
		
		public override org.jdom.Element element(string name, org.jdom.Namespace @namespace)
		{
            
			return new MdElement(name, @namespace);
		}
		
		public override org.jdom.Element element(string name)
		{
            
			return new MdElement(name);
		}
		
		public override org.jdom.Element element(string name, string uri)
		{
            
			return new MdElement(name, uri);
		}
		
		public override org.jdom.Element element(string name, string prefix, string uri)
		{
            
			return new MdElement(name, prefix, uri);
		}
	}
}
