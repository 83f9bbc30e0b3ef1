using System;

namespace com.valvirel.core.jdo.tools.workbench.classgeneration.codegen {
	
	public partial class GenField {
		/// <summary>
		/// Merges the field's declaration, access and import templates and keeps the result as
		/// the field code until the next change.
		/// </summary>
		private void generateImpl() {
			this.fieldCode = this.getGenerated(this.component);
			this.doGenerate = false;
		}
	}
}
