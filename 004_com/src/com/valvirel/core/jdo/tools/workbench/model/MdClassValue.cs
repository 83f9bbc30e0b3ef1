namespace com.valvirel.core.jdo.tools.workbench.model
{
	using System;

	/// <summary>
	/// A value naming a persistent class of the project. Names of classes in the same package as
	/// the owning element may be given without their package.
	/// </summary>
	public class MdClassValue : MdValue
	{
		/// <summary>
		/// Package of the owning element, ending with its separator ("" for the default package).
		/// </summary>
		public String packageName;

		public MdClassValue(String text, MdPackage mdPackage) : base(text)
		{
			String pkg = mdPackage.getName();
			packageName = MdUtils.isStringNotEmpty(pkg) ? pkg + "." : "";
			initPickList(mdPackage);
		}

		/// <summary>
		/// Offers the names of all classes of the project.
		/// </summary>
		public virtual void initPickList(MdPackage mdPackage)
		{
			setPickList(mdPackage.getJdoFile().getProject().getAllClassNames());
		}

		/// <summary>
		/// No text is valid; otherwise the name must be in the pick list as given or qualified
		/// with the package.
		/// </summary>
		public override bool isValid()
		{
			if (text == null || pickList == null)
				return true;
			return pickList.contains(text) || pickList.contains(packageName + text);
		}
	}
}
