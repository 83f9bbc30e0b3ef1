namespace com.valvirel.core.jdo.tools.workbench.model
{
	using System;

	/// <summary>
	/// Model of a namespace (package) element of a JDO metadata file: its class elements and its
	/// interface extensions.
	/// </summary>
	public class MdPackage
	{
		private const int VENDOR_INTERFACE = 19;

		private MdJdoFile jdoFile;
		private MdElement element;
		private java.util.List classList = new java.util.ArrayList();
		private java.util.List interfaceList = new java.util.ArrayList();

		/// <summary>
		/// Reads the classes and interfaces of an existing namespace element.
		/// </summary>
		public MdPackage(MdJdoFile jdoFile, MdElement element)
		{
			this.jdoFile = jdoFile;
			this.element = element;
			MdProject project = jdoFile.getProject();
			java.util.Iterator i = element.getChildren("class").iterator();
			while (i.hasNext())
				classList.add(new MdClass(project, this, (MdElement)i.next()));
			i = XmlUtils.findExtensions(element, VENDOR_INTERFACE).iterator();
			while (i.hasNext())
				interfaceList.add(new MdInterface(project, this, (MdElement)i.next()));
		}

		/// <summary>
		/// A new, empty namespace element.
		/// </summary>
		public MdPackage(MdJdoFile jdoFile, String name)
		{
			this.jdoFile = jdoFile;
			this.element = new MdElement("namespace");
			element.setAttribute("name", name);
		}

		public virtual MdJdoFile getJdoFile()
		{
			return jdoFile;
		}

		public virtual MdElement getElement()
		{
			return element;
		}

		public virtual String getName()
		{
			return element.getAttributeValue("name");
		}

		public virtual java.util.List getClassList()
		{
			return classList;
		}

		public virtual java.util.List getInterfaceList()
		{
			return interfaceList;
		}

		public virtual void addClassOrInterface(MdClassOrInterface coi)
		{
			element.addContent(coi.getElement());
			if (coi is MdInterface)
				interfaceList.add(coi);
			else
				classList.add(coi);
			XmlUtils.makeDirty(element);
		}

		public virtual void removeClassOrInterface(MdClassOrInterface coi)
		{
			element.removeContent(coi.getElement());
			classList.remove(coi);
			interfaceList.remove(coi);
			XmlUtils.makeDirty(element);
		}

		/// <summary>
		/// Finds a class by its simple name or by its qualified name.
		/// </summary>
		public virtual MdClass findClass(String name)
		{
			if (name == null)
				return null;
			for (int i = 0, n = classList.size(); i < n; i++)
			{
				MdClass c = (MdClass)classList.get(i);
				if (name.Equals(c.getName()) || name.Equals(c.getQName()))
					return c;
			}
			return null;
		}

		public override String ToString()
		{
			return getName();
		}
	}
}
