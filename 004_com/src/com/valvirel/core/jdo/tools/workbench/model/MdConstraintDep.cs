namespace com.valvirel.core.jdo.tools.workbench.model
{
	using System;

	/// <summary>
	/// The constraint-dep extension of a class: the qualified names of the classes whose tables
	/// must be written before this class's table, each held in a nested constraint-dep extension.
	/// The names are kept sorted so that saved files diff nicely.
	/// </summary>
	public class MdConstraintDep
	{
		private const int CONSTRAINT_DEP = 20;

		private MdElement element;
		private java.util.List depList = new java.util.ArrayList();

		public MdConstraintDep(MdElement element)
		{
			this.element = element;
			java.util.Iterator i = XmlUtils.findExtensions(element, CONSTRAINT_DEP).iterator();
			while (i.hasNext())
			{
				String name = ((MdElement)i.next()).getAttributeValue("value");
				if (name != null && !depList.contains(name))
					depList.add(name);
			}
			java.util.Collections.sort(depList);
		}

		/// <summary>
		/// Starts a new, empty constraint-dep extension on the class.
		/// </summary>
		public MdConstraintDep(MdClass mdClass) : this(XmlUtils.findOrCreateExtension(mdClass.getElement(), CONSTRAINT_DEP))
		{
		}

		public virtual java.util.List getDepList()
		{
			return depList;
		}

		public virtual void addDepClass(String name)
		{
			if (name == null || depList.contains(name))
				return;
			depList.add(name);
			java.util.Collections.sort(depList);
			write();
		}

		public virtual void removeField(String name)
		{
			if (depList.remove(name))
				write();
		}

		/// <summary>
		/// Rewrites the nested extensions in list order.
		/// </summary>
		private void write()
		{
			XmlUtils.removeExtensions(element, CONSTRAINT_DEP);
			java.util.Iterator i = depList.iterator();
			while (i.hasNext())
				element.addContent(XmlUtils.createExtension(CONSTRAINT_DEP, (String)i.next(), element));
			XmlUtils.makeDirty(element);
		}
	}
}
