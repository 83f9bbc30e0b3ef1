namespace com.valvirel.core.jdo.tools.workbench.model
{
	using System;

	/// <summary>
	/// Common base of MdClass and MdInterface: a class or interface element of a JDO metadata
	/// file, owned by a package of a project and mapped in the project's data store.
	/// </summary>
	public abstract class MdClassOrInterface : MdBase
	{
		protected internal MdProject mdProject;
		protected internal MdPackage mdPackage;
		protected internal MdDataStore mdDataStore;
		protected internal MdElement element;

		public MdClassOrInterface(MdProject mdProject, MdPackage mdPackage, MdElement element)
		{
			this.mdProject = mdProject;
			this.mdPackage = mdPackage;
			this.element = element;
		}

		public virtual MdProject getMdProject()
		{
			return mdProject;
		}

		public virtual MdPackage getMdPackage()
		{
			return mdPackage;
		}

		public virtual MdDataStore getMdDataStore()
		{
			return mdDataStore;
		}

		public virtual void setMdDataStore(MdDataStore mdDataStore)
		{
			this.mdDataStore = mdDataStore;
		}

		public virtual MdElement getElement()
		{
			return element;
		}

		/// <summary>
		/// The qualified name: package name, a dot and the simple name, or only the simple name
		/// for the default (empty) package.
		/// </summary>
		public virtual String getQName()
		{
			String pkg = mdPackage != null ? mdPackage.getName() : null;
			if (pkg == null || pkg.Length == 0)
				return getName();
			return pkg + "." + getName();
		}

		public abstract String getName();

		public abstract void setName(String name);

		public abstract OpenAccess.Sdk.CodeModelWrapper.Class getCls();

		public abstract String getClsPackage();

		public abstract void analyze(bool notifyDatastore);

		public abstract String getTreeIcon();

		public abstract String getMappingInfo();

		public abstract bool hasErrors();

		public override String ToString()
		{
			return getName();
		}
	}
}
