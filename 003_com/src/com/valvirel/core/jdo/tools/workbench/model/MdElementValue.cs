using System;
using ArrayList = System.Collections.ArrayList;
using OpenAccess.Sdk.CodeModelWrapper;
using CodeModel_Class = OpenAccess.Sdk.CodeModelWrapper.Class;

using ClassHelper = com.valvirel.core.util.classhelper.ClassHelper;

namespace com.valvirel.core.jdo.tools.workbench.model{

	/// <summary>
	/// A model value for an element nested within a pc element.
	/// </summary>
	public class MdElementValue:MdClassValue {

		private MdProject project;
		public MdElementValue(string text, MdPackage mdPackage):base(text, mdPackage) {
			project=mdPackage.getJdoFile().getProject();
		}

		/// <summary>
		/// Init the pick list for this element value..
		/// </summary>
		/// <param name="mdPackage">the package whose project supplies the element names</param>
		public override void initPickList(MdPackage mdPackage) {
			setPickList(mdPackage.getJdoFile().getProject().getAllElementNames());
		}

		public override bool isValid() {
			// An invalid name may still be accepted for a VDS project when it names an interface.
			if(!base.isValid() && project.isVds()) {
				String testString = text;
				if(MdUtils.isStringNotEmpty(packageName) && testString != null &&
                    testString.IndexOf('.') < 0) {
					// Names without a dot are qualified with the package name; packageName is
					// expected to end with its separator.
					testString = packageName + testString;
				}
			    CodeModel_Class testClass = project.loadClass(testString);

			    if(testClass != null && testClass.isInterface()) {
                    return true;
				}
			}
			// Any other case falls back to the base check, and non-VDS projects never try the
			// interface lookup.
			return base.isValid();
		}
	}
}
